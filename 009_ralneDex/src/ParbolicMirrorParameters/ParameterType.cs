/*
 * Classifies a parameter as model, reference, material or stock number.
 */
namespace ralneDex.ParbolicMirrorParameters;

enum ParameterType
{
   ModelParameter,
   ReferenceParameter,
   Material,
   StockNumber
}

/*
 * Lists four internal parameter kinds: model, reference, material and stock number.
 */
namespace ralneDex.ParbolicMirrorParameters
{
    internal enum ParameterType
    {
        ModelParameter,
        ReferenceParameter,
        Material,
        StockNumber
    }
}

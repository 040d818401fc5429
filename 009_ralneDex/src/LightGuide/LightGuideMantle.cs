/*
 * Names three light guide mantle choices: air, cladding or mirror.
 */
namespace ralneDex.LightGuide;

enum LightGuideMantle
{
   Air,
   Cladding,
   Mirror
}

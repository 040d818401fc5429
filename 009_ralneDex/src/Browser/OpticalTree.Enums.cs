using ralneDex.Catalog;
using ralneDex.SolarField;

namespace ralneDex.Browser;

/// <summary>
/// Members take implicit values from zero in declared order, so inserting or reordering them shifts
/// any value stored or cast as an int.
/// </summary>
enum OpticalCategory
{
   LightSources,
   Detectors,
   Lenses,
   Prisms,
   Reflectors,
   Gratings,
   Plates,
   Apertures,
   Other
}

enum OpticalKind
{
   LightSourceFace,          // light source - face
   LightSourceImage,         // light source - image
   LightSourceIes,           // light source - ies
   LightSourcePoint,         // light source - point
   LightSourceSun,           // light source - sun
   Detector,                 // detector
   Material,                 // material
   Coating,                  // coating
   Grating,                  // grating
   Scattering,               // scattering
   Position,                 // position
   Axis,                     // axis
   ComponentType,            // component type
}

enum OpticalNodeType
{
   Folder,
   Component,
   Entry,
   Face
}

enum OpticalMenuSymbol
{
   Copy,
   Delete
}

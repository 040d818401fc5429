/*
 * Requires implementers to expose a read/write string IdAttribute.
 */
namespace GeometryDefinitions
{
    public interface IExportedObject
    {
        string IdAttribute { get; set; }
    }
}

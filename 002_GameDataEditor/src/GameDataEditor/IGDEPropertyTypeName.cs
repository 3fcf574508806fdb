/*
 * Exposes a read-write string TypeName on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyTypeName
    {
        string TypeName { get; set; }
    }
}

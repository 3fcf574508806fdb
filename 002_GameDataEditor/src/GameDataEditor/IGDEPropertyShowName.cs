/*
 * Exposes a read-write string showName on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyShowName
    {
        string showName { get; set; }
    }
}

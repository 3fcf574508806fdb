/*
 * Exposes a read-write string resouce on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyResouce
    {
        string resouce { get; set; }
    }
}

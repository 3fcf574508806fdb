/*
 * Exposes a read-write string nowLoader on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyNowLoader
    {
        string nowLoader { get; set; }
    }
}

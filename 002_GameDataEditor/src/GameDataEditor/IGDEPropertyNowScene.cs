/*
 * Exposes a read-write string nowScene on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyNowScene
    {
        string nowScene { get; set; }
    }
}

/*
 * Exposes a read-write int nowlevel on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyNowlevel
    {
        int nowlevel { get; set; }
    }
}

/*
 * Exposes a read-write int nowStars on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyNowStars
    {
        int nowStars { get; set; }
    }
}

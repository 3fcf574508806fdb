/*
 * Exposes a read-write int nowPipeLevel on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyNowPipeLevel
    {
        int nowPipeLevel { get; set; }
    }
}

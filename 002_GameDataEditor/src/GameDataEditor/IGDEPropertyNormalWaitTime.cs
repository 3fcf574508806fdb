/*
 * Exposes a read-write int normalWaitTime on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyNormalWaitTime
    {
        int normalWaitTime { get; set; }
    }
}

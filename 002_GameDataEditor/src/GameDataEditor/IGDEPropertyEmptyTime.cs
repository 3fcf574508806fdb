/*
 * Exposes a read-write float emptyTime on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyEmptyTime
    {
        float emptyTime { get; set; }
    }
}

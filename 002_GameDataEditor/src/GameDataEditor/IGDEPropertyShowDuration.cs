/*
 * Exposes a read-write int showDuration on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyShowDuration
    {
        int showDuration { get; set; }
    }
}

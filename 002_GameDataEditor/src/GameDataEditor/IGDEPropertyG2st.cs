/*
 * Exposes a read-write float g2st on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyG2st
    {
        float g2st { get; set; }
    }
}

/*
 * Exposes a read-write float best on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyBest
    {
        float best { get; set; }
    }
}

/*
 * Exposes a read-write float probability on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyProbability
    {
        float probability { get; set; }
    }
}

/*
 * Exposes a read-write float gameOil on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyGameOil
    {
        float gameOil { get; set; }
    }
}

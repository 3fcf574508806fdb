/*
 * Exposes a read-write float MaxOil on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyMaxOil
    {
        float MaxOil { get; set; }
    }
}

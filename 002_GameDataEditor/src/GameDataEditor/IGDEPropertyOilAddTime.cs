/*
 * Exposes a read-write float oilAddTime on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyOilAddTime
    {
        float oilAddTime { get; set; }
    }
}

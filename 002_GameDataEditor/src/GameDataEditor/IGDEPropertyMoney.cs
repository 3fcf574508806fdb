/*
 * Exposes a read-write int money on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyMoney
    {
        int money { get; set; }
    }
}

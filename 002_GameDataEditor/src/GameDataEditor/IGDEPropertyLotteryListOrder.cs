/*
 * Exposes a read-write int lotteryListOrder on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyLotteryListOrder
    {
        int lotteryListOrder { get; set; }
    }
}

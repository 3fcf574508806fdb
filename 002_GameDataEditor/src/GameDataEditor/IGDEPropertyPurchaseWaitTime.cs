/*
 * Exposes a read-write int purchaseWaitTime on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyPurchaseWaitTime
    {
        int purchaseWaitTime { get; set; }
    }
}

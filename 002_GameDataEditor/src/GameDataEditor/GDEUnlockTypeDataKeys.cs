/*
 * Unlock type names as enum members, eight in all, Coin first.
 */
namespace GameDataEditor
{
    public enum GDEUnlockTypeDataKeys
    {
        Coin,
        Dollar,
        WatchAd,
        CoinAndDollar,
        CoinAndWatchAd,
        WatchAdAndDollar,
        Gift,
        Tip
    }
}

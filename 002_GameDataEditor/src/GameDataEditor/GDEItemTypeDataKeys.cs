/*
 * Item type names. Code compares a member's ToString with an item type's Key.
 */
namespace GameDataEditor
{
    public enum GDEItemTypeDataKeys
    {
        Vehicle,
        Wheel,
        Board,
        Paint,
        Scene,
        CashPack,
        GameMode,
        Stunt,
        LotteryChance,
        RemoveAd
    }
}

/*
 * Implemented by GDESceneDataData and GDEShopData, giving shared access to their unlock item.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyUnLockItem
    {
        GDEUnLockItemData unLockItem { get; set; }
    }
}

/*
 * Lets code read and write info on GDEUnLockItemData and other implementers.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyInfo
    {
        string info { get; set; }
    }
}

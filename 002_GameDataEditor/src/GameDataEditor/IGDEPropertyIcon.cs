/*
 * Lets code read and write icon on GDEShopData and other implementers.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyIcon
    {
        string icon { get; set; }
    }
}

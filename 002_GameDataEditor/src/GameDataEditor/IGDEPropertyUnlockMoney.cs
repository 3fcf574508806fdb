/*
 * Exposes a read-write int unlockMoney on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyUnlockMoney
    {
        int unlockMoney { get; set; }
    }
}

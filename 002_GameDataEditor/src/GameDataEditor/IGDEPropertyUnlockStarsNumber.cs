/*
 * Exposes a read-write int unlockStarsNumber on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyUnlockStarsNumber
    {
        int unlockStarsNumber { get; set; }
    }
}

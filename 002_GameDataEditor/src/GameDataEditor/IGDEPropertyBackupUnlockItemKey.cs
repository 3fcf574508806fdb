/*
 * Exposes a read-write string backupUnlockItemKey for implementing data classes.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyBackupUnlockItemKey
    {
        string backupUnlockItemKey { get; set; }
    }
}

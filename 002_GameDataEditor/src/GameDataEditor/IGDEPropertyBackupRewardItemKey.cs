/*
 * Exposes a read-write string backupRewardItemKey for implementing data classes.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyBackupRewardItemKey
    {
        string backupRewardItemKey { get; set; }
    }
}

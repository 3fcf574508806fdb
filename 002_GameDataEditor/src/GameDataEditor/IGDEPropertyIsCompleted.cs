/*
 * Exposes a read-write bool isCompleted on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyIsCompleted
    {
        bool isCompleted { get; set; }
    }
}

/*
 * Exposes a read-write bool available on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyAvailable
    {
        bool available { get; set; }
    }
}

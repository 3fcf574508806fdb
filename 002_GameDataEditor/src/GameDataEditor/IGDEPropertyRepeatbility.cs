/*
 * Exposes a read-write int repeatbility on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyRepeatbility
    {
        int repeatbility { get; set; }
    }
}

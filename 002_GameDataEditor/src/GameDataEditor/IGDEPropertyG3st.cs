/*
 * Exposes a read-write float g3st on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyG3st
    {
        float g3st { get; set; }
    }
}

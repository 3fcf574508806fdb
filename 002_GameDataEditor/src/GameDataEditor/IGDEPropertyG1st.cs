/*
 * Exposes a read-write float g1st on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyG1st
    {
        float g1st { get; set; }
    }
}

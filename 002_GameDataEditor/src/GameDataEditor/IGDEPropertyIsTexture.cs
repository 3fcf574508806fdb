/*
 * Exposes a read-write bool isTexture on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyIsTexture
    {
        bool isTexture { get; set; }
    }
}

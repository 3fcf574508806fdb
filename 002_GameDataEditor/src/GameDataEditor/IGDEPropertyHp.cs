/*
 * Exposes a read-write int hp on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyHp
    {
        int hp { get; set; }
    }
}

/*
 * Exposes a read-write int exmoney on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyExmoney
    {
        int exmoney { get; set; }
    }
}

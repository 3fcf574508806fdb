/*
 * Exposes a read-write float property named Time on implementing classes.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyTime
    {
        float Time { get; set; }
    }
}

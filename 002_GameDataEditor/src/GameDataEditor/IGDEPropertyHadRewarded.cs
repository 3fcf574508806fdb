/*
 * Exposes a read-write bool hadRewarded on any implementing data class.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyHadRewarded
    {
        bool hadRewarded { get; set; }
    }
}

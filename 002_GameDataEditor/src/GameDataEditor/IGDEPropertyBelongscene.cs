/*
 * Exposes a read-write string belongscene so implementers can be handled alike.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyBelongscene
    {
        string belongscene { get; set; }
    }
}

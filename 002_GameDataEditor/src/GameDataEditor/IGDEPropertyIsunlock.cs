/*
 * Implemented by GDESceneDataData, whose isunlock setter saves each changed value.
 */
namespace GameDataEditor
{
    public interface IGDEPropertyIsunlock
    {
        bool isunlock { get; set; }
    }
}

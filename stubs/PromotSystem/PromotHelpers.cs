// Stand-in for the cross-promotion service's helpers (PromotSystem.PromotPlatForm, PromotCache,
// PromotDebug, PromotDetailFillItem, PromotCanvasOrientation, TimeFreezer).
using System.IO;
using UnityEngine;

namespace PromotSystem
{
    public static class PromotPlatForm
    {
        public static void OpenMarketPage(string url) => Application.OpenURL(url);
    }

    // Files kept for the promotion live under the application's cache folder.
    public static class PromotCache
    {
        public static string CachesDir => Path.Combine(Application.temporaryCachePath, "PromotCache");

        public static string SaveFileToCachesDir(string fileName, byte[] data, bool keepExisting)
        {
            string path = Path.Combine(CachesDir, fileName);
            if (keepExisting && File.Exists(path)) return path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return path;
        }
    }

    public static class PromotDebug
    {
        public static void LogError(string message, Object context = null) => Debug.LogError(message, context);
    }

    public static class PromotDetailFillItem
    {
        public static void SetActive(GameObject item, bool active)
        {
            if (item != null && item.activeSelf != active) item.SetActive(active);
        }
    }

    public static class PromotCanvasOrientation
    {
        public static ScreenOrientation screenOrientation => Screen.width >= Screen.height ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
    }

    // Holds game time while a promotion panel shows. Nothing here freezes it, so unfreezing has
    // nothing to undo.
    public class TimeFreezer : MonoBehaviour
    {
        public void UnFreezeTime() { }
    }
}

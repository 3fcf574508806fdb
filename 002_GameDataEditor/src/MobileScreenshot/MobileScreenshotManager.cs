/*
 * Captures screenshots in one of two ways: it renders a list of cameras into an offscreen render
 * texture, or it reads the finished frame in a coroutine. Either way it can scale the image, stamp
 * a logo on it, encode it as JPG or PNG and write it under a timestamp name into a save folder
 * that is resolved once and cached. Instance finds the component in the scene or creates it from a
 * Resources prefab. The inProcess flag and an optional button block overlapping captures, and the
 * lock is released when the auto-show panel declines a result. Show rebuilds dataList from the
 * folder listing, newest first, and passes it to the scroll view. Hide closes the view and
 * restores TimeManager.scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace MobileScreenshot
{
    public class MobileScreenshotManager : MonoBehaviour
    {
        /// <summary>
        /// Filled lazily by Instance and reused by every later call.
        /// </summary>
        static MobileScreenshotManager _instance;

        /// <summary>
        /// Empty means the folder has not been resolved yet. Once GetScreenshotFolder sets it,
        /// later calls return it unchanged.
        /// </summary>
        static string targetSaveFolderPath = "";

        public float screenshotLogoAlpha = 1f;

        public TextAnchor screenshotLogotAnchor = TextAnchor.LowerRight;

        public MobileScreenshotAutoShow screenshotAutoShow;

        public bool addLogo = true;

        public Texture2D screenshotLogo;

        public bool limitScreenshotSize = true;

        /// <summary>
        /// Only used when limitScreenshotSize is set. Init passes it through
        /// TextureUtility.GetFitScreenshotSize before any capture.
        /// </summary>
        public Vector2 screenshotTargetSize = new Vector2(1920, 1080);

        public MobileScreenshotScrollView scrollViewCanvas;

        /// <summary>
        /// Full file paths ordered newest first, refreshed on each Show.
        /// </summary>
        public List<string> screenshotFilePathList = new List<string>();

        /// <summary>
        /// Kept in the same order as screenshotFilePathList by Show. The scroll view receives this
        /// same list object through Load, so clearing it here also empties the view's data.
        /// </summary>
        public List<ScreenshotData> dataList = new List<ScreenshotData>();

        /// <summary>
        /// Overwritten by every capture, whether synchronous or coroutine based.
        /// </summary>
        [SerializeField]
        ScreenshotData currnetScreenshotData = new ScreenshotData();

        /// <summary>
        /// Set by LockScreenshotProcess and cleared by UnlockScreenshotProcess. While it is true,
        /// both GetScreenshot entry points return without capturing.
        /// </summary>
        bool inProcess = false;

        public Button screenshotButton;

        bool initFlag = false;

        /// <summary>
        /// Passed to GetFullFileName, where an empty value or "jpg" gives a .jpg name and any other
        /// value gives .png.
        /// </summary>
        public string pictureFormat = "jpg";


        /// <summary>
        /// Removed from the product name before it becomes a folder name. These are the characters
        /// Windows forbids in file names.
        /// </summary>
        private static List<string> invalidCharList = new List<string>()
        {
            "\\",
            "/",
            ":",
            "*",
            "?",
            "\"",
            "|",
            "<",
            ">"
        };

        /// <summary>
        /// Stored on each coroutine capture request, so a newer request replaces the callback of an
        /// older one.
        /// </summary>
        public Action<ScreenshotData> getScreenshotCallbackAction;

        /// <summary>
        /// Lookup order: the cached field, then any instance already in the scene, then a prefab
        /// loaded from Resources. Only the instance created from Resources gets an explicit Init
        /// call here.
        /// </summary>
        public static MobileScreenshotManager Instance()
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MobileScreenshotManager>();
            }

            if (_instance == null)
            {
                // The Resources asset must be named after the short type name,
                // MobileScreenshotManager, and its root must carry this component.
                _instance = (Instantiate(Resources.Load(MobileScreenshotManager.GetShortTypeName<MobileScreenshotManager>())) as GameObject).GetComponent<MobileScreenshotManager>();
                _instance.Init();
            }

            return _instance;
        }

        /// <summary>
        /// Called from Awake and again by Instance after instantiation. It hides the browser and
        /// the auto-show panel and fits screenshotTargetSize to the screen.
        /// </summary>
        public void Init()
        {
            if (!initFlag)
            {
                scrollViewCanvas.gameObject.SetActive(false);
                if (screenshotAutoShow != null)
                {
                    screenshotAutoShow.gameObject.SetActive(false);
                }

                screenshotTargetSize = TextureUtility.GetFitScreenshotSize(screenshotTargetSize);
            }
        }

        public void Awake()
        {
            Init();
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. The object is
        /// renamed to the same short type name that Instance loads from Resources.
        /// </summary>
        public void Reset()
        {
            gameObject.name = GetShortTypeName<MobileScreenshotManager>();
        }

        /// <summary>
        /// dataList is resynchronised only when its count differs from the number of files, and
        /// ScreenshotData objects already loaded are kept. Example: files [C,B,A] and data [B,A].
        /// At i=0, C differs from B, so C is inserted, giving [C,B,A]. The rest then match.
        /// </summary>
        public void Show(int index = 0)
        {
            MobileScreenshotBrowerButton.ClearElementCount();
            screenshotFilePathList = LoadScreenshotPaths();
            if (screenshotFilePathList.Count != dataList.Count)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (!screenshotFilePathList.Contains(dataList[i].path))
                    {
                        // RemoveAt shifts the next item into slot i, so i is decremented to check
                        // that slot again.
                        dataList.RemoveAt(i);
                        i--;
                    }
                }

                for (int i = 0; i < screenshotFilePathList.Count; i++)
                {
                    // The i >= Count test appends new entries once the existing data runs out.
                    if (i >= dataList.Count || screenshotFilePathList[i] != dataList[i].path)
                    {
                        dataList.Insert(i, new ScreenshotData(screenshotFilePathList[i]));
                    }
                }
            }
            
            scrollViewCanvas.Load(dataList, index);
            scrollViewCanvas.gameObject.SetActive(true);
        }

        void CheckAutoShowScreenshotElement(ScreenshotData data)
        {
            // When the auto-show panel does not take the result, the lock is released here.
            // Otherwise inProcess stays true after this call.
            if (!screenshotAutoShow.ShowWithCheck(data))
            {
                UnlockScreenshotProcess();
            }
        }

        /// <summary>
        /// The button is remembered so that Unlock can re-enable it. Passing null forgets any
        /// button stored earlier.
        /// </summary>
        public void LockScreenshotProcess(Button evt = null)
        {
            screenshotButton = evt;
            if (screenshotButton != null)
            {
                screenshotButton.enabled = false;
            }

            inProcess = true;
        }

        public void UnlockScreenshotProcess()
        {
            if (screenshotButton != null)
            {
                screenshotButton.enabled = true;
            }

            inProcess = false;
        }

        /// <summary>
        /// Compares by reference and returns true as soon as any element holds this exact
        /// ScreenshotData instance.
        /// </summary>
        public bool CheckPreloadScreenshotFlag(List<MobileScreenshotElement> preloadList, ScreenshotData data)
        {
            bool flag = false;
            for (int i = 0; i < preloadList.Count; i++)
            {
                if (preloadList[i].data == data)
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        public void Hide()
        {
            scrollViewCanvas.gameObject.SetActive(false);
            // TimeManager.scale is reset only when the view is configured to control it, because
            // its Update keeps the scale at 0 every frame while it is active.
            if (scrollViewCanvas.setTimeScale)
            {
                TimeManager.scale = 1f;
            }
        }

        /// <summary>
        /// Builds folder + yyyyMMddHHmmss + extension: 14 zero-padded digits, which is the pattern
        /// IsScreenshotFileName accepts. Two captures in the same second get the same name, and
        /// TextureToFile deletes the existing file first, so the later capture replaces it.
        /// </summary>
        static string GetFullFileName(string formatStr = "")
        {
            var now = DateTime.Now;
            string dateDir = GetScreenshotFolder();
            // This local shadows the field. For example, "png" or "jpeg" both end up as png, and
            // only "" or "jpg" give jpg.
            string pictureFormat = "png";
            if (string.IsNullOrEmpty(formatStr) || formatStr == "jpg")
            {
                pictureFormat = "jpg";
            }

            if (!pictureFormat.StartsWith("."))
            {
                pictureFormat = "." + pictureFormat;
            }

            return dateDir + string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}{6}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, pictureFormat);
        }

        /// <summary>
        /// Resolution order: the cached value; otherwise persistentDataPath, redirected on Android
        /// to the shared Pictures/Screenshots folder, plus a subfolder named after the product. The
        /// folder is probed by creating and listing it. On any exception the code falls back to
        /// persistentDataPath itself. The result is cached even when the fallback is used.
        /// </summary>
        public static string GetScreenshotFolder()
        {
            if (!string.IsNullOrEmpty(targetSaveFolderPath))
            {
                return targetSaveFolderPath;
            }

            string saveFolderPath = Application.persistentDataPath;
            string backupFolderPath = saveFolderPath;
            if (Application.platform == RuntimePlatform.Android)
            {
                // The path is cut just before "Android", so a path of the form X/Android/data/...
                // becomes X/Pictures/Screenshots.
                int index = saveFolderPath.IndexOf("Android");
                if (index != -1)
                {
                    saveFolderPath = saveFolderPath.Substring(0, index);
                    saveFolderPath += "Pictures";
                    saveFolderPath += FolderSeparatedStr(saveFolderPath);
                    saveFolderPath += "Screenshots";
                }
            }

            if (!saveFolderPath.EndsWith(FolderSeparatedStr(saveFolderPath)))
            {
                saveFolderPath += FolderSeparatedStr(saveFolderPath);
            }

            saveFolderPath += RemoveInvlidFileNameChar(Application.productName);
            saveFolderPath += FolderSeparatedStr(saveFolderPath);
            try
            {
                if (!Directory.Exists(saveFolderPath))
                {
                    Directory.CreateDirectory(saveFolderPath);
                }

                // The returned list is discarded. The call is a probe that throws when listing is
                // not permitted, which sends control to the fallback below.
                Directory.GetFiles(saveFolderPath);
            }
            catch (System.Exception)
            {
                Debug.LogError("ScreenShot --> Save Folder:" + saveFolderPath + " Access Denied! --> Use Self persistentDataPath Folder:" + backupFolderPath);
                // The fallback adds only a trailing separator and no product-name subfolder.
                saveFolderPath = backupFolderPath;
                saveFolderPath += FolderSeparatedStr(saveFolderPath);
            }

            Debug.Log("ScreenShot Folder: " + saveFolderPath);
            targetSaveFolderPath = saveFolderPath;
            return targetSaveFolderPath;
        }

        /// <summary>
        /// Strips every listed character, for example "A:B/C" becomes "ABC".
        /// </summary>
        public static string RemoveInvlidFileNameChar(string filename)
        {
            for (int i = 0; i < invalidCharList.Count; i++)
            {
                filename = filename.Replace(invalidCharList[i], "");
            }

            return filename;
        }

        public ScreenshotData GetScreenshot(Camera targetCamera, Button evt = null)
        {
            // A null camera returns null before any lock is taken.
            if (targetCamera == null)
                return null;

            var list = new List<Camera>();
            list.Add(targetCamera);

            return GetScreenshot(list, evt);
        }

        /// <summary>
        /// Synchronous path. When busy it returns null and changes nothing. Otherwise it locks,
        /// renders, saves and hands the result to auto-show. screenshotAutoShow must be assigned,
        /// because it is used without a null check.
        /// </summary>
        public ScreenshotData GetScreenshot(List<Camera> targetCameraList, Button evt = null)
        {
            if (inProcess)
                return null;

            LockScreenshotProcess(evt);

            currnetScreenshotData = CaptureCameraScreenshot(targetCameraList, GetFullFileName(pictureFormat));

            CheckAutoShowScreenshotElement(currnetScreenshotData);

            if (screenshotAutoShow.enableAutoShow && screenshotAutoShow.setTimeScale)
            {
                TimeManager.scale = 0f;
            }

            return currnetScreenshotData;
        }

        /// <summary>
        /// Coroutine path that captures the whole rendered frame, including UI. When busy the
        /// request is dropped and the callback is never called. Otherwise the result arrives later
        /// through GetScreenshotResult.
        /// </summary>
        public void GetScreenshot(Button evt = null, Action<ScreenshotData> callback = null)
        {
            if (inProcess)
                return;
            
            LockScreenshotProcess(evt);
            getScreenshotCallbackAction = callback;

            // The pause is applied before the coroutine starts, so the freeze takes effect before
            // the capture frame ends.
            if (screenshotAutoShow.enableAutoShow && screenshotAutoShow.setTimeScale)
            {
                TimeManager.scale = 0f;
            }
            StartCoroutine(RenderScreenToTexture(GetScreenshotResult));
        }

        void GetScreenshotResult(ScreenshotData data)
        {
            // The auto-show check, which may release the lock, runs before the caller's callback.
            CheckAutoShowScreenshotElement(data);

            if (getScreenshotCallbackAction != null)
            {
                getScreenshotCallbackAction(data);
            }
        }

        public IEnumerator RenderScreenToTexture(Action<ScreenshotData> callback)
        {
            // ReadPixels is only valid after rendering finishes, so the coroutine waits for the
            // end of the frame to read the complete image, including overlay UI.
            yield return new WaitForEndOfFrame();

            var rect = new Rect(0, 0, Screen.width, Screen.height);
            // RGB24 drops alpha from the captured image.
            var screenShot = TextureUtility.CreateTexture((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();

            currnetScreenshotData = TextureToFile(DealScreenShot(screenShot), GetFullFileName(pictureFormat));
            if (callback != null)
                callback(currnetScreenshotData);
        }

        private ScreenshotData CaptureCameraScreenshot(List<Camera> cameraList, string path)
        {
            return CaptureCameraScreenshot(cameraList, Screen.width, Screen.height, path);
        }

        /// <summary>
        /// Every camera in list order renders into the same render texture, so later cameras draw
        /// over earlier ones according to their clear flags. The pixels are then read back, the
        /// cameras are detached and the texture is freed.
        /// </summary>
        private ScreenshotData CaptureCameraScreenshot(List<Camera> cameraList, int width, int height, string path)
        {
            var rect = new Rect(0, 0, width, height);
            var renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 24);

            for (int i = 0; i < cameraList.Count; i++)
            {
                cameraList[i].targetTexture = renderTexture;
                cameraList[i].Render();
            }

            // ReadPixels reads from RenderTexture.active, so the texture must be made active
            // before reading.
            RenderTexture.active = renderTexture;
            var screenShot = TextureUtility.CreateTexture((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();

            for (int i = 0; i < cameraList.Count; i++)
            {
                // Clearing targetTexture sends the cameras back to rendering on screen.
                cameraList[i].targetTexture = null;
            }

            RenderTexture.active = null;
            // Destroy cannot be used outside play mode, so DestroyImmediate is used in the editor.
            if (Application.isPlaying)
            {
                Destroy(renderTexture);
            }
            else
            {
                DestroyImmediate(renderTexture);
            }

            return TextureToFile(DealScreenShot(screenShot), path);
        }

        public Texture2D DealScreenShot(Texture2D source)
        {
            // Scaling runs before the logo is combined, so the logo is not resized by the
            // screenshot scaling.
            if (limitScreenshotSize)
            {
                source = TextureUtility.ScaleTexture(source, (int)screenshotTargetSize.x, (int)screenshotTargetSize.y);
            }

            if (addLogo && screenshotLogo != null)
            {
                source = TextureUtility.CombineTexture(source, screenshotLogo, screenshotLogotAnchor, screenshotLogoAlpha);
            }

            return source;
        }

        /// <summary>
        /// Lists the save folder and keeps only timestamp-named files. Because the names are
        /// zero-padded timestamps, a descending ordinal sort puts the newest first. Errors are
        /// logged and yield an empty list.
        /// </summary>
        private static List<string> LoadScreenshotPaths()
        {
            List<string> paths = new List<string>();
            List<FileInfo> infoList = new List<FileInfo>();

            try
            {
                string folderPath = GetScreenshotFolder();
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                DirectoryInfo dInfo = new DirectoryInfo(folderPath);
                FileInfo[] infos = dInfo.GetFiles();

                if (infos != null && infos.Length > 0)
                {
                    infoList.AddRange(infos);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Search screenshots path error :" + ex.Message);
            }

            for (int i = 0; i < infoList.Count; i++)
            {
                if (IsScreenshotFileName(infoList[i].Name))
                {
                    paths.Add(infoList[i].FullName);
                }
            }

            paths.Sort(delegate(string a, string b)
            {
                // The comparison is negated to sort in descending order.
                return -String.CompareOrdinal(a, b);
            });

            return paths;
        }

        /// <summary>
        /// Matches names produced by GetFullFileName: 14 digits followed by ".jpg" or ".png".
        /// </summary>
        private static bool IsScreenshotFileName(string name)
        {
            string ext = Path.GetExtension(name).ToLowerInvariant();
            string stem = Path.GetFileNameWithoutExtension(name);
            // The extension is lowercased, so ".JPG" also passes. The stem must be exactly 14
            // characters long.
            if ((ext != ".jpg" && ext != ".png") || stem.Length != 14)
            {
                return false;
            }

            for (int i = 0; i < stem.Length; i++)
            {
                if (!char.IsDigit(stem[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// path and tex are filled in only after a successful write. For an empty path, or on any
        /// exception, the returned ScreenshotData keeps its defaults. PNG is chosen when the path
        /// contains "png" anywhere; otherwise JPG is written at quality 100.
        /// </summary>
        public static ScreenshotData TextureToFile(Texture2D tex, string path)
        {
            ScreenshotData data = new ScreenshotData();

            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }

                    byte[] bytes = null;

                    if (path.Contains("png"))
                    {
                        bytes = ImageConversion.EncodeToPNG(tex);
                    }
                    else
                    {
                        bytes = ImageConversion.EncodeToJPG(tex, 100);
                    }

                    // Compression happens after encoding, so the file holds the uncompressed
                    // pixels and only the texture kept in memory is compressed.
                    tex.Compress(false);
                    tex.Apply();

                    // The folder is everything before the last separator, and the separator is
                    // picked by FolderSeparatedStr from this same path.
                    string folderPath = path.Substring(0, path.LastIndexOf(FolderSeparatedStr(path)));
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }

                    File.WriteAllBytes(path, bytes);

                    Debug.Log("Save Screenshot " + path);
                    
                    data.path = path;
                    data.tex = tex;
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.Message);
                }
            }
            else
            {
                Debug.Log("invalid file path");
            }

            return data;
        }

        /// <summary>
        /// Returns "/" when the path contains any forward slash, otherwise a backslash. An empty
        /// path tests persistentDataPath instead. For example, "C:\a\b" gives "\" and "C:/a\b"
        /// gives "/".
        /// </summary>
        public static string FolderSeparatedStr(string path = "")
        {
            if (string.IsNullOrEmpty(path))
                path = Application.persistentDataPath;
            if(path.LastIndexOf("/") != -1)
            {
                return "/";
            }

            return "\\";
        }

        /// <summary>
        /// Type.ToString includes the namespace, so only the text after the last dot is kept. For
        /// example, MobileScreenshot.MobileScreenshotManager becomes MobileScreenshotManager.
        /// </summary>
        public static string GetShortTypeName<T>()
        {
            string name = typeof(T).ToString();
            if (name.LastIndexOf(".") != -1)
            {
                name = name.Substring(name.LastIndexOf(".") + 1);
            }

            return name;
        }

        public static Vector2 GetFitScreenSize(Vector2 initSize)
        {
            Vector2 targetSize = new Vector2(Screen.width, Screen.height);
            if (Screen.width > targetSize.x)
            {
                targetSize /= Screen.width / initSize.x;
            }

            return targetSize;
        }

        /// <summary>
        /// Deletes only files that match the screenshot name pattern. The first failed delete stops
        /// the loop and is logged, and the remaining files stay.
        /// </summary>
        public void ClearAllScreenshots()
        {
            List<string> list = LoadScreenshotPaths();
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    File.Delete(list[i]);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Clear Screenshot Error : " + ex.Message);
            }

            // The list is cleared only while the browser is visible. Reloading with -1 keeps the
            // current position and shows the empty tip.
            if (scrollViewCanvas.gameObject.activeSelf)
            {
                dataList.Clear();
                scrollViewCanvas.Load(dataList, -1);
            }

            MobileScreenshotBrowerButton.ClearElementCount();
        }
    }
}

/*
 * Switches scenes from drop-downs or buttons and shows loading progress. Start fills each
 * DropDownItem in changeButton with the names from sceneListPrefa, selects the active scene, and
 * then listens for changes, so picking a name calls LoadScene. Loading is asynchronous only when
 * loadingProcessInfoRoot is assigned; scene activation is then held back for one second through a
 * DOTween delayed call while Update draws loadingAsync's progress. Without that root, scenes load
 * synchronously and no progress is shown.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour
{
    /// <summary>
    /// Async loading is chosen only by whether a progress panel exists to show it.
    /// </summary>
    private bool asyncFlag
    {
        get
        {
            return loadingProcessInfoRoot!=null;
        }
    }
    public Transform loadingProcessInfoRoot;
    public Text loadingPercentText;

    public Image loadingSprite;
    public List<DropDownItem> changeButton = new List<DropDownItem>();

    AsyncOperation loadingAsync;

    public SceneLoadingList sceneListPrefa;
    void Start()
    {
        if (sceneListPrefa != null)
        {
            for (int i = 0; i < changeButton.Count; i++)
            {
                // Init runs before the listener is added, so selecting the current scene at
                // startup does not trigger a load.
                changeButton[i].Init(sceneListPrefa.sceneList, GetCurrentSceneName());
                changeButton[i].ValueChangeEvent.AddListener(LoadScene);
            }
        }

        if(loadingSprite!=null)
        {
            loadingSprite.fillAmount = 0;
        }


    }

    void Update()
    {
        if (loadingProcessInfoRoot != null)
        {
            // With no load in flight, the bar, text and panel are reset and the panel is hidden.
            if (loadingAsync == null)
            {
                SetFillAmount(loadingSprite, 0);
                FillInfo(loadingPercentText, "");
                SetActive(loadingProcessInfoRoot, false);
            }
            else
            {
                // While allowSceneActivation is false, Unity stops progress at 0.9, so the display
                // stays at 90.00% until the delayed call releases it; a progress of 0.5 reads
                // 50.00%.
                SetFillAmount(loadingSprite, loadingAsync.progress);
                FillInfo(loadingPercentText, (loadingAsync.progress * 100).ToString("f2") + "%");
                SetActive(loadingProcessInfoRoot, true);
            }
        }
    }

    private static void FillInfo(Text text, string info)
    {
        if (text != null)
        {

            text.text = info;
        }
    }

    private void SetFillAmount(Image image, float value)
    {
        if (image != null)
        {

            image.fillAmount = value;
        }
    }

    public void Reload()
    {
        ApplicationLoadLevel(GetCurrentSceneName(), asyncFlag);
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    public void LoadScene(DropDownItem evt)
    {
        LoadScene(evt.Value);
    }
    public void LoadScene(string sceneName="")
    {
        // An empty or null name loads build index 0.
        if (string.IsNullOrEmpty(sceneName))
        {
            ApplicationLoadLevel(0, asyncFlag);
        }
        else
        {
            ApplicationLoadLevel(sceneName, asyncFlag);
        }
    }

    public void ApplicationLoadLevel(int index, bool isAsync)
    {
        Debug.LogError("ApplicationLoadLevel -> index" + index + " -> isAsync" + isAsync + " Time " + Time.realtimeSinceStartup);
        if (isAsync)
        {
            loadingAsync = LoadLevelAsync(index);
            // Activation waits at least one second even if loading finishes sooner, so the
            // progress panel stays visible briefly.
            loadingAsync.allowSceneActivation = false;
            DOVirtual.DelayedCall(1, () =>
            {
                loadingAsync.allowSceneActivation = true;
            });
        }
        else
        {
            loadingAsync = null;
            LoadLevel(index);
        }
    }
    public void ApplicationLoadLevel(string name, bool isAsync)
    {
        Debug.LogError("ApplicationLoadLevel -> name" + name + " -> isAsync" + isAsync + " Time " + Time.realtimeSinceStartup);

        if (isAsync)
        {
            loadingAsync = LoadLevelAsync(name);
            loadingAsync.allowSceneActivation = false;
            DOVirtual.DelayedCall(1, () =>
            {
                loadingAsync.allowSceneActivation = true;
            });
        }
        else
        {
            loadingAsync = null;
            LoadLevel(name);
        }
    }

    public static void LoadLevel(int index)
    {
        SceneManager.LoadScene(index);
    }
    public static void LoadLevel(string name)
    {
        SceneManager.LoadScene(name);
    }
    public static AsyncOperation LoadLevelAsync(int index)
    {
        return SceneManager.LoadSceneAsync(index);
    }
    public static AsyncOperation LoadLevelAsync(string name)
    {
        return SceneManager.LoadSceneAsync(name);
    }
    /// <summary>
    /// Changes the active state only when it differs, and does nothing for a null item.
    /// </summary>
    public void SetActive<T>(T item, bool flag) where T : Component
    {
        if (item != null)
        {
            if (item.gameObject.activeSelf != flag)
            {
                item.gameObject.SetActive(flag);
            }
        }
    }
    public void SetActive(GameObject item, bool flag)
    {
        if (item != null)
        {
            if (item.activeSelf != flag)
            {
                item.SetActive(flag);
            }
        }
    }
    public static string GetCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
}

/*
 * Lazily created, persistent manager for the one SceneItem loaded additively beside the main
 * scene. GetSingle builds it on first call and pulls the scene data and the player's saved scene
 * name from Main. LoadScene refreshes the current SceneItem when the name matches; otherwise it
 * destroys that item and additively loads the requested scene. SceneItem.Awake registers itself
 * through nowScene, and the getter also finds one with FindObjectOfType when none is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using GameDataEditor;

public class MultiSceneManage : MonoBehaviour
{

    private static MultiSceneManage single = null;

    public List<GDESceneDataData> sceneDataDatas = null;
    [HideInInspector]
    public static string nowSceneName = "scene1";

    private SceneItem now_Scene;
    public SceneItem nowScene
    {
        get
        {
            if (now_Scene == null)
            {
                now_Scene = GameObject.FindObjectOfType<SceneItem>();
            }

            return now_Scene;
        }
        set
        {
            now_Scene = value;

        }
    }

    void Start()
    {
        
    }



    public void LoadScene(string _sceneName = "scene1")
    {

        if (nowScene != null)
        {
            // now_Scene is safe to read here because the nowScene getter just filled it.
            if (now_Scene.sceneName != _sceneName)
            {
                Destroy(now_Scene.gameObject);
                LoadOneScene(_sceneName);
            }
            else
            {
                // Same scene requested: the existing item is refreshed instead of being reloaded.
                now_Scene.FillInfo();
            }
        }
        else
        {
            LoadOneScene(_sceneName);
        }

    }

    /// <summary>
    /// Re-scans for a SceneItem and destroys it only when its name differs, returning true just in
    /// that case; it returns false when no item is found or the names match.
    /// </summary>
    public bool CheckDestroyScene(string _sceneName = "scene1")
    {
        now_Scene = GameObject.FindObjectOfType<SceneItem>();
        if (now_Scene)
        {
            if (now_Scene.sceneName != _sceneName)
            {
                Destroy(now_Scene.gameObject);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }

    void LoadOneScene(string _sceneName = "scene1")
    {
        // The name is recorded before loading so it reflects the requested scene.
        nowSceneName = _sceneName;
        Application.LoadLevelAdditive(_sceneName);

        now_Scene = GameObject.FindObjectOfType<SceneItem>();
    }

    public static MultiSceneManage GetSingle()
    {
        if (single == null)
        {
            GameObject pObj = new GameObject();
            pObj.name = "MultiSceneManage";
            DontDestroyOnLoad(pObj);
            single = pObj.AddComponent<MultiSceneManage>();
            // Assigned right after AddComponent, before the instance is handed to any caller.
            single.sceneDataDatas = Main.Sington().GetAnyData<GDESceneDataData>("SceneData");

            nowSceneName = Main.Sington().GetUserData().nowScene;
            return single;
        }

        return single;
    }




    /// <summary>
    /// Coroutine: waits one fixed-update step, then gathers the target's direct children into a
    /// local list.
    /// </summary>
    public IEnumerator DestroyObj(Transform _target)
    {
        List<GameObject> childen = new List<GameObject>();

        yield return new WaitForFixedUpdate();
        for (int i = 0; i < _target.childCount; i++)
        {
            childen.Add(_target.GetChild(i).gameObject);
        }
    }
}

/*
 * Shows elapsed real time, writes Unity's application paths into an input field, and copies listed
 * StreamingAssets files into the cache directory given by PromotSystem.PromotCache. The
 * WriteItemToCache coroutine loads each file with WWW, waits across frames until it finishes, and
 * saves its bytes unless WWW reports an error or the cache path contains the StreamingAssets path.
 * Every status line goes through AsppendInfo, which appends to infoText, or logs it as an error
 * when no field is assigned.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogApplicationPath : MonoBehaviour
{
	public Text timeText;
	public InputField infoText;
	public static string CachesDir
	{
		get
		{
			return PromotSystem.PromotCache.CachesDir;
		}
	}
	private static string SaveFileToCachesDir(string fileName, byte[] data)
	{
		return PromotSystem.PromotCache.SaveFileToCachesDir(fileName, data, false);
	}
	/// <summary>
	/// Receives Time.realtimeSinceStartup as argument {0}; a format such as "{0:F1}" would show
	/// 12.3 after about twelve seconds.
	/// </summary>
	public string timeFormat = "{0}";
	public List<string> ItemPaths = new List<string>();
	private void Start()
	{

	}

	private void Update()
	{
		if (timeText != null)
		{
			timeText.text = string.Format(timeFormat, Time.realtimeSinceStartup);
		}
	}

	public void OpenCacheFolder()
	{
		Application.OpenURL(CachesDir);
	}
	public void TryToCacheItem()
	{
		StartCoroutine(WriteItemToCache(ItemPaths));
	}
	public IEnumerator WriteItemToCache(List<string> ItemPaths)
	{
		AsppendInfo("Start ToCache Item Count:" + ItemPaths.Count);
		for (int i = 0; i < ItemPaths.Count; i++)
		{
			var fileName = ItemPaths[i];
			AsppendInfo("WriteItemToCache:  " + fileName);
			var pathleLink = Application.streamingAssetsPath + "/" + fileName;
			if (Application.isEditor)
			{
				pathleLink = "file://" + pathleLink;
			}

			AsppendInfo("WriteItemToCache:  " + pathleLink);

			WWW www = new WWW(pathleLink);

			// The code polls once per frame until the download completes; the try block starts
			// only after this loop because C# forbids a yield inside a try that has a catch.
			while (!www.isDone)
			{
				yield return new WaitForEndOfFrame();
			}
			try
			{


				if (!string.IsNullOrEmpty(www.error))
				{
					AsppendInfo("www.error:     " + www.error);
				}
				else if (CachesDir.Contains(Application.streamingAssetsPath))
				{
					AsppendInfo("Ignore Same streamingAssetsPath:");
				}
				else
				{
					var result = SaveFileToCachesDir(fileName, www.bytes);
					AsppendInfo("Write ToCache File :" + result);
				}
			}
			catch (System.Exception e)
			{
				AsppendInfo("Write ToCache File Error:" + e.Message);
			}

			yield return new WaitForEndOfFrame();
		}
		AsppendInfo("End ToCache Item Count:" + ItemPaths.Count);
		yield return new WaitForEndOfFrame();
	}

	public void LogApplicationPathInfo()
	{
		if (infoText)
		{
			// Earlier output is cleared so the path listing starts from an empty field.
			infoText.text = "";
		}
		AsppendInfo(" Caculate CachesDir:             " + CachesDir);
		AsppendInfo(" Application.dataPath:           " + Application.dataPath);
		AsppendInfo(" Application.temporaryCachePath: " + Application.temporaryCachePath);
		AsppendInfo(" Application.persistentDataPath: " + Application.persistentDataPath);
		AsppendInfo(" Application.streamingAssetsPath:" + Application.streamingAssetsPath);
	}

	public void Reload()
	{
		Application.LoadLevel(SceneManager.GetActiveScene().name);
	}

	public void Quit()
	{
		if (!Application.isEditor)
			Application.Quit();
	}

	public void AsppendInfo(string info)
	{
		info += " ->Time  " + Time.realtimeSinceStartup;
		if (infoText != null)
		{
			infoText.text += "\n" + info;
		}
		else
		{
			Debug.LogError(info);
		}
	}

}

using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A full-screen black image that fades in over a time, lets something happen behind it (a scene
/// load, or a method called by name on a receiver), stays black for keepTime and fades out over
/// the same time. One fade runs at a time; calls made while it runs are ignored. The fades run on
/// unscaled time. The image lives on a canvas that is built on first use and kept across scenes.
/// </summary>
public class FadeEffect : MonoBehaviour
{
	private static FadeEffect instance;
	public Image image;
	public bool isFading;

	public static void DoChangeScene(string sceneName, float fadeTime, float keepTime)
	{
		Fade(fadeTime, keepTime, () => SceneManager.LoadScene(sceneName));
	}

	public static void DoFade(float fadeTime, GameObject receiver, string methodName, float keepTime = 0f)
	{
		Fade(fadeTime, keepTime, () =>
		{
			if (receiver != null)
			{
				receiver.SendMessage(methodName);
			}
		});
	}

	private static void Fade(float fadeTime, float keepTime, TweenCallback action)
	{
		FadeEffect fade = GetInstance();
		if (fade.isFading)
		{
			return;
		}
		fade.isFading = true;
		Image image = fade.image;
		image.DOFade(1f, fadeTime).SetUpdate(true).OnComplete(() =>
		{
			action();
			image.DOFade(0f, fadeTime).SetDelay(keepTime).SetUpdate(true).OnComplete(() => fade.isFading = false);
		});
	}

	private static FadeEffect GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<FadeEffect>();
		}
		if (instance == null)
		{
			GameObject canvas = new GameObject("FadeEffect", typeof(Canvas));
			DontDestroyOnLoad(canvas);
			instance = canvas.AddComponent<FadeEffect>();
			instance.image = new GameObject("FadeImage", typeof(RectTransform)).AddComponent<Image>();
			RectTransform rect = instance.image.rectTransform;
			rect.SetParent(canvas.transform, false);
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
			instance.image.color = new Color(0f, 0f, 0f, 0f);
		}
		return instance;
	}
}

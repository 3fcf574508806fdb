using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A frame animation on a UI image: shows sprites one after another, frameTime seconds each.
/// StartPlay loops it; PlayOnce plays it once, calls back at the end and keeps the last frame.
/// ignoreTimeScale runs it on unscaled time.
/// </summary>
public class UiAnimation : MonoBehaviour
{
	public Image image;
	public Sprite[] sprites = new Sprite[0];
	public float frameTime = 0.1f;
	public bool ignoreTimeScale = true;
	public bool isPlaying;
	public bool loop;
	public int frame;
	private float timer;
	private UnityAction endAction;

	public void StartPlay()
	{
		Play(true, null, ignoreTimeScale);
	}

	public void PlayOnce(bool ignoreTimeScale)
	{
		Play(false, null, ignoreTimeScale);
	}

	public void PlayOnce(UnityAction endAction, bool ignoreTimeScale)
	{
		Play(false, endAction, ignoreTimeScale);
	}

	private void Play(bool loop, UnityAction endAction, bool ignoreTimeScale)
	{
		if (image == null)
		{
			image = GetComponent<Image>();
		}
		this.loop = loop;
		this.endAction = endAction;
		this.ignoreTimeScale = ignoreTimeScale;
		gameObject.SetActive(true);
		isPlaying = true;
		frame = 0;
		timer = 0f;
		ShowFrame();
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		timer += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float step = Mathf.Max(frameTime, 0.01f);
		while (isPlaying && timer >= step)
		{
			timer -= step;
			if (frame + 1 < sprites.Length)
			{
				frame++;
			}
			else if (loop)
			{
				frame = 0;
			}
			else
			{
				isPlaying = false;
				if (endAction != null)
				{
					endAction();
				}
				return;
			}
			ShowFrame();
		}
	}

	private void ShowFrame()
	{
		if (image != null && frame < sprites.Length)
		{
			image.sprite = sprites[frame];
		}
	}
}

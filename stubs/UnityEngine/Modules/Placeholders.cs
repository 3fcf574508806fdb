// Stand-in for the art a Unity build would hold: Resources.Load of a missing sprite, texture, audio
// clip or material gives a blank placeholder (a missing prefab stays null).
using System;

namespace UnityEngine
{
	internal static class Placeholders
	{
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Install()
		{
			Resources.s_Placeholder = Make;
		}

		static Object Make(Type type, string path)
		{
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1, TextureFormat.RGBA32, false);
			if (type == typeof(AudioClip)) return AudioClip.Create(path, 0, 1, 44100, false);
			if (type == typeof(Material)) return new Material(Shader.Find("Standard"));
			return null;
		}
	}
}

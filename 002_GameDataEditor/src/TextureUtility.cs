/*
 * Static helpers for Texture2D: a solid-color fill, a same-format copy, a bilinear resize, and
 * compositing a logo onto a copy of a texture at one of nine anchors. Each of these returns a new
 * texture with Apply already called, and the component holds no state. GetFitScreenshotSize picks
 * a capture size from the screen, no larger than a requested longest side.
 */
using UnityEngine;

public class TextureUtility : MonoBehaviour {

	public static Vector2 GetFitScreenshotSize(Vector2 initSize){
		Vector2 size = new Vector2(Screen.width,Screen.height);
		float maxInit = Mathf.Max(initSize.x,initSize.y);
		float max = Mathf.Max(size.x,size.y);
		// Example: screen 1920×1080 with init 1024×768 gives 1024 / 1920 = 0.533, floored to 0.5
		// in 0.05 steps, so 960×540; each side is then floored to a multiple of 8, giving 960×536.
		// A smaller screen keeps its own size.
		if(max > maxInit){
			float scale = (int)(maxInit / max / 0.05f) * 0.05f;
			size *= scale;
		}
		size.x = (int)(size.x / 8) * 8;
		size.y = (int)(size.y / 8) * 8;
		Debug.Log(string.Format("Screen Size ({0}, {1}), Target Size ({2}, {3})",Screen.width, Screen.height, (int)size.x, (int)size.y));
		return size;
	}

	#region Combine And Colorful Texture

	public static Texture2D CombineTexture(Texture2D source, Texture2D logoTexture, TextAnchor logoAnchor, float logoAlpha = 1f){
		// A null logo returns the same source instance, not a copy.
		if(logoTexture == null) {
			return source;
		}
		Texture2D result = CreateTexture(source.width, source.height, source.format);
		// Blended pixels are written into this array, which becomes the new texture, so source is
		// left unmodified.
		Color[] sourcColors = source.GetPixels();
		Color[] logoColors = logoTexture.GetPixels();
		int sourceX = 0;
		int sourcY = 0;
		for (int x = 0; x < logoTexture.width; x++) {
			for(int y = 0; y < logoTexture.height; y++){
				GetIndex(ref logoAnchor,ref logoTexture, ref source, ref x, ref y, out sourceX, out sourcY);
				Color sourceColor = source.GetPixel(sourceX, sourcY);
				Color additionColor = logoColors[LengthIndex(logoTexture.width, logoTexture.height, x, y)];
				sourcColors[LengthIndex(source.width, source.height, sourceX, sourcY)] = CaculateCombineColor(sourceColor,additionColor, logoAlpha);
			}
		}
		result.SetPixels(sourcColors);
		result.Apply();
		return result;
	}

	public static Texture2D CreateColorTexture(Color targetColor, Vector2 size){
		int width = (int)size.x;
		int height = (int)size.y;
		return CreateColorTexture(ref targetColor, width, height);
	}

	public static Texture2D CreateColorTexture(ref Color targetColor, int width, int height){
		// RGB24 has no alpha channel, so the alpha of targetColor is not kept.
		Texture2D result = CreateTexture(width, height, TextureFormat.RGB24);
		Color[] colors = new Color[width * height];
		for(int i = 0; i < colors.Length; i++){
			colors[i] = targetColor;
		}
		result.SetPixels(colors);
		result.Apply();
		return result;
	}

	public static Texture2D CreateTexture(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false){
		return new Texture2D(width, height, format, mipmap);
	}

	public static Texture2D InstanceTexture(Texture2D source){
		Texture2D result = CreateTexture(source.width, source.height, source.format);
		result.SetPixels(source.GetPixels());
		result.Apply();
		return result;
	}

	public static Texture2D ScaleTexture(Texture2D source, Vector2 targetSize){
		int targetWidth = (int)targetSize.x;
		int targetHeight = (int)targetSize.y;
		return ScaleTexture(source, targetWidth, targetHeight);
	}

	public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight){
		Texture2D result = CreateTexture(targetWidth, targetHeight, source.format);
		for(int y = 0; y < result.height; y++){
			for(int x = 0; x < result.width; x++){
				// Samples at normalized x / width, so output pixel 0 reads source UV 0 and the
				// last pixel stops one step short of 1.
				float px = (float)x / (float)result.width;
				float py = (float)y / (float)result.height;
				Color newColor = source.GetPixelBilinear(px, py);
				result.SetPixel(x, y, newColor);
			}
		}
		result.Apply();
		return result;
	}

	#endregion

	#region SubFunction

	static int LengthIndex(int width, int height,int x, int y){
		// Row-major index matching the GetPixels order, with rows counted from the bottom: x 3, y
		// 2 in width 10 gives 23.
		int result = y * width + x;
		return result;
	}

	static void GetIndex(ref TextAnchor anchor, ref Texture2D small, ref Texture2D big, ref int smallX, ref int smallY, out int bigX, out int bigY){
		// Texture y grows upward, so Lower anchors keep y unchanged. Center example: big width
		// 1920 and small 200 give an offset of 860, and Right gives 1720; integer division floors
		// odd differences.
		if(anchor == TextAnchor.LowerLeft || anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.UpperLeft){
			bigX = smallX;
		}else if(anchor == TextAnchor.LowerCenter || anchor == TextAnchor.MiddleCenter || anchor == TextAnchor.UpperCenter){
			bigX = (big.width - small.width) / 2 + smallX;
		}else{
			bigX = big.width - small.width + smallX;
		}
		if(anchor == TextAnchor.LowerLeft || anchor == TextAnchor.LowerCenter || anchor == TextAnchor.LowerRight){
			bigY = smallY;
		}else if(anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.MiddleCenter || anchor == TextAnchor.MiddleRight){
			bigY = (big.height - small.height) / 2 + smallY;
		}else{
			bigY = big.height - small.height + smallY;
		}
	} 

	private static float CaculateCombineAlpha(float alpha1, float alpha2){
		return alpha1 + alpha2 - alpha1 * alpha2;
	}

	private static float CaculateCombineRGB(float rgb1, float alpha1, float rgb2, float alpha2){
		return rgb1 * (1 - alpha2) + rgb2 * alpha2;
	}

	private static Color CaculateCombineColor(Color sourceColor, Color additionColor,float additionStrength){
		// The logo alpha is scaled by logoAlpha while the source alpha is kept: source r 0.2, logo
		// r 1, logo a 0.5 and strength 0.5 give 0.2 × 0.75 + 1 × 0.25 = 0.4.
		additionColor.a *= additionStrength;
		sourceColor.r = CaculateCombineRGB(sourceColor.r, sourceColor.a, additionColor.r, additionColor.a);
		sourceColor.g = CaculateCombineRGB(sourceColor.g, sourceColor.a, additionColor.g, additionColor.a);
		sourceColor.b = CaculateCombineRGB(sourceColor.b, sourceColor.a, additionColor.b, additionColor.a);
		return sourceColor;
	}
	#endregion
}

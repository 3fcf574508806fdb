// The start: does the Unity player's part and no more. It sets the build's scene list, builds the
// splash scene's objects as the scene file would (a Canvas with the Image template and a
// SplashScreen with two logos), runs the player loop until the SplashScreen activates the next
// scene, and prints each scene change. Preferences are kept between runs, so the first run goes to
// the first-start scene and later runs to build index 1.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityHost;

static class Program
{
	static int Main(string[] args)
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-host", "playerprefs.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(prefs));
		Host.Reset(prefs);
		Host.echo = args.Length > 0 && args[0] == "-v";
		Host.SetScenes("Splash", "Cover", "Garage", "Loading", "ingame", "SceneSelect");
		Host.OnSceneLoad("Splash", BuildSplash);
		RegisterSDKPrefabs();
		SceneManager.activeSceneChanged += (from, to) => Console.WriteLine("scene: " + (from.IsValid() ? from.name : "(none)") + " -> " + to.name);

		Host.LoadScene("Splash");
		bool left = Host.RunUntil(() => SceneManager.GetActiveScene().name != "Splash", 30f);
		Host.Frame(10);
		Application.Quit();
		Console.WriteLine(left ? "started: " + SceneManager.GetActiveScene().name + " after " + Time.realtimeSinceStartup.ToString("0.0") + " s" : "the splash screen did not end");
		return left ? 0 : 1;
	}

	// The prefabs in Resources that SDKManager.Instance() and IronSourceAdsManagers.Instance() load:
	// SDKManager with its publisher and app infos, and the ad manager with the SDK's events prefab.
	// The manager makes FirebaseSington, PromotSystemManagers and AppVersionAction itself.
	static void RegisterSDKPrefabs()
	{
		var ads = Prefab("IronSourceAdsManagers").AddComponent<IronSourceAdsManagers>();
		ads.ironSourceEventsPrefab = Prefab("IronSourceEventsPrefab").AddComponent<IronSourceEvents>();
		var sdk = Prefab("SDKManager").AddComponent<SDKManager>();
		sdk.publisherInfos = sdk.gameObject.AddComponent<PublisherInfos>();
		sdk.appInfos = sdk.gameObject.AddComponent<AppInfos>();
	}

	// An asset object: its components wake only in the copies Instantiate makes.
	static GameObject Prefab(string path)
	{
		var go = new GameObject(path);
		Host.RegisterResource(path, go);
		return go;
	}

	static void BuildSplash()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var template = new GameObject("SplashImage", typeof(RectTransform), typeof(Image));
		template.transform.SetParent(canvas.transform, false);
		template.SetActive(false);
		var splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
		splash.splashImage = template.GetComponent<Image>();
		splash.firstStartUpScene = "Garage";
		splash.splashAnims = new[]
		{
			new SplashScreen.SplashImage { splashSprite = Resources.Load<Sprite>("Logo/Publisher"), useScale = true },
			new SplashScreen.SplashImage { splashSprite = Resources.Load<Sprite>("Logo/Game") },
		};
	}
}

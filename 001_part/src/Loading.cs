/*
 * Runs a loading screen. LoadScene stores the target and fades into the loading scene, which then
 * either loads the target asynchronously and shows its progress, or waits keepTime seconds before
 * fading on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	
	public static string loadName;
	AsyncOperation async ;
	public bool isAsync=true;
	int progress;
	public float value =0;
	public float keepTime;
	float totleTime=0;
	bool isStart=false;
	public Text LoadingText;
	public Image LoadingImage;
	void Start () {
		TimeManager.scale = 1;
		totleTime = keepTime;
		if(isAsync)
			Invoke("StartLoadScene",1);
	}
	void StartLoadScene()
	{
		StartCoroutine (loadScene ());
	}
	IEnumerator loadScene() {
		yield return new WaitForEndOfFrame();
		// isStart is set only after async is assigned, so Update never reads progress before the
		// operation exists.
		async = Application.LoadLevelAsync(loadName);   
		isStart = true;
		yield return async;  
	}


	void OnGUI()
	{
	}
	void Update ()
	{
		if (isAsync) {
			if (isStart) {
				progress=(int)(async.progress * 100);
				value = async.progress;
				if(LoadingText)
					LoadingText.text = progress+"%";
				if(LoadingImage)
					LoadingImage.fillAmount =async.progress;
				
			}
		} else {
			if(keepTime<=0)
			{
				FadeEffect.DoChangeScene(loadName,0.5f,0.2f);
			}
			else keepTime-=Time.deltaTime;
			// With keepTime 3 and 1.5 seconds left, value is 0.5.
			value = 1-(keepTime/totleTime);
		}
	}

	public static void LoadScene(string sceneName,string loadingScene)
	{
		loadName=sceneName;
		ChangeScene.StartChange(loadingScene);
	}
}

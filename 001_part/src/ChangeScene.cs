/*
 * Fades a full-screen texture in, loads a scene once it is fully opaque, then fades it back out
 * and destroys itself. StartChange runs this by spawning a single persistent "changer" object from
 * Resources.
 */
using UnityEngine;
using DG.Tweening;
public class ChangeScene : MonoBehaviour
{
	public Texture image;
	public float addtime=5.0f;
	public bool isOut=true;
	public float nowalpha=0.0f;
	public string loadName="";
	double lastTime = 0;
	public static string lastSceneName="";
	void Start()
	{
		lastTime=Time.realtimeSinceStartup;
	}
	void Update ()
	{
		// Unscaled real time is used, so the fade still advances when the game's time scale is
		// zero.
		float deltaTime = Time.realtimeSinceStartup - (float)lastTime;

		if (isOut) {
			nowalpha += deltaTime*addtime;
			if(nowalpha>=1.0f)
			{
				nowalpha=1.0f;
				isOut=false;
				lastSceneName=Application.loadedLevelName;
				DOTween.Clear(false);
				Application.LoadLevel(loadName);
			}
		} else {
			nowalpha-=deltaTime*addtime;
			if(nowalpha<=0.0f)
			{
				Destroy(gameObject);	
			}
		}
		lastTime=Time.realtimeSinceStartup;
	}


	public void OnGUI()
	{
		GUI.depth=0;
		Color oldColor=GUI.color;
		GUI.color=new Color(1,1,1,nowalpha);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),image);
		GUI.color=oldColor;
	}

	public static void StartChange(string scenename,float caddtime=2.0f)
	{
		// If a changer already exists, the request is skipped, so a second call during a
		// transition is ignored.
		if (!GameObject.Find("changer")) {
			GameObject changer=Instantiate(Resources.Load("changer")) as GameObject;
			DontDestroyOnLoad(changer);
			changer.GetComponent<ChangeScene> ().addtime = caddtime;
			changer.GetComponent<ChangeScene> ().loadName = scenename;
			changer.name = "changer";
		}

	}
}

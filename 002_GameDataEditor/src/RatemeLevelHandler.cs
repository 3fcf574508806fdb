/*
 * Decides when to ask the player for a rating, keeping completed level IDs, the ID list at the
 * last prompt and a prompt count in PlayerPrefs. Each completed level is added once.
 * CheckLevelTrigger sets canShowDialgoNow when enough new levels have passed since the last
 * prompt, the count is under its limit and SDKManager has not disabled rating. The dialog then
 * appears either right after CompleteLevel or on the next OnLevelWasLoaded, and a close callback
 * stored by CompleteLevel runs once when the dialog ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class RatemeLevelHandler : MonoBehaviour {
	private static RatemeLevelHandler instance;
	public int showRatemeLevelInterval=3;
	public int showRatemeCountLimit=2;
	/// <summary>
	/// When set, Awake resets the prompt count to zero, so the limit applies per launch instead of
	/// across launches.
	/// </summary>
	public bool countLimitOnlyCurrentPlay=true;
	/// <summary>
	/// When set, Awake copies the current level list into the baseline, so only levels completed
	/// after launch count toward the interval.
	/// </summary>
	public bool countLevelOnlyCurrentPlay=false;
	public const string nowShowRatemeCountPrefsKey="Rateme_nowShowRateme";
	public const string preLevelPrefsKey="Rateme_preLevel";
	public const string nowLevelPrefsKey="Rateme_nowLevel";
	public  List<string> preLevelIds=new List<string>();
	public  List<string> nowLevelIds=new List<string>();
    public bool hasTwoLevel = true;
    bool canShowDialgoNow=false;

    public static RatemeLevelHandler Instance
    {
        get
        {
            return GetInstance();
        }

    }
    public static RatemeLevelHandler UnSafeInstance { get { return instance; } }
    public static RatemeLevelHandler GetInstance(){
		if(instance==null){
			// Loads a prefab named after the type from Resources, and its Awake registers it as
			// the instance.
			instance=GameObject.Instantiate(Resources.Load<RatemeLevelHandler>(""+typeof(RatemeLevelHandler)));
			instance.name=""+typeof(RatemeLevelHandler).Name;
			return instance;
		}
		return instance;
	}
	void Awake(){
		// A second copy, for example one placed in a later scene, destroys itself so the
		// persistent instance keeps its state.
		if(instance==null||this==instance){
			instance=this;
            GameObject.DontDestroyOnLoad(this.gameObject);
			if(countLevelOnlyCurrentPlay)
				UpdatePreLevel();
			if(countLimitOnlyCurrentPlay){
				PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey,0);
				Debug.Log("Rest Reteme Count Limit : "+PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey,0));
				}
			CheckLevelTrigger();
		}else{
			GameObject.Destroy(this.gameObject);
		}

	}
      
	void Start(){
	}
	public void CompleteLevelWithoutDialog(string levelId){
		sceneChangeFlagWhileDelay=false;
		// Duplicate IDs are ignored, so replaying a level does not move the player toward the next
		// prompt.
		if (!nowLevelIds.Contains (levelId)) {
		nowLevelIds.Add(levelId);
			PlayerPrefs.SetString(nowLevelPrefsKey,List2String(nowLevelIds));
		CheckLevelTrigger();
		} else {
			Debug.Log(" Already have target ID : "+levelId);
		}
	}
    public bool onlyShowDiaglogAfterGameCompleteMenu = true;
    public void CompleteLevel(string levelId, UnityEngine.Events.UnityAction callBack = null)
    {
        CompleteLevelWithoutDialog(levelId);
        onCloseCallBack = callBack;
        if (onlyShowDiaglogAfterGameCompleteMenu)
        {
            ShowRatemeDialogWithCheck(callBack);
        }
        else
        {
            OnRatemeDialogClose();
        }
	}
	[ContextMenu("CheckLevelTrigger")]
   void CheckLevelTrigger(){
		String2List(ref nowLevelIds,PlayerPrefs.GetString(nowLevelPrefsKey,""));
		String2List(ref preLevelIds,PlayerPrefs.GetString(preLevelPrefsKey,""));
		Debug.Log("now Ids ("+List2String(nowLevelIds)+" ) --> Old ids ( "+List2String(preLevelIds)+" ) + current Limit : "+PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey,0)+" --> Limit In :"+showRatemeCountLimit);
		Debug.Log("Is Diable : "+SDKManager.Instance().IsRatemeDisabled());
		// Example: 5 stored IDs, 2 at the last prompt and interval 3 give 5 >= 5, so with count 0
		// under limit 2 the dialog may show.
		if(nowLevelIds.Count >= preLevelIds.Count+ showRatemeLevelInterval &&PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey,0)<showRatemeCountLimit&&!SDKManager.Instance().IsRatemeDisabled()){
			canShowDialgoNow=true;
		}else{
			canShowDialgoNow=false;
		}
	}
    public void UpdatePreLevel(){

		// Makes the current list the new baseline, so the next prompt needs another
		// showRatemeLevelInterval new levels.
		PlayerPrefs.SetString(preLevelPrefsKey,PlayerPrefs.GetString(nowLevelPrefsKey,""));
	}
    public void AddShowRateMe(){

		PlayerPrefs.SetInt(nowShowRatemeCountPrefsKey,PlayerPrefs.GetInt(nowShowRatemeCountPrefsKey,0)+1);
	}

    public void ShowRatemeDialog()
    {
        // Counts the prompt and moves the baseline before any answer, so declining still uses up
        // one allowed prompt.
        OnShowRateMe();
		 if(hasTwoLevel) 	MessageBox.ShowYesNoDialog("您喜欢《" + Application.productName + "》吗？","喜欢", () => {
			MessageBox.ShowRatepanel(Application.productName);
		},"还行", () => {
			OnRatemeDialogClose();
			MessageBox.Instance().CloseMessageBox();
		});
		else	
			MessageBox.ShowYesNoDialog("Would you like to rate us?","Yes", () => {
			OnRatemeDialogClose();
			SDKManager.Instance().ShowGameRatePage();
		},"No", OnRatemeDialogClose);
	}
	public void OnShowRateMe(){
		UpdatePreLevel();
		AddShowRateMe();
		CheckLevelTrigger();
	}
    [ContextMenu("ResetPlayerPrefs")]
    public void ResetPlayerPrefs(){		
        PlayerPrefs.DeleteKey(nowShowRatemeCountPrefsKey);
        PlayerPrefs.DeleteKey(preLevelPrefsKey);
        PlayerPrefs.DeleteKey(nowLevelPrefsKey);

	}
	public static string List2String(List<string> array){
        string str = "";
        if (array == null || array.Count == 0)
            return str;
        for (int i = 0; i < array.Count; i++) {
            str += (array[i] + ",");
        }
	    // Drops the trailing comma: ["a","b"] builds "a,b," and returns "a,b".
	    str=str.Substring(0, str.Length - 1);
        return str;
    }
    public static string[] String2Array(string str){

        return str.Split(new char[]{','});
    }
    public static void String2List(ref List<string> array, string str)
    {
        array.Clear();
				array.AddRange(String2Array(str));
        // Splitting an empty string yields one empty entry, and removing it makes an empty stored
        // value give an empty list.
        if (string.IsNullOrEmpty(array[0])) {
            array.RemoveAt(0);
        }
    }
    public void ShowRatemeDialogWithCheck(UnityAction callBack){
            Debug.Log("ShowRateMeDialogWithCheck : "+ sceneChangeFlagWhileDelay +" canShowDialgoNow : "+canShowDialgoNow+" --> "+Time.time);
			// OnLevelWasLoaded sets this flag and CompleteLevelWithoutDialog clears it, so it holds
			// back only a check made after a scene change without a newly completed level.
			if(!sceneChangeFlagWhileDelay&&canShowDialgoNow){
                ShowRatemeDialog();return;
            }
            OnRatemeDialogClose();
	}
	bool sceneChangeFlagWhileDelay=false;
	public void OnLevelWasLoaded(){
		sceneChangeFlagWhileDelay=true;
		if(!onlyShowDiaglogAfterGameCompleteMenu&&canShowDialgoNow){
			canShowDialgoNow=false;
			 ShowRatemeDialog();
		}
	}
    static RatemeLevelHandler() { }
    UnityAction onCloseCallBack;
    public void OnRatemeDialogClose(){
        Debug.Log("OnRatemeDialogClose : "+Time.time);
        if(onCloseCallBack!=null){
             // Cleared before the call so the callback runs once even if it triggers another
             // close.
             UnityAction tempTarget =onCloseCallBack;
             onCloseCallBack=null;
             tempTarget();
         }

	}
    public static int PlayedLevelCount() {
        List<string> temp = new List<string>();
        String2List(ref temp, PlayerPrefs.GetString(nowLevelPrefsKey, ""));
        return temp.Count;
    }
}

/*
 * Opens an exit-confirmation dialog when Escape is pressed by spawning the assigned prefab. It
 * does nothing while a loading scene is active, while a dialog already exists, or while a
 * promotion overlay is showing. It can show an interstitial ad before the dialog appears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PromotSystem;

/*
* Every scene use , Mark MRateme need add ExitGamePrefab
* need add to awake scene
* */
public class CheckExitGame : MonoBehaviour
{
    public GameObject exitGamePrefab;
    GameObject exitGameInstance;

    public bool showAdaBeforeDialog = true;

    // Use this for initialization
    void Start()
    {

    }



    // Update is called once per frame
    void Update()
    {
        // This check runs every frame, so a missing prefab logs the error again on each frame.
        if (exitGamePrefab == null)
        {
            Debug.LogError(gameObject.name + " --> Null ExitGame Prefab", gameObject);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneLoading.GetCurrentSceneName().Contains("Loading"))
                return;
            // Once the spawned dialog is destroyed, Unity makes exitGameInstance compare equal to
            // null, so Escape can open a new dialog.
            if (exitGameInstance == null && !PromotSystemManagers.Instance().InShowingPromotMoregames && !PromotMoreGamesList.Instance().InShowingPromotMoregameList)
            {
                if (showAdaBeforeDialog)
                {
                    SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
                }


                exitGameInstance = GameObject.Instantiate(exitGamePrefab);
                exitGameInstance.name = "ExitGame";

            }
        }
    }
}

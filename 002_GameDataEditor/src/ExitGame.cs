/*
 * Backs the exit dialog's buttons. Yes quits the application, No destroys the dialog, and
 * ShowMoreGame opens the more-games page with the configured type and publisher flag, then
 * destroys the dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PromotSystem;

public class ExitGame : MonoBehaviour
{

    public MoreGameDialogType dialogType = MoreGameDialogType.SplashMoreGameList;
    public bool moreGamesPublisherPageFlag = false;

    // Use this for initialization

    void Start()
    {

    }

    public void Yes()
    {
        QuitGame();
    }


    /// <summary>
    /// It is static so other scripts can quit without an instance, as SDKDemoScene does.
    /// </summary>
    public static void QuitGame()
    {
        Application.Quit();
        Debug.Log("Application.Quit ();");
    }

    public void No()
    {
        Destroy(gameObject);
    }

    public void ShowMoreGame()
    {
        MoreGameButton.OpenMoreGames(moreGamesPublisherPageFlag, dialogType, "ExitGameDialog");

        Destroy(gameObject);
    }
}

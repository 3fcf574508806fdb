using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 插屏广告
/// </summary>
public class NewGames : MonoBehaviour
{
    //下架插屏广告
    /// <summary>
    /// NewsButton is never assigned in the code, so it has to be set before Start runs.
    /// </summary>
    public Button NewsButton;
    private bool isLoaded;

    // Use this for initialization
    void Start()
    {
        NewsButton.onClick.AddListener(() => { NewsButtonClick(); });
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void NewsButtonClick()
    {
    }
}

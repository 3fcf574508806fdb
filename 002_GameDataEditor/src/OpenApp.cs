/*
 * Opens url when the attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenApp : MonoBehaviour
{
    public string url;

    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenApplication();
        });
    }

    public void OpenApplication()
    {
        if (!url.StartsWith("market"))
        {
            url = url.Replace("https://play.google.com/store/apps/", "market://");
        }
        Application.OpenURL(url);
    }
}

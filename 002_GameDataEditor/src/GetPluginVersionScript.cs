using UnityEngine;
using UnityEngine.UI;

public class GetPluginVersionScript : MonoBehaviour
{
    private GameObject Text;

    // Use this for initialization
    void Start()
    {
        // Looks the object up by name, so Start throws unless an active PluginVersionText with a
        // Text component exists.
        Text = GameObject.Find("PluginVersionText");
        Text.GetComponent<Text>().text = IronSource.pluginVersion();
    }

    // Update is called once per frame
    void Update()
    {

    }
}

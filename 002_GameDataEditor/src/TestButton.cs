using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// This class has no behaviour yet; Start and Update are empty.
/// </summary>
public class TestButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}

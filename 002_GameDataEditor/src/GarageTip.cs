/*
 * Clicking the target button's _button marks it chosen, calls OnFirstPuechaseClick on the first
 * TopBarW found, and destroys this tip.
 */
using UnityEngine;

public class GarageTip : MonoBehaviour
{
    public ThreeStateButton targetButton;

    void Start()
    {
        targetButton._button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        Debug.Log("click first purchase");
        targetButton.SetChoosed(true);
        FindObjectOfType<TopBarW>().OnFirstPuechaseClick();
        Destroy(gameObject);
    }

    void Update()
    {

    }
}

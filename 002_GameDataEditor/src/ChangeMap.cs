using UnityEngine;
using UnityEngine.UI;

public class ChangeMap : MonoBehaviour
{
    public Image mapImage;
    public Sprite scene1Map;
    public Sprite scene2Map;


    public Vector2 scene1Offset;
    public Vector2 scene2Offset;

    public float scaleScene1;
    public float scaleScene2;
    public Vector2 scene2Transform;
    /// <summary>
    /// Any scene that is not scene1 gets the scene2 map, offset and scale.
    /// </summary>
    void Awake()
    {
        if (Main.Sington().GetUserData().nowScene == Main.Sington().scene1Name)
        {
            mapImage.sprite = scene1Map;
            mapImage.SetNativeSize();
            this.gameObject.GetComponent<MiniMap>().centeroffset = scene1Offset;
            this.gameObject.GetComponent<MiniMap>().scale = scaleScene1;
        }
        else
        {
            mapImage.sprite = scene2Map;
            mapImage.SetNativeSize();
            this.gameObject.GetComponent<MiniMap>().centeroffset = scene2Offset;
            this.gameObject.GetComponent<MiniMap>().scale = scaleScene2;
            // Only scene2 overrides the size after SetNativeSize.
            mapImage.gameObject.GetComponent<RectTransform>().sizeDelta = scene2Transform;
        }
    }

    void Update()
    {

    }
}

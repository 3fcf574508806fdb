/*
 * Registers a map sprite, with its size and colour, with the scene's MiniMap singleton when the
 * object starts or is enabled, and destroys its minimap image when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapKuai : MonoBehaviour
{
    public float size = 130;
    public Image inMiniMapUI;
    public Color uiColor = Color.white;

    public Sprite mapSprite;
    private void Start()
    {
        if (MiniMap.single != null)
        {
            MiniMap.single.AddMapKuai(this);
        }
    }

    private void OnEnable()
    {
        if (MiniMap.single != null)
        {
            MiniMap.single.AddMapKuai(this);
        }
    }

    private void OnDisable()
    {
        if (MiniMap.single != null)
        {
            // Only the image's GameObject is destroyed here; no removal call is made on MiniMap.
            Destroy(inMiniMapUI.gameObject);
        }
    }
}

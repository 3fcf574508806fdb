/*
 * Plays the show animation of every assigned tween at start; Close plays their hide animations and
 * then destroys the panel's GameObject.
 */
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class RemoveTipPanel : MonoBehaviour 
{
    public UITween[] uitween; 

    private void Start()
    {
        for (int i = 0; i < uitween.Length; i++)
        {
            uitween[i].Show();
        }
    }

    public void Close()
    {
        for (int i = 0; i < uitween.Length; i++)
        {
            uitween[i].Hide();
        }

        // The two-second delay leaves the hide tweens time to play before the object is removed.
        Destroy(gameObject, 2);
    }
}

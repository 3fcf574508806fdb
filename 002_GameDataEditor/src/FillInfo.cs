/*
 * Handles a contact panel: it copies contactText to the system clipboard through a temporary
 * TextEditor, closes the panel, or spawns the InfoContact prefab from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillInfo : MonoBehaviour
{
    public Text contactText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClosePanel()
    {
        Destroy(gameObject);
    }

    public void CopyToBoard()
    {
        TextEditor te = new TextEditor();
        te.content = new GUIContent(contactText.text);
        te.SelectAll();
        te.Copy();
    }

    public void OpenInfo()
    {
        GameObject clone = (GameObject)Instantiate(Resources.Load("InfoContact"));
    }
}

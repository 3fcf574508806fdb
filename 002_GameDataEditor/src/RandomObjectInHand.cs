/*
 * Shows at most one of inHandObjects, picked at random on Start or from the context menu. With a
 * pesent-percent chance a random slot is shown; otherwise itemIndex becomes -1 and every slot is
 * hidden.
 */
using UnityEngine;

public class RandomObjectInHand : MonoBehaviour
{
    public GameObject[] inHandObjects;

    public int pesent = 50;

    public int itemIndex = -1;

    void Start()
    {

        ChangeObject();
    }

    [ContextMenu("ChangeObject")]
    public void ChangeObject()
    {
        if (inHandObjects.Length == 0)
        {
            return;
        }
        // Range(0, 100) gives 0 to 99, so pesent 50 passes on half the rolls, 0 never passes and
        // 100 always does.
        if (UnityEngine.Random.Range(0, 100) < pesent)
        {

            itemIndex = UnityEngine.Random.Range(0, inHandObjects.Length);
        }
        else
        {
            itemIndex = -1;
        }
        // The chosen item is switched on and every other off. Null slots are skipped.
        for (int i = 0; i < inHandObjects.Length; i++)
        {
            bool flag = i == itemIndex;
            if (inHandObjects[i] != null)
            {
                if (inHandObjects[i].activeSelf != flag)
                {
                    inHandObjects[i].SetActive(flag);
                }
            }
        }
    }

}

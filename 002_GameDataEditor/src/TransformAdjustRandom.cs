/*
 * Draws a random adjustValue between two corner vectors, each axis on its own, and applies it
 * through Adjust, once at start or from the context menu.
 */
using UnityEngine;

public class TransformAdjustRandom : TransformAdjust {

    public Vector3 randomStartValue;
    public Vector3 randomEndValue;
    private void Start()
    {

        RandomValue();

    }
    [ContextMenu("RandomValue")]
    public void RandomValue()
    {
        adjustValue = new Vector3(Random.Range(randomStartValue.x, randomEndValue.x), Random.Range(randomStartValue.y, randomEndValue.y), Random.Range(randomStartValue.z, randomEndValue.z));
        Adjust();
    }

}

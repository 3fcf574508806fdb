using UnityEngine;

/// <summary>
/// Scene test of Lerp smoothing.
/// </summary>
public class TestMathlerp : MonoBehaviour
{

    public float currentValue;
    public float targetValue;
    public float value;//时间为0.1

    public float changeTime;

    private float changeValue;

    // Use this for initialization
    void Start()
    {

    }

    [ContextMenu("reset")]
    public void ResetValue()
    {
        value = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The step depends on targetValue, so a larger target converges faster; changeTime 0
        // divides by zero.
        changeValue = targetValue / changeTime * Time.deltaTime;
        value = Mathf.Lerp(value, targetValue, changeValue);


    }
}

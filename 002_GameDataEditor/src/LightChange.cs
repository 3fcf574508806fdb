using DG.Tweening;
using UnityEngine;

public class LightChange : MonoBehaviour
{
    Light slight;
    // Start is called before the first frame update
    void Start()
    {
        slight = GetComponent<Light>();
        Sequence s = DOTween.Sequence();
        s.Append(slight.DOColor(Color.red, 0.5f));
        s.Append(slight.DOColor(Color.green, 0.5f));
        s.Append(slight.DOColor(Color.blue, 0.5f));
        // The 1.5-second red, green, blue run plays forward, then backward, forever.
        s.SetLoops(-1, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Each frame, shows one of two objects depending on whether SDKManager reports a loaded promotion
 * for the MoreGameButton's dialog type. While the "has" object is shown, it plays the UiAnimation
 * once every timeDuration seconds of unscaled time. Start sets the timer to timeDuration, so the
 * first play happens on the first qualifying frame. EndPlayAnimation restarts the wait and fires
 * the named UITween.
 */
using milaTor.Widget;
using UnityEngine;

public class MoreGameAnimation : MonoBehaviour
{
    public string uitweenname = "melteviaShake";
    private bool currentPromotFlag = false;

    [SerializeField]
    private MoreGameButton _moreGameButton;
    public MoreGameButton moreGameButton
    {
        get
        {
            // The button comes from the inspector or, if none is assigned, from the first child
            // that has one.
            if (_moreGameButton == null)
            {
                _moreGameButton = GetComponentInChildren<MoreGameButton>();
            }
            return _moreGameButton;
        }
    }


    public GameObject hasObject;
    public GameObject noObject;

    public float timeDuration;

    public UiAnimation yoAnimation;
    float timer;
    bool isPlaying;

    private void Start()
    {
        timer = timeDuration;
    }

    void Update()
    {
        currentPromotFlag = SDKManager.CheckMoreGameHadLoadPromot(moreGameButton.dialogType);
        hasObject.SetActive(currentPromotFlag);
        noObject.SetActive(!currentPromotFlag);
        // Because activeSelf was just set from currentPromotFlag, this is true exactly when a
        // promotion is loaded.
        if (hasObject.activeInHierarchy || hasObject.activeSelf)
        {
            timer += Time.unscaledDeltaTime;
            if (!isPlaying && timer > timeDuration)
            {
                // isPlaying blocks restarts while the animation runs; the timer keeps growing
                // until EndPlayAnimation resets it.
                isPlaying = true;
                yoAnimation.PlayOnce(EndPlayAnimation, true);
            }
        }
    }

    public void EndPlayAnimation()
    {
        timer = 0;
        isPlaying = false;
        UITween.ShowTween(uitweenname, true);
    }
}

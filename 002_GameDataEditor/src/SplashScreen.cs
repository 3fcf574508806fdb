/*
 * Plays a chain of splash images while the next scene loads in the background, and activates that
 * scene only once the load is ready and the animation has finished. Start builds and plays the
 * animation through ShowLogo, whose completion callback runs ChangeScene to set hasFinishLogo, and
 * it schedules LoadScene. LoadScene can first load preloadScene additively. It then picks
 * firstStartUpScene on the first launch or build index 1 otherwise, and holds activation until
 * hasFinishLogo is set. CheckShowAd then shows an interstitial when showSplashLoadingAd is still
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

//! 系統用  自動挑轉場景場景 不用理會
public class SplashScreen : MonoBehaviour
{
    public bool showSplashLoadingAd = false;

    public Image splashImage;
    public SplashImage[] splashAnims;
    [Header("Ignore While Didn't use  SelfCrossPromotSystem")]
    public bool showPromotMoreGameList = true;
    public float additionPreloadSceneDelay = 1;
    public string preloadScene = "";
    public string firstStartUpScene="";
    public string prefsKey_hasStartUpBefore = "hasStartUpBefore";
    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0. A missing key reads as 0, so a fresh install reports false.
    /// </summary>
    public bool hasStartUpBefore
    {
        get
        {
            return PlayerPrefs.GetInt(prefsKey_hasStartUpBefore, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(prefsKey_hasStartUpBefore, value ? 1 : 0);
        }
    }
    AsyncOperation async;
    #region 載入系統
    void Start()
    {
        // After these two checks the flag is false in every case.
        if (!hasStartUpBefore && showPromotMoreGameList)
        {
            showPromotMoreGameList = false;
        }

        if (showPromotMoreGameList)
        {
            showPromotMoreGameList = false;
        }
        SDKManager.Instance();
        TimeManager.scale = 1;
        ShowLogo(() => { ChangeScene(); });

        // With more than one splash entry, loading starts after 0.1 s instead of 1 s.
        float loadStartDelay=1;
        if (splashAnims.Length > 1) loadStartDelay = 0.1f;
        Invoke(nameof(Load_Scene), loadStartDelay);
    }

    public bool hasFinishLogo = false;
    /// <summary>
    /// display logo animation
    /// </summary>
    public void ShowLogo(System.Action _callBack = null)
    {
        hasFinishLogo = false;
        Sequence _squenceMain = DOTween.Sequence();
        Sequence _squenceScale = DOTween.Sequence();
        for (int i = 0; i < splashAnims.Length; i++)
        {
            Sequence _squenceColor = DOTween.Sequence();
            // Each entry gets its own clone of splashImage under the same parent, so the
            // template's sprite and colour are left as they are.
            Image _newOne = CopyObj(splashImage.gameObject, splashImage.transform.parent).GetComponent<Image>();
            _newOne.sprite = splashAnims[i].splashSprite;
            _newOne.color = splashAnims[i].initColor;
            Tween _showTween = _newOne.DOColor(splashAnims[i].showColor, splashAnims[i].showDuration);
            // The image grows to 1.1 times its scale over its whole show, keep and hide time, for
            // example 0.5 + 0.5 + 0.5 = 1.5 s. The scale tweens go into their own sequence, which
            // plays alongside the colour sequence.
            Tween _scaleTween = splashAnims[i].useScale ? _newOne.transform.DOScale(_newOne.transform.localScale * 1.1f, splashAnims[i].showDuration + splashAnims[i].keepDuration + splashAnims[i].hideDuration) : null;
            Tween _hideTween = splashAnims[i].hideDuration > 0 ? _newOne.DOColor(splashAnims[i].hideColor, splashAnims[i].hideDuration) : null;
            _squenceColor.Append(_showTween);
            _squenceColor.AppendInterval(splashAnims[i].keepDuration);
            // The last image skips its hide tween, so it stays visible until the scene switches.
            if (_hideTween != null && i != splashAnims.Length - 1)
            {
                _squenceColor.Append(_hideTween);
            }


            if (splashAnims[i].useScale)
            {
                _squenceScale.Append(_scaleTween);
            }
            _squenceMain.Append(_squenceColor);
        }
        _squenceMain.PlayForward();
        _squenceScale.PlayForward();

        _squenceMain.OnComplete(() =>
            {
                _callBack?.Invoke();
            }
        );

    }

    public void Load_Scene()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        AsyncOperation sceneAsync = string.IsNullOrEmpty(preloadScene) ? null : Application.LoadLevelAdditiveAsync(preloadScene);

        if (sceneAsync != null)
        {
            // Polls once a second until the additive load passes 0.8, then waits
            // additionPreloadSceneDelay more seconds.
            while (sceneAsync.progress < 0.8f)
            {
                yield return new WaitForSeconds(1f);
            }
            yield return new WaitForSeconds(additionPreloadSceneDelay);
        }

        if (!string.IsNullOrEmpty(firstStartUpScene) && !hasStartUpBefore)
        {
            async = Application.LoadLevelAsync(firstStartUpScene);
            if (showSplashLoadingAd)
            {
                showSplashLoadingAd = false;
                Debug.Log("diable showSplashLoadingAd while directly enter " + firstStartUpScene);
            }
        }
        else
        {
            async = Application.LoadLevelAsync(1);
        }
        // This is set before the load finishes, so the next launch takes the build-index-1 path.
        hasStartUpBefore = true;


        // With activation held back, Unity stops progress at 0.9. That is why the loop waits for
        // 0.9 rather than 1.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        // Set by ChangeScene when the colour sequence completes.
        while (!hasFinishLogo)
        {
            yield return new WaitForEndOfFrame();
        }
        
        Debug.LogError("Before ShowCheck, showPromotMoreGameList "+ showPromotMoreGameList);

        async.allowSceneActivation = true;

        yield return new WaitForEndOfFrame();
        
        CheckShowAd();
        Debug.LogError("End ShowCheck, showPromotMoreGameList " + showPromotMoreGameList);

    }

    void CheckShowAd()
    {
        async.allowSceneActivation = true;
        // On the first-start-up path, LoadScene has already cleared this flag, so no ad is shown
        // there.
        if (showSplashLoadingAd)
        {
            SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        }
    }


    #endregion

    public void ChangeScene()
    {
        hasFinishLogo = true;
    }

    public GameObject CopyObj(GameObject _Prefab, Transform _parent)
    {
        // SetParent keeps the world transform by default, so the template's local scale and
        // position are copied back afterwards. SetActive lets the template itself stay inactive.
        GameObject _ = GameObject.Instantiate(_Prefab);
        _.transform.SetParent(_parent);
        _.SetActive(true);
        _.transform.localScale = _Prefab.transform.localScale;
        _.transform.localPosition = _Prefab.transform.localPosition;
        return _;

    }
    /// <summary>
    /// Per-image settings. Colour tweens from initColor to showColor, holds, then goes to
    /// hideColor, with each duration given in seconds.
    /// </summary>
    [System.Serializable]
    public class SplashImage
    {
        public Sprite splashSprite;
        public bool useScale;
        public Color initColor = Color.clear;
        public Color showColor = Color.white;
        [Range(0f, 3f)]
        public float showDuration = 0.5f;
        [Range(0f, 5f)]
        public float keepDuration = 0.5f;
        [Range(0f, 3f)]
        public float hideDuration = 0.5f;
        public Color hideColor = Color.clear;
    }
}

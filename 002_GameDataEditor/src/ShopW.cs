/*
 * Shop widget that hides the CoinAdder tween while it is shown and shows it again when hidden,
 * also playing the Shopmove tween in the scene named ingame.
 */
using UnityEngine;
using milaTor.Widget;

public class ShopW : Widget
{

    // Use this for initialization
    protected override void Awake()
    {
        // The handlers are hooked to the widget's show and hide events in Awake, before Start
        // runs.
        OnShow.AddListener( OnShopShow );
        OnHide.AddListener( OnShopHide );
    }

    public void Start()
    {
    }

    private void OnDestroy()
    {
        DestroyWidget();
    }

    public void OnShopShow()
    {
        UITween.HideTween( "CoinAdder", true );
        CheckScene();
    }

    public void OnShopHide()
    {
        UITween.ShowTween( "CoinAdder", true );
    }

    public void CheckScene()
    {
        // Any other scene name skips the Shopmove tween.
        if( Application.loadedLevelName == "ingame" )
        {
            UITween.ShowTween( "Shopmove", true );
        }
    }
}

using UnityEngine;
using GameDataEditor;
using milaTor.Widget;
using DG.Tweening;

public class UnlockAllItems_Cars : UnlockAllItems_LimitGood<GDECarData>
{
    public Garage targetGarage;

    public void SetGarage(Garage garage)
    {
        targetGarage = garage;
        SetDatas(garage.cars);
    }

    /// <summary>
    /// The garage page has to be refreshed after the data changes so it shows the cars as unlocked.
    /// </summary>
    public override void UnlockAllSuccess()
    {
        base.UnlockAllSuccess();

        targetGarage.FreashPage();
    }
}

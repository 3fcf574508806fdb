/*
 * Feeds the car list in garage.cars to the shared scroller base, one cell per car.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;


public class BuyCarControl : ScrollerControlBase<GDECarData, BuyCarItemView>
{
    // data source
    public override List<GDECarData> targetList {
        get { return garage.cars; }
    }
   
}

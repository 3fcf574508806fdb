/*
 * Lists the wheel items of the car at index garage.nowCar.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;



public class WheelItemControl : CarItemsControlBase
{

    
    // data source
    public override List<GDEItemData> targetList
    {
        get { return garage.cars[garage.nowCar].wheel_list; }
    }

}

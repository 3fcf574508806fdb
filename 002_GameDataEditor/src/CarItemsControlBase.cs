/*
 * Shared scroller base for item cells, specialised by paint and wheel controls.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using UnityEngine;

public class CarItemsControlBase : ScrollerControlBase<GDEItemData, CarItemsView>
{
    
}

using UnityEngine;
using milaTor.Widget;

/// <summary>
/// Uses base behavior throughout: reported locked, never current, and PlayMode only logs.
/// </summary>
public class ModeSelect_FreeRide : ModeSelectBaseButton
{
}

/*
 * Mode button with no overrides: it reports locked, is never current, and entering only logs.
 */
using UnityEngine;

public class ModeSelect_Career : ModeSelectBaseButton
{
}

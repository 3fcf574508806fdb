/*
 * Frame-highlight lottery element; inherits all behaviour from the base element unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryFrameMoveElement : LotteryBaseElement
{
    
}

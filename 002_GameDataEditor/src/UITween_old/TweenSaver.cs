/*
 * Component that only holds a reference to a UITween and has no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;

namespace UITween_old
{
    public class TweenSaver : MonoBehaviour
    {
        public UITween tween;
    }
}

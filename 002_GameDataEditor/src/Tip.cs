/*
 * Modal tip: freezes time on Start, accepts a left click to close after one second, then destroys
 * itself, lifts its freeze and posts its message as a notification if set.
 */
using DG.Tweening;
using UnityEngine;

public class Tip : MonoBehaviour {
    public string message;
    public bool readOver;
    // Use this for initialization
    void Start() {
        DOVirtual.DelayedCall(1, delegate{ ReadOver(); });
        TimeManager.FreezeTime(gameObject);
    }
    void ReadOver() {
        readOver = true;
    }

    void Update() {
        if (readOver && Input.GetMouseButtonDown(0)) {
            CloseTip();
        }
    }
    public void CloseTip() {
        // Destroy takes effect after the current frame, so the following lines still run.
        GameObject.Destroy(gameObject);
        TimeManager.UnFreezeTime(gameObject);
        if (!string.IsNullOrEmpty( message)) {
            NotificationCenter.DefaultCenter.PostNotification(this, message);
        }
    }
}

/*
 * Base class whose empty virtual hooks, such as BuySucceeded and FreashData, let subclasses handle
 * only the SDK events they need.
 */
using UnityEngine;

public class SDKComponent : MonoBehaviour {

	public virtual void FreashData(){}
	
	public virtual void TwPostSucceeded(){}
	public virtual void FBPostSucceeded(){}
	public virtual void BuySucceeded(){}

    public virtual void OnRewardAdCompleted()
    {

    }
}

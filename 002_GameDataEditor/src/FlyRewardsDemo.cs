/*
 * Sets up the flying-gift reward table and applies the chosen rewards. InitGiftRewardActions runs
 * once: it hides the reward animations and registers five money or oil rewards with FlyRewards.
 * Each reward method plays its matching +count animation through FlyRewards.PlayRewardAnim. The
 * player's money or oil changes only after the animation delay.
 */
using UnityEngine;
using DG.Tweening;

public class FlyRewardsDemo : MonoBehaviour
{
	public FlyRewards FlyRewardsAciton;

	public UnityEngine.UI.Text moneyRewardText;
	public GetRewardAnim moneyRewarAnim;
	
	public UnityEngine.UI.Text goldRewardText;
	public GetRewardAnim goldRewarAnim;

	public UnityEngine.UI.Text hpRewardText;
	public GetRewardAnim hpRewarAnim;

	public UnityEngine.UI.Text oilRewardText;
	public GetRewardAnim oilRewarAnim;
	
    //---------------------------------------------
    //------------------奖励Start------------------
    //---------------------------------------------
    private bool InitRewardFlag;

	public void Start ()
	{
        InitGiftRewardActions();
	}

	public void InitGetRewardAnimItems()
	{
		ToggleOjectActive(moneyRewarAnim, false);
		ToggleOjectActive(goldRewarAnim , false);
		ToggleOjectActive(hpRewarAnim , false);
		ToggleOjectActive(oilRewarAnim , false);
	}

    public void InitGiftRewardActions()
    {
        // The flag stops repeated calls from rebuilding the reward table or re-hiding the
        // animations.
        if(InitRewardFlag)
        {
            return;
        }
        InitRewardFlag = true;

        InitGetRewardAnimItems();

        var actionList = new System.Collections.Generic.List<FlyRewards.ActionConfigure>();
        // Weights total 100, so they read as percentages: 40% for 2000 money, 25% for 4000, 20%
        // for 8000, 10% for oil 60 and 5% for oil 10.
        actionList.Add(new FlyRewards.ActionConfigure(() => { AddMoney(2000); }, 40));
        actionList.Add(new FlyRewards.ActionConfigure(() => { AddMoney(4000); }, 25));
        actionList.Add(new FlyRewards.ActionConfigure(() => { AddMoney(8000); }, 20));
        actionList.Add(new FlyRewards.ActionConfigure(() => { AddOil(60); }, 10));
        actionList.Add(new FlyRewards.ActionConfigure(() => { AddOil(10); }, 5));
        FlyRewardsAciton.SetActionList(actionList.ToArray());

        // When ads are not allowed, the whole object is deactivated after setup.
        if (!AdAllowableControl.adAllowable)
        {
            gameObject.SetActive(false);
        }
    }

    public void temp() {} 

    /// <summary>
    /// 添加Money-Money
    /// </summary>
    /// <param name="count"></param>
    public void AddMoney(int count)
	{
		Debug.Log ("AddMoneu "+count+" --> TIme "+Time.time);
		FlyRewards.PlayRewardAnim (count, moneyRewardText, moneyRewarAnim, () => {
			Main.Sington ().GetUserData ().money += count;
		});
	}

    /// <summary>
    /// 添加汽油-Money
    /// </summary>
    /// <param name="percent"></param>
    public void AddOil(int percent)
	{
		Debug.Log ("AddOil "+percent+" --> TIme "+Time.time);
		FlyRewards.PlayRewardAnim (percent , oilRewardText, oilRewarAnim , () => {
			// The percent is passed straight to OilAdder, the same call OilAddCanvas uses for its
			// ad and cash top-ups.
			OilAdder.GetSington().WatchADsdPlayerLife(percent);
		});
	}

    /// <summary>
    /// Null components are ignored, and SetActive is called only when the current active state
    /// differs from flag.
    /// </summary>
    public static void ToggleOjectActive<T>(T obj , bool flag ) where T : Component
	{
		if (obj != null) {
			if (obj.gameObject.activeSelf != flag) {
				obj.gameObject.SetActive (flag);
			}
		}
	}

    //---------------------------------------------
    //------------------奖励End--------------------
    //---------------------------------------------
}

/*
 * Adds coins to the player's data and shows a floating "+amount" label. It also handles the
 * level-end multiplier, which adds the level's earnings again to the on-screen counters.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class RewardMoneyScript : MonoBehaviour {

	public Text showMoney;
	public Text Extratext;
    public TextChangeAnimation Oextrat;
    public TextChangeAnimation Oextrat2;
    public TextChangeAnimation Totaltext;
    public void RewardMoney(int num)
	{
        MasterAudio.PlaySound("Buy");
        Main.Sington().GetUserData().money += num;
        if (showMoney)
		{
			showMoney.text = "+" + num;
			showMoney.gameObject.SetActive(true);

            UITween[] components = showMoney.GetComponents<UITween>();
			for (int i = 0; i < components.Length; i++)
			{
				components[i].SetShow();
				// Each tween is reset to its start state, then shown 0.1 s later so the label
				// replays.
				DOVirtual.DelayedCall(0.1f, components[i].Show);
			}
		}
	}

    public void LevelRewardMultiply()
    {
        int num = CarParkGameRule.Instance.uiCtrl.nowGameGetMoney;
        // Example: counter 100 with 50 earned shows 150, and money gains 50.
        int nume = Oextrat.GetNume() + num;
        Oextrat.ChangeNum(nume);
        Debug.Log("额外奖励1：" + nume);
        nume = Totaltext.GetNume() + num;
        Totaltext.ChangeNum(nume);
        Debug.Log("额外奖励2：" + nume);
        RewardMoney(num);

        // Scaling to zero hides the panel without deactivating it.
        gameObject.transform.localScale = Vector3.zero;
    }

}

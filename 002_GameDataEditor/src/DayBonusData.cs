/*
 * Fills each day item of a DailyBonusControl from the datDatas table in the editor: icon at native
 * size, "+amount" texts for the normal and ad rewards, and the day label. Each dayList entry must
 * be a CoinItem, and datDatas needs at least as many entries as dayList.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayBonusData : MonoBehaviour
{
    public DailyBonusControl dailyBonusControl;
    [System.Serializable]
    public class dayData
    {
        public Sprite moneyicon;
        public int money;
        public int aDMoney;
        public string dayname = "DAY1";
    }
    public dayData[] datDatas;
    void Start()
    {
        if (dailyBonusControl == null)
        {
            // With no control assigned, the first DailyBonusControl in the scene is used.
            dailyBonusControl = FindObjectOfType<DailyBonusControl>();
        }
    }
    [ContextMenu("FreshData")]
    public void FreshData()
    {
        for(int i = 0; i < dailyBonusControl.dayList.Count; i++)
        {
            var oneday = (CoinItem)dailyBonusControl.dayList[i];
            oneday.icon.sprite = datDatas[i].moneyicon;
            oneday.icon.SetNativeSize();
            oneday.nomalReward.text = "+" + datDatas[i].money;
            oneday.ADReward.text = "+" + datDatas[i].aDMoney;
            oneday.dayText.text = datDatas[i].dayname;
        }
    }

}

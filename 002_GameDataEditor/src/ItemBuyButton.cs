/*
 * Drives one shop button for a wheel, paint or board item. LoadData stores the item and draws it
 * as locked or unlocked. Clicking an unlocked item posts the matching Change notification.
 * Clicking a locked item opens an unlock dialog that names BuyYes and WatchBuyOk as callbacks on
 * this GameObject. Both paths set isunlock, refresh the visuals and post the same notification.
 * Only BuyYes charges money.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class ItemBuyButton : MonoBehaviour {
	public enum ItemType{
		wheel,
		paint,
		board
	}
	public Image paintColor;
	public Image button;
	public Image carlock;
	public Text needmoney;
    public GameDataEditor.GDEItemData data;
    public ItemType type;
    // Use this for initialization
    void Start () {
		
	}
	
	public void LoadData(GameDataEditor.GDEItemData ndata)
	{
		data=ndata;
		if(data.isunlock){
			SetUnLock();
		}else{
			SetLock();
		}
	}
	public void OnClick()
	{
		MasterAudio.PlaySound("Menu_Click01");
        if (data.isunlock )
        {
            ChangeData();
        }
        else
        {
			if(type==ItemType.paint)
			{
				WatchAdToUnlockItem.AddInfo(gameObject,"Do you wanna unlock this paint?",data.money.ToString(),"BuyYes","WatchBuyOk");
			}
			if(type==ItemType.wheel){
				WatchAdToUnlockItem.AddInfo(gameObject,"Do you wanna unlock this tyre?",data.money.ToString(),"BuyYes","WatchBuyOk");

			}
			if(type==ItemType.board){
				WatchAdToUnlockItem.AddInfo(gameObject,"Do you wanna unlock this side rail?",data.money.ToString(),"BuyYes","WatchBuyOk");

			}
        }
	}
	/// <summary>
	/// Unlocks the item without deducting any money.
	/// </summary>
	void WatchBuyOk(){
		data.isunlock = true;
		SetUnLock();
		ChangeData();
		MasterAudio.PlaySound("Buy");

	}
	void ChangeData()
	{
		if(type==ItemType.paint){
			NotificationCenter.DefaultCenter.PostNotification(this,"ChangeColor");
		}
		if(type==ItemType.wheel){
			NotificationCenter.DefaultCenter.PostNotification(this, "ChangeWheel");

		}
		if(type==ItemType.board){
			NotificationCenter.DefaultCenter.PostNotification(this, "ChangeBoard");

		}
	}
	void BuyYes()
	{
		// The check uses >=, so an exact balance is enough. For example, 100 cash and a price of
		// 100 leaves 0 cash. If cash is short, a window offers GoShop and names OnClick as its
		// other callback.
		if (Main.Sington().GetUserData().money >= data.money)
		{
			Main.Sington().GetUserData().money -= data.money;
			data.isunlock = true;
			SetUnLock();
			ChangeData();
             MasterAudio.PlaySound("Buy");



        }
        else
        {
			InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop", false,"OnClick");
        }
	}
	void GoShop()
	{
		ChangeScene.StartChange("Shop",2);
	}
	void SetLock()
	{
		// A paint swatch is shown at half brightness with full alpha. For example, (1, 0.4, 0.2,
		// 1) becomes (0.5, 0.2, 0.1, 0.5), and alpha is then set back to 1.
		var color=data.paintcolor*0.5f;
        if(type==ItemType.paint)
        { 
            color.a = 1;
            paintColor.color = color;
        }
        if(type==ItemType.wheel)
        { 
			color=Color.white*0.5f;
            color.a = 1;
            paintColor.sprite=Resources.Load<Sprite>("Icon/"+data.icon);
            paintColor.SetNativeSize();
        }
		if(type==ItemType.board)
        { 

			color=Color.white*0.5f;
            color.a = 1;
           
            paintColor.SetNativeSize();
        }
		
        // The button is tinted (0.5, 0.5, 0.5, 1) to look disabled, the lock icon is shown and the
        // price is displayed.
        color=Color.white*0.5f;
        color.a=1;
        button.color=color;
		carlock.gameObject.SetActive(true);
		needmoney.text=data.money+"";
	}
	void SetUnLock()
	{
		// This paint colour is set first. Wheels and boards then override it with white, so their
		// icon sprites show without a tint.
		paintColor.color=data.paintcolor;
		if(type==ItemType.wheel)
		{
            paintColor.sprite=Resources.Load<Sprite>("Icon/"+data.icon);
            paintColor.SetNativeSize();
			paintColor.color=Color.white;
        }
		if(type==ItemType.board)
		{
            // Boards use the fixed "Installed" icon instead of the item's own icon.
            paintColor.sprite=Resources.Load<Sprite>("Icon/Installed");
            paintColor.SetNativeSize();
			paintColor.color=Color.white;

        }
		button.color=Color.white;
		carlock.gameObject.SetActive(false);
	}
}

namespace milaTor.Widget
{
	/// <summary>
	/// The panels WidgetManager can push; WidgetDatabase gives each one its prefab path.
	/// </summary>
	public enum WidgetName
	{
		ShopPanle,
		GoldShopPanel,
		CompositeShops,
		SpecialOfferScroll,
		FirstPurchasePanel,
		FirstPurchaseTipPanel,
		OutletsPanel,
		OutletsTipPanel,
		DailyPanel,
		SpinPrizeWheelPanel,
		GiftPanel,
		SettingPanel,
		PhotoPanel,
		NewsPanel,
		InfoContact,
		ModesSelectPanel,
		LevelSelectPanel,
		PipeLevel,
		MissionPanel,
		ChangePositionAnimation,
		GachaWidget
	}
}

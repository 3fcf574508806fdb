/*
 * Exercises the game data held by the Main singleton: user money and the buy sound, unlock-item
 * stock, level keys chosen by mode and scene, record lists by schema, and saving across a restart.
 * Every test starts from Make.Fresh with the played-sound list emptied, so the seeded balance of
 * 1000 and exact sound lists can be asserted. Money changes go through Main's static helpers, and
 * the tests read the result back from the same user record that GetUserData returns.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using GameDataEditor;
using UnityEngine;
using UnityHost;
using Xunit;

public class GameDataTests
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so this reset runs before every test; clearing
	/// PlayedSounds is what lets tests compare the exact list of sounds.
	/// </summary>
	public GameDataTests()
	{
		Make.Fresh();
		MasterAudio.PlayedSounds.Clear();
	}

	/// <summary>
	/// Returns whatever TryGetCustom puts in the out value and ignores its success flag.
	/// </summary>
	static GDEUnLockItemData Item(string key)
	{
		key.TryGetCustom(out GDEUnLockItemData item);
		return item;
	}

	[Fact]
	public void MainLoadsDataAndWalletChargesItemsWithBuySound()
	{
		Host.SetScenes("Cover", "Garage");
		Host.LoadScene("Cover");
		Main main = Main.Sington();
		Assert.Same(main, Main.Sington());
		Assert.Equal("Main", main.name);
		GDEUserDataData user = main.GetUserData();
		Assert.Equal("UserData", user.Key);
		Assert.Equal(1000, user.money);

		// Worked number: the seeded 1000 plus 1500 gives 2500, and earning plays Buy once when no
		// sound flag is passed.
		Main.EarnMoney(1500);
		Assert.Equal(2500, user.money);
		Assert.Equal(new[] { "Buy" }, MasterAudio.PlayedSounds);

		GDEUnLockItemData car = Item("carUnlock2");
		Assert.True(Main.CheckEnoughtMoney(car));
		Assert.True(Main.CheckUnlockItemsAvailable(car));
		// carUnlock2 is priced at 2000, so paying it takes 2500 down to 500; its stock falls to 0,
		// after which it is no longer available.
		Main.PayMoeny(car);
		Assert.Equal(500, user.money);
		Assert.Equal(0, car.goodCount);
		Assert.False(Main.CheckUnlockItemsAvailable(car));
		// The money check is inclusive: holding 500 is enough for 500 but not for 501.
		Assert.False(Main.CheckEnoughtMoney(501));
		Assert.True(Main.CheckEnoughtMoney(500));
		// Two sounds in all, one from EarnMoney and one from PayMoeny.
		Assert.Equal(2, MasterAudio.PlayedSounds.Count);

		// Kept alive across scene loads.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Garage");
		// One frame lets the scene switch finish before the loaded level name is read.
		Host.Frame();
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Same(main, Main.Sington());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StockRulesUnlimitedSoldOutAndLinkedFirstPurchase()
	{
		// Unlimited stock is never reduced; money goes down, no sound when asked for none.
		GDEUnLockItemData pack = Item("carPaintUnlock");
		// Passing false skips the buy sound; a goodCount of -1 means unlimited stock, so it stays
		// -1 and the item stays available while 200 is charged (1000 to 800).
		Main.PayMoeny(pack, false);
		Assert.Equal(-1, pack.goodCount);
		Assert.True(Main.CheckUnlockItemsAvailable(pack));
		Assert.Equal(800, Main.Sington().GetUserData().money);
		Assert.Empty(MasterAudio.PlayedSounds);

		// Selling one unit also sells its linked first-purchase item, saved for later loads.
		Main.SellUnlockItems(Item("carUnlock3"));
		Assert.Equal(0, Item("carUnlock3").goodCount);
		Assert.Equal(0, Item("carUnlock3_Outlets").goodCount);

		// Sold out: selling again leaves the count at 0; a missing item is only logged.
		GDEUnLockItemData sold = Item("carUnlock3");
		Main.SellUnlockItems(sold);
		Assert.Equal(0, sold.goodCount);
		// A null item must not throw: the call only writes a log line, so exceptions stays empty.
		Main.SellUnlockItems((GDEUnLockItemData)null);
		Assert.Contains(Host.log, l => l.Contains("GDEUnLockItemData Item is null"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelKeyAndNowLevelFollowModeAndScene()
	{
		Main main = Main.Sington();
		ModeInfo mode = ModeInfo.GetSington();
		Assert.Equal("level3", main.GetLevelKey(3));
		Assert.Equal("level3", main.GetNowLevelData(3).Key);
		// In this mode the nowlevel setter writes the user's nowlevel and leaves nowPipeLevel at
		// its seeded 1.
		main.nowlevel = 5;
		Assert.Equal(5, main.GetUserData().nowlevel);
		Assert.Equal(1, main.GetUserData().nowPipeLevel);

		// A scene name other than the seeded one becomes a key prefix: scene2 + level3.
		main.GetUserData().nowScene = "scene2";
		Assert.Equal("scene2level3", main.GetLevelKey(3));
		// Truck mode keeps the scene prefix, and nowlevel reads 1 rather than the 5 stored above,
		// so the getter reads a per-mode value.
		mode.nowModeType = ModeTypes.Truck;
		Assert.Equal("scene2level3", main.GetLevelKey(3));
		Assert.Equal(1, main.nowlevel);

		// Crane mode uses the pipelevel prefix and routes nowlevel to nowPipeLevel, leaving the
		// stored nowlevel at 5; an unknown level yields null.
		mode.nowModeType = ModeTypes.Crane;
		Assert.Equal("pipelevel3", main.GetLevelKey(3));
		Assert.Equal("pipelevel3", main.GetNowLevelData(3).Key);
		main.nowlevel = 7;
		Assert.Equal(7, main.GetUserData().nowPipeLevel);
		Assert.Equal(5, main.GetUserData().nowlevel);
		Assert.Null(main.GetNowLevelData(99));
	}

	[Fact]
	public void RecordsListedBySchema()
	{
		Main main = Main.Sington();
		// Cars come back as Loader1 to Loader7, and GetAnyData keeps the order of GetKeysBySchema;
		// an unknown schema gives an empty list.
		Assert.Equal(Enumerable.Range(1, 7).Select(i => "Loader" + i), main.GetAllCars().Select(c => c.Key));
		var shops = main.GetAnyData<GDEShopData>("Shop");
		Assert.Equal(main.GetKeysBySchema("Shop"), shops.Select(s => s.Key));
		Assert.Equal(5, shops.Count);
		Assert.Empty(main.GetAnyData<GDEShopData>("NoSuchSchema"));
	}

	[Fact]
	public void ChangedFieldsSavedUnderKeyFieldAndReadAfterRestart()
	{
		// Three kinds of change are made: a string field, money without a sound (1000 + 234 =
		// 1234) and a bool on the second car.
		Main.Sington().GetUserData().nowcar = "Loader3";
		Main.EarnMoney(234, false);
		Main.Sington().GetAllCars()[1].isunlock = true;
		// The saved key is the record key, an underscore, then the field name.
		Assert.Equal(1234, PlayerPrefs.GetInt("UserData_money"));

		// After Restart the values are read back from PlayerPrefs; the third car was never
		// changed, so it stays locked.
		Host.Restart();
		Main main = Main.Sington();
		Assert.Equal(1234, main.GetUserData().money);
		Assert.Equal("Loader3", main.GetUserData().nowcar);
		Assert.True(main.GetAllCars()[1].isunlock);
		Assert.False(main.GetAllCars()[2].isunlock);
	}
}

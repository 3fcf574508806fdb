/*
 * Holds the string keys for game data entries as public static string fields, grouped by the
 * prefix before the first underscore in each field name (LevelData, Car, Item, UserData,
 * SceneData, UnLockItem, UnlockType, ItemType, SpecialOffer, Lottery, Shop). Each value is the
 * field name with that prefix and its underscore removed, so Item_loader1_Paint1 holds
 * "loader1_Paint1". Nothing here reads or writes data; callers pass these strings on.
 * GDEItemTypeData, for example, joins the key it is given with "_" and a field name to address a
 * saved value, so a key "Vehicle" would read and write "Vehicle_TypeName".
 */
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// Every member is a public static string, so callers read them as GDEItemKeys.Name without
    /// creating an instance. The fields are neither const nor readonly, so any code can reassign
    /// one at runtime, and every later reader then sees the new string. Renaming a field leaves its
    /// stored value, the string the data actually uses, untouched.
    /// </summary>
    public class GDEItemKeys
    {
        /// <summary>
        /// Level keys run without gaps from "level1" to "level40". A key built as "level" + n
        /// therefore matches a field here only for n from 1 to 40; n = 0 or n = 41 yields a string
        /// that has no field.
        /// </summary>
        public static string LevelData_level1 = "level1";
        public static string LevelData_level2 = "level2";
        public static string LevelData_level3 = "level3";
        public static string LevelData_level4 = "level4";
        public static string LevelData_level5 = "level5";
        public static string LevelData_level6 = "level6";
        public static string LevelData_level7 = "level7";
        public static string LevelData_level8 = "level8";
        public static string LevelData_level9 = "level9";
        public static string LevelData_level10 = "level10";
        public static string LevelData_level11 = "level11";
        public static string LevelData_level12 = "level12";
        public static string LevelData_level13 = "level13";
        public static string LevelData_level14 = "level14";
        public static string LevelData_level15 = "level15";
        public static string LevelData_level16 = "level16";
        public static string LevelData_level17 = "level17";
        public static string LevelData_level18 = "level18";
        public static string LevelData_level19 = "level19";
        public static string LevelData_level20 = "level20";
        public static string LevelData_level21 = "level21";
        public static string LevelData_level22 = "level22";
        public static string LevelData_level23 = "level23";
        public static string LevelData_level24 = "level24";
        public static string LevelData_level25 = "level25";
        public static string LevelData_level26 = "level26";
        public static string LevelData_level27 = "level27";
        public static string LevelData_level28 = "level28";
        public static string LevelData_level29 = "level29";
        public static string LevelData_level30 = "level30";
        public static string LevelData_level31 = "level31";
        public static string LevelData_level32 = "level32";
        public static string LevelData_level33 = "level33";
        public static string LevelData_level34 = "level34";
        public static string LevelData_level35 = "level35";
        public static string LevelData_level36 = "level36";
        public static string LevelData_level37 = "level37";
        public static string LevelData_level38 = "level38";
        public static string LevelData_level39 = "level39";
        public static string LevelData_level40 = "level40";
        /// <summary>
        /// Pipe level keys run from "pipelevel1" to "pipelevel20", half as many as the plain
        /// levels. Building "pipelevel" + 21 gives a string that none of these fields hold.
        /// </summary>
        public static string LevelData_pipelevel1 = "pipelevel1";
        public static string LevelData_pipelevel2 = "pipelevel2";
        public static string LevelData_pipelevel3 = "pipelevel3";
        public static string LevelData_pipelevel4 = "pipelevel4";
        public static string LevelData_pipelevel5 = "pipelevel5";
        public static string LevelData_pipelevel6 = "pipelevel6";
        public static string LevelData_pipelevel7 = "pipelevel7";
        public static string LevelData_pipelevel8 = "pipelevel8";
        public static string LevelData_pipelevel9 = "pipelevel9";
        public static string LevelData_pipelevel10 = "pipelevel10";
        public static string LevelData_pipelevel11 = "pipelevel11";
        public static string LevelData_pipelevel12 = "pipelevel12";
        public static string LevelData_pipelevel13 = "pipelevel13";
        public static string LevelData_pipelevel14 = "pipelevel14";
        public static string LevelData_pipelevel15 = "pipelevel15";
        public static string LevelData_pipelevel16 = "pipelevel16";
        public static string LevelData_pipelevel17 = "pipelevel17";
        public static string LevelData_pipelevel18 = "pipelevel18";
        public static string LevelData_pipelevel19 = "pipelevel19";
        public static string LevelData_pipelevel20 = "pipelevel20";
        /// <summary>
        /// Seven vehicle keys, "Loader1" to "Loader7", written with a capital L. C# string equality
        /// and default dictionary lookups are case-sensitive, so "Loader1" does not equal the
        /// lowercase "loader1" that begins the Item_ values below; converting between them needs a
        /// case change.
        /// </summary>
        public static string Car_Loader1 = "Loader1";
        public static string Car_Loader2 = "Loader2";
        public static string Car_Loader3 = "Loader3";
        public static string Car_Loader4 = "Loader4";
        public static string Car_Loader5 = "Loader5";
        public static string Car_Loader6 = "Loader6";
        public static string Car_Loader7 = "Loader7";
        /// <summary>
        /// Each loader from 1 to 7 gets the same block of twelve keys: Paint1 to Paint7, then
        /// Wheel1 to Wheel5. The pattern is "loader" + n + "_Paint" + m or "loader" + n + "_Wheel"
        /// + m, so loader 3, wheel 2 gives "loader3_Wheel2". The seven blocks add up to 7 × 12 = 84
        /// fields.
        /// </summary>
        public static string Item_loader1_Paint1 = "loader1_Paint1";
        public static string Item_loader1_Paint2 = "loader1_Paint2";
        public static string Item_loader1_Paint3 = "loader1_Paint3";
        public static string Item_loader1_Paint4 = "loader1_Paint4";
        public static string Item_loader1_Paint5 = "loader1_Paint5";
        public static string Item_loader1_Paint6 = "loader1_Paint6";
        public static string Item_loader1_Paint7 = "loader1_Paint7";
        /// <summary>
        /// Wheel numbers stop at 5 while paint numbers reach 7, so "loader1_Wheel6" or
        /// "loader1_Paint8" would name no field here.
        /// </summary>
        public static string Item_loader1_Wheel1 = "loader1_Wheel1";
        public static string Item_loader1_Wheel2 = "loader1_Wheel2";
        public static string Item_loader1_Wheel3 = "loader1_Wheel3";
        public static string Item_loader1_Wheel4 = "loader1_Wheel4";
        public static string Item_loader1_Wheel5 = "loader1_Wheel5";
        public static string Item_loader2_Paint1 = "loader2_Paint1";
        public static string Item_loader2_Paint2 = "loader2_Paint2";
        public static string Item_loader2_Paint3 = "loader2_Paint3";
        public static string Item_loader2_Paint4 = "loader2_Paint4";
        public static string Item_loader2_Paint5 = "loader2_Paint5";
        public static string Item_loader2_Paint6 = "loader2_Paint6";
        public static string Item_loader2_Paint7 = "loader2_Paint7";
        public static string Item_loader2_Wheel1 = "loader2_Wheel1";
        public static string Item_loader2_Wheel2 = "loader2_Wheel2";
        public static string Item_loader2_Wheel3 = "loader2_Wheel3";
        public static string Item_loader2_Wheel4 = "loader2_Wheel4";
        public static string Item_loader2_Wheel5 = "loader2_Wheel5";
        public static string Item_loader3_Paint1 = "loader3_Paint1";
        public static string Item_loader3_Paint2 = "loader3_Paint2";
        public static string Item_loader3_Paint3 = "loader3_Paint3";
        public static string Item_loader3_Paint4 = "loader3_Paint4";
        public static string Item_loader3_Paint5 = "loader3_Paint5";
        public static string Item_loader3_Paint6 = "loader3_Paint6";
        public static string Item_loader3_Paint7 = "loader3_Paint7";
        public static string Item_loader3_Wheel1 = "loader3_Wheel1";
        public static string Item_loader3_Wheel2 = "loader3_Wheel2";
        public static string Item_loader3_Wheel3 = "loader3_Wheel3";
        public static string Item_loader3_Wheel4 = "loader3_Wheel4";
        public static string Item_loader3_Wheel5 = "loader3_Wheel5";
        public static string Item_loader4_Paint1 = "loader4_Paint1";
        public static string Item_loader4_Paint2 = "loader4_Paint2";
        public static string Item_loader4_Paint3 = "loader4_Paint3";
        public static string Item_loader4_Paint4 = "loader4_Paint4";
        public static string Item_loader4_Paint5 = "loader4_Paint5";
        public static string Item_loader4_Paint6 = "loader4_Paint6";
        public static string Item_loader4_Paint7 = "loader4_Paint7";
        public static string Item_loader4_Wheel1 = "loader4_Wheel1";
        public static string Item_loader4_Wheel2 = "loader4_Wheel2";
        public static string Item_loader4_Wheel3 = "loader4_Wheel3";
        public static string Item_loader4_Wheel4 = "loader4_Wheel4";
        public static string Item_loader4_Wheel5 = "loader4_Wheel5";
        public static string Item_loader5_Paint1 = "loader5_Paint1";
        public static string Item_loader5_Paint2 = "loader5_Paint2";
        public static string Item_loader5_Paint3 = "loader5_Paint3";
        public static string Item_loader5_Paint4 = "loader5_Paint4";
        public static string Item_loader5_Paint5 = "loader5_Paint5";
        public static string Item_loader5_Paint6 = "loader5_Paint6";
        public static string Item_loader5_Paint7 = "loader5_Paint7";
        public static string Item_loader5_Wheel1 = "loader5_Wheel1";
        public static string Item_loader5_Wheel2 = "loader5_Wheel2";
        public static string Item_loader5_Wheel3 = "loader5_Wheel3";
        public static string Item_loader5_Wheel4 = "loader5_Wheel4";
        public static string Item_loader5_Wheel5 = "loader5_Wheel5";
        public static string Item_loader6_Paint1 = "loader6_Paint1";
        public static string Item_loader6_Paint2 = "loader6_Paint2";
        public static string Item_loader6_Paint3 = "loader6_Paint3";
        public static string Item_loader6_Paint4 = "loader6_Paint4";
        public static string Item_loader6_Paint5 = "loader6_Paint5";
        public static string Item_loader6_Paint6 = "loader6_Paint6";
        public static string Item_loader6_Paint7 = "loader6_Paint7";
        public static string Item_loader6_Wheel1 = "loader6_Wheel1";
        public static string Item_loader6_Wheel2 = "loader6_Wheel2";
        public static string Item_loader6_Wheel3 = "loader6_Wheel3";
        public static string Item_loader6_Wheel4 = "loader6_Wheel4";
        public static string Item_loader6_Wheel5 = "loader6_Wheel5";
        /// <summary>
        /// This is the last loader block. Loader numbers end at 7, the same count as the Car_ keys
        /// above.
        /// </summary>
        public static string Item_loader7_Paint1 = "loader7_Paint1";
        public static string Item_loader7_Paint2 = "loader7_Paint2";
        public static string Item_loader7_Paint3 = "loader7_Paint3";
        public static string Item_loader7_Paint4 = "loader7_Paint4";
        public static string Item_loader7_Paint5 = "loader7_Paint5";
        public static string Item_loader7_Paint6 = "loader7_Paint6";
        public static string Item_loader7_Paint7 = "loader7_Paint7";
        public static string Item_loader7_Wheel1 = "loader7_Wheel1";
        public static string Item_loader7_Wheel2 = "loader7_Wheel2";
        public static string Item_loader7_Wheel3 = "loader7_Wheel3";
        public static string Item_loader7_Wheel4 = "loader7_Wheel4";
        public static string Item_loader7_Wheel5 = "loader7_Wheel5";
        /// <summary>
        /// The only user data key. Its field name repeats the value after the prefix, so the value
        /// is just "UserData".
        /// </summary>
        public static string UserData_UserData = "UserData";
        /// <summary>
        /// Only one scene key exists, "scene1"; building "scene" + 2 matches no field.
        /// </summary>
        public static string SceneData_scene1 = "scene1";
        /// <summary>
        /// The unlock keys start here. Just one scene unlock key is present, matching the single
        /// scene key above in number.
        /// </summary>
        public static string UnLockItem_sceneUnlock1 = "sceneUnlock1";
        /// <summary>
        /// Cash pack unlock keys run from 1 to 5. Only 2 to 5 have a companion key ending in
        /// "_Outlets", so "cashPackUnlock" + n + "_Outlets" gives a value found here for n from 2
        /// to 5 but not for n = 1.
        /// </summary>
        public static string UnLockItem_cashPackUnlock1 = "cashPackUnlock1";
        public static string UnLockItem_cashPackUnlock2 = "cashPackUnlock2";
        public static string UnLockItem_cashPackUnlock2_Outlets = "cashPackUnlock2_Outlets";
        public static string UnLockItem_cashPackUnlock3 = "cashPackUnlock3";
        public static string UnLockItem_cashPackUnlock3_Outlets = "cashPackUnlock3_Outlets";
        public static string UnLockItem_cashPackUnlock4 = "cashPackUnlock4";
        public static string UnLockItem_cashPackUnlock4_Outlets = "cashPackUnlock4_Outlets";
        public static string UnLockItem_cashPackUnlock5 = "cashPackUnlock5";
        public static string UnLockItem_cashPackUnlock5_Outlets = "cashPackUnlock5_Outlets";
        /// <summary>
        /// Car unlock keys run from 1 to 7, the same count as the Car_ keys. As with cash packs,
        /// only numbers 2 to 7 have an "_Outlets" companion, so "carUnlock1_Outlets" is not among
        /// these values.
        /// </summary>
        public static string UnLockItem_carUnlock1 = "carUnlock1";
        public static string UnLockItem_carUnlock2 = "carUnlock2";
        public static string UnLockItem_carUnlock2_Outlets = "carUnlock2_Outlets";
        public static string UnLockItem_carUnlock3 = "carUnlock3";
        public static string UnLockItem_carUnlock3_Outlets = "carUnlock3_Outlets";
        public static string UnLockItem_carUnlock4 = "carUnlock4";
        public static string UnLockItem_carUnlock4_Outlets = "carUnlock4_Outlets";
        public static string UnLockItem_carUnlock5 = "carUnlock5";
        public static string UnLockItem_carUnlock5_Outlets = "carUnlock5_Outlets";
        public static string UnLockItem_carUnlock6 = "carUnlock6";
        public static string UnLockItem_carUnlock6_Outlets = "carUnlock6_Outlets";
        public static string UnLockItem_carUnlock7 = "carUnlock7";
        public static string UnLockItem_carUnlock7_Outlets = "carUnlock7_Outlets";
        /// <summary>
        /// Paint, wheel and board unlocks are single keys without a loader number, unlike the
        /// per-loader Item_ paint and wheel keys.
        /// </summary>
        public static string UnLockItem_carPaintUnlock = "carPaintUnlock";
        public static string UnLockItem_carWheelUnlock = "carWheelUnlock";
        public static string UnLockItem_carBoardUnlock = "carBoardUnlock";
        /// <summary>
        /// There are six special offer unlock keys, the same count as the SpecialOffer_ keys
        /// "offer1" to "offer6" further down. Nothing in this class links a pair beyond the shared
        /// number.
        /// </summary>
        public static string UnLockItem_specialOfferUnlockItem1 = "specialOfferUnlockItem1";
        public static string UnLockItem_specialOfferUnlockItem2 = "specialOfferUnlockItem2";
        public static string UnLockItem_specialOfferUnlockItem3 = "specialOfferUnlockItem3";
        public static string UnLockItem_specialOfferUnlockItem4 = "specialOfferUnlockItem4";
        public static string UnLockItem_specialOfferUnlockItem5 = "specialOfferUnlockItem5";
        public static string UnLockItem_specialOfferUnlockItem6 = "specialOfferUnlockItem6";
        /// <summary>
        /// Level reward coin keys run from 1 to 8. Their numbers do not follow the forty level
        /// keys, so "LevelRewardCoin" + n exists only for n up to 8.
        /// </summary>
        public static string UnLockItem_LevelRewardCoin1 = "LevelRewardCoin1";
        public static string UnLockItem_LevelRewardCoin2 = "LevelRewardCoin2";
        public static string UnLockItem_LevelRewardCoin3 = "LevelRewardCoin3";
        public static string UnLockItem_LevelRewardCoin4 = "LevelRewardCoin4";
        public static string UnLockItem_LevelRewardCoin5 = "LevelRewardCoin5";
        public static string UnLockItem_LevelRewardCoin6 = "LevelRewardCoin6";
        public static string UnLockItem_LevelRewardCoin7 = "LevelRewardCoin7";
        public static string UnLockItem_LevelRewardCoin8 = "LevelRewardCoin8";
        /// <summary>
        /// One lottery chance unlock, followed by reward coin keys 1 to 14. The Lottery_ keys below
        /// reach 18, so "LotteryRewardCoin" + n has no field for n from 15 to 18.
        /// </summary>
        public static string UnLockItem_LotteryChanceUnlock = "LotteryChanceUnlock";
        public static string UnLockItem_LotteryRewardCoin1 = "LotteryRewardCoin1";
        public static string UnLockItem_LotteryRewardCoin2 = "LotteryRewardCoin2";
        public static string UnLockItem_LotteryRewardCoin3 = "LotteryRewardCoin3";
        public static string UnLockItem_LotteryRewardCoin4 = "LotteryRewardCoin4";
        public static string UnLockItem_LotteryRewardCoin5 = "LotteryRewardCoin5";
        public static string UnLockItem_LotteryRewardCoin6 = "LotteryRewardCoin6";
        public static string UnLockItem_LotteryRewardCoin7 = "LotteryRewardCoin7";
        public static string UnLockItem_LotteryRewardCoin8 = "LotteryRewardCoin8";
        public static string UnLockItem_LotteryRewardCoin9 = "LotteryRewardCoin9";
        public static string UnLockItem_LotteryRewardCoin10 = "LotteryRewardCoin10";
        public static string UnLockItem_LotteryRewardCoin11 = "LotteryRewardCoin11";
        public static string UnLockItem_LotteryRewardCoin12 = "LotteryRewardCoin12";
        public static string UnLockItem_LotteryRewardCoin13 = "LotteryRewardCoin13";
        public static string UnLockItem_LotteryRewardCoin14 = "LotteryRewardCoin14";
        /// <summary>
        /// The value "removead_FirstPurchase" keeps an underscore of its own. Only the first
        /// underscore in a field name marks the group prefix, and splitting a value on "_" does not
        /// give back the group.
        /// </summary>
        public static string UnLockItem_removead = "removead";
        public static string UnLockItem_removead_FirstPurchase = "removead_FirstPurchase";
        public static string UnLockItem_IgnoreNullUnlockItem = "IgnoreNullUnlockItem";
        /// <summary>
        /// Eight unlock type strings. The combined ones are whole, separate strings, not flag
        /// combinations, so comparing for equality with "Coin" does not match "CoinAndDollar" or
        /// "CoinAndWatchAd", while StartsWith("Coin") matches all three.
        /// </summary>
        public static string UnlockType_Coin = "Coin";
        public static string UnlockType_Dollar = "Dollar";
        public static string UnlockType_WatchAd = "WatchAd";
        /// <summary>
        /// The three combined names each join two single types with "And". "Dollar" appears in two
        /// of them, "CoinAndDollar" and "WatchAdAndDollar", so a test using Contains("Dollar")
        /// matches three of the eight values.
        /// </summary>
        public static string UnlockType_CoinAndDollar = "CoinAndDollar";
        public static string UnlockType_CoinAndWatchAd = "CoinAndWatchAd";
        public static string UnlockType_WatchAdAndDollar = "WatchAdAndDollar";
        public static string UnlockType_Gift = "Gift";
        public static string UnlockType_Tip = "Tip";
        /// <summary>
        /// Ten item type names in capitalised form. "Paint" and "Wheel" match, case-sensitively,
        /// the word after the underscore in the Item_ values once the trailing digits are stripped:
        /// "loader1_Paint1" yields "Paint".
        /// </summary>
        public static string ItemType_Vehicle = "Vehicle";
        public static string ItemType_Wheel = "Wheel";
        public static string ItemType_Board = "Board";
        public static string ItemType_Paint = "Paint";
        public static string ItemType_Scene = "Scene";
        public static string ItemType_CashPack = "CashPack";
        public static string ItemType_GameMode = "GameMode";
        public static string ItemType_Stunt = "Stunt";
        public static string ItemType_LotteryChance = "LotteryChance";
        public static string ItemType_RemoveAd = "RemoveAd";
        /// <summary>
        /// Six special offer keys, "offer1" to "offer6". "offer" + 7 matches no field.
        /// </summary>
        public static string SpecialOffer_offer1 = "offer1";
        public static string SpecialOffer_offer2 = "offer2";
        public static string SpecialOffer_offer3 = "offer3";
        public static string SpecialOffer_offer4 = "offer4";
        public static string SpecialOffer_offer5 = "offer5";
        public static string SpecialOffer_offer6 = "offer6";
        /// <summary>
        /// Eighteen lottery keys, "Lottery1" to "Lottery18", more than the fourteen lottery reward
        /// coin keys above.
        /// </summary>
        public static string Lottery_Lottery1 = "Lottery1";
        public static string Lottery_Lottery2 = "Lottery2";
        public static string Lottery_Lottery3 = "Lottery3";
        public static string Lottery_Lottery4 = "Lottery4";
        public static string Lottery_Lottery5 = "Lottery5";
        public static string Lottery_Lottery6 = "Lottery6";
        public static string Lottery_Lottery7 = "Lottery7";
        public static string Lottery_Lottery8 = "Lottery8";
        public static string Lottery_Lottery9 = "Lottery9";
        public static string Lottery_Lottery10 = "Lottery10";
        public static string Lottery_Lottery11 = "Lottery11";
        public static string Lottery_Lottery12 = "Lottery12";
        public static string Lottery_Lottery13 = "Lottery13";
        public static string Lottery_Lottery14 = "Lottery14";
        public static string Lottery_Lottery15 = "Lottery15";
        public static string Lottery_Lottery16 = "Lottery16";
        public static string Lottery_Lottery17 = "Lottery17";
        public static string Lottery_Lottery18 = "Lottery18";
        /// <summary>
        /// Five shop pack keys, "pack1" to "pack5", the same count as the five cash pack unlock
        /// keys. "pack" + 6 has no field here.
        /// </summary>
        public static string Shop_pack1 = "pack1";
        public static string Shop_pack2 = "pack2";
        public static string Shop_pack3 = "pack3";
        public static string Shop_pack4 = "pack4";
        public static string Shop_pack5 = "pack5";
    }
}

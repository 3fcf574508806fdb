/*
 * Builds analytics event names from word lists and sends them to Firebase Analytics. The static
 * Log* helpers put their arguments into an array in a fixed word order. InfoBuilder joins the
 * non-empty words with spaces. LogEventHit trims the result, turns spaces into underscores and
 * prefixes "Event_" when the name does not start with an ASCII letter. It logs the name only when
 * FirebaseSington.Sington() returns an object. The string constants supply the shared words, and
 * each component instance adds its own switch, sendAnalyticsEvnet, which LogAnalyticsEvent and one
 * CheckLogEvent overload read.
 */
using Firebase.Analytics;
using System.Text;
using UnityEngine;

public class AnalyticsEvent : MonoBehaviour
{
    public string analyticsKeyWord = "";
    /// <summary>
    /// Per-object switch: LogAnalyticsEvent and CheckLogEvent(AnalyticsEvent, Action) run nothing
    /// while it is false.
    /// </summary>
    public bool sendAnalyticsEvnet = true;

    /// <summary>
    /// Shared words for event names; callers pass them as itemType, keyword or unlockType, and the
    /// helpers below place them at fixed positions in the name.
    /// </summary>
    public const string _unlock = "Unlock";
    public const string _upgrade = "Upgrade";
    public const string _vehicle = "Vehicle";
    public const string _map = "Map";
    public const string _paint = "Paint";
    public const string _wheel = "Wheel";
    public const string _gameMode = "GameMode";

    /// <summary>
    /// Single-word forms are passed as one itemType, so LogItemSuccessEvent(_unlockVehicle) yields
    /// "UnlockVehicle Success", logged as "UnlockVehicle_Success", which differs from the
    /// "Unlock_Vehicle_..." names the LogUnlockItem helpers build.
    /// </summary>
    public const string _unlockVehicle = "UnlockVehicle";
    public const string _unlockScene = "UnlockMap";
    public const string _unlockPaint = "UnlockPaint";
    public const string _unlockWheel = "UnlockWheel";
    public const string _unlockGameMode = "UnlockGameMode";

    public const string _upgradeVehicle = "UpgradeVehicle";

    /// <summary>
    /// Values containing spaces still work: LogEventHit replaces each space with an underscore, so
    /// "Free Coins" followed by _clicked is logged as "Free_Coins_Clicked".
    /// </summary>
    public const string _freeCoin = "Free Coins";
    public const string _addOil = "Add Oil";
    public const string _flyGift = "Fly Gift";

    public const string _clicked = "Clicked";
    public const string _success = "Success";
    public const string _coins = "Coins";
    public const string _dollar = "Dollar";
    public const string _watchAd = "Watch Ad";
    public const string _gold = "Gold";

    /// <summary>
    /// Used as unlockType; after space replacement _byWatchAd becomes "ByWatch_Ad" inside the final
    /// name.
    /// </summary>
    public const string _by = "By";
    public const string _byCoins = "ByCoins";
    public const string _byDollar = "ByDollar";
    public const string _byWatchAd = "ByWatch Ad";
    public const string _byGold = "ByGold";

    public const string _show = "Show";
    public const string _showMenu = "Show Menu";
    public const string _showButton = "Show Button";

    public const string _inGamePlay = "InGamePlay";

    public const string _purchaseRemoveAd = "Purchase Remove Ad";

    public const string _houseAdBaner = "HouseAdBanner";
    public const string _houseAdNewsPanel = "HouseAdNewsPanel";
    public const string _houseAdInterstitial = "HouseAdInterstitial";

    /// <summary>
    /// Writes each listed FirebaseAnalytics name constant with its value to the Unity console at
    /// error level; it sends no event and reads no state, so calling it only adds console lines.
    /// </summary>
    public void LogSampleAnalytics()
    {
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCampaign：{0}", FirebaseAnalytics.ParameterCampaign));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterItemVariant：{0}", FirebaseAnalytics.ParameterItemVariant));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterItemList：{0}", FirebaseAnalytics.ParameterItemList));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterItemName：{0}", FirebaseAnalytics.ParameterItemName));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterItemLocationId：{0}", FirebaseAnalytics.ParameterItemLocationId));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterItemId：{0}", FirebaseAnalytics.ParameterItemId));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterItemCategory：{0}", FirebaseAnalytics.ParameterItemCategory));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterItemBrand：{0}", FirebaseAnalytics.ParameterItemBrand));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterIndex：{0}", FirebaseAnalytics.ParameterIndex));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterGroupId：{0}", FirebaseAnalytics.ParameterGroupId));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterLevel：{0}", FirebaseAnalytics.ParameterLevel));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterFlightNumber：{0}", FirebaseAnalytics.ParameterFlightNumber));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterDestination：{0}", FirebaseAnalytics.ParameterDestination));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCurrency：{0}", FirebaseAnalytics.ParameterCurrency));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCreativeSlot：{0}", FirebaseAnalytics.ParameterCreativeSlot));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCreativeName：{0}", FirebaseAnalytics.ParameterCreativeName));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCP1：{0}", FirebaseAnalytics.ParameterCP1));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCoupon：{0}", FirebaseAnalytics.ParameterCoupon));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterContentType：{0}", FirebaseAnalytics.ParameterContentType));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterContent：{0}", FirebaseAnalytics.ParameterContent));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCheckoutOption：{0}", FirebaseAnalytics.ParameterCheckoutOption));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterEndDate：{0}", FirebaseAnalytics.ParameterEndDate));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterLocation：{0}", FirebaseAnalytics.ParameterLocation));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterMedium：{0}", FirebaseAnalytics.ParameterMedium));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterNumberOfNights：{0}", FirebaseAnalytics.ParameterNumberOfNights));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterExtendSession：{0}", FirebaseAnalytics.ParameterExtendSession));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterSuccess：{0}", FirebaseAnalytics.ParameterSuccess));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterLevelName：{0}", FirebaseAnalytics.ParameterLevelName));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterVirtualCurrencyName：{0}", FirebaseAnalytics.ParameterVirtualCurrencyName));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterValue：{0}", FirebaseAnalytics.ParameterValue));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterTravelClass：{0}", FirebaseAnalytics.ParameterTravelClass));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterTransactionId：{0}", FirebaseAnalytics.ParameterTransactionId));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterTerm：{0}", FirebaseAnalytics.ParameterTerm));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterTax：{0}", FirebaseAnalytics.ParameterTax));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterStartDate：{0}", FirebaseAnalytics.ParameterStartDate));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterSource：{0}", FirebaseAnalytics.ParameterSource));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterMethod：{0}", FirebaseAnalytics.ParameterMethod));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterSignUpMethod：{0}", FirebaseAnalytics.ParameterSignUpMethod));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterShipping：{0}", FirebaseAnalytics.ParameterShipping));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterSearchTerm：{0}", FirebaseAnalytics.ParameterSearchTerm));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterScore：{0}", FirebaseAnalytics.ParameterScore));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterQuantity：{0}", FirebaseAnalytics.ParameterQuantity));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterPrice：{0}", FirebaseAnalytics.ParameterPrice));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterOrigin：{0}", FirebaseAnalytics.ParameterOrigin));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterNumberOfRooms：{0}", FirebaseAnalytics.ParameterNumberOfRooms));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterNumberOfPassengers：{0}", FirebaseAnalytics.ParameterNumberOfPassengers));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCheckoutStep：{0}", FirebaseAnalytics.ParameterCheckoutStep));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterCharacter：{0}", FirebaseAnalytics.ParameterCharacter));
        Debug.LogError(string.Format("FirebaseAnalytics.UserPropertyAllowAdPersonalizationSignals：{0}", FirebaseAnalytics.UserPropertyAllowAdPersonalizationSignals));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterAffiliation：{0}", FirebaseAnalytics.ParameterAffiliation));
        Debug.LogError(string.Format("FirebaseAnalytics.EventPostScore：{0}", FirebaseAnalytics.EventPostScore));
        Debug.LogError(string.Format("FirebaseAnalytics.EventLogin：{0}", FirebaseAnalytics.EventLogin));
        Debug.LogError(string.Format("FirebaseAnalytics.EventLevelUp：{0}", FirebaseAnalytics.EventLevelUp));
        Debug.LogError(string.Format("FirebaseAnalytics.EventJoinGroup：{0}", FirebaseAnalytics.EventJoinGroup));
        Debug.LogError(string.Format("FirebaseAnalytics.UserPropertySignUpMethod：{0}", FirebaseAnalytics.UserPropertySignUpMethod));
        Debug.LogError(string.Format("FirebaseAnalytics.EventEcommercePurchase：{0}", FirebaseAnalytics.EventEcommercePurchase));
        Debug.LogError(string.Format("FirebaseAnalytics.EventPresentOffer：{0}", FirebaseAnalytics.EventPresentOffer));
        Debug.LogError(string.Format("FirebaseAnalytics.EventEarnVirtualCurrency：{0}", FirebaseAnalytics.EventEarnVirtualCurrency));
        Debug.LogError(string.Format("FirebaseAnalytics.EventCampaignDetails：{0}", FirebaseAnalytics.EventCampaignDetails));
        Debug.LogError(string.Format("FirebaseAnalytics.EventBeginCheckout：{0}", FirebaseAnalytics.EventBeginCheckout));
        Debug.LogError(string.Format("FirebaseAnalytics.EventAppOpen：{0}", FirebaseAnalytics.EventAppOpen));
        Debug.LogError(string.Format("FirebaseAnalytics.EventAddToWishlist：{0}", FirebaseAnalytics.EventAddToWishlist));
        Debug.LogError(string.Format("FirebaseAnalytics.EventAddToCart：{0}", FirebaseAnalytics.EventAddToCart));
        Debug.LogError(string.Format("FirebaseAnalytics.EventAddPaymentInfo：{0}", FirebaseAnalytics.EventAddPaymentInfo));
        Debug.LogError(string.Format("FirebaseAnalytics.EventCheckoutProgress：{0}", FirebaseAnalytics.EventCheckoutProgress));
        Debug.LogError(string.Format("FirebaseAnalytics.EventPurchaseRefund：{0}", FirebaseAnalytics.EventPurchaseRefund));
        Debug.LogError(string.Format("FirebaseAnalytics.EventGenerateLead：{0}", FirebaseAnalytics.EventGenerateLead));
        Debug.LogError(string.Format("FirebaseAnalytics.EventSearch：{0}", FirebaseAnalytics.EventSearch));
        Debug.LogError(string.Format("FirebaseAnalytics.EventRemoveFromCart：{0}", FirebaseAnalytics.EventRemoveFromCart));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterAchievementId：{0}", FirebaseAnalytics.ParameterAchievementId));
        Debug.LogError(string.Format("FirebaseAnalytics.EventLevelEnd：{0}", FirebaseAnalytics.EventLevelEnd));
        Debug.LogError(string.Format("FirebaseAnalytics.EventLevelStart：{0}", FirebaseAnalytics.EventLevelStart));
        Debug.LogError(string.Format("FirebaseAnalytics.EventViewSearchResults：{0}", FirebaseAnalytics.EventViewSearchResults));
        Debug.LogError(string.Format("FirebaseAnalytics.EventViewItemList：{0}", FirebaseAnalytics.EventViewItemList));
        Debug.LogError(string.Format("FirebaseAnalytics.EventViewItem：{0}", FirebaseAnalytics.EventViewItem));
        Debug.LogError(string.Format("FirebaseAnalytics.ParameterAdNetworkClickID：{0}", FirebaseAnalytics.ParameterAdNetworkClickID));
        Debug.LogError(string.Format("FirebaseAnalytics.EventTutorialComplete：{0}", FirebaseAnalytics.EventTutorialComplete));
        Debug.LogError(string.Format("FirebaseAnalytics.EventTutorialBegin：{0}", FirebaseAnalytics.EventTutorialBegin));
        Debug.LogError(string.Format("FirebaseAnalytics.EventSpendVirtualCurrency：{0}", FirebaseAnalytics.EventSpendVirtualCurrency));
        Debug.LogError(string.Format("FirebaseAnalytics.EventSignUp：{0}", FirebaseAnalytics.EventSignUp));
        Debug.LogError(string.Format("FirebaseAnalytics.EventShare：{0}", FirebaseAnalytics.EventShare));
        Debug.LogError(string.Format("FirebaseAnalytics.EventSetCheckoutOption：{0}", FirebaseAnalytics.EventSetCheckoutOption));
        Debug.LogError(string.Format("FirebaseAnalytics.EventSelectContent：{0}", FirebaseAnalytics.EventSelectContent));
        Debug.LogError(string.Format("FirebaseAnalytics.EventUnlockAchievement：{0}", FirebaseAnalytics.EventUnlockAchievement));
    }

    /// <summary>
    /// Sends eventCategory unchanged as one name. It still goes through the trimming, underscore
    /// replacement and letter check in LogEventHit, but not through InfoBuilder. Nothing is sent
    /// while sendAnalyticsEvnet is false.
    /// </summary>
    public void LogAnalyticsEvent(string eventCategory)
    {
        CheckLogEvent(sendAnalyticsEvnet, () => { LogEventName(eventCategory); });
    }

    #region 共用方法
    /// <summary>
    /// Runs analyticsEvent only when a component is given and its sendAnalyticsEvnet is true, so
    /// static callers can follow a scene object's switch; a null item or a null action does
    /// nothing.
    /// </summary>
    public static void CheckLogEvent(AnalyticsEvent item, System.Action analyticsEvent)
    {
        if (item != null && item.sendAnalyticsEvnet && analyticsEvent != null)
        {
            analyticsEvent();
        }
    }
    /// <summary>
    /// Same gate, but the switch is passed in directly; LogAnalyticsEvent uses it with its own
    /// field.
    /// </summary>
    public static void CheckLogEvent(bool sendAnalyticsEvnet, System.Action analyticsEvent)
    {
        if (sendAnalyticsEvnet && analyticsEvent != null)
        {
            analyticsEvent();
        }
    }
    #endregion

    /// <summary>
    /// Here the keyword is glued to "GameMode" with no separator, so "GameMode" + "3" gives
    /// "Unlock GameMode3 ByCoins Show Menu", unlike the Click and Success variants, which keep them
    /// as separate words.
    /// </summary>
    public static void LogUnlockGameModeShowMenu(string keyword, string unlockType)
    {
        LogUnlockItemShowMenuEvent(AnalyticsEvent._gameMode + keyword, unlockType);
    }
    /// <summary>
    /// Keeps GameMode and the keyword apart: ("3", _byCoins) gives "Unlock GameMode 3 ByCoins
    /// Clicked", logged as "Unlock_GameMode_3_ByCoins_Clicked".
    /// </summary>
    public static void LogUnlockGameModeClick(string keyword, string unlockType)
    {
        LogUnlockItemClickEvent(AnalyticsEvent._gameMode, keyword, unlockType);
    }
    public static void LogUnlockGameModeSuccess(string keyword, string unlockType)
    {
        LogUnlockItemSuccessEvent(AnalyticsEvent._gameMode, keyword, unlockType);
    }

    /// <summary>
    /// Show helpers end with "Show". A null or empty keyword is dropped by InfoBuilder, so
    /// LogItemShowEvent(_map, "") logs the same "Map_Show" as LogItemShowEvent(_map).
    /// </summary>
    public static void LogItemShowEvent(string itemType)
    {
        LogEventName(new string[] { itemType, _show });
    }
    public static void LogItemShowEvent(string itemType, string keyword)
    {
        LogEventName(new string[] { itemType, keyword, _show });
    }

    /// <summary>
    /// Menu variant ends with the two words of "Show Menu", so _paint with keyword "Red" is logged
    /// as "Paint_Red_Show_Menu".
    /// </summary>
    public static void LogItemShowMenuEvent(string itemType)
    {
        LogEventName(new string[] { itemType, _showMenu });
    }
    public static void LogItemShowMenuEvent(string itemType, string keyword)
    {
        LogEventName(new string[] { itemType, keyword, _showMenu });
    }

    /// <summary>
    /// Click helpers use the word order itemType, keyword, buttonType, then "Clicked"; for example
    /// (_wheel, "2", _watchAd) is logged as "Wheel_2_Watch_Ad_Clicked".
    /// </summary>
    public static void LogItemClickEvent(string itemType)
    {
        LogEventName(new string[] { itemType, _clicked });
    }
    public static void LogItemClickEvent(string itemType, string keyword)
    {
        LogEventName(new string[] { itemType, keyword, _clicked });
    }
    public static void LogItemClickEvent(string itemType, string keyword, string buttonType)
    {
        LogEventName(new string[] { itemType, keyword, buttonType, _clicked });
    }

    /// <summary>
    /// Mirrors the click helpers with "Success" as the last word, so a click and its success share
    /// every word except the final one.
    /// </summary>
    public static void LogItemSuccessEvent(string itemType)
    {
        LogEventName(new string[] { itemType, _success });
    }
    public static void LogItemSuccessEvent(string itemType, string keyword)
    {
        LogEventName(new string[] { itemType, keyword, _success });
    }
    public static void LogItemSuccessEvent(string itemType, string keyword, string buttonType)
    {
        LogEventName(new string[] { itemType, keyword, buttonType, _success });
    }

    /// <summary>
    /// Unlock helpers put "Unlock" in front of the item words; (_vehicle) with no keyword is logged
    /// as "Unlock_Vehicle_Show_Menu".
    /// </summary>
    public static void LogUnlockItemShowMenuEvent(string itemType)
    {
        LogEventName(new string[] { _unlock, itemType, _showMenu });
    }
    public static void LogUnlockItemShowMenuEvent(string itemType, string keyword)
    {
        LogEventName(new string[] { _unlock, itemType, keyword, _showMenu });
    }

    /// <summary>
    /// The two-string overload takes unlockType second, whereas LogItemClickEvent's two-string
    /// overload takes a keyword second. (_vehicle, _byCoins) is logged as
    /// "Unlock_Vehicle_ByCoins_Clicked".
    /// </summary>
    public static void LogUnlockItemClickEvent(string itemType, string unlockType)
    {
        LogEventName(new string[] { _unlock, itemType, unlockType, _clicked });
    }
    /// <summary>
    /// With a keyword, the keyword sits between the item type and the unlock type: (_map, "5",
    /// _byDollar) is logged as "Unlock_Map_5_ByDollar_Clicked".
    /// </summary>
    public static void LogUnlockItemClickEvent(string itemType, string keyword, string unlockType)
    {
        LogEventName(new string[] { _unlock, itemType, keyword, unlockType, _clicked });
    }

    /// <summary>
    /// Success counterparts of the unlock click overloads, with the same argument order.
    /// </summary>
    public static void LogUnlockItemSuccessEvent(string itemType, string unlockType)
    {
        LogEventName(new string[] { _unlock, itemType, unlockType, _success });
    }
    public static void LogUnlockItemSuccessEvent(string itemType, string keyword, string unlockType)
    {
        LogEventName(new string[] { _unlock, itemType, keyword, unlockType, _success });
    }

    /// <summary>
    /// LogEventHit prepends this to names whose first character is not in eventStartLetters.
    /// </summary>
    private static string eventStartHeader = "Event_";
    /// <summary>
    /// Only ASCII letters count here, so a name starting with a digit, an underscore or a non-ASCII
    /// letter gets the prefix.
    /// </summary>
    private static string eventStartLetters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    /// <summary>
    /// Joins the words with InfoBuilder and logs the result with no parameter. A single string
    /// argument binds to the string overload below instead, which skips InfoBuilder but gives the
    /// same name for any non-empty word.
    /// </summary>
    public static void LogEventName(params string[] words)
    {
        LogEventHit(InfoBuilder(words), "", 0);
    }
    /// <summary>
    /// Logs eventCategory as given, apart from the normalisation that LogEventHit applies.
    /// </summary>
    public static void LogEventName(string eventCategory)
    {
        LogEventHit(eventCategory, "", 0);
    }

    /// <summary>
    /// Normalises the name, then sends it. Trimming comes before space replacement so that spaces
    /// at the ends do not become leading or trailing underscores. The empty check comes after both
    /// steps, so a name made only of spaces is rejected rather than logged.
    /// </summary>
    public static void LogEventHit(string eventName,
                                    string parameterName,
                                    long parameterValue)
    {
        eventName = eventName.Trim();
        eventName = eventName.Replace(" ", "_");
        if (string.IsNullOrEmpty(eventName))
        {
            Debug.LogError("Error Empty Event Name. " + Time.realtimeSinceStartup);
            return;
        }
        // Worked case: "3D Map" becomes "3D_Map", fails the letter check and is sent as
        // "Event_3D_Map".
        if (eventStartLetters.IndexOf(eventName[0]) == -1)
        {
            Debug.LogError(
                "Event Name Start with letter, change from "
                + eventName + " to " + eventStartHeader + eventName + " --> " + Time.realtimeSinceStartup);
            eventName = eventStartHeader + eventName;
        }

        // Events are sent only when FirebaseSington.Sington() returns an object; otherwise the
        // event is dropped with an error log and is not queued.
        if (FirebaseSington.Sington() != null)
        {
            // A non-empty parameterName sends one long parameter with the event; LogEventName
            // always passes an empty name and 0, so its events carry no parameter.
            if (!string.IsNullOrEmpty(parameterName))
            {
                FirebaseAnalytics.LogEvent(eventName, parameterName, parameterValue);
                return;
            }
            else
            {
                FirebaseAnalytics.LogEvent(eventName);
            }
        }
        else
        {
            Debug.LogError("Null FirebaseSington");
        }
    }

    /// <summary>
    /// Joins the words with single spaces and skips null or empty entries, so they leave no double
    /// space. A separator follows every word except the one in the last array slot. When the last
    /// entry is empty the result therefore ends in a space, which LogEventHit's Trim removes:
    /// {"Map", "3", ""} gives "Map 3 " and is logged as "Map_3". An empty or all-empty array gives
    /// an empty string, which LogEventHit rejects.
    /// </summary>
    public static string InfoBuilder(params string[] words)
    {
        string connecter = " ";

        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < words.Length; i++)
        {
            var word = words[i];
            if (string.IsNullOrEmpty(word))
            {
                continue;
            }

            builder.Append(word);

            if (i != words.Length - 1)
            {
                builder.Append(connecter);
            }
        }
        return builder.ToString();
    }
}

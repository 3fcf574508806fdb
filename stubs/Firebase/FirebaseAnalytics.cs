// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics). Nothing is sent: each
// logged event is recorded in `events` while collection is enabled, and the settings are kept.
// The Event*/Parameter*/UserProperty* names are the constant names in snake_case.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<(string name, string parameterName, object parameterValue)> events = new List<(string, string, object)>();
        public static readonly Dictionary<string, string> userProperties = new Dictionary<string, string>();
        public static bool collectionEnabled = true;
        public static string userId;
        public static TimeSpan minimumSessionDuration, sessionTimeoutDuration;

        public static void LogEvent(string name) => Record(name, null, null);
        /// <summary>
        /// Only this long-valued overload and the name-only one exist in this stub, whereas the
        /// Firebase SDK also has string, double, int and Parameter-array overloads.
        /// </summary>
        public static void LogEvent(string name, string parameterName, long parameterValue) => Record(name, parameterName, parameterValue);
        static void Record(string name, string parameterName, object parameterValue)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            lock (events) if (collectionEnabled) events.Add((name, parameterName, parameterValue));
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled) => collectionEnabled = enabled;
        /// <summary>
        /// A null property is kept here as a stored null under its name, whereas Firebase treats a
        /// null value as clearing that user property.
        /// </summary>
        public static void SetUserProperty(string name, string property) { lock (userProperties) userProperties[name] = property; }
        public static void SetUserId(string id) => userId = id;
        public static void SetMinimumSessionDuration(TimeSpan duration) => minimumSessionDuration = duration;
        public static void SetSessionTimeoutDuration(TimeSpan duration) => sessionTimeoutDuration = duration;

        public const string EventAddPaymentInfo = "add_payment_info", EventAddToCart = "add_to_cart",
            EventAddToWishlist = "add_to_wishlist", EventAppOpen = "app_open", EventBeginCheckout = "begin_checkout",
            EventCampaignDetails = "campaign_details", EventCheckoutProgress = "checkout_progress",
            EventEarnVirtualCurrency = "earn_virtual_currency", EventEcommercePurchase = "ecommerce_purchase",
            EventGenerateLead = "generate_lead", EventJoinGroup = "join_group", EventLevelEnd = "level_end",
            EventLevelStart = "level_start", EventLevelUp = "level_up", EventLogin = "login",
            EventPostScore = "post_score", EventPresentOffer = "present_offer",
            EventPurchaseRefund = "purchase_refund", EventRemoveFromCart = "remove_from_cart",
            EventSearch = "search", EventSelectContent = "select_content",
            EventSetCheckoutOption = "set_checkout_option", EventShare = "share", EventSignUp = "sign_up",
            EventSpendVirtualCurrency = "spend_virtual_currency", EventTutorialBegin = "tutorial_begin",
            EventTutorialComplete = "tutorial_complete", EventUnlockAchievement = "unlock_achievement",
            EventViewItem = "view_item", EventViewItemList = "view_item_list",
            EventViewSearchResults = "view_search_results";
        public const string ParameterAchievementId = "achievement_id",
            ParameterAdNetworkClickID = "ad_network_click_id", ParameterAffiliation = "affiliation",
            ParameterCP1 = "cp1", ParameterCampaign = "campaign", ParameterCharacter = "character",
            ParameterCheckoutOption = "checkout_option", ParameterCheckoutStep = "checkout_step",
            ParameterContent = "content", ParameterContentType = "content_type", ParameterCoupon = "coupon",
            ParameterCreativeName = "creative_name", ParameterCreativeSlot = "creative_slot",
            ParameterCurrency = "currency", ParameterDestination = "destination", ParameterEndDate = "end_date",
            ParameterExtendSession = "extend_session", ParameterFlightNumber = "flight_number",
            ParameterGroupId = "group_id", ParameterIndex = "index", ParameterItemBrand = "item_brand",
            ParameterItemCategory = "item_category", ParameterItemId = "item_id", ParameterItemList = "item_list",
            ParameterItemLocationId = "item_location_id", ParameterItemName = "item_name",
            ParameterItemVariant = "item_variant", ParameterLevel = "level", ParameterLevelName = "level_name",
            ParameterLocation = "location", ParameterMedium = "medium", ParameterMethod = "method",
            ParameterNumberOfNights = "number_of_nights", ParameterNumberOfPassengers = "number_of_passengers",
            ParameterNumberOfRooms = "number_of_rooms", ParameterOrigin = "origin", ParameterPrice = "price",
            ParameterQuantity = "quantity", ParameterScore = "score", ParameterSearchTerm = "search_term",
            ParameterShipping = "shipping", ParameterSignUpMethod = "sign_up_method", ParameterSource = "source",
            ParameterStartDate = "start_date", ParameterSuccess = "success", ParameterTax = "tax",
            ParameterTerm = "term", ParameterTransactionId = "transaction_id", ParameterTravelClass = "travel_class",
            ParameterValue = "value", ParameterVirtualCurrencyName = "virtual_currency_name";
        public const string UserPropertyAllowAdPersonalizationSignals = "allow_ad_personalization_signals",
            UserPropertySignUpMethod = "sign_up_method";
    }
}

// Stand-in for the cross-promotion service (PromotSystem.PromotSystemManagers). The product loads a
// remote list of the publisher's games; here there is no list until LoadGameList is given one. House
// banners and interstitials are ready only while promotion is on and a list is loaded; what is
// shown is recorded in `shownAds`.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PromotSystem
{
    public class PromotSystemManagers : MonoBehaviour
    {
        static PromotSystemManagers instance;
        public static PromotBannerShowOptions preBannerShowOptions = new PromotBannerShowOptions();
        static bool bannerShowing;

        public bool enablePromot = true;
        public PromotFlag promotFlag = new PromotFlag();
        public List<PromotGame> promotGames { get; private set; }
        public readonly List<string> shownAds = new List<string>();
        public bool InShowingPromotMoregames { get; private set; }

        public static PromotSystemManagers Instance()
        {
            if (instance == null) instance = FindObjectOfType<PromotSystemManagers>();
            if (instance == null)
            {
                instance = new GameObject(typeof(PromotSystemManagers).Name).AddComponent<PromotSystemManagers>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }

        public void LoadGameList(List<PromotGame> games, PromotFlag flag = null)
        {
            promotGames = games;
            if (flag != null) promotFlag = flag;
        }

        public bool hasLoadPromotGameList => promotGames != null;
        public int promotGamesCount => promotGames == null ? 0 : promotGames.Count;

        public bool IsPromotResourceReady(int gameCount, PromotResourceType[] resourceTypes)
        {
            if (gameCount > promotGamesCount) return false;
            for (int i = 0; i < gameCount; i++)
                foreach (var type in resourceTypes)
                    if (promotGames[i].readyResources == null || !promotGames[i].readyResources.Contains(type)) return false;
            return true;
        }

        public bool IsPromotBannerReady() => enablePromot && promotGamesCount > 0;
        public bool IsPromotInterstitialReady() => enablePromot && promotGamesCount > 0;
        public bool IsPromotFullScreenInterstitialReady() => enablePromot && promotGames != null
            && promotGames.Exists(g => g.readyResources != null && g.readyResources.Contains(PromotResourceType.Video));

        public static bool IsInShowingBanner() => bannerShowing;
        public void ShowBannerAd()
        {
            if (!IsPromotBannerReady()) return;
            bannerShowing = true;
            shownAds.Add("Banner " + preBannerShowOptions.Position + " " + preBannerShowOptions.Size);
        }
        public void HideBannerAd() => bannerShowing = false;

        public void ShowInterstitialAds() { if (IsPromotInterstitialReady()) shownAds.Add("Interstitial"); }
        public void ShowFullScreenInterstitialAds() { if (IsPromotFullScreenInterstitialReady()) shownAds.Add("FullScreenInterstitial"); }

        // The publisher page opens in the store; the game list opens as a panel until the player closes it.
        public void OpenPromotMoreGames(bool publisherPage)
        {
            if (publisherPage) PromotPlatForm.OpenMarketPage(promotFlag.account_url);
            else if (enablePromot && hasLoadPromotGameList) { InShowingPromotMoregames = true; shownAds.Add("MoreGames"); }
        }
        public void ClosePromotMoreGames() => InShowingPromotMoregames = false;

        public void OpenGameMarketPage() => PromotPlatForm.OpenMarketPage(promotFlag.game_url);
    }

    [Serializable]
    public class PromotFlag
    {
        public string account_url = "", game_url = "";
    }

    [Serializable]
    public class PromotGame
    {
        public string name, game_url;
        public List<PromotResourceType> readyResources = new List<PromotResourceType>();
    }

    public enum PromotResourceType { Icon, Image, Video }

    public enum PromotBannerType { Banner, BigBanner }

    public enum PromotBannerPosition { Top, Bottom }

    [Serializable]
    public class PromotBannerShowOptions
    {
        public PromotBannerPosition Position;
        public PromotBannerType Size;
    }
}

/*
 * Checks the menus and side features through the host: the score-fed gift bar, the four-hour timed
 * gift and its reminder, the slice gallery and skins, music, the leaderboard, in-app purchases,
 * cross promotion, links and scheduled reminders. Most tests start the game, click named buttons
 * and read UI text, preferences, the captured log or what the ad, notification and games libraries
 * recorded. The cross promotion tests run a small HTTP server on the loopback address, route
 * HttpClient to it as a proxy, and start the game with real waits so downloads can finish.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// The next claim time is kept as DateTime ticks in a string preference.
    /// </summary>
    void SetNextClaim(DateTime when) => PlayerPrefs.SetString(Common.PREF_NEXT_TIME_CLAIM, when.Ticks.ToString());

    [Fact]
    public void AFullGiftBarOpensTheGiftAndUnlocksTheNextSlice()
    {
        Play();
        Click("play/gift");
        Assert.Equal("Not enought score", Scene.warning.warningMsg.text);

        Manager.Map.BaseComlete(Common.SCORE_BASE_TO_GIFT);
        Run(1);
        GiftBar bar = Scene.ui.gamePlayScreen.giftBar;
        // 558 is the bar's full width, reached once the score equals SCORE_BASE_TO_GIFT for the
        // first gift.
        Assert.Equal(558f, bar.progressBar.GetComponent<RectTransform>().sizeDelta.x);
        Click("play/gift");
        Run(0.5f);
        Assert.Equal("GiftState", State);
        Assert.Equal(Manager.Resource.sliceThumbList[1], Scene.ui.giftScreen.slice.sprite);

        Click("gift/open");
        Run(1.5f);
        Assert.True(SoundPlayed("GIFT_OPEN_SOUND"));
        Assert.False(Scene.ui.giftScreen.effect.isPlaying);
        Assert.Equal(1, Manager.Shop.LastSliceID);
        Assert.Equal(1, PlayerPrefs.GetInt(Common.PREF_LAST_SLICE_ID));
        Assert.Equal("GamePlayState", State);
        Assert.False(bar.gameObject.activeSelf);
        Assert.True(Scene.ui.mainMenuScreen.IsGalleryAlert);
    }

    [Fact]
    public void TheGiftBarTargetGrowsWithEachUnlockAndItsFillStopsAtFull()
    {
        PlayerPrefs.SetInt(Common.PREF_LAST_SLICE_ID, 2);
        Play();
        GiftBar bar = Scene.ui.gamePlayScreen.giftBar;
        // With two slices already unlocked the target is SCORE_BASE_TO_GIFT plus two steps; half
        // of it fills half of the 558 width, 279.
        int target = Common.SCORE_BASE_TO_GIFT + 2 * Common.SCORE_STEP_FOR_GIFT;
        Manager.Map.BaseComlete(target / 2);
        Run(1);
        Assert.Equal(558f / 2, bar.progressBar.GetComponent<RectTransform>().sizeDelta.x, 1);
        Manager.Map.BaseComlete(target);
        Run(1);
        Assert.Equal(558f, bar.progressBar.GetComponent<RectTransform>().sizeDelta.x);
    }

    [Fact]
    public void TheTimedGiftCountsDownThenUnlocksAndSchedulesTheNextOne()
    {
        Start();
        Assert.Matches(@"^0[34]:\d\d:\d\d$", Scene.ui.mainMenuScreen.giftBt.timeTx.text);
        Click("menu/gift");
        Assert.Equal("Gift not available now", Scene.warning.warningMsg.text);

        SetNextClaim(DateTime.Now.AddSeconds(-1));
        Start();
        Assert.Equal("Claim", Scene.ui.mainMenuScreen.giftBt.timeTx.text);
        Click("menu/gift");
        Run(0.5f);
        Assert.Equal("GiftState", State);
        Click("gift/open");
        Run(1.5f);
        Assert.Equal("MainMenuState", State);
        Assert.Equal(1, Manager.Shop.LastSliceID);
        long next = long.Parse(PlayerPrefs.GetString(Common.PREF_NEXT_TIME_CLAIM));
        // The next claim lands four hours ahead, allowing a minute for time spent in the test, and
        // reminder 929292 is set to fire after the same four hours.
        Assert.InRange(next - DateTime.Now.Ticks, Common.FOUR_HOURS_TICKS - TimeSpan.TicksPerMinute, Common.FOUR_HOURS_TICKS);
        Assert.Equal(Common.FOUR_HOURS_MILISECOND, NotificationManager.scheduled[929292].delay);
        Run(1);
        Assert.Matches(@"^0[34]:\d\d:\d\d$", Scene.ui.mainMenuScreen.giftBt.timeTx.text);
    }

    [Fact]
    public void TheTimedGiftResetsAClockSetBackAndSaysComingWhenAllAreUnlocked()
    {
        // A claim 30 hours ahead exceeds the four-hour wait, so start resets it to at most four
        // hours from now.
        SetNextClaim(DateTime.Now.AddHours(30));
        Start();
        long next = long.Parse(PlayerPrefs.GetString(Common.PREF_NEXT_TIME_CLAIM));
        Assert.InRange(next - DateTime.Now.Ticks, 0, Common.FOUR_HOURS_TICKS);

        PlayerPrefs.SetInt(Common.PREF_LAST_SLICE_ID, Common.SLICE_IMAGE_NUMBER - 1);
        Start();
        Assert.Equal("Coming", Scene.ui.mainMenuScreen.giftBt.timeTx.text);
        Click("menu/gift");
        Assert.Equal("New slices comming soon", Scene.warning.warningMsg.text);
    }

    [Fact]
    public void TheGalleryShowsLockedSlicesAndUseReskinsTheBoard()
    {
        PlayerPrefs.SetInt(Common.PREF_LAST_SLICE_ID, 1);
        Play();
        Tap(0);
        Click("play/pause");
        Run(0.5f);
        Click("pause/home");
        Run(0.5f);
        Scene.ui.mainMenuScreen.IsGalleryAlert = true;
        Click("menu/gallery");
        Run(0.5f);
        SliceScreen gallery = Scene.ui.sliceScreen;
        Assert.Equal("2/20", gallery.indexText.text);
        Assert.False(Scene.ui.mainMenuScreen.IsGalleryAlert);

        Click("gallery/slice5");
        Run(0.3f);
        // Slice 5 is past the last unlocked one, so it shows the lock thumb and the unlock note,
        // Use reaches nothing, and its list cell keeps the lock thumb.
        Assert.Equal(Manager.Resource.lockSliceThumb, gallery.thumb.sprite);
        Assert.True(gallery.unlockInformTx.enabled);
        Assert.Contains("went nowhere", host.Click("gallery/use"));
        Assert.Equal(Manager.Resource.lockSliceThumb, gallery.sliceList.GetCellViewsHolder(5).sliceThumb.sprite);

        Click("gallery/slice1");
        Run(0.3f);
        Assert.Equal(Manager.Resource.sliceThumbList[1], gallery.thumb.sprite);
        // Using slice 1 saves it as current and reskins every slice object: the spawner's piece,
        // the next piece and base 0's slices from the earlier tap; its cell gets the used mark.
        Click("gallery/use");
        Sprite skin = Manager.Resource.sliceList[1];
        Assert.Equal(1, PlayerPrefs.GetInt(Common.PREF_CUR_SLICE_ID));
        Assert.Equal(skin, Scene.spawner.SliceSprite);
        Assert.All(new[] { Scene.spawner.holder, Scene.spawner.nextHolder, Scene.bases[0].holder },
            h => Assert.Equal(skin, h.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite));
        Assert.True(gallery.sliceList.GetCellViewsHolder(1).buttonControl.usedMark.enabled);

        Click("gallery/back");
        Run(0.5f);
        Assert.Equal("MainMenuState", State);
    }

    [Fact]
    public void ExactlyFiveSecretTapsUnlockEverySliceOnLeaving()
    {
        // Six taps run first and unlock nothing; the same preferences then get exactly five, which
        // unlock up to the last slice on leaving the gallery.
        foreach (int taps in new[] { 6, 5 })
        {
            Start();
            Click("menu/gallery");
            Run(0.5f);
            for (int i = 0; i < taps; i++) Click("gallery/secret");
            Click("gallery/back");
            Assert.Equal(taps == 5 ? Common.SLICE_IMAGE_NUMBER - 1 : 0, PlayerPrefs.GetInt(Common.PREF_LAST_SLICE_ID));
        }
    }

    [Fact]
    public void MusicToggleMutesMusicAndSoundsAndTheIconFollows()
    {
        Start();
        Click("menu/music");
        Assert.False(Manager.Sound.audioSourceMusic.isPlaying);
        Assert.True(Manager.Sound.MuteSound);
        Assert.Equal(Manager.Resource.musicOn, Scene.buttons["menu/music"].GetComponent<UnityEngine.UI.Image>().sprite);
        int played = Manager.Sound.audioSourceSound.played.Count;
        Click("menu/play");
        Assert.Equal(played, Manager.Sound.audioSourceSound.played.Count);
        Click("play/pause");
        Run(0.5f);
        Click("pause/home");
        Run(0.5f);

        played = Manager.Sound.audioSourceSound.played.Count;
        Click("menu/music");
        Assert.Equal(played + 1, Manager.Sound.audioSourceSound.played.Count);
        Assert.Equal("TOUCH_SOUND", Manager.Sound.audioSourceSound.played[0].name);
        Assert.True(Manager.Sound.audioSourceMusic.isPlaying);
        Assert.False(Manager.Sound.MuteSound);
        Assert.Equal(Manager.Resource.musicOff, Scene.buttons["menu/music"].GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void LeaderboardOpensWhenSignedInAndWarnsWhenNot()
    {
        Start();
        Click("menu/leaderboard");
        Assert.Contains("[leaderboard]", log.ToString());

        // A second host replaces the first before it runs, so sign-in is off from its start and
        // the leaderboard click warns instead of opening.
        host = Host.Start();
        PlayGamesPlatform.SignInAvailable = false;
        host.Run(3);
        Click("menu/leaderboard");
        Assert.Equal("Turn on connect to check leader board", Scene.warning.warningMsg.text);
    }

    [Fact]
    public void RemoveAdsIsNotPaidHereAndACompletedPurchaseRemovesThem()
    {
        Start();
        Click("menu/removeAds");
        Assert.Contains("OnPurchaseFailed", log.ToString());
        Assert.False(Manager.Game.IsRemoveAds);
        Assert.NotNull(BannerView.Showing);

        // A completed no-ads purchase sets the flag and its preference, hides the button and
        // banner, and leaves no interstitial ready.
        Manager.IAP.ProcessPurchase(new PurchaseEventArgs(new Product(Common.PRODUCT_NOADS, ProductType.NonConsumable)));
        Assert.True(Manager.Game.IsRemoveAds);
        Assert.Equal(1, PlayerPrefs.GetInt(Common.PREF_IS_REMOVE_ADS));
        Assert.False(Scene.buttons["menu/removeAds"].gameObject.activeSelf);
        Assert.Null(BannerView.Showing);
        Assert.False(Manager.ADS.IsInterstitialReady());

        Start();
        Assert.False(Scene.buttons["menu/removeAds"].gameObject.activeSelf);
        Assert.Null(BannerView.Showing);
        Assert.True(Manager.ADS.IsAdReady());
    }

    [Fact]
    public void RestorePurchasesWorksOnlyOnApplePlatforms()
    {
        Start();
        Assert.False(Scene.buttons["menu/refund"].gameObject.activeSelf);
        Manager.IAP.RestorePurchases();
        Assert.Contains("Not supported on this platform", log.ToString());
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Manager.IAP.RestorePurchases();
            Assert.Contains("RestorePurchases continuing: True", log.ToString());
        }
        finally
        {
            Application.platform = RuntimePlatform.Android;
        }
    }

    /// <summary>Answers GETs on this machine, as the proxy that HttpClient is pointed at.</summary>
    sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which the proxy address then reads back.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public string info;
        public int requests;

        public LocalServer()
        {
            listener.Start();
            // With HttpClient's default proxy pointed here, the game's requests to promo.example
            // and store.example reach this listener instead of the network.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using TcpClient client = listener.AcceptTcpClient();
                    using NetworkStream stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    string path = reader.ReadLine().Split(' ')[1];
                    while (reader.ReadLine() is string l && l != "") { }
                    Interlocked.Increment(ref requests);
                    // Addresses ending in .png get a 64 by 32 PNG, anything else the current info
                    // text; those containing missing answer 404.
                    byte[] body = path.EndsWith(".png") ? new Texture2D(64, 32).EncodeToPNG() : Encoding.UTF8.GetBytes(info);
                    string status = path.Contains("missing") ? "404 Not Found" : "200 OK";
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                    stream.Write(body);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            listener.Stop();
            HttpClient.DefaultProxy = new WebProxy();
        }
    }

    /// <summary>Starts the game, giving the downloads real time to finish before the main menu shows.</summary>
    void StartWithDownloads()
    {
        host = Host.Start();
        for (int i = 0; i < 180; i++)
        {
            host.Run(Host.FrameTime);
            // Frames 11 to 59 each wait 20 ms, about a second of real time in all, so background
            // downloads finish while the loop keeps stepping.
            if (i > 10 && i < 60) Thread.Sleep(20);
        }
    }

    [Fact]
    public void CrossPromotionShowsTheDownloadedPanelThenTheBanner()
    {
        using var server = new LocalServer { info = "2,x\nhttp://promo.example/a.png\nhttp://store.example/app\n" };
        StartWithDownloads();
        Assert.True(Scene.crossAds.gameObject.activeSelf);
        Assert.Equal(64, Scene.crossAds.adsImg.sprite.texture.width);
        Assert.Null(BannerView.Showing);
        Assert.False(Camera.main.GetComponent<UnityEngine.EventSystems.Physics2DRaycaster>().enabled);
        Run(0.5f);
        Click("crossAds/open");
        Assert.Equal("http://store.example/app", Application.openedURLs.Last());
        Assert.NotNull(BannerView.Showing);
        Assert.False(Scene.crossAds.gameObject.activeSelf);
    }

    [Fact]
    public void CrossPromotionInfoReusesAnUnchangedImageAndAnEmptyOneWithdrawsIt()
    {
        using var server = new LocalServer { info = "2\nhttp://promo.example/a.png\nhttp://store.example/app\n" };
        StartWithDownloads();
        Assert.Equal(2, server.requests);
        Run(0.5f);
        Click("crossAds/close");
        Assert.NotNull(BannerView.Showing);

        StartWithDownloads();
        // Same version again: only the info is fetched and the saved image is reused, 3 requests
        // in all.
        Assert.Equal(3, server.requests);
        Assert.True(Manager.Loader.IsCrossAdsLoader());
        Assert.Equal("http://store.example/app", Manager.Loader.CrossAdsStore);

        // A new version whose image fails to download is fetched again at the next start.
        server.info = "3\nhttp://promo.example/missing.png\nhttp://store.example/new\n";
        StartWithDownloads();
        server.info = "3\nhttp://promo.example/b.png\nhttp://store.example/new\n";
        StartWithDownloads();
        // Version 3 costs the info plus a 404 for the image, 5 in all; the next start fetches info
        // and image again, 7.
        Assert.Equal(7, server.requests);

        // An empty image line deletes the saved image and shows no panel, so the banner appears
        // instead.
        server.info = "4\n\nhttp://store.example/app\n";
        StartWithDownloads();
        Assert.False(File.Exists(Common.CROSS_ADS_IMG_FILE));
        Assert.False(Scene.crossAds.gameObject.activeSelf);
        Assert.NotNull(BannerView.Showing);
    }

    [Fact]
    public void LinksOpenTheStorePageAndTheFacebookPage()
    {
        Start();
        Click("menu/gameName");
        Assert.StartsWith("https://play.google.com/store/apps/details", Application.openedURLs.Last());
        Click("menu/facebook");
        Assert.StartsWith("fb://page/", Application.openedURLs.Last());
    }

    [Fact]
    public void RemindersCarryThePlayersName()
    {
        host = Host.Start();
        PlayGamesPlatform.PlayerName = "Ana";
        host.Run(3);
        // Reminder 696969 ends with the name, 686868 repeats every two days, and the timed gift's
        // 929292 is not scheduled on a plain start.
        Assert.EndsWith(", Ana", NotificationManager.scheduled[696969].notification.content);
        Assert.Equal(Common.TWO_DAY_MILISECOND, NotificationManager.scheduled[686868].interval);
        Assert.False(NotificationManager.scheduled.ContainsKey(929292));
    }
}

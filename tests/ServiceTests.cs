/*
 * Tests drive real scenes through the SceneTest helpers: Serve sets the response for a key, Load
 * opens a scene, Tap presses a named button, and Wait advances game time. Results are read from
 * Printed, a log that records OpenURL calls and ad messages, and from Screen, a text dump of the
 * visible UI. Static flags on the ad classes, such as closedEarly and noFill, steer how the fake
 * rewarded ad ends. Cloud and ad-data listeners are static, so each test that adds one removes it
 * again.
 */
using BraroLia;
using UnityEngine;
using Xunit;

/// <summary>
/// Links, rating, ads and the cloud.
/// </summary>
public class ServiceTests : SceneTest
{
    /// <summary>
    /// A full served address is opened as given, while the served value "short" is replaced by the
    /// company's own policy page.
    /// </summary>
    [Fact]
    public void PolicyOpensTheLoadedAddressOrTheCompanys()
    {
        Serve("ads", "{\"policy\": \"https://example.org/privacy\"}");
        Load("Menu");
        Tap("btnPolicy");
        Assert.Contains("OpenURL: https://example.org/privacy\n", Printed);

        Serve("ads", "{\"policy\": \"short\"}");
        Load("Menu");
        Tap("btnPolicy");
        Assert.Contains("OpenURL: http://publisher03.example/privacy-policy\n", Printed);
    }

    [Fact]
    public void MoreGamesAndStorePageOpenTheCompanysPages()
    {
        // The two taps print consecutive lines, so a single Contains checks both links and their
        // order.
        Load("Menu");
        Tap("btnMoreGames");
        Tap("btnStore");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=LANRIDOR,+Llc\nOpenURL: market://details?id=com.example.creatureevolution\n", Printed);
    }

    [Fact]
    public void YouTubeButtonOpensTheChannel()
    {
        Load("Menu");
        Tap("btnYouTube");
        Assert.Contains("OpenURL: https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1", Printed);
    }

    [Fact]
    public void RatingLightsStarsAndSendsLowScoresToSupportAndHighOnesToTheStore()
    {
        Load("Menu");
        Tap("btnRate");
        RateAs rate = Object.FindObjectOfType<RateAs>();
        // Star 3 lights the first three of the five stars, and a score of 3 opens a support mail
        // with the score in its body.
        Tap("btnStar3");
        Assert.Equal(new[] { true, true, true, false, false }, System.Array.ConvertAll(rate.starsOn, s => s.activeSelf));
        Assert.Contains("OpenURL: mailto:support@publisher03.example?subject=Creature Evolution&body=I rate this game at 3", Printed);
        // A score of 4 goes to the store page instead, and EndsWith checks that it was the last
        // thing opened.
        Tap("btnStar4");
        Assert.EndsWith("OpenURL: market://details?id=com.example.creatureevolution\n", Printed);
        Tap("btnRateClose");
        Assert.DoesNotContain(rate.starsOn, s => s.activeSelf);

        // Changing companyName before the next btnRate tap switches the link set, so even a
        // one-star score opens another store's page.
        Application.companyName = "ValnoNix";
        Tap("btnRate");
        Tap("btnStar1");
        Assert.EndsWith("OpenURL: http://www.amazon.com/gp/mas/dl/android?p=com.example.creatureevolution\n", Printed);
    }

    [Fact]
    public void AnUnknownCompanyKeepsTheLoadedPolicyAndHasNoPagesOrSupportMail()
    {
        Serve("ads", "{\"policy\": \"short\"}");
        Application.companyName = "Nobody";
        Load("Menu");
        Tap("btnPolicy");
        Tap("btnMoreGames");
        Tap("btnRate");
        Tap("btnStar2");
        // The expected text holds three events in order: the served policy opened as it stands, a
        // "!! " line for More Games with nothing to open, and a mail link with an empty address.
        Assert.Contains("OpenURL: short\n!! \nOpenURL: mailto:?subject=", Printed);
    }

    [Fact]
    public void RewardedVideoPausesMutesThenPaysFiveCoinsAndRefreshesTheShop()
    {
        Load("Menu");
        Tap("btnShop");
        Tap("btnRewardCoins");
        // The loading marker appears at once and is gone within two seconds, when the ad starts
        // and pauses time and sound.
        Assert.NotNull(Find("btnRewardCoinsLoading"));
        Wait(2);
        Assert.Null(Find("btnRewardCoinsLoading"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Wait(5);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(5, PlayerPrefs.GetInt("%MONEY%"));
        Assert.Contains("text ShopMoney: 5", Screen);

        // With closedEarly the ad ends without a reward, so time resumes but the balance stays at
        // 5.
        Heyzap.HZIncentivizedAd.closedEarly = true;
        Tap("btnRewardCoins");
        Wait(7);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(5, PlayerPrefs.GetInt("%MONEY%"));
    }

    [Fact]
    public void RewardedVideoKeepsAnExistingPauseAndNoAdEndsTheLoading()
    {
        Load("TestAds");
        // The game is already paused before the ad, and it must stay paused after the ad ends.
        Time.timeScale = 0;
        Tap("btnReward");
        Wait(7);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("text CharText: Reward", Screen);

        // With noFill the loading marker is still shown at 3.4 seconds and gone by 3.6, and no ad
        // object is created. The balance of 5 comes from the earlier reward, so a missing ad pays
        // nothing.
        Heyzap.HZIncentivizedAd.noFill = true;
        Tap("btnReward");
        Wait(3.4f);
        Assert.NotNull(Find("btnRewardLoading"));
        Wait(0.2f);
        Assert.Null(Find("btnRewardLoading"));
        Assert.Null(Find("GBNHZshowReward"));
        Assert.Equal(5, PlayerPrefs.GetInt("%MONEY%"));
    }

    [Fact]
    public void InterstitialsShowAfterAPurchaseAndInPlayAfterThreeMinutes()
    {
        PlayerPrefs.SetInt("%MONEY%", 100);
        Load("Menu");
        Tap("btnShop");
        Tap("ItemJaw1");
        Assert.Contains("[ads] interstitial: buyitem", Printed);

        // Marking the tutorial as shown keeps it from opening when play starts.
        PlayerPrefs.SetInt("IsTutorShownBase", 1);
        Wait(170);
        Tap("btnShopClose");
        Tap("btnShopClose");
        // Swimming on keeps the predators behind, so no bite restarts the timer.
        Input.SetAxis("Horizontal", 1);
        // 170 plus 9 seconds gives no game ad and 170 plus 11 gives one, which brackets the
        // three-minute mark.
        Wait(9);
        Assert.DoesNotContain("interstitial: game", Printed);
        Wait(2);
        Assert.Contains("[ads] interstitial: game", Printed);
    }

    [Fact]
    public void AdDataListenersHearWhetherItLoaded()
    {
        bool? heard = null;
        System.Action<bool> listener = ok => heard = ok;
        Load("TestAds");
        // The ad data has already failed to load, so adding a listener calls it at once with
        // false.
        GBNHZinit.AddOnLoadListener(listener);
        Assert.False(heard);
        Assert.Equal(string.Empty, GBNHZinit.GetUrlPolicy());

        Serve("ads", "{\"policy\": \"https://example.org/privacy\"}");
        Load("TestAds");
        Assert.True(heard);
        Assert.Equal("https://example.org/privacy", GBNHZinit.GetUrlPolicy());
        GBNHZinit.RemoveOnLoadListener(listener);
    }

    [Fact]
    public void CloudBooksLoadFromTheCloudAndTellTheirListeners()
    {
        string heard = null;
        System.Action<string, bool> listener = (id, cloud) => heard = id + " " + cloud;
        // The listener is added before Load because the books load while the scene starts. The
        // heard text joins the book id with whether it came from the cloud.
        LANRIDORCloud.AddOnLoadListener(listener);
        Serve("cloud/balance", "{\"characters\": [{\"name\": \"Cloudy\", \"age\": 3, \"health\": 9.5}]}");
        Load("Menu");
        LANRIDORCloud.RemoveOnLoadListener(listener);
        Assert.Equal("balance True", heard);
        // ReadSheet maps each JSON row of the named sheet onto the fields of CharInfo.
        TestAds.CharInfo row = Assert.Single(LANRIDORCloud.ReadSheet<TestAds.CharInfo>("balance", "characters"));
        Assert.Equal(("Cloudy", 3, 9.5f), (row.name, row.age, row.health));
        Assert.Null(Find("CanvasLoading"));
    }

    [Fact]
    public void ABookWithNoCloudAndNoFileOrAMissingSheetReadsNull()
    {
        Host.Load("Menu");
        // Host.Load is used so that the book list can be replaced before the first Host.Frame runs
        // the loading.
        Object.FindObjectOfType<LANRIDORCloud>().books = new[] { "balance", "nothing" };
        bool? nothingFromCloud = null;
        System.Action<string, bool> listener = (id, cloud) => nothingFromCloud = id == "nothing" ? cloud : nothingFromCloud;
        LANRIDORCloud.AddOnLoadListener(listener);
        Host.Frame();
        LANRIDORCloud.RemoveOnLoadListener(listener);
        Assert.False(nothingFromCloud);
        // Null comes back both for a book with no data at all and for a sheet name a loaded book
        // lacks.
        Assert.Null(LANRIDORCloud.ReadSheet<TestAds.CharInfo>("nothing", "characters"));
        Assert.Null(LANRIDORCloud.ReadSheet<TestAds.CharInfo>("balance", "monsters"));
        Assert.Null(Find("CanvasLoading"));
    }

    [Fact]
    public void TestScreenListsTheAdDataAndTheSheetThenRestartsAndRewards()
    {
        Load("TestAds");
        Assert.Null(Find("PanelLoading"));
        Shows("text btnRestartText: Restart");
        // With nothing served, the screen shows the status lines for ad data and the cloud, then
        // the first sheet row read from the file.
        Assert.Contains("Не загружены данные по Crosspromo и Youtube\n<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n0 - Nibbler (2) <color=red>40</color>\n", Screen);
        Tap("btnReward");
        Wait(7);
        Assert.Contains("text CharText: Reward\n", Screen);
        // This reference is taken before the restart, and it still holds the reward text after
        // Menu loads.
        UnityEngine.UI.Text charText = Find("CharText").GetComponent<UnityEngine.UI.Text>();
        Tap("btnRestart");
        Host.Frame();
        Assert.Equal("Menu", Scene);
        Assert.Equal("Reward\n", charText.text);
    }

    [Fact]
    public void OneAudienceOffAndroidPrintsTheErrorAndTheGameGoesOn()
    {
        Load("Menu");
        // Off Android, creating the plugin's Java class only prints a line, and play continues, as
        // the Levels popup shows.
        Assert.Contains("AndroidJavaClass com.oneaudience.unity.OneAudienceUnityManager", Printed);
        Tap("btnLevels");
        Assert.NotNull(Find("PopupLevels"));
    }
}

/*
 * Checks the Menu scene: starting the game, level buttons and unlocking from saved stars, sound,
 * music and control options, the shop's no-money popup, localized texts, text styles, and the site
 * and quit buttons. Settings are checked through PlayerPrefs, and the screen through lines such as
 * "button btnSound: soundOff". Values are often saved first and the menu loaded again, so that the
 * scene reads them at start.
 */
using BraroLia;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Menu scene.
/// </summary>
public class MenuTests : SceneTest
{
    static MenuManager Menu => Object.FindObjectOfType<MenuManager>();

    [Fact]
    public void StartButtonShowsLoadingAndLoadsTGameWithTimeRunning()
    {
        Load("Menu");
        Time.timeScale = 0;
        // The loading text appears on the frame of the tap. The scene changes only on the next
        // frame, and time runs again there although it was set to 0 here.
        Assert.True(Host.Tap("btnStart"));
        Assert.Contains("text TextLoading: Loading", Screen);
        Host.Frame();
        Assert.Equal("TGame", Scene);
        Assert.Equal(1, Time.timeScale);

        Load("Menu");
        Tap("btnShop");
        // Closing the shop that was opened from the menu also leads to TGame.
        Tap("btnShopClose");
        Assert.Equal("TGame", Scene);
    }

    [Fact]
    public void LevelButtonsShowSavedStarsAndOpenTheirLevel()
    {
        Load("Menu");
        PlayerPrefs.SetInt("levelStars1", 2);
        Load("Menu");
        Tap("btnLevels");
        Assert.Equal(6, Object.FindObjectsOfType<LevelButton>().Length);
        // With these 6 levels in two rows, the swipe panel stays off. With the 12 levels in
        // ComponentTests, it is on.
        Assert.Equal(2, Menu.panelLevel.constraintCount);
        Assert.False(Menu.panelLevelSwipe.enabled);
        LevelButton[] buttons = Menu.levelButtons;
        // The saved 2 for level 1 lights the first two of its three stars.
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(buttons[0].stars, s => s.activeSelf));
        Shows("button btnLevel2: button");
        // Level 3 stays locked because level 2 has no stars yet.
        Assert.Contains("button btnLevel3: button (not interactable)", Screen);
        Assert.True(buttons[2].lockImage.activeSelf);
        Assert.Equal("The Reef", buttons[1].title.GetComponent<Text>().text);

        Tap("btnLevel2");
        Assert.Equal(2, PlayerPrefs.GetInt("levelCurrent"));
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void LevelUnlockingFollowsCompletedLevelsInOnePass()
    {
        Load("Menu");
        PlayerPrefs.SetInt("levelStars2", 3);
        PlayerPrefs.SetInt("levelStars3", 1);
        PlayerPrefs.SetInt("levelStars6", 2);
        Load("Menu");
        // Levels 1 to 7 are read with 99 for a missing key. Level 4 becomes 0 because level 3 has
        // a star, and level 5 gets -1 because level 4 has none. Level 6 keeps its saved 2, and
        // level 7 was never written.
        int[] stars = System.Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6, 7 }, i => PlayerPrefs.GetInt("levelStars" + i, 99));
        // Level 1 starts open, a completed level opens the next, and the last reads no level 7.
        Assert.Equal(new[] { 0, 3, 1, 0, -1, 2, 99 }, stars);
    }

    [Fact]
    public void SoundAndMusicButtonsAndSlidersSwitchAndKeepTheirValues()
    {
        Load("Menu");
        Assert.True(Menu.music.isPlaying);
        Tap("btnOptions");
        Slide("SliderSound", 0.6f);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("sound"));
        Tap("btnSound");
        Assert.Contains("button btnSound: soundOff", Screen);
        // Switching sound off shows the slider at 0, and switching it on brings back the 0.6 that
        // was set before.
        Assert.Contains("slider SliderSound: 0.00", Screen);
        Tap("btnSound");
        Assert.Contains("button btnSound: soundOn", Screen);
        Assert.Contains("slider SliderSound: 0.60", Screen);
        // A slider dragged below 0.05 switches off, and the button brings back the level before.
        Slide("SliderSound", 0.01f);
        Tap("btnSound");
        Assert.Contains("button btnSound: soundOn", Screen);
        Assert.Contains("slider SliderSound: 0.60", Screen);

        Slide("SliderMusic", 0.05f);
        Assert.Equal(1, PlayerPrefs.GetInt("musicOnOff"));
        Slide("SliderMusic", 0.01f);
        Assert.Equal(0, PlayerPrefs.GetInt("musicOnOff"));
        Assert.Contains("button btnMusic: musicOff", Screen);
        Tap("btnMusic");
        // Turning music on after the slider was dragged down to 0.01 restores 0.05, the last level
        // that still counted as on.
        Assert.Contains("slider SliderMusic: 0.05", Screen);
        Slide("SliderMusic", 0.01f);
        Slide("SliderMusic", 0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("musicOnOff"));
        Assert.Contains("slider SliderMusic: 0.50", Screen);
    }

    [Fact]
    public void SensitivityAndControlTypeAreSavedAndRestored()
    {
        Load("Menu");
        Tap("btnOptions");
        Slide("SliderSensitivity", 0.5f);
        Tap("btnControl1");
        // The saved sensitivity is not the slider's 0.5, so the slider value is mapped before
        // saving. Loading the menu again still puts the slider back at 0.50.
        Assert.Equal(0.55f, PlayerPrefs.GetFloat("sense"), 3);
        Assert.Equal(1, PlayerPrefs.GetInt("controlType"));
        // The control button that is not chosen is dimmed to alpha 0.25.
        Assert.Contains("button btnControl0: button alpha 0.25", Screen);

        Load("Menu");
        Tap("btnOptions");
        Assert.Contains("slider SliderSensitivity: 0.50", Screen);
        Shows("button btnControl1: button");
    }

    [Fact]
    public void PurchaseWithoutEnoughMoneyInTheMenuShopOpensNoMoney()
    {
        Load("Menu");
        Tap("btnShop");
        // Opening the shop from the menu hides PopupMainMenu.
        Assert.Null(Find("PopupMainMenu"));
        Tap("ItemJaw1");
        Assert.NotNull(Find("PopupNoMoney"));
        Assert.Equal(0, PlayerPrefs.GetInt("PurchasedItem_Jaw1"));
    }

    [Fact]
    public void LoadingCanvasHidesOnceTheCloudHasLoaded()
    {
        Host.Load("Menu");
        Assert.NotNull(Find("CanvasLoading"));
        Host.Frame();
        Assert.Null(Find("CanvasLoading"));
    }

    [Fact]
    public void MainMenuViewDropsTheTopPanel()
    {
        Load("Menu");
        Assert.Null(Find("PanelTop"));
        var main = (RectTransform)Find("PanelMain").transform;
        Assert.Equal(0, main.localPosition.y);
        Assert.Equal(0, main.sizeDelta.y);
    }

    [Fact]
    public void TextsAreLocalizedAndRefreshedOnUpdateGui()
    {
        Load("Menu");
        Assert.Contains("text btnStartText: Play", Screen);
        LANRIDORLocalization.Instance.language = Languages.RU;
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.UPDATE_GUI);
        Tap("btnLevels");
        // A level title made after the switch is already in Russian. The start button changes only
        // because UPDATE_GUI was sent.
        Assert.Contains("text LevelTitle: Риф", Screen);
        Tap("btnLevelsClose");
        Assert.Contains("text btnStartText: Играть", Screen);
    }

    [Fact]
    public void MissingKeyOrTranslationKeepsTheText()
    {
        Load("Menu");
        Assert.Equal(string.Empty, LANRIDORLocalization.Instance.GetText("NO_SUCH_KEY"));
        LANRIDORLocalization.Instance.language = Languages.DE;
        Assert.Equal(string.Empty, LANRIDORLocalization.Instance.GetText("PLAY"));
        // GetText gives an empty string for a missing key or translation, and the texts keep what
        // they showed instead of going blank.
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.UPDATE_GUI);
        Assert.Contains("text btnStartText: Play", Screen);
    }

    [Fact]
    public void TextStylesSetSizeColourShadowAndOutline()
    {
        Load("Menu");
        GameObject title = Find("Title");
        Assert.Equal(72, title.GetComponent<Text>().fontSize);
        Assert.Equal(0.8f, title.GetComponent<Text>().color.g);
        // The type is compared exactly because Outline derives from Shadow, so
        // GetComponent<Shadow> could return the outline.
        Assert.Equal(typeof(Shadow), title.GetComponent<Shadow>().GetType());
        Assert.Equal(new Vector2(1, 1), title.GetComponent<Outline>().effectDistance);
        GameObject button = Find("btnLevelsText");
        Assert.Equal(32, button.GetComponent<Text>().fontSize);
        // This text's only shadow component is an Outline.
        Assert.IsType<Outline>(button.GetComponent<Shadow>());
    }

    [Fact]
    public void QuitEndsTheRunAndTheSiteButtonOpensItsAddress()
    {
        Load("Menu");
        Tap("btnSite");
        // Printed collects console output, which is where the stub's OpenURL writes the address.
        Assert.Contains("OpenURL: https://publisher03.example/", Printed);
        Tap("btnQuit");
        Assert.True(Host.quitRequested);
    }
}

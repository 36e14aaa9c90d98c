/*
 * Checks small components in the Menu, TestAds and TGame scenes. Each test loads a scene, feeds
 * taps, pointer input or axes, steps frames or seconds, and then checks what is shown or what the
 * component holds.
 */
using BraroLia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The small components.
/// </summary>
public class ComponentTests : SceneTest
{
    static MenuManager Menu => Object.FindObjectOfType<MenuManager>();

    [Fact]
    public void LoadingAnimCyclesItsTextsWhilePaused()
    {
        Load("Menu");
        Menu.textLoading.SetActive(true);
        // With scaled time stopped, the text still changes after Wait, so the animation counts
        // unscaled time.
        Time.timeScale = 0;
        Shows("text TextLoading: Loading");
        Wait(0.52f);
        Shows("text TextLoading: Loading.");
        // After 1.6 more seconds the text is back to its first form, so the dots cycle instead of
        // growing.
        Wait(1.6f);
        Shows("text TextLoading: Loading");
    }

    [Fact]
    public void SimpleSwipeReportsPointerMovementPerFrameUntilReleased()
    {
        Load("Menu");
        Tap("btnLevels");
        SimpleSwipe swipe = Object.FindObjectOfType<SimpleSwipe>();
        Input.SetMouse(100, 100, down: true);
        Host.Frame();
        Input.SetMouse(130, 90);
        Host.Frame();
        // Movement is reported per frame and scaled by the step: 30 pixels right in one 0.02 s
        // frame gives 0.6, and 10 pixels down gives -0.2.
        Assert.Equal(30 * Time.step, swipe.dx, 4);
        Assert.Equal(-10 * Time.step, swipe.dy, 4);
        Input.SetMouse(130, 90, up: true);
        Host.Frame();
        Assert.False(swipe.isOn);
        Assert.Equal(0, swipe.dx);
        swipe.SetIsOn(true);
        Input.SetMouse(200, 90);
        Host.Frame();
        Assert.Equal(0, swipe.dx);
        Input.SetMouse(200, 90, down: true);
        Host.Frame();
        // A press already under way when the swipe is switched off and on again is dropped, so
        // moving afterwards reports nothing.
        swipe.SetIsOn(false);
        swipe.SetIsOn(true);
        Input.SetMouse(230, 90);
        Host.Frame();
        Assert.Equal(0, swipe.dx);
    }

    [Fact]
    public void SwipePanelLevelDragsTheManyLevelsPanelBetweenItsBorders()
    {
        Load("Menu");
        Menu.levelMax = 12;
        Menu.PlayerPrefsLoad();
        SwipePanelLevel swipe = Menu.panelLevelSwipe;
        Assert.True(swipe.enabled);
        Assert.Equal(-3.6f, swipe.leftBorderX, 2);
        Tap("btnLevels");
        Input.SetMouse(1500, 500, down: true);
        Host.Frame();
        Input.SetMouse(0, 500);
        Wait(0.1f);
        float x = swipe.transform.position.x;
        // After 0.1 s the panel has only partly followed the pointer, so it eases toward it
        // instead of jumping there.
        Assert.InRange(x, 0, 959);
        Wait(3);
        Assert.Equal(-3.6f, swipe.transform.position.x, 2);
        Input.SetMouse(0, 500, up: true);
        Host.Frame();
        Input.SetMouse(0, 500, down: true);
        Host.Frame();
        Input.SetMouse(3000, 500);
        Wait(3);
        // Dragged far to the right, the panel stops at 960, its right border.
        Assert.Equal(960, swipe.transform.position.x);
    }

    [Fact]
    public void SceneSwaperWrapsFromTheLastSceneToTheFirst()
    {
        Load("TestAds");
        Tap("btnNext");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TimedDestroyRemovesTheDeathEffectAfterItsDelay()
    {
        Load("TGame");
        Tap("btnShopClose");
        Input.SetAxis("Vertical", 1);
        Host.Frame();
        Chase(Clones("Victim")[0]);
        Assert.Single(Clones("DieEffect"));
        // The effect is still there at 0.9 s and gone by 1.1 s, so its delay falls between the
        // two.
        Wait(0.9f);
        Assert.Single(Clones("DieEffect"));
        Wait(0.2f);
        Assert.Empty(Clones("DieEffect"));
    }
}

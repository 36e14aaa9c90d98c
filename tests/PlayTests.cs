using System.Collections.Generic;
using System.Linq;
using Spore2D;
using Spore2D.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Abilities, the HUD, the shop, sounds and the world around the camera.
/// </summary>
public class PlayTests : SceneTest
{
    /// <summary>
    /// Input axes keep their values between runs, so a direction left over from the previous
    /// ability would still steer the player.
    /// </summary>
    static void PlayWith(int ability)
    {
        Input.SetAxis("Horizontal", 0);
        PlayerPrefs.SetInt("currentAbilityId", ability);
        Play();
    }

    [Fact]
    public void EachAbilityActsAndTheButtonShowsItsCooldown()
    {
        PlayWith(0);
        Tap("btnAbility");
        float x = Player.transform.position.x;
        Input.SetAxis("Horizontal", 1);
        Wait(1);
        // The speed-up covers about 20 units in one second, twice the plain speed of about 10. The
        // button fill reads 0.90 after 1 s and is full again after 10 s, so it counts a 10 s
        // cooldown down.
        Assert.InRange(Player.transform.position.x - x, 19, 21);
        Shows("image AbilityProgress: abilityProgress fill 0.90");
        Wait(9);
        Shows("image AbilityProgress: abilityProgress");
        // With no cooldown configured, the player still steers and the speed-up still ends.
        Field<float[]>(Player, "abilityCoolDown")[0] = 0;
        Tap("btnAbility");
        Wait(4.1f);
        x = Player.transform.position.x;
        Wait(1);
        // After 4.1 s the speed is back to about 10 a second, so the speed-up ends within that
        // time even without a cooldown.
        Assert.InRange(Player.transform.position.x - x, 9, 11);

        PlayWith(1);
        // The magnet has no button: it acts by itself as soon as the run starts.
        Assert.DoesNotContain("btnAbility", Screen);
        Assert.NotNull(Find("Magnet"));
        // What only the magnet's circle touches is not bitten, and a point it pulls in adds once.
        GameObject grass = Object.Instantiate(Field<GameObject>(GameController.instance, "grassPrefab"));
        grass.transform.position = Player.transform.position + new Vector3(4, 0, 0);
        GameObject point = Object.Instantiate(Field<GameObject>(GameController.instance, "evolutionPrefab"));
        point.transform.position = Player.transform.position + new Vector3(0, 6.5f, 0);
        Wait(1);
        // The grass 4 units away lies only within the magnet's circle. The point 6.5 units above
        // is pulled in and adds 2 just once, not the 4 that a body and jaws touching it together
        // can add.
        Assert.Equal(2, PlayerPrefs.GetInt("%MONEY%"));
        Assert.Null(grass.GetComponentInChildren<Image>());
        ResourcePoint[] points = Object.FindObjectsOfType<ResourcePoint>();
        float[] far = points.Select(p => Vector3.Distance(p.transform.position, Player.jawCenter.position)).ToArray();
        Wait(1);
        // At least one point came more than 4.9 units closer to the jaws during that second.
        Assert.Contains(points.Select((p, i) => far[i] - Vector3.Distance(p.transform.position, Player.jawCenter.position)), pulled => pulled > 4.9f);

        PlayWith(2);
        Tap("btnAbility");
        GameObject bullet = Clones("Bullet").Single();
        Vector3 from = bullet.transform.position;
        Wait(0.5f);
        // Within half a second the bullet has either gone or travelled more than 4 units.
        Assert.True(bullet == null || Vector3.Distance(bullet.transform.position, from) > 4);
        Tap("btnAbility");
        Assert.Single(Clones("Bullet"));

        PlayWith(3);
        Tap("btnAbility");
        Wait(1);
        // One second of this ability leaves 3 to 5 trail pieces, each tagged so that it hurts
        // others as the player's.
        Assert.InRange(Clones("Trail").Length, 3, 5);
        Assert.All(Clones("Trail"), t => Assert.Equal("PlayerDamage", t.tag));

        PlayWith(4);
        Tap("btnAbility");
        GameObject ring = Clones("Ring").Single();
        Wait(1);
        // The ring grows to more than five times its scale in a second.
        Assert.True(ring.transform.localScale.x > 5);
    }

    [Fact]
    public void HudShowsHealthHungerAndMoneyAndTheEvolveButtonAtTheCheapestPrice()
    {
        Load("TGame");
        Tap("btnShopClose");
        Shows("text HealthText: 120/120");
        Shows("text MoneyText: 0");
        // With no money the evolve button is hidden. At 10 it shows, along with a hint that is
        // gone a second later.
        Assert.DoesNotContain("btnEvolve", Screen);
        Wait(3.1f);
        Shows("text HungerText: 97/100");
        Assert.Contains("image HungerBar: hungerBar fill 0.97", Screen);

        PlayerPrefs.SetInt("%MONEY%", 10);
        Wait(1);
        // Money written straight into PlayerPrefs shows on the HUD within a second.
        Shows("text MoneyText: 10");
        Shows("text EvolveHint: Spend evolution points here");
        Wait(1);
        Assert.DoesNotContain("EvolveHint", Screen);
        Tap("btnEvolve");
        Assert.NotNull(Find("PopupShop"));
    }

    [Fact]
    public void ShopBuysEquipsAndPreviewsPartsAndClosingRedressesThePlayer()
    {
        PlayerPrefs.SetInt("%MONEY%", 100);
        Load("TGame");
        Tap("btnTabWing");
        Assert.NotNull(Find("PanelWing"));
        Assert.Null(Find("PanelJaw"));
        Assert.Contains("image LightWing: light", Screen);
        Tap("ItemWing1");
        Assert.Equal(1, PlayerPrefs.GetInt("PurchasedItem_Wing1"));
        // Wing1 costs 10. Choosing it again after it is bought costs nothing, so 90 stays.
        Shows("text ShopMoney: 90");
        Assert.Contains("image PreviewWingLeft: wing1", Screen);
        Tap("ItemWing0");
        Assert.Contains("image PreviewWingLeft: wing0", Screen);
        Tap("ItemWing1");
        Shows("text ShopMoney: 90");

        Tap("btnTabWeapon");
        Tap("btnArrowUp");
        // After one scroll up, the list shows weapons 1 to 3, and items 0 and 4 cannot be found.
        Assert.Null(Find("ItemWeapon0"));
        Assert.NotNull(Find("ItemWeapon3"));
        Assert.Null(Find("ItemWeapon4"));
        Tap("ItemWeapon2");
        Assert.Equal(2, PlayerPrefs.GetInt("currentAbilityId"));
        Tap("btnShopClose");
        // Closing the shop puts the bought wing and the chosen ability on the player.
        Assert.Equal("wing1", Field<SpriteRenderer>(Player.GetComponentInChildren<CreatureController>(), "leftWing").sprite.name);
        Shows("image AbilityIcon: ability2");
        Assert.NotNull(Find("AbilityBullet"));
    }

    [Fact]
    public void TheMagnetBoughtMidRunPullsThePointsAlreadyThere()
    {
        PlayerPrefs.SetInt("%MONEY%", 100);
        PlayerPrefs.SetInt("IsTutorShownBase", 1);
        Load("TGame");
        Tap("btnTabWeapon");
        Tap("ItemWeapon1");
        Tap("btnShopClose");
        Assert.NotNull(Find("Magnet"));
        Assert.DoesNotContain("btnAbility", Screen);
        // Each point already in the world has its target set to the player's jaws.
        Assert.All(Object.FindObjectsOfType<ResourcePoint>(), p => Assert.Same(Player.jawCenter, p.moveTo));
    }

    [Fact]
    public void TooLittleMoneyBuysNothingAndTheCheapestPriceSkipsOwnedAndRewardedItems()
    {
        PlayerPrefs.SetInt("%MONEY%", 15);
        Load("Menu");
        Tap("btnShop");
        // With 15 money the cheapest item costs 10, and tail1 costs more than 15. Buying wing1
        // leaves 5 and raises the cheapest remaining price to 20.
        Assert.Equal(10, ShopController.cheapestItemPrice);
        Tap("btnTabTail");
        Tap("ItemTail1");
        Assert.NotNull(Find("PopupNoMoney"));
        Assert.Equal(15, PlayerPrefs.GetInt("%MONEY%"));
        Tap("btnTabWing");
        Tap("ItemWing1");
        Assert.Equal(20, ShopController.cheapestItemPrice);

        ShopController shop = Object.FindObjectOfType<ShopController>();
        Field<GameObject>(shop, "cheatBtn").GetComponent<Button>().onClick.Invoke();
        // The cheat button adds 1000 to the 5 that are left.
        Assert.Equal(1005, PlayerPrefs.GetInt("%MONEY%"));
        foreach (ShopItem item in shop.GetComponentsInChildren<ShopItem>(true).Where(i => i.price > 0 && !i.isRewarded))
            item.OnBuySelect();
        // With every paid item owned, the cheapest price becomes this 1000000.
        Assert.Equal(1000000, ShopController.cheapestItemPrice);
        Field<GameObject>(shop, "resetBtn").GetComponent<Button>().onClick.Invoke();
        Assert.False(PlayerPrefs.HasKey("PurchasedItem_Wing1"));
        // Reset drops purchases and money alike.
        Shows("text ShopMoney: 0");
    }

    [Fact]
    public void ARewardedItemIsUnlockedAndSelectedByTheVideoNotByMoney()
    {
        PlayerPrefs.SetInt("%MONEY%", 500);
        Load("TGame");
        Tap("btnTabWeapon");
        Assert.Contains("text PriceVideo: Video", Screen);
        Tap("ItemWeapon0");
        Assert.Equal(0, PlayerPrefs.GetInt("PurchasedItem_Weapon0"));
        Assert.NotNull(Find("Loading"));
        // The rewarded video finishes within 7 s. It unlocks and selects the item without touching
        // the money.
        Wait(7);
        Assert.Equal(1, PlayerPrefs.GetInt("PurchasedItem_Weapon0"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentAbilityId"));
        Assert.Equal(500, PlayerPrefs.GetInt("%MONEY%"));
        Assert.Contains("image PreviewWeapon: weapon0", Screen);
        Assert.DoesNotContain("text PriceVideo", Screen);
    }

    [Fact]
    public void SoundsPlayByNameAndALoopIsNeverLayered()
    {
        Play();
        AudioSource[] loops = Field<AudioSource[]>(GameSoundController.instance, "loopedSources");
        Input.SetAxis("Vertical", 1);
        Wait(0.5f);
        // Swimming starts exactly one looped source, playing "swiming".
        Assert.Single(loops, s => s.isPlaying && s.clip.name == "swiming");
        GameSoundController.instance.PlayLooped("swiming");
        GameSoundController.instance.PlayLooped("nothing");
        // Asking again for a loop that is already playing adds no second one, and an unknown name
        // plays nothing.
        Assert.Single(loops, s => s.isPlaying);
        Input.SetAxis("Vertical", 0);
        Wait(0.1f);
        // Stopping the joystick stops the loop within 0.1 s.
        Assert.DoesNotContain(loops, s => s.isPlaying);
    }

    [Fact]
    public void ObjectsSpawnAtFreePointsAndGoPastTheDestroyDistance()
    {
        Play();
        var points = Field<Dictionary<Transform, GameObject>>(GameController.instance, "objectsByPoints");
        Assert.Equal(12, points.Count);
        // Each object lies within 7.1 units of its point once the 10-unit offset on z between
        // point and object is added.
        Assert.All(points, p => Assert.True(Vector3.Distance(p.Key.position, p.Value.transform.position + new Vector3(0, 0, -10)) < 7.1f));
        Input.SetAxis("Horizontal", 1);
        Wait(8);
        Assert.Equal(12, points.Count);
        Transform camera = Camera.main.transform;
        var objects = Field<List<GameObject>>(GameController.instance, "gameObjects");
        // After 8 s of moving right, 12 points are still filled and every object is within 41
        // units of the camera. So far objects are removed and their points are refilled.
        Assert.All(objects, go => Assert.True(Vector3.Distance(go.transform.position, camera.position) <= 41));

        GameObject first = objects[0], second = objects[1];
        first.transform.position = second.transform.position = camera.position + new Vector3(100, 0, 0);
        // Moving two objects 100 units away removes both in a single frame.
        Host.Frame();
        Assert.DoesNotContain(first, objects);
        Assert.DoesNotContain(second, objects);
    }
}

/*
 * Checks the game in TGame: the tutorial, movement and the following camera, hunger and health,
 * biting and the drops it leaves, and how bots pick their aim. Private state of GameController,
 * the player and the bots is read through Field. The player is driven by setting input axes, which
 * keep their values until they are set again, and by stepping frames or seconds.
 */
using System.Collections.Generic;
using System.Linq;
using Spore2D;
using Spore2D.GUI;
using UnityEngine;
using Xunit;

/// <summary>
/// The game in TGame.
/// </summary>
public class GameTests : SceneTest
{
    /// <summary>
    /// These are the objects GameController has generated. The list stays empty until the tutorial
    /// ends.
    /// </summary>
    static List<GameObject> World => Field<List<GameObject>>(GameController.instance, "gameObjects");

    /// <summary>
    /// Counts the spawn points that hold an object, using GameController's map from point to
    /// object.
    /// </summary>
    static int Spawned => Field<Dictionary<Transform, GameObject>>(GameController.instance, "objectsByPoints").Count;

    /// <summary>
    /// The HUD shows whole numbers, so the values are cut down the way the text is: a hunger of
    /// 70.6 out of 100 expects "text HungerText: 70/100".
    /// </summary>
    static void HudShows(string text, float value, float max) => Shows("text " + text + ": " + (int)value + "/" + (int)max);

    /// <summary>
    /// Pushes the joystick up for one frame, which makes the tutorial spawn its single victim, and
    /// then chases that victim.
    /// </summary>
    static GameObject BiteTheTutorialVictim()
    {
        Input.SetAxis("Vertical", 1);
        Host.Frame();
        GameObject victim = Clones("Victim").Single();
        Chase(victim);
        return victim;
    }

    [Fact]
    public void TutorialRunsItsStepsThenGeneratesTheWorldAndIsNotShownAgain()
    {
        Load("TGame");
        Tap("btnShopClose");
        Assert.Contains("text TutorMove: Swim with the joystick", Screen);
        Assert.Empty(World);
        Input.SetAxis("Vertical", 1);
        Host.Frame();
        Assert.Contains("text TutorBite: Bite the creature", Screen);
        BotController victim = Clones("Victim").Single().GetComponent<BotController>();
        // The tutorial victim is placed 8 units straight above the start.
        Assert.Equal(new Vector3(0, 8, 0), victim.transform.position);
        Chase(victim.gameObject);
        // The first bite kills it, whatever its health.
        Assert.Equal(40f, Field<BotParameters>(victim, "currentParam").health);
        Assert.Contains("text TutorFood: Eat the food it dropped", Screen);
        Assert.InRange(Clones("Food").Length, 3, 5);
        Wait(2.1f);
        // Once the tutorial is over, all 12 spawn points are filled. Loading the scene again with
        // the saved flag skips the tutorial and fills them at once.
        Assert.Equal(12, Spawned);
        Assert.DoesNotContain("text Tutor", Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("IsTutorShownBase"));

        Load("TGame");
        Assert.Equal(12, Spawned);
        Assert.DoesNotContain("text Tutor", Screen);
    }

    [Fact]
    public void JoystickMovesThePlayerAndTheCameraAndBackgroundFollow()
    {
        Play();
        Input.SetAxis("Horizontal", 1);
        Wait(1);
        // A full right axis held for one second moves the player about 10 units.
        Assert.InRange(Player.transform.position.x, 9.5f, 10.5f);
        Transform camera = Camera.main.transform;
        // After one second the camera has not moved, although the player is 10 units away. Four
        // seconds later it trails the player by 14 to 17 units.
        Assert.Equal(0, camera.position.x);
        Wait(4);
        Assert.InRange(Player.transform.position.x - camera.position.x, 14, 17);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 1);
        Wait(3);
        Assert.Matches(@"sprite Body at \(.*\): playerBody", Screen);
        // Background tiles are already laid out beyond x 60, ahead of the player.
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Tile(Clone)" && r.transform.position.x > 60);
    }

    [Fact]
    public void FoodFeedsUpToFullAndEvolutionAddsMoney()
    {
        Load("TGame");
        Tap("btnShopClose");
        Wait(30);
        // Hunger has dropped from 100 to about 70 in 30 s, close to one point a second.
        Assert.InRange(Player.hungry, 70, 71);
        HudShows("HungerText", Player.hungry, 100);
        BiteTheTutorialVictim();
        Wait(0.6f);
        Chase(Nearest("Food"));
        Assert.Equal(100, Player.hungry);
        Assert.Equal(120, Player.GetCurrentHealth());
        HudShows("HungerText", 100, 100);
        Chase(Nearest("Evolution"));
        // The body and the jaws may both touch it, each adding 2.
        Assert.Contains(PlayerPrefs.GetInt("%MONEY%"), new[] { 2, 4 });
        Assert.Contains("text MoneyText: " + PlayerPrefs.GetInt("%MONEY%"), Screen);
    }

    [Fact]
    public void StarvingHurtsEachSecondAndDeathReloadsTheRun()
    {
        Load("TGame");
        Tap("btnShopClose");
        PlayerController player = Player;
        // Hunger at one point a second reaches 0 by about 100 s, and health only starts falling
        // after that. It then loses 6 in about 3 s, so 2 a second. At that rate the remaining 114
        // lasts about 57 s, and the 60 s wait outlasts it.
        Wait(102.5f);
        Assert.Equal(0, player.hungry);
        Assert.Equal(120, player.GetCurrentHealth());
        Wait(3.1f);
        Assert.Equal(114, player.GetCurrentHealth());
        HudShows("HealthText", 114, 120);
        Wait(60);
        // Unity's overloaded comparison makes a destroyed player equal null.
        Assert.True(player == null);
        Assert.Equal("TGame", Scene);
        Assert.Equal(120, Player.GetCurrentHealth());
        // The reloaded run has a new player with full health, whose hunger has only just begun to
        // fall.
        Assert.InRange(Player.hungry, 97, 100);
    }

    [Fact]
    public void BitingHurtsAndKillsEnemiesAndGrassWhichDropFoodAndPredatorsBiteBack()
    {
        Play();
        GameObject grass = Nearest("Grass");
        Vector3 grassAt = grass.transform.position;
        // The chase stops as soon as the health bar image appears. A fill between 0.9 and 0.999
        // then means one bite took off less than a tenth.
        Chase(grass, 20, () => grass.GetComponentInChildren<UnityEngine.UI.Image>() != null);
        Assert.InRange(grass.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount, 0.9f, 0.999f);
        Chase(grass, 40);
        // Killed grass leaves exactly 5 food within 8 units of where it stood.
        Assert.Equal(5, Clones("Food").Count(f => Vector3.Distance(f.transform.position, grassAt) < 8));

        GameObject victim = Nearest("Victim");
        Chase(victim, 40);
        int Near(string drop) => Clones(drop).Count(d => Vector3.Distance(d.transform.position, victim.transform.position) < 1);
        Assert.InRange(Near("Food"), 3, 5);
        Assert.InRange(Near("Evolution"), 1, 2);

        GameObject predator = Nearest("Predator");
        Chase(predator, 40, () => Player.GetCurrentHealth() < Player.GetMaxHealth());
        Assert.True(Player.GetCurrentHealth() < Player.GetMaxHealth());
    }

    [Fact]
    public void BotsGoForFoodBeforeThePlayerAndPreyFleesWhilePredatorsChase()
    {
        Play();
        Wait(1);
        GameObject meal = Nearest("Food");
        Vector3 food = meal.transform.position;
        Player.transform.position = food + new Vector3(4, 0, 0);
        // The bot prefabs are read from GameController's private fields, so that bots can be
        // placed by hand.
        var prefabs = new[] { "victimPrefab", "predatorPrefab" }.Select(p => Field<GameObject>(GameController.instance, p)).ToArray();
        BotController hungry = Object.Instantiate(prefabs[0]).GetComponent<BotController>();
        // The food is 4 units from both the bot and the player, so an aim of Food shows that food
        // wins this tie in distance.
        hungry.transform.position = food - new Vector3(4, 0, 0);
        Host.Frame();
        Assert.Equal(BotController.AimType.Food, hungry.aimType);
        GameObject tail = Field<SpriteRenderer>(hungry.GetComponentInChildren<CreatureController>(), "tail").gameObject;
        // Id 0 hides the tail and id 1 shows it.
        hungry.SetId(0);
        Assert.False(tail.activeSelf);
        hungry.SetId(1);
        Assert.True(tail.activeSelf);
        // It eats the food up and goes on.
        Wait(2);
        Assert.True(meal == null);
        Vector3 fed = hungry.transform.position;
        Wait(1);
        Assert.True(Vector3.Distance(hungry.transform.position, fed) > 1);

        Player.transform.position = new Vector3(500, 500, 0);
        BotController prey = Object.Instantiate(prefabs[0]).GetComponent<BotController>();
        BotController hunter = Object.Instantiate(prefabs[1]).GetComponent<BotController>();
        prey.transform.position = new Vector3(505, 500, 0);
        // The player, who does not move, is placed between the two bots: the prey 5 units to its
        // right and the hunter 5 units to its left.
        hunter.transform.position = new Vector3(495, 500, 0);
        Wait(0.5f);
        Assert.Equal(BotController.AimType.Player, prey.aimType);
        // The prey flees along +x, away from the player, and stays within one unit of its row.
        Assert.True(prey.transform.position.x > 506);
        Assert.InRange(prey.transform.position.y, 499, 501);
        Assert.True(hunter.transform.position.x > 495);
        // It stops short of the player, who stays still, and bites.
        Wait(2);
        Assert.True(Player.GetCurrentHealth() < Player.GetMaxHealth());

        BotController wanderer = Object.Instantiate(prefabs[0]).GetComponent<BotController>();
        wanderer.transform.position = new Vector3(0, 1000, 0);
        Wait(1);
        // With nothing near, the aim is None, yet the bot still moves more than 2.5 units in a
        // second.
        Assert.Equal(BotController.AimType.None, wanderer.aimType);
        Assert.True(Vector3.Distance(wanderer.transform.position, new Vector3(0, 1000, 0)) > 2.5f);
    }
}

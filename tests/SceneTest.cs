/*
 * Base for xUnit tests that drive the game's scenes through Host, one frame at a time. The
 * constructor resets Host, points saved data at a fresh temp folder, clears both server variables,
 * resets the incentivized-ad flags, seeds Random and captures Console. Dispose restores Console,
 * stops any server, resets Host and deletes the folder before failing the test on recorded Host
 * errors. The helpers load, tap, slide and wait, each advancing frames, and Chase steers the
 * player by setting input axes. Serve starts a loopback HTTP server on first use, and a background
 * thread answers requests from a shared concurrent map.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Spore2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the player on the start's scenes: PlayerPrefs in a folder of its own,
/// no addresses set, a fixed seed, and what the game prints caught.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// A new Guid per instance gives each test its own folder under the temp path, and Dispose
    /// deletes it.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    HttpListener server;

    protected SceneTest()
    {
        Host.Reset();
        Scenes.Register();
        Application.persistentDataPath = prefs;
        Environment.SetEnvironmentVariable("GBNHZ_URL", null);
        Environment.SetEnvironmentVariable("CLOUD_URL", null);
        Heyzap.HZIncentivizedAd.noFill = false;
        Heyzap.HZIncentivizedAd.closedEarly = false;
        UnityEngine.Random.InitState(20);
        // Output printed before this line goes to the real console, not to Printed.
        Console.SetOut(printed);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        server?.Stop();
        Host.Reset();
        if (Directory.Exists(prefs))
            Directory.Delete(prefs, true);
        // This check comes last because a throw here would otherwise leave the console captured
        // and the folder behind.
        Assert.Empty(Host.errors);
    }

    protected string Printed => printed.ToString();

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// There is one entry per Describe line, and Shows must match a whole entry, not a substring.
    /// </summary>
    protected static string Screen => string.Join("\n", Host.Describe());

    /// <summary>
    /// The screen has this line.
    /// </summary>
    protected static void Shows(string line) => Assert.Contains(line, Host.Describe());

    protected static void Load(string scene)
    {
        Host.Load(scene);
        Host.Frame();
    }

    protected static void Tap(string name)
    {
        // A false result means nothing with that name could be tapped, and the name becomes the
        // failure message.
        Assert.True(Host.Tap(name), name);
        Host.Frame();
    }

    protected static void Slide(string name, float value)
    {
        Assert.True(Host.Slide(name, value), name);
        Host.Frame();
    }

    protected static void Wait(float seconds) => Host.Run(seconds);

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Reads a public or private instance field of the runtime type; with a wrong name, GetField
    /// returns null and the call throws.
    /// </summary>
    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Unity names instantiated copies prefab + "(Clone)", so renamed copies and inactive objects
    /// are not found.
    /// </summary>
    protected static GameObject[] Clones(string prefab) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name == prefab + "(Clone)").ToArray();

    protected static PlayerController Player => UnityEngine.Object.FindObjectOfType<PlayerController>();

    /// <summary>
    /// TGame with the tutorial seen, the shop closed and the world generated.
    /// </summary>
    protected static void Play()
    {
        PlayerPrefs.SetInt("IsTutorShownBase", 1);
        Load("TGame");
        Tap("btnShopClose");
    }

    /// <summary>
    /// Holds the joystick toward the target until it is gone (bitten to death or eaten), or until
    /// the condition given holds, then lets go.
    /// </summary>
    protected static void Chase(GameObject target, float seconds = 20, Func<bool> until = null)
    {
        // target != null turns false once Unity destroys the object, because destroyed objects
        // compare equal to null.
        for (int i = 0; target != null && !(until?.Invoke() ?? false); i++)
        {
            // This caps the frames: with a step of 0.02, the default 20 seconds allows 1000
            // frames.
            Assert.True(i < seconds / Time.step, "the player never got " + target.name);
            Vector3 d = target.transform.position - Player.transform.position;
            // Dividing by the magnitude gives a unit direction; an offset of (3, 4) gives axes 0.6
            // and 0.8.
            Input.SetAxis("Horizontal", d.x / d.magnitude);
            Input.SetAxis("Vertical", d.y / d.magnitude);
            Host.Frame();
        }
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    /// <summary>
    /// First throws when no clone exists.
    /// </summary>
    protected static GameObject Nearest(string prefab) =>
        Clones(prefab).OrderBy(go => Vector3.Distance(go.transform.position, Player.transform.position)).First();

    /// <summary>
    /// Serves the body at the path on this machine, where GBNHZ_URL (path ads) and CLOUD_URL (path
    /// cloud/ + book id) point.
    /// </summary>
    protected void Serve(string path, string body)
    {
        if (server == null)
        {
            // Port 0 lets the system pick a free port, and the probe is stopped so HttpListener
            // can bind that number.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            Environment.SetEnvironmentVariable("GBNHZ_URL", prefix + "ads");
            Environment.SetEnvironmentVariable("CLOUD_URL", prefix + "cloud/");
            // The thread is a background thread, so a blocked GetContext never keeps the process
            // alive.
            new Thread(Answer) { IsBackground = true }.Start();
        }
        // Keys carry a leading slash to match AbsolutePath, and serving a path again replaces its
        // body.
        served["/" + path] = body;
    }

    void Answer()
    {
        // Stop in Dispose makes GetContext throw, and the filtered catch ends the thread quietly.
        try
        {
            while (true)
            {
                HttpListenerContext context = server.GetContext();
                bool found = served.TryGetValue(context.Request.Url.AbsolutePath, out string text);
                byte[] page = System.Text.Encoding.UTF8.GetBytes(text ?? "");
                // Unknown paths get a 404 with an empty body.
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }
        catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
        {
        }
    }

    /// <summary>
    /// The map is concurrent because Serve writes from the test thread while Answer reads on its
    /// own thread.
    /// </summary>
    readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> served = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
}

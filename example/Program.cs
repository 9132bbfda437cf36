// The host: does the engine's part for the game's scripts. It sets up the screen, the save folder
// and the billing products, loads a scene, runs frames at 60 a second and reads typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public static class Host
{
    public const float FrameTime = 1f / 60;

    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- SAVE_DIR [MainMenu|Main|UniqueObjects]");
            return;
        }
        Launch(args[0], args.Length > 1 ? args[1] : "MainMenu");
        string line;
        while ((line = Console.ReadLine()) != null) Do(line);
    }

    /// <summary>Starts the game on a save folder with the given scene, as a launch of the app does.</summary>
    public static void Launch(string saveDir, string scene)
    {
        Engine.Reset();
        System.IO.Directory.CreateDirectory(saveDir);
        Screen.width = 1080;
        Screen.height = 1920;
        Application.version = "1.0.3";
        Application.persistentDataPath = saveDir;
        Application.platform = RuntimePlatform.IPhonePlayer;
        NPSettings.Billing.Products = new[] { "remove_ads", "tris_500", "tris_1250", "tris_2500", "tris_5000", "tris_7500", "tris_25000" }
            .Select(id => new BillingProduct { Name = id, ProductIdentifier = id }).ToArray();
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame(FrameTime);
    }

    /// <summary>Runs one typed command: click NAME, swipe X0 Y0 X1 Y1, wait SECONDS or show.</summary>
    public static void Do(string line)
    {
        string[] w = line.Trim().Split(' ', 2);
        switch (w[0])
        {
            case "click":
                Button button = GameObject.Find(w[1])?.GetComponent<Button>();
                if (button == null || !button.enabled) Console.WriteLine(w[1] + " cannot be clicked");
                else
                {
                    try { button.onClick.Invoke(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                Engine.Frame(FrameTime);
                break;
            case "swipe":
                float[] p = w[1].Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Engine.Touch(true, new Vector3(p[0], p[1], 0));
                Engine.Frame(FrameTime);
                Engine.Touch(false, new Vector3(p[2], p[3], 0));
                Engine.Frame(FrameTime);
                break;
            case "wait":
                int frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameTime);
                for (int i = 0; i < frames; i++) Engine.Frame(FrameTime);
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: click NAME | swipe X0 Y0 X1 Y1 | wait SECONDS | show");
                break;
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", Tris " + GameController.tris);
        foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            string path = o.name;
            for (Transform t = o.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            Text text = o.GetComponent<Text>();
            Button button = o.GetComponent<Button>();
            SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
            AudioSource audio = o.GetComponent<AudioSource>();
            Sprite sprite = sr != null ? sr.sprite : o.GetComponent<Image>()?.sprite;
            Console.WriteLine(path
                + (text != null ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "")
                + (sprite != null ? " sprite=" + sprite.name : "")
                + (sr != null ? " at " + (Vector2)Camera.main.WorldToScreenPoint(sr.transform.position) : "")
                + (button != null ? (button.enabled ? " [button]" : " [button off]") : "")
                + (audio != null ? " audio=" + (audio.clip?.name ?? "none") + " volume=" + audio.volume + " last=" + (audio.lastOneShot?.name ?? "none") : ""));
        }
    }
}

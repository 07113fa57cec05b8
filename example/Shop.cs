using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the build list, starts scene 0, turns each typed command into taps,
/// drags, clicks and frames, and prints the screen.
/// </summary>
public partial class Shop
{
    private const string Commands = "show, wait <s>, click <path>, slide <path> <value>, down <x> <y> [<ui path>], move <x> <y>, up, tap <x> <y>";

    public Shop(string prefsPath)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        PlayerPrefs.path = prefsPath;
        MakeAssets();
        SceneManager.AddToBuild("MainMenu", BuildMainMenu);
        SceneManager.AddToBuild("LevelSelect", BuildLevelSelect);
        SceneManager.AddToBuild("Level1", () => BuildLevel(1));
        SceneManager.AddToBuild("Level2", () => BuildLevel(2));
        SceneManager.AddToBuild("Workshop", BuildWorkshop);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command; false once the game has quit. Pixel coordinates are screen pixels from
    /// the bottom left. A wrong command or an unknown path prints a message.
    /// </summary>
    public bool Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a.Length == 0 ? "" : a[0])
            {
                case "":
                    break;
                case "show":
                    Show();
                    break;
                case "wait":
                    for (int i = (int)Math.Round(float.Parse(a[1]) * 60); i > 0 && !Application.quitRequested; i--) Engine.Frame();
                    break;
                case "click":
                    Click(a[1]);
                    break;
                case "slide":
                    Find<Slider>(a[1]).value = float.Parse(a[2]);
                    Engine.Frame();
                    break;
                case "down":
                    Input.pressed = a.Length > 3 ? Find(a[3]) : null;
                    Input.mousePosition = Point(a);
                    Input.mouseHeld = Input.mouseDown = true;
                    Engine.Frame();
                    break;
                case "move":
                    Input.mousePosition = Point(a);
                    Engine.Frame();
                    break;
                case "up":
                    Input.mouseHeld = false;
                    Input.mouseUp = true;
                    Engine.Frame();
                    break;
                case "tap":
                    Input.touches.Add(new Touch { phase = TouchPhase.Began, position = Point(a) });
                    Engine.Frame();
                    Input.touches[0] = new Touch { phase = TouchPhase.Ended, position = Point(a) };
                    Engine.Frame();
                    Input.touches.Clear();
                    break;
                default:
                    Console.WriteLine($"unknown command '{a[0]}'; the commands: {Commands}");
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine($"wrong command '{line}'; the commands: {Commands}");
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
        }
        return !Application.quitRequested;
    }

    private static Vector3 Point(string[] a) => new Vector3(float.Parse(a[1]), float.Parse(a[2]));

    private static void Click(string path)
    {
        Button button = Find<Button>(path);
        if (!button.interactable)
        {
            Console.WriteLine($"{path} is not interactable");
            return;
        }
        try { button.onClick?.Invoke(); }
        catch (Exception e) { Engine.Report(path, e); }
        Engine.Frame();
    }

    /// <summary>
    /// The active object at a path of names from a root; a name that siblings share takes the
    /// index of its place among them after the first, as in Slot(Clone)[2].
    /// </summary>
    public static GameObject Find(string path)
    {
        List<GameObject> level = Roots();
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            found = level.FirstOrDefault(o => Segment(o, level) == part);
            if (found == null) throw new ArgumentException($"no object at '{path}'");
            level = Children(found);
        }
        return found;
    }

    public static T Find<T>(string path) => Find(path).GetComponent<T>() ?? throw new ArgumentException($"'{path}' has no {typeof(T).Name}");

    private static List<GameObject> Roots() => Engine.objects.Where(o => o.transform.parent == null && o.activeSelf).ToList();
    private static List<GameObject> Children(GameObject go) => go.transform.Cast<Transform>().Select(t => t.gameObject).Where(o => o.activeSelf).ToList();

    private static string Segment(GameObject go, List<GameObject> siblings)
    {
        int k = siblings.TakeWhile(o => o != go).Count(o => o.name == go.name);
        return k == 0 ? go.name : $"{go.name}[{k}]";
    }

    private static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine($"scene {scene.buildIndex} {scene.name}, time {Time.time:0.00}");
        Print(Roots(), "");
    }

    private static void Print(List<GameObject> level, string prefix)
    {
        foreach (GameObject go in level)
        {
            string path = prefix + Segment(go, level);
            Console.WriteLine(string.Join(" ", new[] { path }.Concat(Describe(go))));
            Print(Children(go), path + "/");
        }
    }

    // What the object shows: texts, images, sprites at their screen position, sliders, buttons,
    // animators, emojis, lights, sounds playing, scrolled content, layer, rotation and size.
    private static IEnumerable<string> Describe(GameObject go)
    {
        if (go.GetComponent<TMP_Text>() is TMP_Text tmp) yield return $"\"{tmp.text}\"";
        if (go.GetComponent<Text>() is Text text) yield return $"\"{text.text}\"";
        if (go.GetComponent<Image>() is Image image) yield return $"image {Name(image.sprite)}" + (image.fillAmount < 1 ? $" fill {image.fillAmount:0.##}" : "");
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) yield return $"sprite {Name(sprite.sprite)} {sprite.color} at {OnScreen(go.transform.position)}";
        if (go.GetComponent<Slider>() is Slider slider) yield return $"slider {slider.value:0.##}/{slider.maxValue:0.##}";
        if (go.GetComponent<Button>() is Button button) yield return button.interactable ? "button" : "button off";
        if (go.GetComponent<Animator>() is Animator animator) yield return string.Join(" ", new[] { "animator", animator.state }.Concat(animator.bools.Where(b => b.Value).Select(b => b.Key)).Where(s => s != ""));
        if (go.GetComponent<ParticleSystem>() is ParticleSystem particles && particles.isPlaying) yield return $"emoji {Name(go.GetComponent<ParticleSystemRenderer>().material)}";
        if (go.GetComponent<Light>() is Light light) yield return $"light {light.intensity:0.##}";
        if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) yield return $"playing {audio.clip.name}" + (audio.loop ? " (loop)" : "");
        if (go.GetComponent<ScrollRect>() is ScrollRect scroll) yield return $"content at {scroll.content.position}";
        if (go.layer != 0) yield return $"layer {go.layer}";
        if (Math.Abs(go.transform.rotation.w) < 0.9999f) yield return $"rotation {go.transform.rotation}";
        if (go.transform is RectTransform rect && rect.rect.width > 0) yield return $"size {rect.rect.width:0}x{rect.rect.height:0}";
    }

    private static string Name(UnityEngine.Object o) => o == null ? "none" : o.name;

    private static string OnScreen(Vector3 world)
    {
        Camera camera = Camera.main;
        Vector3 c = camera.transform.position;
        float x = ((world.x - c.x) / (camera.orthographicSize * camera.aspect) + 1) / 2 * Screen.width;
        float y = ((world.y - c.y) / camera.orthographicSize + 1) / 2 * Screen.height;
        return $"({x:0}, {y:0})";
    }
}

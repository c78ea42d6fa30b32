// The start: the host's part of a Unity player. It builds the scene that the game's scene file would hold, runs the
// engine's frames, and reads one typed command a line in place of a touch screen (see README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Fallback point for a tap on a missing object, and the point every swipe starts from.
    /// </summary>
    static readonly Vector3 ScreenCentre = new Vector3(540, 960, 0);

    /// <summary>
    /// Runs the script read from standard input; end of input stops the run just as quit does.
    /// </summary>
    public static void Main()
    {
        LoadScene();
        string line;
        // isQuitting is tested before ReadLine, so once the game asks to quit no further line is
        // consumed.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && Execute(line)) { }
    }

    // Every object of the scene exists before the first Awake runs, as when Unity loads a scene.
    public static void LoadScene()
    {
        // Runs the engine's reset hooks first; the DOTween stub registers one that drops every
        // running tween, so tweens from an earlier load stop.
        Engine.Reset();
        Engine.BeginSceneLoad();
        // The MainCamera tag is what Camera.main looks for, and ScreenPointOf converts through
        // Camera.main.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // Placed 20 units back at height 5 and turned toward (0, 5, 0), so it looks along +z at
        // the point above TowerBase.
        camera.transform.position = new Vector3(0, 5, -20);
        camera.transform.LookAt(new Vector3(0, 5, 0));
        camera.AddComponent<Camera>();
        camera.AddComponent<GameCamera>();
        camera.AddComponent<ShakeScreenFX>();

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var main = new GameObject("GameMain");
        main.AddComponent<GameMain>();
        var input = main.AddComponent<GameInputCustom>();
        // The input component's UI references are filled in here, inside the scene load, standing
        // in for the references a scene file would carry.
        input.bulletImg = Child(canvas, "bulletImg", new Vector3(540, 270, 0)).AddComponent<Image>();
        input.txtLeftMoves = Child(canvas, "txtLeftMoves", new Vector3(540, 120, 0)).AddComponent<Text>();

        // Created empty here; PrintMap looks it up by this exact name.
        new GameObject("CylinederGroup");
        var towerBase = new GameObject("TowerBase") { tag = "TowerBase", layer = 9 };
        towerBase.transform.position = new Vector3(0, 1.25f, 0);
        // Collider 6 wide, 1.5 high and 6 deep, centred at y 1.25, so its top face is at y 2.
        towerBase.AddComponent<BoxCollider>().size = new Vector3(6, 1.5f, 6);
        var water = new GameObject("Water") { tag = "Water", layer = 9 };
        // A 400 by 400 collider one unit thick at the origin, so its top is at y 0.5.
        water.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        new GameObject("Purchaser").AddComponent<Purchaser>();
        Engine.EndSceneLoad();
    }

    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        var child = new GameObject(name);
        // Parents first and then sets the world position, so the given point holds whatever the
        // parent's own transform is.
        child.transform.SetParent(parent.transform);
        child.transform.position = position;
        return child;
    }

    // Runs one command; false when the run should end.
    public static bool Execute(string line)
    {
        // Only spaces separate words: Trim removes outer whitespace, and dropping empty entries
        // absorbs repeated spaces.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines, and lines whose first word starts with #, are skipped and the run goes on.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        // Everything after the command is rejoined with single spaces, so names with spaces
        // survive; for example "click  Play   Again" gives "Play Again".
        string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
        switch (words[0])
        {
            // Hands the number to Engine.Run unchanged; a missing or non-numeric argument makes
            // Number throw.
            case "wait": Engine.Run(Number(arg)); break;
            // Exactly two arguments are read as screen x and y, so "tap 300 500" taps (300, 500,
            // 0); any other count is taken as an object name.
            case "tap": Tap(words.Length == 3 ? new Vector3(Number(words[1]), Number(words[2]), 0) : ScreenPointOf(arg)); break;
            case "swipe": Swipe(Number(arg)); break;
            case "click": Click(arg); break;
            // The name must match a KeyCode member exactly, since Enum.Parse is case-sensitive and
            // throws otherwise; then one frame runs.
            case "key": Input.Key(Enum.Parse<KeyCode>(arg)); Engine.Frame(); break;
            case "screen": PrintScreen(); break;
            case "map": PrintMap(); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        // A command may make the game quit; returning that here ends Main's loop.
        return !Application.isQuitting;
    }

    /// <summary>
    /// Invariant culture, so '.' is always the decimal mark, whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

    static Vector3 ScreenPointOf(string name)
    {
        var target = GameObject.Find(name);
        // A missing object is reported, and the tap falls back to the screen centre instead of
        // stopping the run.
        if (target == null) { Console.WriteLine("no object " + name); return ScreenCentre; }
        // Projects the object's world position through the main camera and drops the depth, since
        // taps are flat screen points.
        var p = Camera.main.WorldToScreenPoint(target.transform.position);
        return new Vector3(p.x, p.y, 0);
    }

    static void Tap(Vector3 at)
    {
        // Press and release land in separate frames, so the game sees a button-down frame and then
        // a button-up frame.
        Input.Press(at);
        Engine.Frame();
        Input.Release();
        Engine.Frame();
    }

    static void Swipe(float dx)
    {
        // Press at the centre, then ten frames each moving a further tenth of dx, then release
        // where the last step ended. For dx 200, x goes 560, 580 and so on to 740, twelve frames
        // in all.
        const int steps = 10;
        Input.Press(ScreenCentre);
        Engine.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.MoveTo(ScreenCentre + new Vector3(dx * i / steps, 0, 0));
            Engine.Frame();
        }
        Input.Release();
        Engine.Frame();
    }

    static void Click(string name)
    {
        // Only active buttons under Canvas are found, as GetComponentsInChildren skips inactive
        // objects by default; among duplicate names, the last in hierarchy order wins.
        var button = Canvas().GetComponentsInChildren<Button>().LastOrDefault(b => b.name == name);
        if (button == null) { Console.WriteLine("no active button " + name); return; }
        // Marks the pointer as over UI for the whole press, and clears it once the click's frame
        // has run.
        EventSystem.pointerOverUI = true;
        Input.Press(button.transform.position);
        Engine.Frame();
        Input.Release();
        // onClick fires after the release is set and between the two frames, not inside a frame's
        // Update.
        button.onClick.Invoke();
        Engine.Frame();
        EventSystem.pointerOverUI = false;
    }

    static GameObject Canvas() => GameObject.Find("Canvas");

    /// <summary>
    /// Strips the suffix Instantiate adds to copies, so instantiated screens print under their
    /// prefab names.
    /// </summary>
    static string Name(Component c) => c.name.Replace("(Clone)", "");

    // The active screens under Canvas in order, with their active texts and buttons.
    static void PrintScreen()
    {
        // Walks only the direct children of Canvas, in sibling order; each active one prints as
        // one line.
        foreach (Transform screen in Canvas().transform)
        {
            if (!screen.gameObject.activeInHierarchy) continue;
            // Texts print as name "text" and buttons as [name], in hierarchy order, leaving out
            // inactive ones.
            var parts = screen.GetComponentsInChildren<Component>()
                .Where(c => c is Text || c is Button)
                .Select(c => c is Text t ? $"{Name(t)} \"{t.text}\"" : $"[{Name(c)}]");
            var image = screen.GetComponent<Image>();
            // A screen's own Image colour leads the line, as "#RRGGBB" from Color.ToString, unless
            // the screen is itself a button.
            if (image != null && screen.GetComponent<Button>() == null) parts = parts.Prepend(image.color.ToString());
            Console.WriteLine(Name(screen) + ": " + string.Join(" ", parts));
        }
    }

    // The tower, top row first: a letter a piece for its colour, lower case when moved, '.' when cleared.
    static void PrintMap()
    {
        const string letters = "?RYBGPVD";
        // true includes inactive pieces, which is how cleared ones still show as '.'.
        var items = GameObject.Find("CylinederGroup").GetComponentsInChildren<CylinderItem>(true);
        if (items.Length == 0) { Console.WriteLine("map: empty"); return; }
        // Rows run from the highest index down to 0, so the top of the tower prints first.
        for (int row = items.Max(i => i.row); row >= 0; row--)
        {
            // Fixed at 15 columns: a col of 15 or more throws, and a cell with no piece stays the
            // '\0' character.
            var line = new char[15];
            foreach (var item in items.Where(i => i.row == row))
            {
                // curColorID indexes the letters: 0 gives '?', 1 gives 'R', 2 gives 'Y', and so
                // on.
                char letter = letters[(int)item.curColorID];
                // Inactive wins over moved: a cleared piece prints '.' whatever its colour, and an
                // active moved piece whose letter is R prints 'r'.
                line[item.col] = !item.gameObject.activeSelf ? '.' : item.IsMoved() ? char.ToLower(letter) : letter;
            }
            // The row number is right-aligned in two characters, for example " 3 RRYB".
            Console.WriteLine($"{row,2} {new string(line)}");
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the player's scene on empty saved data and feeds it the player's commands, keeping what they print.
static class TestGame
{
    public static void Start(bool keepSaved = false, Action saved = null)
    {
        if (keepSaved) PlayerPrefs.Reload(); else PlayerPrefs.DeleteAll();
        saved?.Invoke();
        UnityEngine.Random.InitState(7);
        Player.LoadScene();
    }

    public static string Run(params string[] commands) => Capture(() => { foreach (var c in commands) Player.Execute(c); });

    public static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    // From the start to the run phase of the current level, with shooting open.
    public static string Play() => Run("wait 2", "click imgMainBg", "wait 9");

    public static string Screen() => Run("screen");

    // Bounces balls off the tower until no move is left, then waits out the time-out.
    public static string RunOut()
    {
        while (APP.GameData.GetCurTotalMoves() > 0) Shoot(Aim(false));
        return Run("wait 4", "screen");
    }

    // The analytics events whose name starts so, as "name json".
    public static string[] Logged(string prefix) => Amplitude.Instance.Events.Where(e => e.name.StartsWith(prefix)).Select(e => e.name + " " + e.json).ToArray();

    public static string Map() => Run("map");

    public static CylinderItem Piece(int row, int col) => GameObject.Find("cylinder[" + row + "," + col + "]")?.GetComponent<CylinderItem>();

    public static COLOR_ID BallColour() =>
        Enum.GetValues<COLOR_ID>().First(id => CommonFunction.GetColorNumberByColorID(id) == "#" + ColorUtility.ToHtmlStringRGB(APP.GameData.GetCurBulletColor()));

    // A lit piece that the camera sees, nearest the middle of the screen, of the ball's colour or, with match false, of another.
    public static CylinderItem VisiblePiece(bool match = true, Func<CylinderItem, bool> where = null) =>
        GameObject.Find("CylinederGroup").GetComponentsInChildren<CylinderItem>()
            .Where(p => p.curColorID != COLOR_ID.DARK && (p.curColorID == BallColour()) == match && (where == null || where(p)))
            .OrderBy(p => System.Math.Abs(Camera.main.WorldToScreenPoint(p.transform.position).x - 540))
            .FirstOrDefault(p =>
            {
                var s = Camera.main.WorldToScreenPoint(p.transform.position);
                return Physics.Raycast(Camera.main.ScreenPointToRay(s), out var hit, 512) && hit.collider.gameObject == p.gameObject;
            });

    // A visible piece, turning the camera until one is in sight.
    public static CylinderItem Aim(bool match = true, Func<CylinderItem, bool> where = null)
    {
        for (int turn = 0; turn < 12; turn++, Run("swipe 150", "wait 2"))
            if (VisiblePiece(match, where) is CylinderItem piece) return piece;
        throw new Xunit.Sdk.XunitException("no piece in sight");
    }

    public static string Shoot(CylinderItem piece) => Run("tap " + piece.name, "wait 1");

    public static Bullet[] Flying() => UnityEngine.Object.FindObjectsOfType(typeof(Bullet)).Cast<Bullet>().Where(b => b.isShoot).ToArray();

    public static string TapAt(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        return Run(FormattableString.Invariant($"tap {p.x:F0} {p.y:F0}"));
    }
}

// Keeps the data of each event of the codes it listens to, and runs onEvent after each.
class Listener : IEventHandler
{
    public readonly List<object> got = new List<object>();
    public Action onEvent;
    public void OnHandler(int eventCode, object data) { got.Add(data); onEvent?.Invoke(); }
}

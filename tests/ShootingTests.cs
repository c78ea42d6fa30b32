/*
 * Fires shots at the tower and checks what a tap does. It covers which taps fire a ball of the
 * current colour and use a move, how a same-coloured hit clears linked pieces while a wrong one
 * bounces, how pieces left without support fall, how a clear stops at dark pieces, and how
 * clearing the level saves the next one. The helpers read the board through TestGame, which finds
 * pieces by their cylinder[row,col] names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests
{
    static int Moves => APP.GameData.GetCurTotalMoves();

    // Bounces wrong-coloured balls off the tower until the ball has the wanted colour.
    static void BallOf(COLOR_ID colour)
    {
        while (TestGame.BallColour() != colour) TestGame.Shoot(TestGame.Aim(false));
    }

    /// <summary>
    /// Renders one row of 15 as '.' for a piece not found and 'o' for one found. GameObject.Find
    /// skips inactive objects, so a hidden piece also shows as '.'.
    /// </summary>
    static string Active(int row) => new string(Enumerable.Range(0, 15).Select(c => TestGame.Piece(row, c) == null ? '.' : 'o').ToArray());

    [Fact]
    public void ATapShootsABallOfTheShownColourAtThePieceAndCountsTheMove()
    {
        TestGame.Start();
        TestGame.Play();
        // Aim(false) picks a piece of another colour, so the ball will bounce off.
        CylinderItem target = TestGame.Aim(false);
        COLOR_ID shown = TestGame.BallColour();
        TestGame.Run("tap " + target.name);
        Bullet ball = Assert.Single(TestGame.Flying());
        Assert.Equal(shown, ball.curBulletColorID);
        float far = Vector3.Distance(ball.transform.position, target.transform.position);
        TestGame.Run("wait 0.1");
        // Within 0.1 s the ball closes more than a fifth of the gap, which shows it is heading for
        // the piece.
        Assert.True(Vector3.Distance(ball.transform.position, target.transform.position) < far * 0.8f);
        // The first level starts with 4 moves, so one shot leaves 3.
        Assert.Contains("txtLeftMoves \"3\"", TestGame.Run("wait 1", "screen"));
        TestGame.Shoot(TestGame.Aim(false));
        // This third shot leaves one move, which brings up the one-ball tip.
        TestGame.Run("tap " + TestGame.Aim(false).name);
        Assert.Contains("UIMessageTips: txtMsgTips \"one ball left\"", TestGame.Run("wait 1", "screen"));
        Assert.Equal(1, Moves);
        // The tip goes away with its screen object when it ends.
        TestGame.Run("wait 2");
        Assert.DoesNotContain(GameObject.Find("Canvas").GetComponentsInChildren<Transform>(true), t => t.name.StartsWith("UIMessageTips"));
    }

    [Fact]
    public void NoShotAtADarkPieceTheWaterTheBaseABallOrWithNoMovesLeft()
    {
        TestGame.Start();
        APP.GameData.SetCurGameLevel(1);
        TestGame.Play();
        int moves = Moves;
        // cylinder[1,11] lies in the dark rows of level index 1, so tapping it does not shoot.
        TestGame.Run("tap cylinder[1,11]");
        // Confirms that the point really hits the Water-tagged collider before tapping it.
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(new Vector3(0, 0.5f, -8))), out var water) && water.collider.tag == "Water");
        TestGame.TapAt(new Vector3(0, 0.5f, -8));
        // This point is on the base, and no move is used.
        TestGame.TapAt(new Vector3(0, 1.6f, -3));
        Assert.Equal(moves, Moves);
        Assert.Empty(TestGame.Flying());
        // A tap on the ball just shot passes through it to the base behind.
        TestGame.Run("tap " + TestGame.Aim(false).name);
        TestGame.TapAt(TestGame.Flying().Single().transform.position);
        Assert.Equal(moves - 1, Moves);
        Assert.Single(TestGame.Flying());
        TestGame.Run("wait 2");
        // After the ball has landed, zero moves means a tap on a matching piece fires nothing.
        APP.GameData.SetCurTotalMoves(0);
        TestGame.Run("tap " + TestGame.Aim().name);
        Assert.Empty(TestGame.Flying());
    }

    [Fact]
    public void ASameColouredHitClearsTheLinkedPiecesAndAWrongOneBouncesOff()
    {
        TestGame.Start();
        TestGame.Play();
        string before = TestGame.Map();
        TestGame.Shoot(TestGame.Aim(false));
        Assert.Equal(before, TestGame.Map());
        Assert.Contains("HeavyImpact", VibrationManager.Played);
        TestGame.Run("wait 2");
        Assert.Empty(TestGame.Flying());

        CylinderItem target = TestGame.Aim();
        COLOR_ID colour = target.curColorID;
        // Level 0 rows are three-wide blocks of one colour, so col / 3 names the block that was
        // hit; for example, col 7 is block 2.
        int block = target.col / 3;
        TestGame.Run("tap " + target.name, "wait 0.4");
        Assert.True(ShakeScreenFX.IsShake());
        Assert.Contains("MediumImpact", VibrationManager.Played);
        Assert.NotEmpty(Object.FindObjectsOfType(typeof(ParticleSystem)));
        // With block 2, columns 6 to 8 are gone in all three rows and every other column remains.
        for (int row = 0; row < 3; row++)
            for (int col = 0; col < 15; col++)
                Assert.Equal(col / 3 == block, TestGame.Piece(row, col) == null);
    }

    [Fact]
    public void PiecesLeftWithoutSupportFallAndCountAsMoved()
    {
        TestGame.Start();
        APP.GameData.SetCurGameLevel(1);
        TestGame.Play();
        // A green ball is needed to clear the green pieces of this level.
        BallOf(COLOR_ID.GREEN);
        TestGame.Shoot(TestGame.Aim());
        TestGame.Run("wait 2");
        var moved = GameObject.Find("CylinederGroup").GetComponentsInChildren<CylinderItem>().Where(p => p.IsMoved()).ToArray();
        Assert.NotEmpty(moved);
        // Only pink pieces from row 9 up are moved, and row 8 loses the three pieces at each end.
        Assert.All(moved, p => Assert.True(p.row >= 9 && p.curColorID == COLOR_ID.PINK));
        Assert.Equal("...ooooooooo...", Active(8));
        // Progress times 160 must reach 18 plus the moved count, less 0.01 for rounding; with 4
        // moved pieces it must be at least 21.99.
        Assert.True(APP.GameData.GetCurLevelPercent() * 160 >= 18 + moved.Length - 0.01f);
    }

    [Fact]
    public void ClearingTheLevelShowsSuccessSavesTheNextLevelAndReturnsToTheStartScreen()
    {
        TestGame.Start();
        TestGame.Play();
        TestGame.Shoot(TestGame.Aim());
        // One clearing hit shows 36% progress.
        Assert.Contains("txtCurProgress \"36%\"", TestGame.Run("wait 1", "screen"));
        // Up to three more clearing shots, stopping once progress reaches 1.
        for (int shot = 0; shot < 3 && APP.GameData.GetCurLevelPercent() < 1; shot++) TestGame.Shoot(TestGame.Aim());
        string success = TestGame.Run("wait 0.5", "screen");
        Assert.Contains("UILevelSuccess: txtSuccessTips", success);
        // Progress can pass 100%; here it reads 108%.
        Assert.Contains("txtCurProgress \"108%\"", success);
        Assert.Contains(Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>(), p => p.transform.localScale.x == 4);
        Vector3 camera = Camera.main.transform.position;
        TestGame.Run("wait 0.5");
        Assert.NotEqual(camera, Camera.main.transform.position);
        // The saved record is now 1, the next level's index, which is shown as level 2.
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.SDKEY_GAME_LEVEL_RECORD));

        // Waits up to eight seconds for the start screen to come back.
        for (int i = 0; i < 80 && !APP.UIManager.GetIsShowing("UIGameStart"); i++) TestGame.Run("wait 0.1");
        TestGame.Run("click imgMainBg");
        Assert.Contains("UIGameStart:", TestGame.Screen());
        string next = TestGame.Run("wait 1.5", "screen", "map");
        Assert.Contains("txtCurLevelNum \"2\"", next);
        Assert.Contains("11 PPPRRRYYYGGGPPP", next);
        // Analytics number levels from 1: a start and a clear for level 1, then a start for level
        // 2.
        Assert.Equal(new[] { "level_start {\"level\":1}", "level_clear {\"level\":1}", "level_start {\"level\":2}" },
            Amplitude.Instance.Events.Where(e => e.name.StartsWith("level")).Select(e => e.name + " " + e.json));
    }

    [Fact]
    public void AClearStopsAtDarkPieces()
    {
        TestGame.Start();
        APP.GameData.SetCurGameLevel(1);
        TestGame.Play();
        BallOf(COLOR_ID.YELLOW);
        // A yellow ball aimed at row 4 or 5 clears part of row 4, but row 3, which has a dark
        // piece at column 13, stays whole.
        TestGame.Shoot(TestGame.Aim(true, p => p.row == 4 || p.row == 5));
        Assert.Equal("...ooooooooo...", Active(4));
        Assert.Equal("ooooooooooooooo", Active(3));
        Assert.Equal(COLOR_ID.DARK, TestGame.Piece(3, 13).curColorID);
    }

    [Fact]
    public void ATapThatIsASwipeDoesNotShoot()
    {
        TestGame.Start();
        APP.GameData.SetCurGameLevel(1);
        TestGame.Play();
        int moves = Moves;
        // A plain tap at 540,960 shoots and uses one move.
        TestGame.Run("tap 540 960", "wait 1");
        Assert.Equal(moves - 1, Moves);
        // A 40-pixel swipe counts as a drag, so no shot is fired and no move is used.
        TestGame.Run("swipe 40", "wait 1");
        Assert.Equal(moves - 1, Moves);
    }

    [Fact]
    public void ATouchOnTheFirstLevelStopsOnlyTheGuideSoTheMovesLabelKeepsCounting()
    {
        TestGame.Start();
        TestGame.Play();
        // The tap at 100,1900 during the guide stops only the guide, so two shots still bring the
        // label down to 2.
        TestGame.Run("tap " + TestGame.Aim(false).name, "wait 0.1", "tap 100 1900", "wait 1");
        TestGame.Shoot(TestGame.Aim(false));
        Assert.Contains("txtLeftMoves \"2\"", TestGame.Run("wait 1", "screen"));
    }
}

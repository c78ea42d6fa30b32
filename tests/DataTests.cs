/*
 * Checks the level data loader, the colour picked when a level is built, and event dispatch. Each
 * test resets the engine first, so the loaded levels and listeners it checks are its own.
 */
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void LevelFilesGiveRowsColumnsColoursStepsAndAds()
    {
        Engine.Reset();
        var levels = APP.LevelDataManager;
        // Loading runs before any lookup, because GetLevelData and GetLevelStep read from what it
        // loaded.
        levels.Initizlize();
        LevelData first = levels.GetLevelData(0);
        Assert.Equal(3, first.row);
        Assert.Equal(15, first.col);
        Assert.Equal(1, first.colorArray[0, 0]);
        // colorArray is indexed [row, col], so [2, 4] is the fifth column of row 2 in the 3 by 15
        // first level.
        Assert.Equal(2, first.colorArray[2, 4]);
        // Four moves for index 0 is also what the moves label shows when the first level starts.
        Assert.Equal(4, levels.GetLevelStep(0));
        Assert.False(levels.GetLevelIsShowAds(0));
        Assert.True(levels.GetLevelIsShowAds(1));
        Assert.Equal(12, levels.GetLevelData(1).row);
        // A level past the last one plays the last one.
        Assert.Same(levels.GetLevelData(2), levels.GetLevelData(40));
        // The step count follows the same clamp as the data, so index 40 gets the moves of index
        // 2.
        Assert.Equal(levels.GetLevelStep(2), levels.GetLevelStep(40));
    }

    [Fact]
    public void SeveralDigitsPickOneColourAndBallsTakeTheColoursPlaced()
    {
        Engine.Reset();
        APP.LevelDataManager.Initizlize();
        LevelData third = APP.LevelDataManager.GetLevelData(2);
        // GetItemColor calls sit between LoadBegin and LoadOver, and ballColorArray is only read
        // after LoadOver.
        third.LoadBegin();
        COLOR_ID picked = third.GetItemColor(0, 0);
        COLOR_ID single = third.GetItemColor(0, 3);
        third.LoadOver();
        // Cell (0,0) lists more than one colour, so either red or yellow is accepted.
        Assert.Contains(picked, new[] { COLOR_ID.RED, COLOR_ID.YELLOW });
        Assert.Equal(COLOR_ID.BLUE, single);
        // The ball colours are the placed colours in the order they were placed: the picked one,
        // then blue.
        Assert.Equal(new[] { picked, COLOR_ID.BLUE }, third.ballColorArray);
    }

    [Fact]
    public void EventsReachEveryListenerOfTheirCodeUntilRemoved()
    {
        Engine.Reset();
        var first = new Listener();
        var second = new Listener();
        var other = new Listener();
        APP.EventManager.AddEventListener(EventID.GAME_CHANGE_LEVEL, first);
        APP.EventManager.AddEventListener(EventID.GAME_CHANGE_LEVEL, second);
        APP.EventManager.AddEventListener(EventID.GAME_CLEAR_LEVEL_DATA, other);
        // A listener that drops the code while it is being dispatched does not stop the others.
        first.onEvent = () => APP.EventManager.RemoveEventListener(EventID.GAME_CHANGE_LEVEL);
        APP.EventManager.DispatchEvent(EventID.GAME_CHANGE_LEVEL, true);
        // This dispatch reaches nobody, because the first listener removed the code, so each
        // listener keeps only true.
        APP.EventManager.DispatchEvent(EventID.GAME_CHANGE_LEVEL, false);
        Assert.Equal(new object[] { true }, first.got);
        Assert.Equal(new object[] { true }, second.got);
        // A listener on another code never hears GAME_CHANGE_LEVEL.
        Assert.Empty(other.got);
    }
}

/*
 * Tests the Tournament clock and blind levels, plus PokerTimer on its own, each in a fresh data
 * folder. Tests that run the clock start the timer and use WaitFor to poll for state the timer
 * thread changes, then pause before asserting. The asserted defaults are 20-minute levels at 25/50
 * then 50/100, a 10-minute break after level 4, a chip-up with a break after level 8, and a
 * chip-up alone after level 15.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PokerLibrary;
using PokerLibrary.Data;
using Xunit;

public class ClockTests : TestFolder
{
    [Fact]
    public void DefaultLevelsShowAndAnEditedLevelReloads()
    {
        Tournament t = new Tournament();

        Assert.Equal("25 / 50", t.CombinedBlindString);
        Assert.Equal("Next Level: 2" + Environment.NewLine + "50 / 100", t.NextLevelBlindsString);
        Assert.Contains("Rebuys allowed through the end of level 4", t.PreStartMessage);

        // The edited Minutes of level 1 shows at once in MinutesPerRound and in the clock before
        // the clock starts.
        t.BlindStructs[0].Minutes = 15;
        Assert.Equal(15, t.MinutesPerRound);
        Assert.Equal("15:00", t.ClockTimeString);
    }

    [Fact]
    public void BlindStructuresRoundTripThroughANamedFile()
    {
        string file = PokerData.AppDirectory + "short.bs";
        BlindStructures levels = PokerData.GetBlindStructures();
        levels[1].BigBlind = 120;

        // Saves the edited levels to a named file and reads them back. The default structure must
        // still give 100 for level 2.
        PokerData.SaveBlindStructures(levels, file);
        BlindStructures loaded = PokerData.GetBlindStructures(file);

        Assert.Equal(levels.Select(Describe), loaded.Select(Describe));
        Assert.Equal(100, PokerData.GetBlindStructures()[1].BigBlind);
    }

    private static string Describe(BlindStructure b)
    {
        // Joins every compared field into one string, so two level lists compare element by
        // element as text.
        return string.Join(" ", b.Level, b.Ante, b.SmallBlind, b.BigBlind, b.Minutes, b.BreakMinutes, b.AllowRebuys, b.ChipUp, b.GameName);
    }

    [Fact]
    public void LevelEndGoesOnToTheNextLevelWithWarningsOnTheWay()
    {
        Tournament t = new Tournament();
        List<PokerTimerEvent> ticks = new List<PokerTimerEvent>();
        bool fifteenSeconds = false;
        t.TimerChanged += (sender, e) => ticks.Add(e);
        t.FifteenSecondWarning += (sender, e) => fifteenSeconds = true;

        t.SetClockTimeRemaining(90);
        Assert.Equal("01:30", t.ClockTimeString);
        // Starting at 17 seconds lets the clock pass the 15-second mark within about two ticks.
        // NextBreakVerbose then reads 60:15: 15 s left in level 1 plus levels 2 to 4 at 20 minutes
        // each.
        t.SetClockTimeRemaining(17);
        t.StartTimer();
        Assert.True(WaitFor(() => fifteenSeconds && ("" + t.NextBreakVerbose).StartsWith("Next Break 60:15")));
        t.PauseTimer();
        Assert.Equal("*** Paused ***", t.PauseMessage);
        int count = ticks.Count;
        Assert.Equal(15, ticks[count - 1].Min * 60 + ticks[count - 1].Sec);
        // After PauseTimer no further ticks arrive, and the clock holds at 00:15.
        Thread.Sleep(1500);
        Assert.Equal(count, ticks.Count);
        Assert.Equal("00:15", t.ClockTimeString);

        // One second left runs level 1 out. Level 2 then begins with its full 20:00 and a "Begin
        // Level 2" log line.
        t.SetClockTimeRemaining(1);
        t.StartTimer();
        Assert.True(WaitFor(() => t.BlindStruct == t.BlindStructs[1]));
        t.PauseTimer();
        Assert.Equal(2, t.CurrentLevel);
        Assert.Equal("20:00", t.ClockTimeString);
        Assert.Contains("Begin Level 2", t.Log);
    }

    [Fact]
    public void OneMinuteWarningComesOnARunningClock()
    {
        Tournament t = new Tournament();
        bool oneMinute = false;
        t.OneMinuteWarning += (sender, e) => oneMinute = true;
        t.StartTimer();

        // The time is set on a running clock. The one-minute warning still fires as it passes 60
        // s, while the level stays at 1.
        t.SetClockTimeRemaining(62);

        Assert.True(WaitFor(() => oneMinute));
        t.PauseTimer();
        Assert.Equal(1, t.CurrentLevel);
    }

    [Fact]
    public void LevelEndStartsItsBreakOrChipUp()
    {
        Tournament t = new Tournament();
        // The clock is started and paused once before any level end is forced.
        t.StartTimer();
        t.PauseTimer();

        EndLevel(t, 4);
        Assert.True(WaitFor(() => t.BreakActive));
        Assert.False(t.ChipUpActive);
        Assert.Equal("*** 10 Minute Break ***", t.PauseMessage);
        Assert.Equal("10:00", t.ClockTimeString);
        // Starting the timer during the break ends it and moves on to level 5 with no break
        // active.
        t.StartTimer();
        Assert.Equal(5, t.CurrentLevel);
        Assert.False(t.BreakActive);
        t.PauseTimer();

        EndLevel(t, 8);
        Assert.True(WaitFor(() => t.BreakActive));
        Assert.Equal("*** Chip Up & 10 Minute Break ***", t.PauseMessage);
        // Letting the break clock run out, rather than starting the timer, starts level 9 with the
        // timer running.
        t.SetClockTimeRemaining(1);
        Assert.True(WaitFor(() => t.CurrentLevel == 9 && t.TimerIsRunning));
        Assert.False(t.BreakActive || t.ChipUpActive);
        t.PauseTimer();

        EndLevel(t, 15);
        Assert.True(WaitFor(() => t.ChipUpActive));
        Assert.False(t.BreakActive);
        Assert.Equal("*** Chip Up (not a break) ***", t.PauseMessage);
        t.StartTimer();
        Assert.Equal(16, t.CurrentLevel);
        t.PauseTimer();

        // Level 18 is the last entry. Its end logs "Begin Level 19" but leaves BlindStruct on that
        // last entry.
        EndLevel(t, 18);
        Assert.True(WaitFor(() => t.Log.Contains("Begin Level 19")));
        t.PauseTimer();
        Assert.Same(t.BlindStructs[17], t.BlindStruct);
    }

    private static void EndLevel(Tournament t, int level)
    {
        t.CurrentLevel = level;
        // The level number and its structure are set together, and the clock is given 1 s so that
        // the level end happens on the timer thread.
        t.BlindStruct = t.BlindStructs[level - 1];
        t.SetClockTimeRemaining(1);
        t.StartTimer();
    }

    [Fact]
    public void StartBreakAndTimeChanges()
    {
        Tournament t = new Tournament();
        Assert.Equal("Next Level: 2" + Environment.NewLine + "50 / 100", t.NextLevelBlindsString);
        // Before the first start, +120 and -60 seconds make the round 20 + 2 - 1 = 21 minutes. A
        // further -30 changes only the clock, to 20:30.
        t.AddSecondsToTimer(120);
        t.SubtractSecondsToTimer(60);
        Assert.Equal(21, t.MinutesPerRound);
        Assert.Equal("21:00", t.ClockTimeString);
        t.SubtractSecondsToTimer(30);
        Assert.Equal("20:30", t.ClockTimeString);

        t.StartTimer();
        t.PauseTimer();
        DateTime begin = t.BeginTime;
        Thread.Sleep(1100);
        // While paused, the 1.1 s sleep takes no time off the clock: 20:30 is 1230 s, and 1230 -
        // 90 = 1140. A second start keeps the first BeginTime.
        t.SubtractSecondsToTimer(90);
        Assert.Equal(1140, t.SecondsRemainingThisRound);
        t.StartTimer();
        t.PauseTimer();
        Assert.Equal(begin, t.BeginTime);

        t.CurrentLevel = 4;
        t.BlindStruct = t.BlindStructs[3];
        t.StartBreak(600);
        Assert.True(t.BreakActive);
        Assert.Equal("10:00", t.ClockTimeString);
        t.AddSecondsToTimer(30);
        // 600 + 30 = 630 s; the range allows up to two seconds already ticked off.
        Assert.InRange(t.SecondsRemainingThisBreak, 628, 630);
        t.StartTimer();
        t.PauseTimer();
        Assert.Equal(5, t.CurrentLevel);
        Assert.False(t.BreakActive);
    }

    [Fact]
    public void PokerTimerCountsDownEverySecondUntilPaused()
    {
        PokerTimer timer = new PokerTimer(1);
        List<int> seconds = new List<int>();
        timer.Changed += (sender, e) => seconds.Add(e.Min * 60 + e.Sec);

        timer.StartTimer();
        Thread.Sleep(3500);
        timer.PauseTimer();
        int count = seconds.Count;
        Thread.Sleep(1500);

        Assert.Equal(count, seconds.Count);
        // Three ticks give 59, 58 and 57, and pausing raises one more Changed at 57.
        Assert.Equal(new[] { 59, 58, 57, 57 }, seconds);

        // SetTimer resets the timer to 1:00, so the first tick after restarting is 59 again.
        timer.SetTimer(1, 0);
        timer.StartTimer();
        Thread.Sleep(1500);
        timer.PauseTimer();
        Assert.Equal(59, seconds[count]);
    }
}

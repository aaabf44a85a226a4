/*
 * xUnit tests for Tournament that build a fresh tournament in each test and check it through its
 * public members. The tests cover the defaults it creates, the money arithmetic that feeds the
 * prize pool and payouts, registering and unregistering players, the fixed payout table, busting
 * and unbusting, and rebuys with double add-ons. Each call that changes players is followed by
 * WaitForSave before any assertion reads the result.
 */
using System;
using System.Linq;
using PokerLibrary;
using PokerLibrary.Data;
using Xunit;

public class TournamentTests : TestFolder
{
    [Fact]
    public void NewTournamentWritesAndLoadsItsDefaults()
    {
        Tournament t = new Tournament();

        Assert.Equal(10, t.MaxPlayersPerTable);
        Assert.Equal("LastName", Assert.Single(t.PlayersList).LastName);
        Assert.Same(t.BlindStructs[0], t.BlindStruct);
        Assert.Equal(10, t.TablePreferences.Count);
        Assert.Equal(3, t.Urls.Count);
        Assert.Equal(9, t.EventSounds.Count);
        Assert.Empty(t.Errors);
        Assert.Contains("Tournament instantiated.", t.Log);
        // The default tournament is expected to leave each of these named data files behind.
        foreach (string file in new[] { "TP", "Payouts", "PayoutsFixed", "default.bs", "Favs", "SoundConfig", "Fish" })
        {
            Assert.True(PokerData.FileExists(file), file);
        }
    }

    [Fact]
    public void MoneySetUpChangesPoolPayoutsAndPreStartMessage()
    {
        Tournament t = new Tournament();
        // The expected values show the buy-in setter snapping to the nearest multiple of 5: 12
        // goes down to 10 and 13 goes up to 15.
        t.BuyIn = 12;
        Assert.Equal(10, t.BuyIn);
        t.BuyIn = 13;
        Assert.Equal(15, t.BuyIn);

        t = TournamentWithPlayers(10);
        // The pool of 200 and the average stack of 5000 fit ten entries at $20 and 5000 chips
        // each.
        Assert.Equal(200m, t.PrizePool);
        Assert.Equal(5000, t.AvgStack);

        t.OverlayAmount = 50;
        Assert.Equal(250m, t.PrizePool);
        // The overlay is added to the pool, 200 + 50 = 250, and the three payouts sum to that same
        // 250.
        Assert.Equal(new[] { 125, 75, 50 }, t.PayoutsEachPlace);

        t.HoldbackPercentage = 10;
        // The holdback is 10% of the 250 pool, which is 25. It comes out of the pool, leaving 225,
        // and the payouts are expected to sum to 225.
        Assert.Equal(25, t.HoldbackPool);
        Assert.Equal(225m, t.PrizePool);
        Assert.Equal(new[] { 110, 70, 45 }, t.PayoutsEachPlace);

        t.BountyTournament = true;
        t.BountyAmount = 10;
        t.AllowDblAddOn = true;
        string message = t.PreStartMessage;
        // Each expected line must appear followed by a newline. The rebuy line reflects the
        // default rebuy window.
        foreach (string line in new[] { "Overlay: $50", "Bounty: $10", "Buy In: $20", "Starter Chips: 5000", "Registered Players: 10",
            "Prize Pool: $225", "Paying: 3", "Double Add On Allowed", "Rebuys allowed through the end of level 4" })
        {
            Assert.Contains(line + Environment.NewLine, message);
        }
    }

    [Fact]
    public void RegistrationCountsOnceAndUnregisterTakesItBack()
    {
        // The assertions below expect the first added player to have id 2 and the name "Player 1".
        for (int i = 1; i <= 3; i++)
        {
            PokerData.AddPlayerToDatabase("Player " + i);
        }
        Tournament t = new Tournament();
        t.RegisterPlayer(2, 20, 5000);
        WaitForSave();
        Player first = t.GetPlayer(2);
        Assert.True(first.IsRegistered);
        Assert.Equal(1, t.RegisteredPlayerCount);
        Assert.Equal(1, t.RemainingPlayersCount);
        Assert.Equal("1 Registered", t.RegiseredPlayerCountString);
        // One registrant means one paid place taking the whole $20. Each amount in the string is
        // followed by a space.
        Assert.Equal("Paying 1" + Environment.NewLine + "$20 ", t.PayoutString);
        Assert.Contains("Player 1 registered for $20 and received 5000 starter chips.", t.Log);

        // Registering the same id again must neither raise the count nor add a second buy-in.
        t.RegisterPlayer(2, 20, 5000);
        WaitForSave();
        Assert.Equal(1, t.RegisteredPlayerCount);
        Assert.Equal(20, first.TotalBuyIn);

        Player second = t.GetPlayer(3);
        t.RegisterPlayer(ref second, 20, 5000);
        WaitForSave();
        Players group = new Players { second, t.GetPlayer(4) };
        // The group repeats a player who is already registered, and the count still ends at 3.
        // That means the duplicate is ignored and the pool is 3 × 20 = 60.
        t.RegisterPlayer(ref group, 20, 5000);
        WaitForSave();
        Assert.Equal(3, t.CompositePlayers.Count);
        Assert.Equal(3, t.RegisteredPlayerCount);
        Assert.Equal(60m, t.PrizePool);

        // GetValue runs the getter of each property named in a change notification. Any getter
        // that fails after unregistering therefore fails this test.
        first.PropertyChanged += (sender, e) => typeof(Player).GetProperty(e.PropertyName)?.GetValue(first);
        t.UnregisterPlayer(2);
        WaitForSave();
        Assert.False(first.IsRegistered);
        Assert.Equal(0, first.TotalBuyIn);
        Assert.Equal(0, first.InitialBuyinCost);
        Assert.Equal(2, t.RegisteredPlayerCount);
        Assert.Equal(40m, t.PrizePool);
        Assert.Contains("Player 1 unregistered.", t.Log);
    }

    [Fact]
    public void FixedPayoutsFollowTheDefaultTable()
    {
        Tournament t = TournamentWithPlayers(10);

        Assert.Equal(200m, t.PrizePool);
        Assert.Equal(3, t.PlacesBeingPaid);
        Assert.Equal(new[] { 100, 60, 40 }, t.PayoutsEachPlace);
        Assert.Equal(60m, t.GetPrize(2));
        // A place beyond those paid, and place 0, both give a prize of 0.
        Assert.Equal(0m, t.GetPrize(4));
        Assert.Equal(0m, t.GetPrize(0));
        Assert.Equal("Paying 3" + Environment.NewLine + "$100 $60 $40 ", t.PayoutString);
        Assert.StartsWith("1st : ", t.PayoutStringVerbose);
        Assert.Contains("3rd : ", t.PayoutStringVerbose);
    }

    [Fact]
    public void PayoutPlacesGrowInBands()
    {
        Tournament t = new Tournament();
        int[] entries = { 4, 5, 10, 15, 21, 31, 41, 100 };
        int[] places = { 1, 2, 3, 4, 5, 6, 7, 10 };

        // The expected places show the paid places growing in bands. For example, 4 entries pay 1
        // place, 5 pay 2, 41 pay 7 and 100 pay 10.
        Assert.Equal(places, entries.Select(n => t.CalcPayoutPlaces(n)));
    }

    [Fact]
    public void UnhealthyFixedStructureIsListedUntilMended()
    {
        Tournament t = TournamentWithPlayers(2);
        PayStructFixed first = t.PayScheduleFixed.First(ps => ps.PlayerCount == 3 && ps.Place == 1);
        // This breaks the first-place amount in the fixed row for 3 players, so the third
        // registration below must report an error that names that player count.
        first.WinAmount = 10;

        t.RegisterPlayer(1, 20, 5000);
        WaitForSave();
        PokerError error = Assert.Single(t.Errors);
        Assert.Contains("3 players", error.ErrorMessage);
        Assert.False(first.IsValid);
        Assert.NotEqual("", t.PayScheduleFixed.SetStructureHealth(0, t.Errors));
        // Checking the health again must not add a second copy of the same error.
        Assert.Single(t.Errors);

        first.WinAmount = 15;
        // Once the amount is set to 15, the check returns an empty string and clears the listed
        // error.
        Assert.Equal("", t.PayScheduleFixed.SetStructureHealth(3, t.Errors));
        Assert.Empty(t.Errors);
        Assert.True(first.IsValid);
    }

    [Fact]
    public void BustsCountDownToTheWinner()
    {
        Tournament t = TournamentWithPlayers(6);
        t.StartTimer();
        t.PauseTimer();
        t.BountyTournament = true;
        t.BountyAmount = 5;
        bool finished = false;
        t.TournamentFinished += (sender, e) => finished = true;
        Player[] p = t.CompositePlayers.ToArray();

        // Players are busted from last to second, and player 1 eliminates every one of them.
        // Busting p[i] while i + 1 remain gives it place i + 1.
        for (int i = 5; i > 0; i--)
        {
            t.BustPlayer(p[i].id, p[0].id);
            WaitForSave();
            Assert.Equal(i + 1, p[i].Place);
            Assert.Equal(i, t.RemainingPlayersCount);
        }

        // With six entries two places are paid, so place 3 is the bubble. The $120 pool splits
        // 80/40, and five bounties of $5 give 25.
        Assert.Equal(new[] { false, false, true, false, false, false }, p.Select(x => x.IsBubble));
        Assert.Equal(new[] { 80m, 40m, 0m, 0m, 0m, 0m }, p.Select(x => x.CashPrize));
        Assert.Equal(1, p[0].Place);
        Assert.Equal(25, p[0].BountyTotalAmount);
        Assert.True(t.TournamentIsComplete);
        Assert.True(finished);
        Assert.Contains("1st Place $80 ($25 Bounties)  Player 1", t.FinishString);
        Assert.Contains("2nd Place $40 Player 2", t.FinishString);

        t.StartTimer();
        // The timer does not restart once the tournament is complete. Unbusting the runner-up
        // reopens play, and then it does start.
        Assert.False(t.TimerIsRunning);
        t.UnbustPlayer(p[1].id);
        WaitForSave();
        t.StartTimer();
        Assert.True(t.TimerIsRunning);
        t.PauseTimer();
    }

    [Fact]
    public void UnbustShiftsPlacesBackAndReturnsTheBounty()
    {
        Tournament t = TournamentWithPlayers(6);
        t.StartTimer();
        t.PauseTimer();
        t.BountyTournament = true;
        t.BountyAmount = 5;
        Player[] p = t.CompositePlayers.ToArray();
        t.BustPlayer(p[5].id, p[0].id);
        WaitForSave();
        t.BustPlayer(p[4].id, p[0].id);
        WaitForSave();

        t.UnbustPlayer(p[5].id);
        WaitForSave();

        Assert.False(p[5].IsBusted);
        Assert.Equal(0, p[5].Place);
        // Unbusting the sixth-place player shifts the later bust back to place 6 and drops its
        // bounty record.
        Assert.Equal(6, p[4].Place);
        Assert.Same(p[4], Assert.Single(p[0].Bounties).BustedPlayer);
        Assert.Equal(5, t.RemainingPlayersCount);
        Assert.Equal(1, t.BustedPlayerCount);

        t.BustPlayer(p[3].id, p[0].id);
        WaitForSave();
        t.UnregisterPlayer(p[4].id);
        WaitForSave();
        // The later bust takes place 5 with five players left. Unregistering the sixth-place
        // player leaves that place unchanged.
        Assert.Equal(5, p[3].Place);
    }

    [Fact]
    public void RebuysOnlyWhileTheLevelAllowsAndDoubleAddOnsAddToThePool()
    {
        Tournament t = TournamentWithPlayers(10);
        Player[] p = t.CompositePlayers.ToArray();

        t.Rebuy(p[0].id, 20, 5000);
        WaitForSave();
        Assert.Equal(1, t.RebuyCount);
        Assert.Equal("Rebuys Allowed" + Environment.NewLine + "1 Rebuys", t.RebuyCountString);
        Assert.Equal(220m, t.PrizePool);
        Assert.Equal(new[] { 120, 60, 40 }, t.PayoutsEachPlace);
        // The rebuy adds $20 to reach 220, and the extra goes to first place. The average stack
        // becomes 55000 / 10 = 5500.
        Assert.Equal(5500, t.AvgStack);

        // The fifth blind level is past the rebuy window, so this rebuy must be refused.
        t.BlindStruct = t.BlindStructs[4];
        t.Rebuy(p[1].id, 20, 5000);
        WaitForSave();
        Assert.Equal(1, t.RebuyCount);

        t.AllowDblAddOn = true;
        t.DblAddOn(p[1].id);
        WaitForSave();
        // The parameterless call uses the defaults of $20 and 5000 chips. The second call passes
        // its own chips and cost.
        t.DblAddOn(p[2].id, 2500, 10);
        WaitForSave();
        Assert.Equal(20, p[1].DblAddOnCost);
        Assert.Equal(5000, p[1].DblAddOnChips);
        Assert.Equal(10, p[2].DblAddOnCost);
        Assert.Equal(2500, p[2].DblAddOnChips);
        Assert.Equal(2, t.DblAddOnCount);
        Assert.Equal("Double Add Ons Allowed" + Environment.NewLine + "2 Added On", t.DblAddOnString);
        Assert.Equal(250m, t.PrizePool);
        // The add-ons add 20 + 10 to the 220 pool to reach 250, and the payouts sum to 250.
        Assert.Equal(new[] { 135, 75, 40 }, t.PayoutsEachPlace);
    }
}

/*
 * Tests seating: the tournament-wide shuffle, Table.ShuffleIntoTables across given tables, and
 * MovePlayer. It also checks how busting or unregistering players breaks up a table or moves
 * players between tables. Table counts come from players per table: 23 players at 10 per table
 * need 3 tables, and 6 at 4 per table need 2.
 */
using System.Collections.Generic;
using System.Linq;
using PokerLibrary;
using PokerLibrary.Data;
using Xunit;

public class SeatingTests : TestFolder
{
    [Fact]
    public void ShuffleSeatsEveryActivePlayerAtNamedTables()
    {
        PokerData.SaveTablePreferences(new TablePrefs { new TablePref("Red", 1), new TablePref("Blue", 2), new TablePref("Green", 4) });
        Tournament t = TournamentWithPlayers(23);

        t.ShufflePlayersIntoTables();
        WaitForSave();

        // The first two tables take the names saved for 1 and 2. The third gets "Table 3", and
        // Green, saved with 4, is not used.
        Assert.Equal(new[] { "Red", "Blue", "Table 3" }, t.TableList.Select(table => table.TableName));
        Assert.Equal(23, t.TableList.Sum(table => table.SeatedPlayerCount));
        Assert.All(t.CompositePlayers, p => Assert.NotNull(p.TableTag));
        foreach (Table table in t.TableList)
        {
            // Each table's button must be on a seat someone occupies.
            Assert.Contains(table.SeatedPlayers, p => p.Seat == table.ButtonSeat);
            Assert.All(table.SeatedPlayers, p => Assert.Contains("Seat " + p.Seat + "    " + p.NameNickName, table.PlayerSeatingChartString));
        }
        Assert.Contains("23 Players shuffled into random seats at 3 tables.", t.Log);

        // Registering the seeded player after seating leaves one NotSeatedError. The reshuffle
        // then seats all 24 and clears the errors.
        t.RegisterPlayer(1, 20, 5000);
        WaitForSave();
        Assert.Equal("NotSeatedError", Assert.Single(t.Errors).ErrorCode);

        t.ReShufflePlayersIntoTables();
        WaitForSave();
        t.SeatingErrorCheck();
        Assert.Empty(t.Errors);
        Assert.Equal(24, t.TableList.Sum(table => table.SeatedPlayerCount));
    }

    [Fact]
    public void ShuffleGivesEitherOfTwoPlayersTheFirstTableAndTheFirstSeat()
    {
        Tournament t = new Tournament();
        Player ann = new Player("Ann", 1, true), bob = new Player("Bob", 2, true);
        HashSet<string> seen = new HashSet<string>();

        // Over 40 shuffles Ann must land at each of the two tables. At one 10-seat table she must
        // sit in seat 2 or seat 4 and nowhere else. Forty identical results have odds of about one
        // in 2^39.
        for (int i = 0; i < 40; i++)
        {
            Table.ShuffleIntoTables(new Players { ann, bob }, new[] { new Table(t, "One", 10), new Table(t, "Two", 10) });
            seen.Add(ann.TableName);
            Table.ShuffleIntoTables(new Players { ann, bob }, new[] { new Table(t, "Both", 10) });
            seen.Add("Seat " + ann.Seat);
        }

        Assert.Equal(new[] { "One", "Seat 2", "Seat 4", "Two" }, seen.OrderBy(s => s));
    }

    [Fact]
    public void ShuffleAndButtonKeepToTheSeatsATableHas()
    {
        Tournament t = TournamentWithPlayers(6, 6);
        t.ShufflePlayersIntoTables();
        WaitForSave();
        Table six = Assert.Single(t.TableList);
        Assert.All(t.CompositePlayers, p => Assert.InRange(p.Seat, 1, 6));
        Assert.Contains(six.SeatedPlayers, p => p.Seat == six.ButtonSeat);

        Players waiting = new Players();
        for (int i = 1; i <= 8; i++)
        {
            waiting.Add(new Player("Waiting " + i, 100 + i, true));
        }
        Table nearlyFull = new Table(t, "A", 4), empty = new Table(t, "B", 4);
        for (int seat = 1; seat <= 3; seat++)
        {
            nearlyFull.SeatPlayer(seat, waiting[seat - 1]);
        }
        // Table A has one seat open of four, so one of the four waiting players fills it and the
        // other three go to B.
        Table.ShuffleIntoTables(new Players { waiting[3], waiting[4], waiting[5], waiting[6] }, new[] { nearlyFull, empty });
        Assert.Equal(4, nearlyFull.SeatedPlayerCount);
        Assert.Equal(3, empty.SeatedPlayerCount);

        Table eleven = new Table(t, "C", 11), none = new Table(t, "D", 10);
        eleven.SeatPlayer(11, waiting[7]);
        eleven.SetButton();
        // A table whose only player sits in seat 11 gets the button at seat 11; an empty table
        // gets button 0.
        none.SetButton();
        Assert.Equal(11, eleven.ButtonSeat);
        Assert.Equal(0, none.ButtonSeat);
    }

    [Fact]
    public void MovePlayerTakesAnOpenSeatOnly()
    {
        Tournament t = TournamentWithPlayers(12);
        t.ShufflePlayersIntoTables();
        WaitForSave();
        Table from = t.TableList[0], to = t.TableList[1];
        Player mover = from.SeatedPlayers[0], stayer = from.SeatedPlayers[1];
        // Twelve players at 10 per table split 6 and 6, so the move leaves 5 and 7.
        int seat = to.GetOpenSeats()[0];

        t.MovePlayer(mover, to, seat);

        Assert.Equal(to.TableName, mover.TableName);
        Assert.Equal(seat, mover.Seat);
        Assert.Equal(5, from.SeatedPlayerCount);
        Assert.Equal(7, to.SeatedPlayerCount);

        // Moving into a seat that is already taken leaves the stayer where he was and the mover in
        // the seat.
        t.MovePlayer(stayer, to, seat);

        Assert.Same(from, stayer.TableTag);
        Assert.Same(mover, to.SeatedPlayers.Single(p => p.Seat == seat));
        Assert.Equal(7, to.SeatedPlayerCount);
    }

    [Fact]
    public void BustsThatFreeATableBreakUpTheLastTable()
    {
        Tournament t = TournamentWithPlayers(6, 4);
        t.ShufflePlayersIntoTables();
        WaitForSave();
        t.StartTimer();
        t.PauseTimer();
        Table first = t.TableList[0], last = t.TableList[1];
        Player hitman = last.SeatedPlayers[0];

        // Six players at 4 per table sit 3 and 3. After one bust, 5 players still cannot fit at
        // one table, so no move orders appear.
        t.BustPlayer(first.SeatedPlayers[0].id, hitman.id);
        WaitForSave();
        Assert.Empty(t.MoveOrders);
        t.BustPlayer(first.SeatedPlayers[0].id, hitman.id);
        WaitForSave();

        // After the second bust 4 players remain and fit the first table. The last table is broken
        // up, with three move orders into the first table, one of them for the hitman.
        Assert.Same(first, Assert.Single(t.TableList));
        Assert.Equal(4, first.SeatedPlayerCount);
        Assert.Equal(3, t.MoveOrders.Count);
        Assert.All(t.MoveOrders, order => Assert.Same(first, order.DestinationTable));
        Assert.Same(first, hitman.TableTag);
    }

    [Fact]
    public void UnregisteringTwoAtOneTableMovesOnePlayerThere()
    {
        Tournament t = TournamentWithPlayers(8, 4);
        t.ShufflePlayersIntoTables();
        WaitForSave();
        Table first = t.TableList[0], second = t.TableList[1];

        // Eight players at 4 per table sit 4 and 4. The first unregistration leaves 3 and 4 with
        // no move. The second leaves 2 and 4, so one player moves from the second table to the
        // first, giving 3 and 3.
        t.UnregisterPlayer(first.SeatedPlayers[0].id);
        WaitForSave();
        Assert.Empty(t.MoveOrders);
        t.UnregisterPlayer(first.SeatedPlayers[0].id);
        WaitForSave();

        MoveOrder order = Assert.Single(t.MoveOrders);
        Assert.Same(first, order.DestinationTable);
        Assert.Same(first, order.Player.TableTag);
        Assert.Equal(3, first.SeatedPlayerCount);
        Assert.Equal(3, second.SeatedPlayerCount);
    }
}

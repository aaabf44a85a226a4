using System.Linq;
using PokerLibrary;
using PokerLibrary.Data;
using Xunit;

public class SeatingTests : TestFolder
{
    [Fact]
    public void ShuffleSeatsEveryActivePlayerAtNamedTables()
    {
        PokerData.SaveTablePreferences(new TablePrefs { new TablePref("Red", 1), new TablePref("Blue", 2), new TablePref("Green", 3) });
        Tournament t = TournamentWithPlayers(23);

        t.ShufflePlayersIntoTables();
        WaitForSave();

        Assert.Equal(new[] { "Red", "Blue", "Green" }, t.TableList.Select(table => table.TableName));
        Assert.Equal(23, t.TableList.Sum(table => table.SeatedPlayerCount));
        Assert.All(t.CompositePlayers, p => Assert.NotNull(p.TableTag));
        foreach (Table table in t.TableList)
        {
            Assert.Contains(table.SeatedPlayers, p => p.Seat == table.ButtonSeat);
            Assert.All(table.SeatedPlayers, p => Assert.Contains("Seat " + p.Seat + "    " + p.NameNickName, table.PlayerSeatingChartString));
        }
        Assert.Contains("23 Players shuffled into random seats at 3 tables.", t.Log);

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
    public void MovePlayerTakesAnOpenSeatOnly()
    {
        Tournament t = TournamentWithPlayers(12);
        t.ShufflePlayersIntoTables();
        WaitForSave();
        Table from = t.TableList[0], to = t.TableList[1];
        Player mover = from.SeatedPlayers[0], stayer = from.SeatedPlayers[1];
        int seat = to.GetOpenSeats()[0];

        t.MovePlayer(mover, to, seat);

        Assert.Equal(to.TableName, mover.TableName);
        Assert.Equal(seat, mover.Seat);
        Assert.Equal(5, from.SeatedPlayerCount);
        Assert.Equal(7, to.SeatedPlayerCount);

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

        t.BustPlayer(first.SeatedPlayers[0].id, hitman.id);
        WaitForSave();
        Assert.Empty(t.MoveOrders);
        t.BustPlayer(first.SeatedPlayers[0].id, hitman.id);
        WaitForSave();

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

using System;
using System.IO;
using System.Threading;
using PokerLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the application-data folder, where the library keeps its files, at a new throwaway
/// folder for each test.
/// </summary>
public abstract class TestFolder : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "PokerLibraryTests", Guid.NewGuid().ToString());

    protected TestFolder()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        Directory.CreateDirectory(PokerData.AppDirectory);
    }

    /// <summary>
    /// Waits for the background save that most changes to a tournament start.
    /// </summary>
    protected static void WaitForSave()
    {
        while (PokerData.saving)
        {
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Waits up to five seconds for a condition that the clock's timer thread brings about.
    /// </summary>
    protected static bool WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Thread.Sleep(10);
        }
        return condition();
    }

    /// <summary>
    /// A new tournament with the given number of players added to the player database and
    /// registered for $20 and 5000 chips each, at tables of the given size.
    /// </summary>
    protected static Tournament TournamentWithPlayers(int count, int seatsPerTable = 10)
    {
        for (int i = 1; i <= count; i++)
        {
            PokerData.AddPlayerToDatabase("Player " + i);
        }
        Tournament t = new Tournament();
        t.BuyIn = 20;
        t.ChipsStart = 5000;
        t.MaxPlayersPerTable = seatsPerTable;
        foreach (Player player in t.PlayersList)
        {
            if (player.LastName.StartsWith("Player "))
            {
                t.RegisterPlayer(player.id, 20, 5000);
                WaitForSave();
            }
        }
        return t;
    }

    public void Dispose()
    {
        WaitForSave();
        Directory.Delete(folder, true);
    }
}

/*
 * Registers each argument as a player in the player database, then runs a $20, 5000-chip
 * tournament from those players. It seats them, prints the tables and payouts, and starts the
 * clock. It then busts the last unbusted player, credited to the first, until the tournament is
 * complete. Each change that may start a background save is followed by WaitForSave, which polls
 * PokerData.saving every 10 ms until it clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PokerLibrary;

/// <summary>
/// Runs a small tournament the way the tournament program does. Each argument is a player, as
/// "Name" or "Name:Nickname".
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            args = new[] { "Ann Lee:Ace", "Bob Stone:Rock", "Cy Young", "Di Park:Queenie", "Ed Wynn", "Flo Rida:Nuts" };
        }

        List<int> ids = new List<int>();
        foreach (string arg in args)
        {
            string[] names = arg.Split(':');
            // "Ann Lee:Ace" gives name "Ann Lee" and nickname "Ace"; "Cy Young" has no colon, so
            // its nickname is "". Parts after a second colon are ignored.
            ids.Add(PokerData.AddPlayerToDatabase(names[0], names.Length > 1 ? names[1] : ""));
        }

        Tournament t = new Tournament();
        t.BuyIn = 20;
        t.ChipsStart = 5000;
        foreach (int id in ids)
        {
            // Registers each player at the tournament's own buy-in and starting chips.
            t.RegisterPlayer(id, t.BuyIn, t.ChipsStart);
            WaitForSave();
        }
        t.ShufflePlayersIntoTables();
        WaitForSave();
        Console.WriteLine(t.PreStartMessage);
        foreach (Table table in t.TableList)
        {
            Console.WriteLine(table.TableName + Environment.NewLine + table.PlayerSeatingChartString + Environment.NewLine);
        }
        Console.WriteLine("Payouts:" + Environment.NewLine + t.PayoutStringVerbose);

        t.StartTimer();
        Console.WriteLine(t.CurrentLevelString + ", blinds " + t.CombinedBlindString);
        while (!t.TournamentIsComplete)
        {
            // With six players left, the sixth in CompositePlayers order busts and the first is
            // credited with the hit.
            List<Player> left = t.CompositePlayers.Where(p => !p.IsBusted).ToList();
            Player busted = left[left.Count - 1];
            t.BustPlayer(busted.id, left[0].id);
            WaitForSave();
            // Place and CashPrize are read after BustPlayer, so they show what the bust assigned.
            Console.WriteLine(busted.NameNickName + " busts in place " + busted.Place + " ($" + busted.CashPrize + "), hit by " + left[0].NameNickName);
        }
        Console.WriteLine(Environment.NewLine + t.FinishString);
    }

    private static void WaitForSave()
    {
        while (PokerData.saving)
        {
            Thread.Sleep(10);
        }
    }
}

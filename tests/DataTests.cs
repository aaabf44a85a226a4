/*
 * Tests PokerData's files in a fresh folder per test: the player database, the saved running
 * tournament and the preference files. It also covers event sounds, binary serialization, and
 * removing and sorting in the small list types.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.Serialization.Formatters.Binary;
using PokerLibrary;
using PokerLibrary.Data;
using Xunit;

public class DataTests : TestFolder
{
    [Fact]
    public void PlayerDatabaseAddsDeletesAndSaves()
    {
        // Deleting before the player database has been read throws PokerDataException. The first
        // read yields a single seeded player with id 1.
        Assert.Throws<PokerDataException>(() => PokerData.DeletePlayerFromDatabase(1));

        Player seeded = Assert.Single(PokerData.GetPlayersFromFile());
        Assert.Equal(1, seeded.id);

        int id = PokerData.AddPlayerToDatabase("Ann Lee", "Ace");
        // The next player added after the seeded one gets id 2.
        Assert.Equal(2, id);
        Assert.Equal("Ann Lee \"Ace\"", PokerData.GetPlayersFromFile().Single(p => p.id == id).NameNickName);

        PokerData.DeletePlayerFromDatabase(id);
        Players players = PokerData.GetPlayersFromFile();
        Assert.Equal(new[] { 1 }, players.Select(p => p.id));

        players[0].NickName = "Fish";
        players.Add(new Player("Bo", 0, true, "New"));
        players.Add(new Player("Cy", -3, false));
        // The saved file renumbers the players 1, 2 and 3 in list order, whatever ids 0 and -3
        // they were given. It keeps Cy's inactive flag.
        PokerData.SavePlayerFile(players);
        Assert.Equal(new[] { "FirstName MI LastName \"Fish\"", "Bo \"New\"", "Cy" }, PokerData.GetPlayersFromFile().Select(p => p.NameNickName));
        Assert.Equal(new[] { 1, 2, 3 }, PokerData.GetPlayersFromFile().Select(p => p.id));
        Assert.False(PokerData.GetPlayersFromFile()[2].IsActivePlayer);
    }

    [Fact]
    public void SavedTournamentRestoresTheNewestPaused()
    {
        Tournament t = TournamentWithPlayers(3);
        t.ShufflePlayersIntoTables();
        WaitForSave();
        t.StartTimer();
        t.PauseTimer();
        t.SetClockTimeRemaining(600);
        // Busts the third player, credited to the first, which also starts a background save of
        // the running tournament.
        t.BustPlayer(t.CompositePlayers[2].id, t.CompositePlayers[0].id);
        WaitForSave();
        Assert.True(PokerData.SavedTournamentExists());

        Tournament restored = PokerData.LoadTournament();

        Assert.Equal(t.CompositePlayers.Select(p => p.NameNickName), restored.CompositePlayers.Select(p => p.NameNickName));
        Assert.Equal(3, restored.CompositePlayers[2].Place);
        Assert.Equal(2, restored.RemainingPlayersCount);
        Assert.Equal(1, restored.CurrentLevel);
        // The prize pool of 60 comes from three $20 buy-ins.
        Assert.Equal(60m, restored.PrizePool);
        Table table = Assert.Single(restored.TableList);
        Assert.Equal(2, table.SeatedPlayerCount);
        // The restored player's TableTag is the same object as the restored table, not a separate
        // copy.
        Assert.Same(table, restored.CompositePlayers[0].TableTag);
        Assert.True(restored.TimerIsPaused);
        // The saved 600 s may lose one second on restore, so 599 is allowed.
        Assert.InRange(restored.SecondsRemainingThisRound, 599, 600);
        Assert.Contains("Tournament restored from file in a paused state", restored.Log);

        PokerData.RemoveRunning();
        Assert.False(PokerData.SavedTournamentExists());
        Assert.Null(PokerData.LoadTournament());

        // With the data folder deleted, SaveTournament must still return and clear
        // PokerData.saving within five seconds. Once the folder is recreated, saving works again.
        Directory.Delete(PokerData.AppDirectory, true);
        PokerData.SaveTournament(t);
        Assert.True(WaitFor(() => !PokerData.saving));
        Directory.CreateDirectory(PokerData.AppDirectory);
        PokerData.SaveTournament(t);
        WaitForSave();
        Assert.True(PokerData.SavedTournamentExists());
    }

    [Fact]
    public void ActiveTournamentSavesAndLoads()
    {
        Tournament t = TournamentWithPlayers(12);
        t.ShufflePlayersIntoTables();
        WaitForSave();
        Stopwatch view = new Stopwatch();
        // These subscribers stay attached, so the round trip is checked with event handlers
        // present on the tournament.
        t.TimerChanged += (sender, e) => view.Restart();
        t.NewLevel += (sender, e) => view.Restart();

        ObjectSerializer.SerializeActiveTournament(t);
        Tournament loaded = ObjectSerializer.DeSerializeTournament();

        Assert.Equal(t.CompositePlayers.Select(p => p.NameNickName), loaded.CompositePlayers.Select(p => p.NameNickName));
        Assert.Equal(t.TableList.Select(table => table.PlayerSeatingChartString), loaded.TableList.Select(table => table.PlayerSeatingChartString));
        // Twelve $20 buy-ins give a prize pool of 240.
        Assert.Equal(240m, loaded.PrizePool);
    }

    [Fact]
    public void PreferenceFilesRoundTrip()
    {
        TablePrefs tables = PokerData.GetTablePreferences();
        List<string> changed = new List<string>();
        tables[0].PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
        tables[0].TableName = "Final";
        // Setting TableName raises exactly one notification, named "TableName".
        Assert.Equal(new[] { "TableName" }, changed);
        PokerData.SaveTablePreferences(tables);
        Assert.Equal("Final", PokerData.GetTablePreferences()[0].TableName);

        Urls urls = PokerData.GetUrls();
        urls.Add(new Url("Club", "http://club.example"));
        PokerData.SaveFavoriteuRLS(urls);
        // The added URL reads back at index 3, after the three URLs the schedule starts with.
        Assert.Equal("http://club.example", PokerData.GetUrls()[3].Address);

        PayStructs payouts = PokerData.GetPayoutSchedule();
        payouts[0].WinPercent = 90;
        PokerData.SavePayoutSchedule(payouts);
        Assert.Equal(90, PokerData.GetPayoutSchedule()[0].WinPercent);

        PayStructsFixed fixedPayouts = PokerData.GetPayoutScheduleFixed();
        fixedPayouts.RemoveAt(0);
        PokerData.SavePayoutScheduleFixed(fixedPayouts);
        // The default fixed schedule has 161 rows, so removing one and saving leaves 160. Reset
        // restores 161 and writes them back.
        Assert.Equal(160, PokerData.GetPayoutScheduleFixed().Count);
        Assert.Equal(161, PokerData.ResetPayoutScheduleFixedToDefault().Count);
        Assert.Equal(161, PokerData.GetPayoutScheduleFixed().Count);

        PokerData.SavePayStructure(fixedPayouts, "Small");
        Assert.Equal(fixedPayouts.Select(ps => ps.WinAmount), PokerData.GetPayStructFixed("Small").Select(ps => ps.WinAmount));
        // Saving under the name "BS" leaves no file, so reading it gives null.
        PokerData.SavePayStructure(fixedPayouts, "BS");
        Assert.False(PokerData.FileExists("BS"));
        Assert.Null(PokerData.GetPayStructFixed("BS"));

        // No welcome XAML exists until one is saved.
        Assert.Null(PokerData.GetWelcomeXaml());
        PokerData.SaveWelcomeXaml("<TextBlock>Welcome</TextBlock>");
        Assert.Equal("<TextBlock>Welcome</TextBlock>", PokerData.GetWelcomeXaml());
    }

    [Fact]
    public void EventSoundsAreEmbeddedAndSaved()
    {
        EventSounds sounds = PokerData.GetEventSounds();
        List<string> available = SoundGenerator.AvailableSoundFiles;

        // Every event's sound file must be one of its available sounds, and that list matches the
        // embedded .wav resources.
        Assert.All(sounds, es => Assert.Contains(es.SoundFile, es.AvailableSoundFiles));
        Assert.Equal(available, sounds[0].AvailableSoundFiles);
        foreach (string name in available)
        {
            Stream wav = typeof(SoundGenerator).Assembly.GetManifestResourceStream("PokerLibrary.Sounds." + name + ".wav");
            // Load reads each embedded stream as a wave file, then each sound is played by name.
            // An unknown name must play nothing without throwing.
            new SoundPlayer(wav).Load();
            SoundGenerator.PlayEmbeddedSound(name);
        }
        SoundGenerator.PlayEmbeddedSound("no such sound");

        sounds.Single(es => es.EventName == "Error").SoundFile = "gong1";
        PokerData.SaveEventSounds(sounds);
        Assert.Equal("gong1", PokerData.GetEventSounds().Single(es => es.EventName == "Error").SoundFile);
        // Plays the Error event's sound, newly set to gong1, through a tournament.
        new Tournament().PlayEventSound("Error");
    }

    [Fact]
    public void PayoutScheduleKeepsItsEntriesThroughBinaryFormatter()
    {
        PayoutSchedule schedule = new PayoutSchedule();
        schedule.SetDefaultSchedule();
        MemoryStream stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, schedule);
        stream.Position = 0;

        PayoutSchedule loaded = (PayoutSchedule)new BinaryFormatter().Deserialize(stream);

        // The default schedule has 23 entries. They survive BinaryFormatter, with entry 2 still
        // giving 70 and 30.
        Assert.Equal(23, loaded.Count);
        Assert.Equal(schedule[23], loaded[23]);
        Assert.Equal(new[] { 70, 30 }, loaded[2]);
    }

    [Fact]
    public void SmallListsRemoveAndSort()
    {
        PokerErrors errors = new PokerErrors { new PokerError("a", "One"), new PokerError("b", "Two"), new PokerError("c", "One") };
        // RemoveErrorCode drops both "One" entries and keeps only "b".
        errors.RemoveErrorCode("One");
        Assert.Equal("b", Assert.Single(errors).ErrorMessage);

        MoveOrder order = new MoveOrder(new Player(), new Table(), 2);
        MoveOrders orders = new MoveOrders { order };
        orders.RemoveModeOrder(order);
        Assert.Empty(orders);

        Tables tables = new Tables();
        Table table = new Table();
        tables.AddTable(table);
        Assert.Same(table, Assert.Single(tables));
        tables.RemoveTable(table);
        Assert.Empty(tables);

        List<Player> players = new List<Player> { new Player("Cy", 1, true), new Player("Al", 2, true, "Zed") };
        players.Sort();
        // Sorting puts Al, id 2, before Cy, id 1.
        Assert.Equal(new[] { 2, 1 }, players.Select(p => p.id));

        List<Url> urls = new List<Url> { new Url("b.example"), new Url("Alpha", "z.example") };
        urls.Sort();
        Assert.Equal("Alpha", urls[0].ToString());

        List<Email> emails = new List<Email> { new Email { EmailAddress = "zoe@example.com" }, new Email { EmailAddress = "al@example.com" } };
        emails.Sort();
        Assert.Equal("al@example.com", emails[0].EmailAddress);
        Stopwatch view = new Stopwatch();
        emails[0].PropertyChanged += (sender, e) => view.Restart();
        // An email with a handler attached must still serialize with BinaryFormatter.
        new BinaryFormatter().Serialize(new MemoryStream(), emails[0]);

        List<EventSound> sounds = new List<EventSound> { new EventSound("Break", "gong1"), new EventSound("Error", "tone") };
        sounds.Sort();
        // Sorting puts the Error sound, "tone", ahead of the Break sound, "gong1".
        Assert.Equal("tone", sounds[0].SoundFile);
    }
}

/*
 * Snapshot of a tournament for saving: the constructor copies a live Tournament's state into plain
 * properties, and ConvertToTournament builds a new Tournament from them. Blind levels are copied
 * into new BlindStructure objects with no event subscribers, while most other members, including
 * player, table and payout collections, are taken by reference. Restoring rebuilds the tables
 * around the new tournament, recomputes payouts and the average stack, pauses the clock at the
 * saved seconds, and moves players into fresh collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PokerLibrary.Data {
    [Serializable]
    public class saveTournament : ITournament {

        public saveTournament(Tournament t) {
            this.AllowDblAddOn = t.AllowDblAddOn;
            this.AllowRebuys = t.AllowRebuys;
            this.AvgStack = t.AvgStack;
            this.BeginTime = t.BeginTime;
            // Set from the source first because the loop below reads BlindStructs and
            // BlindStruct.Level; both are then replaced by copies.
            this.BlindStruct = t.BlindStruct;
            this.BlindStructs = t.BlindStructs;

            BlindStructures tmpBs = new BlindStructures();
            BlindStructure tmpBlindStruct;
            foreach (BlindStructure bs in BlindStructs) {
                // The nine-argument constructor copies every property except StructName, which
                // becomes "Default" in the copy.
                tmpBlindStruct = new BlindStructure(bs.Level, bs.Ante, bs.SmallBlind, bs.BigBlind, bs.Minutes, bs.BreakMinutes, bs.AllowRebuys, bs.GameName, bs.ChipUp);
                tmpBs.Add(tmpBlindStruct);
                // Matching by Level makes BlindStruct point into the copied list. If several
                // levels share the number the last wins; if none matches, BlindStruct stays the
                // live tournament's object.
                if (tmpBlindStruct.Level == BlindStruct.Level) {
                    this.BlindStruct = tmpBlindStruct;
                }
            }

            this.BountyTournament = t.BountyTournament;
            this.BountyAmount = t.BountyAmount;

            // From here on the snapshot holds only the copied levels.
            this.BlindStructs = tmpBs;
            this.BreakActive = t.BreakActive;
            this.BustedPlayerCount = t.BustedPlayerCount;
            this.BuyIn = t.BuyIn;
            this.ChipsStart = t.ChipsStart;
            this.ChipUpActive = t.ChipUpActive;
            this.ClockTimeString = t.ClockTimeString;
            this.CombinedBlindString = t.CombinedBlindString;
            // Collections such as CompositePlayers, PlayersList, TableList and the pay structures
            // are the same objects the live tournament uses, so changes made there before the
            // snapshot is written show up in it.
            this.CompositePlayers = t.CompositePlayers;
            this.CurrentLevel = t.CurrentLevel;
            this.EndTime = t.EndTime;
            this.Errors = t.Errors;
            this.EventSounds = t.EventSounds;
            this.FinishString = t.FinishString;
            this.GameType = t.GameType;
            this.HoldbackPercentage = t.HoldbackPercentage;
            this.HoldbackPool = t.HoldbackPool;
            this.Log = t.Log;
            this.MaxPlayersPerTable = t.MaxPlayersPerTable;
            this.MoveOrders = t.MoveOrders;
            this.NextBreak = t.NextBreak;
            this.NextBreakVerbose = t.NextBreakVerbose;
            this.OverlayAmount = t.OverlayAmount;
            this.PayoutsEachPlace = t.PayoutsEachPlace;

            this.PaySchedule = t.PaySchedule;
            this.PaySchedule1 = t.PaySchedule1;
            this.PayScheduleFixed = t.PayScheduleFixed;
            this.PayStructure = t.PayStructure;
            this.PayStructureFixed = t.PayStructureFixed;

            this.PlacesBeingPaid = t.PlacesBeingPaid;
            this.PlayersList = t.PlayersList;
            this.PrizePool = t.PrizePool;
            this.RebuyChips = t.RebuyChips;
            this.RegisteredPlayerCount = t.RegisteredPlayerCount;
            this.RemainingPlayersCount = t.RemainingPlayersCount;

            this.TableList = t.TableList;
            this.TablePreferences = t.TablePreferences;
            this.TournamentIsComplete = t.TournamentIsComplete;
            this.Urls = t.Urls;

            // The source names are ...ThisRound and ...ThisBreak; ConvertToTournament feeds these
            // back through SetClockTimeRemaining rather than a property.
            this.SecondsRemainingCurrentRound = t.SecondsRemainingThisRound;
            this.SecondsRemainingCurrentBreak = t.SecondsRemainingThisBreak;
        }

        /// <summary>
        /// Steps run in this order: plain values and tables are restored, payouts and the average
        /// stack are recomputed from them, the clock is paused and set, and last the player lists
        /// are replaced.
        /// </summary>
        public Tournament ConvertToTournament() {
            Tournament t = new Tournament();

            t.AllowDblAddOn = this.AllowDblAddOn;
            t.AllowRebuys = this.AllowRebuys;
            t.AvgStack = this.AvgStack;
            t.BeginTime = this.BeginTime;
            t.BountyTournament = this.BountyTournament;
            t.BountyAmount = this.BountyAmount;
            t.BlindStruct = this.BlindStruct;
            // The levels go over as they are, with no handlers attached to them.
            t.BlindStructs = this.BlindStructs;
            t.BreakActive = this.BreakActive;
            t.BustedPlayerCount = this.BustedPlayerCount;
            t.BuyIn = this.BuyIn;
            t.ChipsStart = this.ChipsStart;
            t.ChipUpActive = this.ChipUpActive;
            t.ClockTimeString = this.ClockTimeString;
            t.CombinedBlindString = this.CombinedBlindString;

            t.CompositePlayers = this.CompositePlayers;

            t.CurrentLevel = this.CurrentLevel;
            t.EndTime = this.EndTime;
            t.Errors = this.Errors;
            t.EventSounds = this.EventSounds;
            t.FinishString = this.FinishString;
            t.GameType = this.GameType;
            t.HoldbackPercentage = this.HoldbackPercentage;
            t.HoldbackPool = this.HoldbackPool;
            t.Log = this.Log;
            t.MaxPlayersPerTable = this.MaxPlayersPerTable;
            t.MoveOrders = this.MoveOrders;
            t.NextBreak = this.NextBreak;
            t.NextBreakVerbose = this.NextBreakVerbose;
            t.OverlayAmount = this.OverlayAmount;
            t.PayoutsEachPlace = this.PayoutsEachPlace;

            t.PaySchedule = this.PaySchedule;
            t.PaySchedule1 = this.PaySchedule1;
            t.PayScheduleFixed = this.PayScheduleFixed;
            t.PayStructure = this.PayStructure;
            t.PayStructureFixed = this.PayStructureFixed;

            t.PlacesBeingPaid = this.PlacesBeingPaid;
            t.PlayersList = this.PlayersList;
            t.PrizePool = this.PrizePool;
            t.RebuyChips = this.RebuyChips;
            t.RegisteredPlayerCount = this.RegisteredPlayerCount;
            t.RemainingPlayersCount = this.RemainingPlayersCount;

            //copy the tablelist from InMemory Tournament data.
            t.TableList = new Tables();
            // Each table is recreated with the new tournament as owner, and each seated player is
            // seated again at the seat number stored on the player; the Player objects themselves
            // are reused.
            if (this.TableList != null) {
                Table tmpTable;
                bool tmpIsMoved;
                foreach (Table tbl in this.TableList) {
                    tmpTable = new Table(t, tbl.TableName, tbl.MaxPlayers);
                    t.TableList.Add(tmpTable);
                    foreach (Player p in tbl.SeatedPlayers) {
                        // IsMoved is read before SeatPlayer and written back after it, so the
                        // saved flag is what remains whatever seating does.
                        tmpIsMoved = p.IsMoved;
                        tmpTable.SeatPlayer(p.Seat, p);
                        // Points the player at the new table object rather than the one held in
                        // the snapshot.
                        p.TableTag = tmpTable;
                        p.IsMoved = tmpIsMoved;
                    }
                }
            }

            t.TablePreferences = this.TablePreferences;
            t.TournamentIsComplete = this.TournamentIsComplete;
            t.Urls = this.Urls;

            // Recomputed only after tables and players are restored, so these calls work from the
            // restored counts and lists.
            t.SetPayoutsFixed();
            t.SetAvgStack();
            t.CalcPayoutPlaces(0);

            //stop the countdown
            t.PauseTimer();

            // In a break the break countdown is restored; otherwise the round countdown is
            // restored and the timer flagged paused. The break branch leaves TimerIsPaused as
            // PauseTimer left it.
            if (this.BreakActive) {
                t.SetClockTimeRemaining(this.SecondsRemainingCurrentBreak);
                t.LogEntry(DateTime.Now.ToShortTimeString() + " Tournament restored from file in a break state with clock reset to " + t.ClockTimeString + " (the last saved state).");
            }
            else {
                t.SetClockTimeRemaining(this.SecondsRemainingCurrentRound);
                t.LogEntry(DateTime.Now.ToShortTimeString() + " Tournament restored from file in a paused state with clock reset to " + t.ClockTimeString + " (the last saved state).");
                t.TimerIsPaused = true;
            }

            //Rebuild the player lists as fresh collections.
            RegisteredPlayersList registeredPlayers = new RegisteredPlayersList();
            // Same Player objects, copied into new RegisteredPlayersList and Players instances so
            // the restored tournament shares no list objects with the snapshot.
            foreach (Player p in t.CompositePlayers) {
                registeredPlayers.Add(p);
            }
            t.CompositePlayers = registeredPlayers;
            Players players = new Players();
            foreach (Player p in t.PlayersList) {
                players.Add(p);
            }
            t.PlayersList = players;

            return t;
        }
        /// <summary>
        /// Plain auto-properties; each mirrors the Tournament member of the same name, except the
        /// two seconds counters at the end.
        /// </summary>
        public bool AllowDblAddOn {
            get;
            set;
        }

        public bool AllowRebuys {
            get;
            set;
        }

        public int AvgStack {
            get;
            set;
        }

        public DateTime BeginTime {
            get;
            set;
        }

        public BlindStructure BlindStruct {
            get;
            set;
        }

        public BlindStructures BlindStructs {
            get;
            set;
        }

        public bool BreakActive {
            get;
            set;
        }

        public int BustedPlayerCount {
            get;
            set;
        }

        public int BuyIn {
            get;
            set;
        }

        public bool BountyTournament {
            get;
            set;
        }

        public int BountyAmount {
            get;
            set;
        }

        public int ChipsStart {
            get;
            set;
        }

        public bool ChipUpActive {
            get;
            set;
        }

        public string ClockTimeString {
            get;
            set;
        }

        public string CombinedBlindString {
            get;
            set;
        }

        public RegisteredPlayersList CompositePlayers {
            get;
            set;
        }

        public int CurrentLevel {
            get;
            set;
        }

        public DateTime EndTime {
            get;
            set;
        }

        public PokerErrors Errors {
            get;
            set;
        }

        public EventSounds EventSounds {
            get;
            set;
        }

        public String FinishString {
            get;
            set;
        }

        /// <summary>
        /// storing a GameType rather than the game name which can be customized by blind structures.
        /// </summary>
        public Games GameType {
            get;
            set;
        }

        public int HoldbackPercentage {
            get;
            set;
        }

        public int HoldbackPool {
            get;
            set;
        }

        public string Log {
            get;
            set;
        }

        public int MaxPlayersPerTable {
            get;
            set;
        }

        public MoveOrders MoveOrders {
            get;
            set;
        }

        public string NextBreak {
            get;
            set;
        }

        public string NextBreakVerbose {
            get;
            set;
        }

        public int OverlayAmount {
            get;
            set;
        }

        public List<int> PayoutsEachPlace {
            get;
            set;
        }

        /// <summary>
        /// Two pay-structure kinds are kept: PaySchedule and PayStructure are PayStructs, while
        /// PaySchedule1 is the PayoutSchedule dictionary with its own string serialization.
        /// </summary>
        public PayStructs PaySchedule {
            get;
            set;
        }

        public PayoutSchedule PaySchedule1 {
            get;
            set;
        }

        public PayStructsFixed PayScheduleFixed {
            get;
            set;
        }

        public PayStructs PayStructure {
            get;
            set;
        }

        public PayStructsFixed PayStructureFixed {
            get;
            set;
        }

        public int PlacesBeingPaid {
            get;
            set;
        }

        public Players PlayersList {
            get;
            set;
        }

        public decimal PrizePool {
            get;
            set;
        }

        public int RebuyChips {
            get;
            set;
        }

        public int RegisteredPlayerCount {
            get;
            set;
        }

        public int RemainingPlayersCount {
            get;
            set;
        }

        /// <summary>
        /// Neither the constructor nor ConvertToTournament touches this or AudibleSoundsOn, so they
        /// keep their default false value.
        /// </summary>
        public bool BalanceTablesOn {
            get;
            set;
        }

        public bool AudibleSoundsOn {
            get;
            set;
        }

        public Tables TableList {
            get;
            set;
        }

        public TablePrefs TablePreferences {
            get;
            set;
        }

        public bool TournamentIsComplete {
            get;
            set;
        }

        public Urls Urls {
            get;
            set;
        }

        /// <summary>
        /// Seconds left when the snapshot was taken; ConvertToTournament uses the break counter
        /// when BreakActive is true and this one otherwise.
        /// </summary>
        public int SecondsRemainingCurrentRound {
            get;
            set;
        }

        public int SecondsRemainingCurrentBreak {
            get;
            set;
        }
    }
}

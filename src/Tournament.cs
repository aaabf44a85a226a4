/*
 * Runs one home poker tournament in memory: registration, rebuys and add-ons, busts and finish
 * places, payouts, table seating and a level clock with breaks. Property setters store a value and
 * raise PropertyChanged for every display string built from it, and many also recompute payouts
 * through PayCalculator.setPayoutsFixed and the average stack. Player actions change the player,
 * adjust the counters and finish places, rebalance the tables through TestForUnbalancedTable and
 * then save through PokerData.SaveTournament. Two one-second System.Timers.Timer instances drive
 * the level clock and the break clock; each tick measures elapsed time against a stored tick
 * reference, updates ClockTimeString and, at zero, starts a break or chip up or moves to the next
 * level through OnNewLevel. The timers, the brush and every event delegate are NonSerialized, so
 * they are not part of the serialized state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using PokerLibrary.Data;

namespace PokerLibrary
{
    [Serializable]
    public class Tournament : System.ComponentModel.INotifyPropertyChanged, ITournament
    {
        #region Events
        #region TournamentRecordChange Event
        /// <summary>
        /// RegisteredListChanged and FinishRecordChanged are both declared with this delegate type.
        /// </summary>
        public delegate void PlayerListChangedEvent(object sender, EventArgs e);
        /// <summary>
        /// Backing fields for BountyTournament and BountyAmount. BustPlayer reads both to add a
        /// bounty to the eliminating player, and SetFinishString reads the flag to list bounty
        /// totals.
        /// </summary>
        private bool _bountyTournament;
        private int _bountyAmount;

        /// <summary>
        /// The field: target puts NonSerialized on the delegate field the compiler generates for
        /// the event, so subscribers are left out when the tournament is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PlayerListChangedEvent RegisteredListChanged;

        #endregion

        #region FinishRecordChangedEvent

        public delegate void FinishRecordChangedEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event PlayerListChangedEvent FinishRecordChanged;

        #endregion

        #region PayoutCalculationsChangedEvent

        public delegate void PayoutCalculationsChangedEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event PayoutCalculationsChangedEvent PayoutsChanged;

        #endregion

        #region ProcessOneMinuteWarning Event

        public delegate void OneMinuteWarningEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event OneMinuteWarningEvent OneMinuteWarning;

        #endregion

        #region ProcessFifteenSecondWarningEvent

        public delegate void FifteenSecondWarningEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event FifteenSecondWarningEvent FifteenSecondWarning;

        #endregion

        #region ProcessNewLevelEvent

        public delegate void NewLevelEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event NewLevelEvent NewLevel;

        #endregion

        #region TimerPausedEvent

        public delegate void TimerPausedEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event TimerPausedEvent TimerPaused;

        #endregion

        #region TimerStart

        public delegate void TimerStartEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event TimerStartEvent TimerStarted;

        #endregion

        #region TournamentFinished

        public delegate void TournamentFinishedEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event TournamentFinishedEvent TournamentFinished;

        #endregion

        #region MinPerLevelEvent

        public delegate void MinPerLevelEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event MinPerLevelEvent MinutesPerLevel;

        #endregion

        #region StartChipsEvent

        public delegate void ChipsStartEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event ChipsStartEvent ChipsStartChanged;

        #endregion

        #region RebuyChipsEvent

        public delegate void RebuyChipsEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event RebuyChipsEvent ChipsRebuyChanged;

        #endregion

        #region ChipsAvgStackEvent

        public delegate void ChipsAverageEvent(object sender, EventArgs e);

        [field: NonSerialized]
        public event ChipsAverageEvent ChipsAverageChanged;

        #endregion

        #region TableAssignmentsChanged

        public delegate void ChangedPlayerListsHandler(object sender, EventArgs e);

        /// <summary>
        /// Explicit backing field for the ChangedPlayerList event, so NonSerialized can be placed
        /// on the delegate field itself, as with the field: target on the other events.
        /// </summary>
        [NonSerialized] private ChangedPlayerListsHandler ChangedPlayerListsHandlerEvent;

        public event ChangedPlayerListsHandler ChangedPlayerList
        {
            add { ChangedPlayerListsHandlerEvent += value; }
            remove { ChangedPlayerListsHandlerEvent -= value; }
        }

        #endregion

        #endregion

        #region Properties, Member Variables:  above the constructor because order matters!

        /// <summary>
        /// Set to true only by ShufflePlayersIntoTables and ReShufflePlayersIntoTables;
        /// SeatingErrorCheck reports unseated players only once it is true.
        /// </summary>
        private bool _tablesShuffled;

        public bool TablesShuffled
        {
            get { return _tablesShuffled; }
        }

        #region Poker Room Name
        
        /// <summary>
        /// Plain name store; the setter only raises PropertyChanged.
        /// </summary>
        private string _pokerRoomName;

        public string PokerRoomName
        {
            get { return _pokerRoomName; }
            set
            {
                _pokerRoomName = value;
                NotifyPropertyChanged("PokerRoomName");
            }
        }

        #endregion

        #region Bounty Stuff
        
        /// <summary>
        /// The setter also raises PreStartMessage because that text adds a bounty line while this
        /// flag is set.
        /// </summary>
        public bool BountyTournament
        {
            get { return _bountyTournament; }
            set
            {
                _bountyTournament = value;
                NotifyPropertyChanged("BountyTournament");
                NotifyPropertyChanged("PreStartMessage");
            }
        }

        /// <summary>
        /// Amount put on each bust when BountyTournament is set; BustPlayer adds a Bounty of this
        /// size to the eliminating player's list.
        /// </summary>
        public int BountyAmount
        {
            get { return _bountyAmount; }
            set
            {
                _bountyAmount = value;
                NotifyPropertyChanged("BountyAmount");
                NotifyPropertyChanged("PreStartMessage");
            }
        }
        #endregion

        #region PreStartMessage
        /// <summary>
        /// Displays a message about the tournament pre-start for the user
        /// </summary>
        public string PreStartMessage
        {
            get
            {
                // The message is rebuilt on every read from the current property values, so it is
                // always in step with them but must be re-notified when any of them change, which
                // the setters do.
                string preMessage = "";
                if (Overlay)
                {
                    preMessage += "Overlay: $" + OverlayAmount + Environment.NewLine;
                }

                if (BountyTournament)
                {
                    preMessage += "Bounty: $" + BountyAmount + Environment.NewLine;
                }

                preMessage += "Buy In: $" + BuyIn + Environment.NewLine;
                preMessage += "Starter Chips: " + ChipsStart + Environment.NewLine;
                preMessage += "Registered Players: " + RegisteredPlayerCount + Environment.NewLine;
                preMessage += "Prize Pool: $" + PrizePool + Environment.NewLine;
                preMessage += "Paying: " + PlacesBeingPaid + Environment.NewLine;

                if (AllowDblAddOn)
                {
                    preMessage += "Double Add On Allowed" + Environment.NewLine;
                }
                else
                {
                    preMessage += "No Adding On Allowed" + Environment.NewLine;
                }

                // The rebuy line uses the highest Level among levels that allow rebuys, whatever
                // their order. For example, with levels 1 through 4 allowing rebuys and level 5
                // not, the text reads through the end of level 4; if no level allows them it says
                // rebuys are not allowed.
                int maxRebuylevel = 0;
                foreach (BlindStructure struc in BlindStructs)
                {
                    if (struc.AllowRebuys && struc.Level > maxRebuylevel)
                    {
                        maxRebuylevel = struc.Level;
                    }
                }

                if (maxRebuylevel > 0)
                {
                    preMessage += "Rebuys allowed through the end of level " + maxRebuylevel + Environment.NewLine;
                }
                else
                {
                    preMessage += "Rebuys not allowed" + Environment.NewLine;
                }

                return preMessage;
            }
        }

        #endregion

        #region PauseMessage
        /// <summary>
        /// Displays a message to the user as to the status of the tournament (running, paused, complete)
        /// </summary>
        public string PauseMessage
        {
            get
            {
                // The checks run from most to least specific: chip up during a break first, then
                // chip up alone, break alone, paused, complete, and an empty string while the
                // clock runs or before the first start.
                if (BreakActive && ChipUpActive)
                {
                    return "*** Chip Up & " + BlindStruct.BreakMinutes + " Minute Break ***";
                }
                if (ChipUpActive)
                {
                    return "*** Chip Up (not a break) ***";
                }
                if (BreakActive)
                {
                    return "*** " + BlindStruct.BreakMinutes + " Minute Break ***";
                }
                // Paused is reported only between the first start and completion, so a clock that
                // has never started shows no pause text.
                if (TournamentHasStarted && !TournamentIsComplete && TimerIsPaused)
                {
                    return "*** Paused ***";
                }
                if (TournamentIsComplete)
                {
                    return "*** Tournament Complete ***";
                }
                return "";
            }
        }

        #endregion

        #region ChipUpActive
        /// <summary>
        /// True while a chip up is pending. OnTimedEvent sets it at the end of a level whose
        /// structure has ChipUp; OnTimerStarted and OnNewLevel clear it.
        /// </summary>
        private bool _chipUpActive;

        public bool ChipUpActive
        {
            get { return _chipUpActive; }
            set
            {
                _chipUpActive = value;
                NotifyPropertyChanged("ChipUpActive");
            }
        }
        #endregion

        #region BreakActive
        /// <summary>
        /// True from StartBreak until OnBreakTimedEvent reaches zero or OnNewLevel runs; while
        /// true, CurrentLevelString shows the next level and SubtractSecondsToTimer moves the break
        /// clock instead of the level clock.
        /// </summary>
        private bool _breakActive;

        public bool BreakActive
        {
            get { return _breakActive; }
            set
            {
                _breakActive = value;
                NotifyPropertyChanged("BreakActive");
            }
        }

        #endregion

        #region Urls
        private Urls _urls;

        public Urls Urls
        {
            get { return _urls; }
            set { _urls = value; NotifyPropertyChanged("Urls"); }
        }
        #endregion

        #region PayoutsEachPlace

        /// <summary>
        /// Prize for each paid place, index 0 for first place. SetPayoutsFixed sets PlacesBeingPaid
        /// to its count, and GetPrize, PayoutStringVerbose and UpdateNextBreakVerbose index into
        /// it.
        /// </summary>
        private List<int> _payoutsEachPlace;

        public List<int> PayoutsEachPlace
        {
            get { return _payoutsEachPlace; }

            set
            {
                _payoutsEachPlace = value;
                NotifyPropertyChanged("PayoutsEachPlace");
            }
        }
        #endregion

        #region Table Preference Things

        /// <summary>
        /// Each entry pairs a TableName with a KeepPriority; CreateTables names table n after the
        /// entry whose KeepPriority equals n.
        /// </summary>
        private TablePrefs _tablePreferences;

        public TablePrefs TablePreferences
        {
            get { return _tablePreferences; }
            set
            {
                _tablePreferences = value;
                NotifyPropertyChanged("TablePreferences");
            }
        }
        #endregion
        #region OverlayAmount
        private int overlayAmount;

        public int OverlayAmount
        {
            get { return overlayAmount; }
            set
            {
                overlayAmount = value;
                // A negative value is stored as 0, while the Overlay flag is set from the incoming
                // value: zero clears it and any other value sets it. Payouts are then recomputed
                // with the new amount in place.
                if (value < 0)
                {
                    overlayAmount = 0;
                }
                if (value == 0)
                {
                    Overlay = false;
                }
                else
                {
                    Overlay = true;
                }
                // SetPayoutsFixed returns without work while CompositePlayers is still null, so
                // setting this during construction only stores the value.
                SetPayoutsFixed();
                NotifyPropertyChanged("OverlayAmount");
                NotifyPropertyChanged("PreStartMessage");
            }
        }
        #endregion
        #region Overlay
        private bool _overlay;

        public bool Overlay
        {
            get { return _overlay; }
            set
            {
                _overlay = value;
                NotifyPropertyChanged("Overlay");
            }
        }
        #endregion

        #region MoveOrders
        /// <summary>
        /// FixUnbalancedTable appends one MoveOrder for each player it moves, recording the player,
        /// the target table and the seat index.
        /// </summary>
        private MoveOrders _moveOrders;

        public MoveOrders MoveOrders
        {
            get { return _moveOrders; }
            set
            {
                _moveOrders = value;
                NotifyPropertyChanged("MoveOrders");
            }
        }
        #endregion
        #region EventSounds
        private EventSounds _eventSounds;

        /// <summary>
        /// Collection of all the sounds that can play at points of interest
        /// </summary>
        public EventSounds EventSounds
        {
            get { return _eventSounds; }
            set
            {
                _eventSounds = value;
                NotifyPropertyChanged("EventSounds");
            }
        }
        #endregion

        #region FinishArray
        private string _finishString;

        public string FinishString
        {
            get { return _finishString; }

            set
            {
                // Assigning the same text again raises no notification.
                if (value != _finishString)
                {
                    _finishString = value;
                    NotifyPropertyChanged("FinishString");
                }
            }
        }
        #endregion

        #region RemainingPlayersCount
        /// <summary>
        /// Running counter kept by the register, unregister, bust and unbust paths.
        /// UnbustedRegisteredPlayersCount counts the same thing afresh from CompositePlayers on
        /// each read.
        /// </summary>
        private int _remainingPlayers;
        public int RemainingPlayersCount
        {
            get { return _remainingPlayers; }
            set
            {
                _remainingPlayers = value;
                NotifyPropertyChanged("RemainingPlayersCount");
            }
        }
        #endregion

        #region NextBreak
        private string _nextBreak;

        public string NextBreak
        {
            get { return _nextBreak; }

            set
            {
                // An empty string is ignored, so the last shown break time stays in place;
                // UpdateNextBreak writes "---" when no break is ahead.
                if (value != "")
                {
                    _nextBreak = value;
                    NotifyPropertyChanged("NextBreak");
                }
            }
        }
        #endregion

        #region NextBreakVerbose
        private string _nextBreakVerbose;

        public string NextBreakVerbose
        {
            get { return _nextBreakVerbose; }

            set
            {
                // Same rule as NextBreak: an empty string leaves the previous text and raises
                // nothing.
                if (value != "")
                {
                    _nextBreakVerbose = value;
                    NotifyPropertyChanged("NextBreakVerbose");
                }
            }
        }
        #endregion

        #region Errors
        private PokerErrors _errors;

        public PokerErrors Errors
        {
            get { return _errors; }
            set
            {
                _errors = value;
                NotifyPropertyChanged("Errors");
            }
        }
        #endregion

        #region BustedPlayerCount
        /// <summary>
        /// Raised by BustPlayer and lowered by UnbustPlayer and by UnregisterPlayer for a busted
        /// player. While it is above zero, every FixUnbalancedTable pass sets each table's
        /// ButtonSeat to -1.
        /// </summary>
        private int _bustedPlayerCount;

        public int BustedPlayerCount
        {
            get { return _bustedPlayerCount; }
            set
            {
                _bustedPlayerCount = value;
                NotifyPropertyChanged("BustedPlayerCount");
            }
        }
        #endregion

        #region GetPlayerAtPlace
        /// <summary>
        /// Linear search of the registered players; returns the first whose Place equals finish, or
        /// null when no one holds that place yet, as for paid places still in play.
        /// </summary>
        private Player GetPlayerAtPlace(int finish)
        {
            foreach (Player player in CompositePlayers)
            {
                if (player.Place == finish)
                {
                    return player;
                }
            }
            return null;
        }

        #endregion

        #region SetFinishString
        private void SetFinishString()
        {
            // Always starts with the congratulation line; with no registered players nothing else
            // is added.
            string RecordString = "Congratulations!!!" + Environment.NewLine;

            if (RegisteredPlayerCount > 0)
            {
                // display Winners
                for (int i = 0; i < (PlacesBeingPaid); i++)
                {
                    RecordString += "    ";
                    // The first three places get their own ordinals and the rest use "th", so the
                    // fourth loop pass writes "4th Place".
                    if ((i + 1) == 1)
                    {
                        RecordString += "1st Place ";
                    }
                    else if ((i + 1) == 2)
                    {
                        RecordString += "2nd Place ";
                    }
                    else if ((i + 1) == 3)
                    {
                        RecordString += "3rd Place ";
                    }
                    else
                    {
                        RecordString += (i + 1) + "th Place ";
                    }

                    // GetPrize takes the 1-based place, so loop index 0 prints the first-place
                    // amount.
                    RecordString += "$" + GetPrize(i + 1);

                    Player testPlayer = GetPlayerAtPlace(i + 1);
                    // A paid place with no player assigned prints only the amount, with no name or
                    // bounty text.
                    if (testPlayer != null)
                    {
                        if (BountyTournament && testPlayer.Bounties.Count > 0)
                        {
                            RecordString += " ($" + testPlayer.BountyTotalAmount + " Bounties) ";
                        }
                        RecordString += " " + testPlayer.NameNickName;
                    }
                    RecordString += Environment.NewLine;
                }

                // displayed players eliminated (who didn't get paid)
                if (BountyTournament)
                {
                    string unpaidDisplayString = "";
                    // Walks the unpaid places from PlacesBeingPaid + 1 up to
                    // RegisteredPlayerCount, so with 3 paid and 10 registered it checks places 4
                    // through 10.
                    for (int i = PlacesBeingPaid; i < RegisteredPlayerCount; i++)
                    {
                        Player testPlayer = GetPlayerAtPlace(i + 1);
                        if (testPlayer.BountyTotalAmount > 0)
                        {
                            unpaidDisplayString += "    ";
                            unpaidDisplayString += "$" + testPlayer.BountyTotalAmount + " Bounties go to " +
                                                   testPlayer.
                                                       NameNickName +
                                                   Environment.NewLine;
                        }
                    }
                    // The Other Bounties heading is added only when at least one unpaid player
                    // collected bounties.
                    if (unpaidDisplayString != "")
                    {
                        RecordString += "Other Bounties:" + Environment.NewLine + unpaidDisplayString;
                    }
                }
            }
            FinishString = RecordString;
        }

        #endregion

        #region PayStructure

        /// <summary>
        /// Shared backing field: PayStructure and PaySchedule both read and write it but raise
        /// different property names, so assigning either one changes both.
        /// </summary>
        private PayStructs _payStructs;

        public PayStructs PayStructure
        {
            get { return _payStructs; }

            set
            {
                _payStructs = value;
                NotifyPropertyChanged("PayStructure");
            }

        }

        #endregion

        #region PayStructureFixed

        /// <summary>
        /// Shared by PayStructureFixed and PayScheduleFixed. Only the PayScheduleFixed setter
        /// recomputes payouts; the PayStructureFixed setter just stores and notifies.
        /// </summary>
        private PayStructsFixed _payStructsFixed;

        public PayStructsFixed PayStructureFixed
        {
            get { return _payStructsFixed; }

            set
            {
                _payStructsFixed = value;
                NotifyPropertyChanged("PayStructureFixed");
            }

        }

        #endregion

        #region TimerIsPaused

        /// <summary>
        /// Set to true by PauseTimer and to false by StartTimer; PauseMessage reads it together
        /// with TournamentHasStarted and TournamentIsComplete.
        /// </summary>
        private bool _timerIsPaused;

        public bool TimerIsPaused
        {
            get { return _timerIsPaused; }

            set
            {
                _timerIsPaused = value;
                NotifyPropertyChanged("TimerIsPaused");
            }

        }

        #endregion

        #region Log

        /// <summary>
        /// LogEntry puts each new entry in front, so the text reads newest first.
        /// </summary>
        private string _log;

        /// <summary>
        /// Tournament Log - so we can display the log (tournament director can clear log) and have a backup
        /// </summary>
        public string Log
        {
            get { return _log; }

            set
            {
                _log = value;
                NotifyPropertyChanged("Log");
            }

        }

        #endregion

        #region MaxPlayersPerTable

        /// <summary>
        /// Capacity handed to each new Table. CreateTables divides the unbusted player count by it,
        /// and FixUnbalancedTable treats open seats equal to it as one spare table.
        /// </summary>
        private int _maxPlayersPerTable;

        public int MaxPlayersPerTable
        {
            get { return _maxPlayersPerTable; }

            set
            {
                _maxPlayersPerTable = value;
                NotifyPropertyChanged("MaxPlayersPerTable");
            }

        }

        #endregion

        #region TableList

        /// <summary>
        /// Stays null until the first shuffle; ShufflePlayersIntoTables refuses to run once it is
        /// set, and ReShufflePlayersIntoTables clears it first.
        /// </summary>
        private Tables _tables;

        public Tables TableList
        {
            get { return _tables; }

            set
            {
                _tables = value;
                NotifyPropertyChanged("TableList");
            }

        }

        #endregion

        #region BlindStruct

        /// <summary>
        /// The structure for the level in play. OnNewLevel and OnBlindStructureChanges set it from
        /// BlindStructs, and the blind strings, clock length and break checks all read it.
        /// </summary>
        private BlindStructure _blindStruct;

        public BlindStructure BlindStruct
        {
            get { return _blindStruct; }

            set
            {
                // The value must not be null, since its AllowRebuys is read straight away.
                _blindStruct = value;
                // AllowRebuys is set first; when false, its setter zeroes RebuyChips. The next
                // step then sets RebuyChips to ChipsStart, so after this setter RebuyChips always
                // equals ChipsStart.
                AllowRebuys = _blindStruct.AllowRebuys;
                RebuyChips = ChipsStart;
                NotifyPropertyChanged("BlindStruct");
                NotifyPropertyChanged("BigBlindString");
                NotifyPropertyChanged("SmallBlindString");
                NotifyPropertyChanged("AnteString");
                NotifyPropertyChanged("CombinedBlindString");
                NotifyPropertyChanged("BigBlindSmallBlindString");
                NotifyPropertyChanged("NextLevelBlindsString");
                NotifyPropertyChanged("CurrentLevelString");
            }

        }

        #endregion

        #region NextLevelBlindsString

        public string NextLevelBlindsString
        {
            get
            {
                //make sure currentlevel isn't 0 (this would crash tourney;
                if (!TournamentHasStarted)
                {
                    // Before the first start the getter itself sets CurrentLevel to 1, which also
                    // raises CurrentLevel and CurrentLevelString.
                    CurrentLevel = 1;
                }

                // Get information about the next blind level
                int bigBlind = BlindStructs[CurrentLevel].BigBlind;
                int smallBlind = BlindStructs[CurrentLevel].SmallBlind;
                int ante = BlindStructs[CurrentLevel].Ante;

                // Check to see if we have antes on the next level
                if (ante > 0)
                {
                    return "Next Level: " + (CurrentLevel + 1) + Environment.NewLine + "Antes " + ante +
                           Environment.NewLine + smallBlind +
                           " / " + bigBlind;
                }
                // no antes on the next level.
                return "Next Level: " + (CurrentLevel + 1) + Environment.NewLine + smallBlind + " / " + bigBlind;
            }
        }

        #endregion

        #region CombinedBlindString

        public string CombinedBlindString
        {
            get
            {
                // With antes the ante comes first, as in "Ante 25 / 100 / 200"; without them only
                // the two blinds appear.
                if (BlindStruct.Ante > 0)
                {
                    return "Ante " + BlindStruct.Ante + " / " + BlindStruct.SmallBlind + " / " + BlindStruct.BigBlind;
                }
                return BlindStruct.SmallBlind + " / " + BlindStruct.BigBlind;
            }
            // The assigned value is ignored; assigning anything only raises the notification so
            // bound views read the getter again.
            set
            {
                NotifyPropertyChanged("CombinedBlindString");
            }
        }

        #endregion

        #region BigBlindString

        public string BigBlindString
        {
            get { return BlindStruct.BigBlind.ToString(); }
        }

        #endregion

        #region BigBlindSmallBlindString

        public string BigBlindSmallBlindString
        {
            get { return BlindStruct.SmallBlind + " / " + BlindStruct.BigBlind; }
        }

        #endregion

        #region ScaleBlindString

        public string SmallBlindString
        {
            get { return BlindStruct.SmallBlind.ToString(); }
        }

        #endregion

        #region AnteString

        public string AnteString
        {
            get { return BlindStruct.Ante.ToString(); }
        }

        #endregion

        #region TimerForeground

        /// <summary>
        /// NonSerialized because a Brush is a WPF object. SetTimerForeground assigns only the
        /// predefined members of Brushes, which are frozen and so can be read from a thread other
        /// than the timer's.
        /// </summary>
        [NonSerialized] private Brush _timerForeground;

        public Brush TimerForeground
        {
            get { return _timerForeground; }

            set
            {
                _timerForeground = value;
                NotifyPropertyChanged("TimerForeground");
            }

        }

        #endregion

        #region TournamentHasStarted

        public bool TournamentHasStarted
        {
            get
            {
                // default set to 1900 in constructor
                if (BeginTime < DateTime.Now.AddDays(-365))
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region TimerIsRunning

        /// <summary>
        /// True only between StartTimer starting the level timer and PauseTimer stopping it; the
        /// break timer is tracked apart from it.
        /// </summary>
        private bool _timerRunning;

        public bool TimerIsRunning
        {
            get { return _timerRunning; }
        }

        #endregion

        #region CurrentLevel
        /// <summary>
        /// Current level number, 1-based once play begins. The constructor sets it to 0 and the
        /// first StartTimer sets it to 1; OnNewLevel adds one per level.
        /// </summary>
        private int _currentLevel;

        public int CurrentLevel
        {
            set
            {
                _currentLevel = value;
                NotifyPropertyChanged("CurrentLevel");
                NotifyPropertyChanged("CurrentLevelString");
            }
            get { return _currentLevel; }
        }

        #endregion

        #region CurrentLevelString

        public string CurrentLevelString
        {
            get
            {
                String levelString = "";
                if (BreakActive)
                {
                    // During a break the display shows the upcoming level instead of the current
                    // one.
                    return NextLevelBlindsString;
                }
                if (TournamentHasStarted)
                {
                    levelString = "Level: " + (CurrentLevel) + " " + BlindStruct.GameName;
                }
                else
                {
                    levelString = "Tournament Is Not Started";
                }
                return levelString;
            }

        }
        #endregion

        #region BuyIn
        private int _buyIn;

        public int BuyIn
        {
            get { return _buyIn; }
            set
            {
                _buyIn = value;
                // Rounds to the nearest multiple of 5: 22 becomes 4.4 then 4 then 20, and 23
                // becomes 4.6 then 5 then 25. An int divided by 5.0 never lands exactly on .5, so
                // the midpoint rule of Math.Round never applies.
                _buyIn = (int)(Math.Round(_buyIn / 5.0) * 5); // round buy in to nearest 5 dollars
                NotifyPropertyChanged("BuyIn");
                NotifyPropertyChanged("BuyInString");
                NotifyPropertyChanged("PreStartMessage");
            }
        }
        #endregion

        #region BuyInString
        /// <summary>
        /// Buy In string for the user
        /// </summary>
        public string BuyInString
        {
            get { return "Buy In" + Environment.NewLine + "$" + BuyIn; }
        }
        #endregion

        #region TournamentID

        /// <summary>
        /// Assigned once in the constructor from the UTC time as text; there is no setter.
        /// </summary>
        private string _tournamentID;

        public string TournamentID
        {
            get { return _tournamentID; }
        }
        #endregion

        #region GetPokerDb
        private PokerData _pokerData;

        public PokerData GetPokerDb
        {
            get { return _pokerData; }
        }
        #endregion

        #region BeginTime
        private DateTime _beginTime; // date and time

        /// <summary>
        /// Set the begin time for the tournament
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }

            set
            {
                _beginTime = value;
                NotifyPropertyChanged("BeginTime");
            }

        }

        #endregion

        #region EndTime

        private DateTime _endTime;

        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                _endTime = value;
                NotifyPropertyChanged("EndTime");
            }
        }
        #endregion

        #region ClockTimeString

        private string _clockTimeString;

        /// <summary>
        /// String representation of "hh:mm" to display in format to use on our clock
        /// </summary>
        public string ClockTimeString
        {
            get
            {
                // Before the first start the text is computed from the level length and any
                // adjustment already made; afterwards it returns what SetClockTimerString last
                // stored. _timerElapsedSeconds holds milliseconds.
                int minutes = BlindStruct.Minutes;
                if (!TournamentHasStarted)
                {
                    while ((minutes * 60 - _timerElapsedSeconds / 1000) < 60) //reduce elapsed by 1 if we're under 60s (hack)
                    {
                        _timerElapsedSeconds--;
                    }
                    // For example, 20 minutes with 30000 ms elapsed gives 1200 - 30 = 1170
                    // seconds, split into 19 and 30 and shown as "19:30".
                    if (_timerElapsedSeconds != 0)
                    {
                        minutes = minutes * 60;
                        minutes -= (int)(_timerElapsedSeconds / 1000);
                        int SecRemMin = minutes / 60;
                        int SecRemSec = minutes % 60;
                        string minuteString;
                        if (SecRemMin > 9)
                        {
                            minuteString = SecRemMin + ":";
                        }
                        else
                        {
                            minuteString = "0" + SecRemMin + ":";
                        }
                        string secondString;
                        if (SecRemSec > 9)
                        {
                            secondString = "" + SecRemSec;
                        }
                        else
                        {
                            secondString = "0" + SecRemSec;
                        }
                        return minuteString + secondString;
                    }
                    // With nothing elapsed the minutes are not zero-padded, so a 5-minute level
                    // reads "5:00".
                    return minutes + ":00";
                }
                return _clockTimeString;
            }
            set
            {
                _clockTimeString = value;
                NotifyPropertyChanged("ClockTimeString");
            }
        }

        #endregion

        #region PlayersList

        /// <summary>
        /// Every known player, loaded from file in the constructor. GetPlayer, SetAvgStack and
        /// CalcBustedPlayersPlace read this list, while registration adds players to
        /// CompositePlayers.
        /// </summary>
        private Players _PlayersList;

        public Players PlayersList
        {
            get { return _PlayersList; }

            set
            {
                _PlayersList = value;
                NotifyPropertyChanged("PlayersList");
            }

        }

        #endregion

        #region UnregisteredPlayersList

        private Players _unregisteredPlayers;

        public Players PlayersListUnregistered
        {
            get { return _unregisteredPlayers; }
        }

        #endregion
        
        #region CompositePlayers

        /// <summary>
        /// The registered players. RegisterPlayer adds to it and UnregisterPlayer removes from it;
        /// payouts, counts, table creation and finish text work from this list.
        /// </summary>
        private RegisteredPlayersList _registeredPlayersList;

        public RegisteredPlayersList CompositePlayers
        {
            get { return _registeredPlayersList; }

            set
            {
                _registeredPlayersList = value;
                NotifyPropertyChanged("CompositePlayers");
            }

        }

        #endregion

        #region RegisteredPlayersUnbustedList

        private Players _registeredUnbustedPlayers;

        public Players CompositePlayersUnbusted
        {
            get { return _registeredUnbustedPlayers; }
        }

        #endregion

        #region GameType

        private Games _gameType;

        public Games GameType
        {
            get { return _gameType; }

            set
            {
                _gameType = value;
                NotifyPropertyChanged("GameType");
            }

        }

        #endregion

        #region RebuyCount

        /// <summary>
        /// number of rebuy events (player can have multiple)
        /// </summary>
        public int RebuyCount
        {
            get
            {
                // Sums each player's own RebuyCount, so one player with two rebuys counts twice;
                // returns 0 while CompositePlayers is null.
                int count = 0;
                if (CompositePlayers != null)
                {
                    foreach (Player player in CompositePlayers)
                    {
                        count += player.RebuyCount;
                    }
                }
                return count;
            }
        }

        #endregion

        #region RebuyCountString

        public string RebuyCountString
        {
            get
            {
                int rebuys = RebuyCount;

                // Each combination of a zero or nonzero count with rebuys open or closed has its
                // own text; three rebuys with rebuys closed reads "Rebuys Not Allowed" over "3
                // Rebuys".
                if (rebuys == 0 && AllowRebuys == false)
                {
                    return "Rebuys Not Allowed";
                }
                if (rebuys == 0 && AllowRebuys)
                {
                    return "Rebuys Allowed" + Environment.NewLine + rebuys + " Rebuys";
                }
                if (rebuys != 0 && AllowRebuys == false)
                {
                    return "Rebuys Not Allowed" + Environment.NewLine + rebuys + " Rebuys";
                }
                if (rebuys != 0 && AllowRebuys)
                {
                    return "Rebuys Allowed" + Environment.NewLine + rebuys + " Rebuys";
                }

                return "Rebuys";
            }
        }

        #endregion

        #region DblAddOnString

        public string DblAddOnString
        {
            get
            {
                int DblCount = DblAddOnCount;

                if ((!TournamentHasStarted) && (!AllowDblAddOn))
                {
                    return "Double Adding On" + Environment.NewLine + "Not Allowed";
                }
                if ((!TournamentHasStarted) && (AllowDblAddOn))
                {
                    return "Double Add Ons Allowed" + Environment.NewLine + DblCount + " Added On";
                }
                // After the start the allow flag no longer matters: the text appears only once at
                // least one player has doubled on, and is empty otherwise.
                if (DblCount != 0)
                {
                    return "Double Add Ons" + Environment.NewLine + DblCount + " Added On";
                }

                return "";
            }
        }

        #endregion

        #region DblAddOnCount
        /// <summary>
        /// return number of players who have doubled on
        /// </summary>
        public int DblAddOnCount
        {
            get
            {
                // Counts players, not records: a player whose DblAddedOn is set counts once.
                int count = 0;
                if (CompositePlayers != null)
                {
                    foreach (Player player in CompositePlayers)
                    {
                        if (player.DblAddedOn)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        #endregion

        #region PrizePool
        private decimal _prizePool;

        public decimal PrizePool
        {
            get { return _prizePool; }

            set
            {
                _prizePool = value;
                NotifyPropertyChanged("PrizePool");
                NotifyPropertyChanged("PrizePoolString");
            }

        }
        #endregion

        #region PrizePoolString
        /// <summary>
        /// Prize pool string for the user
        /// </summary>
        public string PrizePoolString
        {
            get { return "Prize Pool" + Environment.NewLine + "$" + PrizePool; }
        }
        #endregion
        #region TournamentIsComplete

        /// <summary>
        /// Set by BustPlayer at the final bust and cleared by UnbustPlayer. While true, StartTimer
        /// will not start the level timer.
        /// </summary>
        private bool _tournamentIsComplete;

        public bool TournamentIsComplete
        {
            get { return _tournamentIsComplete; }

            set
            {
                _tournamentIsComplete = value;
                NotifyPropertyChanged("TournamentIsComplete");
            }

        }

        #endregion

        #region PaySchedule

        /// <summary>
        /// Same field as PayStructure, but this setter raises PaySchedule instead of PayStructure.
        /// </summary>
        public PayStructs PaySchedule
        {
            get { return _payStructs; }

            set
            {
                _payStructs = value;
                NotifyPropertyChanged("PaySchedule");
            }

        }

        #endregion

        #region PayScheduleFixed

        public PayStructsFixed PayScheduleFixed
        {
            get { return _payStructsFixed; }

            set
            {
                _payStructsFixed = value;
                // Recomputes payouts as soon as the schedule is replaced, writing into this
                // tournament.
                PayCalculator.setPayoutsFixed(this);
                NotifyPropertyChanged("PayScheduleFixed");
            }

        }

        #endregion

        #region BlindStructures

        private BlindStructures _blindStrucs;

        /// <summary>
        /// List of all levels, 0-based: level n sits at index n - 1, which is how OnNewLevel,
        /// UpdateNextBreak and OnBlindStructureChanges index it.
        /// </summary>
        public BlindStructures BlindStructs
        {
            get { return _blindStrucs; }

            set
            {
                _blindStrucs = value;
                NotifyPropertyChanged("BlindStructs");
            }

        }

        #endregion

        #region GetSmallBlind

        public int GetSmallBlind()
        {
            // Matches on each entry's Level value instead of indexing, and returns 0 when no entry
            // matches, as before the start when CurrentLevel is 0. GetBigBlind and GetAntes work
            // the same way.
            foreach (BlindStructure current in BlindStructs)
            {
                if (current.Level == CurrentLevel)
                {
                    return current.SmallBlind;
                }
            }
            return 0;
        }

        #endregion

        #region GetBigBlind

        public int GetBigBlind()
        {
            foreach (BlindStructure current in BlindStructs)
            {
                if (current.Level == CurrentLevel)
                {
                    return current.BigBlind;
                }
            }
            return 0;
        }

        #endregion

        #region GetAntes

        public int GetAntes()
        {
            foreach (BlindStructure current in BlindStructs)
            {
                if (current.Level == CurrentLevel)
                {
                    return current.Ante;
                }
            }
            return 0;
        }

        #endregion
        #region MinutesPerRound

        public int MinutesPerRound
        {
            // Length of the level in play, in minutes, from the current BlindStruct.
            get { return BlindStruct.Minutes; }
        }

        #endregion

        #region MinutesPerRoundString

        public string MinutesPerRoundString
        {
            get { return "Minutes Per Level" + Environment.NewLine + MinutesPerRound; }
        }

        #endregion
        #region SecondsRemainingThisRound

        public int SecondsRemainingThisRound
        {
            // Elapsed milliseconds are divided by 1000 and the result is cut toward zero: a
            // 15-minute level with 123456 ms elapsed gives 900 - 123.456 = 776.544, read as 776.
            // The value goes negative once the level overruns.
            get { return (int)((MinutesPerRound * 60) - (_timerElapsedSeconds / 1000)); }
        }

        #endregion

        #region SecondsRemainingThisBreak
        public int SecondsRemainingThisBreak
        {
            // Same calculation for the break clock, using the current level's BreakMinutes and the
            // break's elapsed milliseconds.
            get { return (int)((BlindStruct.BreakMinutes * 60) - (_breakTimerElapsedSeconds / 1000)); }
        }
        #endregion

        #region AllowRebuys

        private bool _allowRebuys;

        public bool AllowRebuys
        {
            get { return _allowRebuys; }
            set
            {
                _allowRebuys = value;

                // Closing rebuys zeroes RebuyChips, whose setter in turn raises ChipsRebuyChanged
                // and recomputes the average stack.
                if (!value)
                {
                    RebuyChips = 0;
                }
                NotifyPropertyChanged("AllowRebuys");
                NotifyPropertyChanged("RebuyCountString");
            }
        }

        #endregion

        #region AllowDblAddOn

        private bool _allowDblAddOn;

        /// <summary>
        /// Allows players to payin single buy-in, while giving others a chance to pay double, which is additional cash outside pot (for TD?)
        /// </summary>
        public bool AllowDblAddOn
        {
            get { return _allowDblAddOn; }
            set
            {
                _allowDblAddOn = value;
                NotifyPropertyChanged("AllowDblAddOn");
                NotifyPropertyChanged("DblAddOnString");
                NotifyPropertyChanged("PreStartMessage");
            }
        }

        #endregion
        #region PlacesBeingPaid

        private int _placesBeingPaid;

        /// <summary>
        /// Normally set by SetPayoutsFixed to the number of computed payouts; GetPrize pays nothing
        /// beyond it.
        /// </summary>
        public int PlacesBeingPaid
        {
            get { return _placesBeingPaid; }
            set
            {
                _placesBeingPaid = value;
                NotifyPropertyChanged("PlacesBeingPaid");
                NotifyPropertyChanged("PlacesBeingPaidString");
                NotifyPropertyChanged("PreStartMessage");
            }
        }

        #endregion
        #region PlacesBeingPaidString

        public string PlacesBeingPaidString
        {
            // Reads the backing field, not the property, giving the same value.
            get { return "Paying Top" + Environment.NewLine + _placesBeingPaid; }
        }

        #endregion
        #region RegisteredPlayerCount

        private int _regiseredPlayerCount;

        public int RegisteredPlayerCount
        {
            get { return _regiseredPlayerCount; }
            set
            {
                // The notification names are plain strings and must match the property names
                // exactly, including the spelling of RegiseredPlayerCountString.
                _regiseredPlayerCount = value;
                NotifyPropertyChanged("RegisteredPlayerCount");
                NotifyPropertyChanged("RegiseredPlayerCountString");
                NotifyPropertyChanged("PreStartMessage");
            }
        }

        #endregion

        #region RegistereredPlayerCountString
        public string RegiseredPlayerCountString
        {
            get { return RegisteredPlayerCount + " Registered"; }
        }
        #endregion

        #region PayoutString
        /// <summary>
        /// Formats the payout string for display in tournament.
        /// </summary>
        public string PayoutString
        {
            get
            {
                String retStr = "";
                // Each paid place adds "$amount ", so three places paying 500, 300 and 200 give
                // "Paying 3", a new line and "$500 $300 $200 ".
                if (RegisteredPlayerCount > 0)
                {
                    for (int i = 0; i < PlacesBeingPaid; i++)
                    {
                        retStr += "$" + GetPrize(i + 1) + " ";
                    }
                }
                // Every read of this getter also raises PayoutStringVerbose, so bound views
                // refresh the detailed list too.
                NotifyPropertyChanged("PayoutStringVerbose");
                return "Paying " + PlacesBeingPaid + Environment.NewLine + retStr;
            }
        }
        #endregion

        public string PayoutStringVerbose
        {
            get
            {
                string retStr = "";
                if (RegisteredPlayerCount > 0)
                {
                    // Loops over the payouts list, not PlacesBeingPaid; the two counts agree after
                    // SetPayoutsFixed. Each amount is formatted with "C0", the current culture's
                    // currency with no decimals.
                    for (int i = 0; i < PayoutsEachPlace.Count; i++)
                    {
                        if ((i + 1) == 1)
                        {
                            retStr += "1st : ";
                        }
                        else if ((i + 1) == 2)
                        {
                            retStr += "2nd : ";
                        }
                        else if ((i + 1) == 3)
                        {
                            retStr += "3rd : ";
                        }
                        else if ((i + 1) == 4)
                        {
                            retStr += "4th : ";
                        }
                        else if ((i + 1) == 5)
                        {
                            retStr += "5th : ";
                        }
                        else if ((i + 1) == 6)
                        {
                            retStr += "6th : ";
                        }
                        else if ((i + 1) == 7)
                        {
                            retStr += "7th : ";
                        }
                        else if ((i + 1) == 8)
                        {
                            retStr += "8th : ";
                        }
                        else if ((i + 1) == 9)
                        {
                            retStr += "9th : ";
                        }
                        else if ((i + 1) == 10)
                        {
                            retStr += "10th : ";
                        }
                        else if ((i + 1) == 11)
                        {
                            retStr += "11th : ";
                        }
                        else if ((i + 1) == 12)
                        {
                            retStr += "12th : ";
                        }
                        else if ((i + 1) == 13)
                        {
                            retStr += "13th : ";
                        }
                        else if ((i + 1) == 14)
                        {
                            retStr += "14th : ";
                        }
                        else if ((i + 1) == 15)
                        {
                            retStr += "15th : ";
                        }
                        else if ((i + 1) == 16)
                        {
                            retStr += "16th : ";
                        }
                        else if ((i + 1) == 17)
                        {
                            retStr += "17th : ";
                        }
                        else if ((i + 1) == 18)
                        {
                            retStr += "18th : ";
                        }
                        else if ((i + 1) == 19)
                        {
                            retStr += "19th : ";
                        }
                        else if ((i + 1) == 20)
                        {
                            retStr += "20th : ";
                        }
                        else if ((i + 1) == 21)
                        {
                            retStr += "21st : ";
                        }
                        else if ((i + 1) == 22)
                        {
                            retStr += "22nd : ";
                        }
                        else if ((i + 1) == 23)
                        {
                            retStr += "23rd : ";
                        }
                        else if ((i + 1) == 24)
                        {
                            retStr += "24th : ";
                        }
                        else if ((i + 1) == 25)
                        {
                            retStr += "25th : ";
                        }
                        else if ((i + 1) == 26)
                        {
                            retStr += "26th : ";
                        }
                        else if ((i + 1) == 27)
                        {
                            retStr += "27th : ";
                        }
                        else if ((i + 1) == 28)
                        {
                            retStr += "28th : ";
                        }
                        else if ((i + 1) == 29)
                        {
                            retStr += "29th : ";
                        }
                        else if ((i + 1) == 30)
                        {
                            retStr += "30th : ";
                        }
                        else
                        {
                            retStr += (i + 1) + "th : ";
                        }
                        retStr += GetPrize(i + 1).ToString("C0") + Environment.NewLine;
                    }
                }
                return retStr;
            }
        }

        #region PaySchedule1

        private PayoutSchedule _paySchedule;

        public PayoutSchedule PaySchedule1
        {
            get { return _paySchedule; }

            set
            {
                _paySchedule = value;
                NotifyPropertyChanged("PaySchedule1");
            }

        }

        #endregion

        #region HoldbackPercentage

        private int holdbackPercentage;

        /// <summary>
        /// Changing the holdback recomputes all payouts through SetPayoutsFixed before raising the
        /// notification.
        /// </summary>
        public int HoldbackPercentage
        {
            get { return holdbackPercentage; }

            set
            {
                holdbackPercentage = value;
                {
                    // calc total payouts in case there are any for this tournament and redistribute
                    SetPayoutsFixed();
                    NotifyPropertyChanged("HoldbackPercentage");
                }
            }

        }

        #endregion

        #region HoldbackPool

        private int holdbackPool;

        public int HoldbackPool
        {
            get { return holdbackPool; }

            set
            {
                holdbackPool = value;
                NotifyPropertyChanged("HoldbackPool");
            }

        }

        #endregion

        #region ChipsStart

        private int _chipsStart;

        /// <summary>
        /// Get and set the # chips assigned to each player at start of tournament
        /// </summary>
        public int ChipsStart
        {
            get { return _chipsStart; }

            set
            {
                // Order: notify, raise ChipsStartChanged, then recompute the average stack, which
                // may itself set AvgStack and raise ChipsAverageChanged.
                _chipsStart = value;
                NotifyPropertyChanged("ChipsStart");
                NotifyPropertyChanged("ChipsStartString");
                OnChipsStartChanged();
                SetAvgStack();
                NotifyPropertyChanged("PreStartMessage");
            }

        }

        #endregion

        #region ChipsStartString

        public string ChipsStartString
        {
            get { return "Starting Stack" + Environment.NewLine + ChipsStart; }
        }

        #endregion

        #region ChipsRebuy

        private int _rebuyChips;

        /// <summary>
        /// Get and set the # chips assigned to rebuys
        /// </summary>
        public int RebuyChips
        {
            get { return _rebuyChips; }

            set
            {
                // Also set by the BlindStruct setter, which copies ChipsStart here, and zeroed
                // when rebuys are closed.
                _rebuyChips = value;
                NotifyPropertyChanged("RebuyChips");
                OnChipsRebuyChanged();
                SetAvgStack();
            }

        }

        #endregion
        #region AvgStack

        public int AvgStack
        {
            get { return _avgStack; }
            set
            {
                // Set by SetAvgStack; the setter raises both notifications and the
                // ChipsAverageChanged event.
                _avgStack = value;
                NotifyPropertyChanged("AvgStack");
                NotifyPropertyChanged("AvgStackString");
                OnAvgStack();
            }
        }

        #endregion
        #region AvgStackString 

        public string AvgStackString
        {
            get { return "Average Stack" + Environment.NewLine + _avgStack; }
        }

        #endregion

        public int UnbustedRegisteredPlayersCount
        {
            get
            {
                // Counted afresh on every read from CompositePlayers, which must not be null. It
                // counts players both registered and not busted.
                int count = 0;
                foreach (Player player in CompositePlayers)
                {
                    if (player.IsRegistered && !player.IsBusted)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public string RemainingPlayersCountString
        {
            get { return UnbustedRegisteredPlayersCount + " Remaining" ; }
        }
        #endregion

        #region Event Handling Stuff

        #region EventDelegate

        /// <summary>
        /// Delegate for the per-tick clock event; the PokerTimerEvent argument carries minutes and
        /// seconds left.
        /// </summary>
        public delegate void TournamentTimerChangedEventHandler(object sender, PokerTimerEvent e);

        #endregion

        #region TimerChanged

        /// <summary>
        /// Explicit NonSerialized backing field for the TimerChanged event; OnTimedEvent and
        /// OnBreakTimedEvent invoke it directly.
        /// </summary>
        [NonSerialized]
        private TournamentTimerChangedEventHandler TournamentTimerChangedEventHandlerVariable;

        /// <summary>
        /// Fires on every tick of the tournament clock with the time remaining
        /// </summary>
        public event TournamentTimerChangedEventHandler TimerChanged
        {
            add { TournamentTimerChangedEventHandlerVariable += value; }
            remove { TournamentTimerChangedEventHandlerVariable -= value; }
        }

        #endregion
        #region Math Functions

        /// <summary>
        /// return true if player has busted on bubble
        /// </summary>
        private bool IsBubble(int place)
        {
            // A place is the bubble when it pays nothing and the place just above it pays
            // something. With 3 places paid, place 4 is the bubble, and place 1 never is because
            // GetPrize(0) returns 0.
            decimal curPrize = GetPrize(place);
            decimal nextPrize = GetPrize(place - 1);

            if (curPrize == 0 && nextPrize != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calculate sequential finish by counting busted players 
        /// (so this would not work for pre-busted, which needs to be entered before players are busted in order)
        /// </summary>
        private int CalcBustedPlayersPlace()
        {
            // Registered count minus busted players, which is the place of the next player to
            // bust: 12 registered with 4 busted gives 8. BustPlayer calls it before marking the
            // player busted.
            int finish = RegisteredPlayerCount;
            foreach (Player player in PlayersList)
            {
                if (player.IsBusted)
                {
                    finish--;
                }
            }
            return finish;
        }
        #endregion
        /// <summary>
        /// Calc number of payout places based on number of registered players
        /// 1-4 = x1 (Winner gets all, aka "No Limit Scale")
        /// 5-10 = x2
        /// 10-14 = x3
        /// 15-20 = x4
        /// 21-30 = x5
        /// </summary>
        public int CalcPayoutPlaces(int Playercount = 0)
        {
            int places = 0;
            // A count of 0 means the default: registered players plus rebuys plus double add-ons,
            // so 8 players and 2 rebuys count as 10 entries.
            if (Playercount == 0)
            {
                Playercount = RegisteredPlayerCount;
                Playercount += RebuyCount + DblAddOnCount;
            }

            // In the code, under 5 entries pay 1, 5 to 9 pay 2, 10 to 14 pay 3, 15 to 20 pay 4, 21
            // to 30 pay 5 and 31 to 40 pay 6.
            if (Playercount < 5)
            {
                places = 1;
            }
            else if (Playercount < 10)
            {
                places = 2;
            }
            else if (Playercount < 15)
            {
                places = 3;
            }
            else if (Playercount < 21)
            {
                places = 4;
            }
            else if (Playercount < 31)
            {
                places = 5;
            }
            else if (Playercount < 41)
            {
                places = 6;
            }
            else
            {
                // Beyond 40, the smallest place count from 7 upward whose integer quotient is 10
                // or less: 41 gives 41 / 7 = 5, so 7 places, and 100 tries 7, 8 and 9 before 100 /
                // 10 = 10 stops it at 10 places.
                for (places = 7; ((Playercount / places) > 10); places++)
                {
                    // just incrementing places to divide alloted players of 10 into less then 10
                }
            }
            return places;
        }

        private void SetPrizePool()
        {
        }

        /// <summary>
        /// Set how much each paid place wins.
        /// </summary>
        public void SetPayoutsFixed()
        {
            // if called early, could be null, so test
            if (CompositePlayers == null)
            {
                return;
            }

            PayCalculator.setPayoutsFixed(this);
            // PlacesBeingPaid is taken from the list PayCalculator fills, so GetPrize never
            // indexes past its end.
            PlacesBeingPaid = PayoutsEachPlace.Count;

            OnPayoutCalculationsChanged();
            NotifyPropertyChanged("PayoutString");
            NotifyPropertyChanged("PayoutStringVerbose");

        }

        #region PrizePercent
        /// <summary>
        /// Return Percent of Prizee Pool that a place finished will win (adjusting for pay places too low and too high for given structure
        /// </summary>
        private decimal PrizePercent(int PlacesPaid, int PlayerFinishPlace)
        {
            if (PlacesBeingPaid > PayStructure.Count)
            {
                return 0;
            }
            return (decimal)(PayStructure[PlayerFinishPlace - 1].WinPercent * .01);
        }
        #endregion

        #region GetPrizePercent
        private decimal GetPrizePercent(int PlayerFinishPlace)
        {
            return PrizePercent(PlacesBeingPaid, PlayerFinishPlace);
        }
        #endregion

        #region AddUnseatedError
        public void SeatingErrorCheck()
        {
            // Runs only after the first shuffle. Old NotSeatedError entries are removed first,
            // then one is added for each player who is not busted and has no table, so repeated
            // calls do not pile up duplicates.
            if (_tablesShuffled)
            {
                Errors.RemoveErrorCode("NotSeatedError");
                IEnumerable<Player> UnseatedPlayers = from p in CompositePlayers where (!p.IsBusted) && (p.TableTag == null) select p;
                foreach (Player player in UnseatedPlayers)
                {
                    Errors.Add(new PokerError("Unseated Player: " + player.NameNickName, "NotSeatedError"));
                }
            }
        }
        #endregion

        #region CreateTables
        private void CreateTables()
        {
            Table curTable = null;
            if (TableList != null)
            {
                return;      // don't try to recreate;
            }
            TableList = new Tables();
            // Whole tables first, then the loop below adds one more while the remainder is
            // unseated: 23 players at 10 a table gives 2, then 3, since 30 covers 23; 20 players
            // stay at 2, and no unbusted players give no tables.
            int tablesRequired = UnbustedRegisteredPlayersCount / MaxPlayersPerTable;
            for (; (tablesRequired * MaxPlayersPerTable) < UnbustedRegisteredPlayersCount; tablesRequired++)
            {
                // no code, but we want remainder of whole numbers to create additional tables at end
            }

            for (int i = 0; i < tablesRequired; i++)
            {
                curTable = null;
                // Only the first TablePreferences.Count tables look for a preferred name; the rest
                // are named "Table n" with n counted from 1.
                if (i < TablePreferences.Count)
                {
                    // The preferred table name is the one whose KeepPriority equals the table
                    // number. If several match, the last one wins; if none does, the table gets
                    // the plain name below.
                    IEnumerable<string> TableSet = from s in TablePreferences where s.KeepPriority == (i + 1) select s.TableName;
                    foreach (string s in TableSet)
                    {
                        curTable = new Table(this, s, MaxPlayersPerTable);
                    }
                }
                if (curTable == null)
                {
                    curTable = new Table(this, "Table " + (i + 1), MaxPlayersPerTable);
                }
                TableList.Add(curTable);
            }
        }
        #endregion

        #region Move Players
        public void MovePlayer(Player player, Table newTable, int newSeat)
        {
            // Nothing happens when the seat is taken or the player is not seated, and no MoveOrder
            // is recorded for this move.
            if (newTable.SeatIsAvailable(newSeat) && player.TableTag != null)
            {
                Table oldTable = (Table)player.TableTag;
                oldTable.UnseatPlayer(player);
                newTable.SeatPlayer(newSeat, player);
                player.TableTag = newTable;
            }
        }

        #region test to see if default table is unbalanced
        private void TestForUnbalancedTable()
        {
            // Runs FixUnbalancedTable until a pass reports no move, so each pass works from the
            // seating left by the one before.
            for (bool fixesMade = true; fixesMade; fixesMade = FixUnbalancedTable())
            {
                // loop handles table changes, deleted ends, etc...i.e., keep checking until standards are met or not possible
            }
        }
        #endregion
        private bool FixUnbalancedTable()
        {
            // Returns true only when a player was moved and at least one table remains, which is
            // what ends the loop in TestForUnbalancedTable.
            bool tablesMoved = false;   // indicates whether the change to any or all tables needed to occur
            bool moved = false;         // indicates whether a player under consideration in our loop was successfully moved
            Table tableToMove;          // table to move player on, if we decide to
            Player playerToMove=null;   // placeholder for random player we find
            if (TableList == null)      // if no tables, get out
            {
                return tablesMoved;
            }

            int index = 0;

            int openSeatCount = 0;
            foreach (Table table in TableList)
            {
                // Total of empty seats across all tables.
                openSeatCount += table.GetOpenSeatsCount();        // we have empty tables, so fix and seat before doing anything else
            }

            // this fixes empty tables
            if (openSeatCount == MaxPlayersPerTable)
            {
                Table deleteMeTable = TableList[TableList.Count - 1];
                TableList.Remove(deleteMeTable);
                Players PlayersToSeat = deleteMeTable.SeatedPlayers;
                // Each sweep seats at most one player at each table with a free seat, on a random
                // open seat, and records a MoveOrder for each move.
                while (PlayersToSeat.Count > 0)
                {
                    foreach (Table table in TableList)
                    {
                        if (table.GetOpenSeatsCount() > 0 && PlayersToSeat.Count > 0)
                        {
                            index = table.GetRandomOpenSet();
                            deleteMeTable.UnseatPlayer(PlayersToSeat[0]);
                            table.SeatPlayer(index, PlayersToSeat[0]);
                            PlayersToSeat[0].TableTag = table;
                            MoveOrders.Add(new MoveOrder(PlayersToSeat[0], table, index));
                            PlayersToSeat.RemoveAt(0);
                            tablesMoved = true;
                        }
                    }
                }
                TableList.Remove(deleteMeTable);
            }
            else           // balance table size due to busts (more than one space difference)
            {
                // Finds the highest and lowest seated counts; the smallest table is the first
                // table found with the lowest count.
                Table smallestTable = null;
                int maxSeatedCount = 0;
                int minSeatedCount = 20;
                int seatCount = 0;
                Tables fullestTables = new Tables();
                foreach (Table table in TableList)
                {
                    seatCount = table.SeatedPlayerCount;
                    if (seatCount > maxSeatedCount)
                    {
                        maxSeatedCount = seatCount;
                    }
                    if (seatCount < minSeatedCount)
                    {
                        minSeatedCount = seatCount;
                        smallestTable = table;
                    }
                }
                fullestTables.Clear();

                // Only a spread of two or more moves a player: tables of 9 and 7 move one player
                // from a 9 to the 7, while 9 and 8 are left as they are.
                if ((maxSeatedCount - minSeatedCount) > 1)
                {
                    {
                        foreach (Table bigTable in TableList)
                        {
                            if (bigTable.SeatedPlayerCount == maxSeatedCount)
                            {
                                if (bigTable.SeatedPlayerCount > 0)
                                {
                                    fullestTables.Add(bigTable);
                                }
                                else
                                {
                                    index = 0;
                                }
                            }
                        }
                    }

                    seatCount = 0;
                    Random rnd = new Random();
                    // Random.Next with an upper bound of Count returns 0 through Count - 1,
                    // choosing one of the fullest tables at random when several tie.
                    int rndIndex = rnd.Next(0, fullestTables.Count());   // default to first table

                    tableToMove = smallestTable;
                    playerToMove = fullestTables[rndIndex].GetRandomSeatedPlayer();
                    // If the chosen table has no seated player, nothing moves and the pass reports
                    // no change.
                    if (playerToMove == null)
                    {
                        index = 0;
                    }
                    else
                    {
                        index = tableToMove.GetRandomOpenSet();
                        fullestTables[rndIndex].UnseatPlayer(playerToMove);
                        tableToMove.SeatPlayer(index, playerToMove);
                        playerToMove.TableTag = tableToMove;
                        MoveOrders.Add(new MoveOrder(playerToMove, tableToMove, index));
                        tablesMoved = true;
                    }
                }
            }


            // Call to let user know we moved some players
            if (tablesMoved)
            {
                PlayEventSound("MoveOrder");
                foreach (Table table in TableList)
                {
                    table.SeatedPlayersWithNull = table.SeatedPlayersWithNull; // we set the sit players to generate the events to refresh the ui image
                    moved = true;
                }
            }

            // After any bust, every pass sets each table's ButtonSeat to -1.
            if (BustedPlayerCount > 0)
            {
                foreach (Table table in TableList)
                {
                    table.ButtonSeat = -1;
                }
            }

           
            return moved;
        }
        #endregion

        #endregion
        #region LogEntry
        public void LogEntry(string entry)
        {
            // New entries go in front, separated by a blank line: with "A" logged, adding "B"
            // gives "B", a blank line, then "A". On the first call Log is null and concatenates as
            // empty.
            Log = entry + Environment.NewLine + Environment.NewLine + Log;
        }
        #endregion

        #region ShufflePlayersIntoTables
        public void ShufflePlayersIntoTables()
        {
            // Runs only once, while no tables exist; ReShufflePlayersIntoTables is the way to seat
            // players again.
            if (TableList != null)
            {
                return;     // can't shuffle twice
            }
            Errors.RemoveErrorCode("unbalancedTable");
            CreateTables();

            Players players = new Players();
            // copy active players
            foreach (Player player in CompositePlayers)
            {
                if (player.IsRegistered && !player.IsBusted)
                {
                    players.Add(player);
                }
            }

            // Only registered players who are not busted go to Table.ShuffleIntoTables, along with
            // the tables created above as an array.
            Table.ShuffleIntoTables(players, TableList.ToArray());
            foreach (Table curTable in TableList)
            {
                curTable.SetButton();
            }
            _tablesShuffled = true;
            // The log reports RegisteredPlayerCount, which includes busted players, not the number
            // seated.
            LogEntry(RegisteredPlayerCount + " Players shuffled into random seats at " + TableList.Count + " tables.");
            PokerData.SaveTournament(this);
        }
        #endregion

        public void ReShufflePlayersIntoTables()
        {
            // Clearing TableList lets CreateTables build a new set sized to the current unbusted
            // players, so the earlier tables are dropped and everyone is shuffled again.
            TableList = null;
            Errors.RemoveErrorCode("unbalancedTable");
            CreateTables();

            Players players = new Players();
            // copy active players
            foreach (Player player in CompositePlayers)
            {
                if (player.IsRegistered && !player.IsBusted)
                {
                    players.Add(player);
                }
            }

            Table.ShuffleIntoTables(players, TableList.ToArray());
            _tablesShuffled = true;

            foreach (Table curTable in TableList)
            {
                curTable.SetButton();
            }

            LogEntry(RegisteredPlayerCount + " Players shuffled into random seats at " + TableList.Count + " tables.");
            PokerData.SaveTournament(this);
        }
        #region RegisterPlayer
        /// <summary>
        /// Register players en mass by ID list (for adding dummy player list to higher-functioning list
        /// </summary>
        public void RegisterPlayer(ref Players Playrs, int cash, int chips)
        {
            // _groupAdd stops the single-player overload from doing its own counting, logging and
            // saving. The players newly registered are counted once, after the loop.
            _groupAdd = true;
            // Count before the loop; the difference afterwards counts only newly registered
            // players, since players already registered are skipped. A list of 5 with one already
            // registered adds 4.
            int registeredBefore = CompositePlayers.Count;
            foreach (Player player in Playrs)
            {
                // Each call still runs TestForUnbalancedTable and a save for that player; only the
                // counting, logging and notifications wait for the end.
                RegisterPlayer(player.id, cash, chips);
            }
            // The log line reports the size of the list passed in, not the number actually added.
            LogEntry(Playrs.Count + " test players registered for $" + cash + " buyin and " + chips + " starter chips.");
            RegisteredPlayerCount += CompositePlayers.Count - registeredBefore;
            RemainingPlayersCount += CompositePlayers.Count - registeredBefore;
            SetPayoutsFixed();
            SetAvgStack();
            OnRegisteredListChanged();
            NotifyPropertyChanged("UnbustedRegisteredPlayersCount");
            NotifyPropertyChanged("RemainingPlayersCountString");
            ValidateFixedPayout();
            SeatingErrorCheck();
            PokerData.SaveTournament(this);
            _groupAdd = false;
        }

        public void RegisterPlayer(bool noRegister)        // ugly since we have two register overloads the same (with ref on first object), but done to save time
        {
            _groupAdd = true;
            // The parameter is not used. Assigning each count to itself raises its notifications,
            // and the rest repeats the refresh that ends a group registration.
            RegisteredPlayerCount = RegisteredPlayerCount;
            RemainingPlayersCount = RemainingPlayersCount;
            SetPayoutsFixed();
            SetAvgStack();
            OnRegisteredListChanged();
            NotifyPropertyChanged("UnbustedRegisteredPlayersCount");
            NotifyPropertyChanged("RemainingPlayersCountString");
            ValidateFixedPayout();
            SeatingErrorCheck();
            PokerData.SaveTournament(this);
            _groupAdd = false;
        }

        /// <summary>
        /// register player and keep track of count while moving player data to registered list
        /// </summary>
        public void RegisterPlayer(ref Player Playr, int cash, int chips)
        {
            // A null player, as from an unmatched id, only recomputes payouts and the average
            // stack.
            if (Playr == null)
                // non-existent player (called from ui.  the drop down would have changed and they didn't select correct name - we let it go through
            {
                SetPayoutsFixed();
                SetAvgStack();
                return;
                
            }
            // Registering a player who is already registered changes nothing.
            if (Playr.IsRegistered)                             // ignore if they are already registered (bust/rebuy?)
            {
                return;
            }

            Playr.IsRegistered = true;
            // The two false flags mark the initial buy-in; Rebuy passes true, false and DblAddOn
            // passes false, true.
            BuyinRecord newRecord = new BuyinRecord(Playr.id, cash, chips, false, false);      // initial player buyin record
            Playr.AddBuyinRecord(newRecord);
            CompositePlayers.AddPlayer(Playr);
            // A new entrant pushes each busted player one place further down, so the player who
            // busted 10th of 10 becomes 11th of 11.
            foreach (Player busted in PlayersList)
            // inadvertent bust, then used button to bring them back in (but they were in wrong seat and? wrong place)
            {
                if (busted.IsBusted)
                {
                    busted.Place += 1;
                }
            }
            // Only single registrations do the counting, logging, checks and save here; group
            // registration does them once after its loop.
            if (!_groupAdd)
            {
                LogEntry(Playr.NameNickName + " registered for $" + cash + " and received " + chips + " starter chips.");
                RegisteredPlayerCount += 1;
                RemainingPlayersCount += 1;
                SetPayoutsFixed();
                SetAvgStack();
                OnRegisteredListChanged();
                NotifyPropertyChanged("UnbustedRegisteredPlayersCount");
                NotifyPropertyChanged("RemainingPlayersCountString");
                NotifyPropertyChanged("PreStartMessage");
                ValidateFixedPayout();
                SeatingErrorCheck();
                PokerData.SaveTournament(this);
            }
        }


        /// <summary>
        /// Get Player based on playerid (hashid)
        /// </summary>
        public void RegisterPlayer(int PlayrID, int cash, int chips)
        {
            // An id of -1 only refreshes payouts, average stack and the count strings, and
            // registers no one.
            if (PlayrID == -1)        //non-existent player (called from ui.  the drop down would have changed and they didn't select correct name - we let it go through
            {
                SetPayoutsFixed();
                SetAvgStack();
                NotifyPropertyChanged("RebuyCount");
                NotifyPropertyChanged("RebuyCountString");
                NotifyPropertyChanged("DblAddOnCount");
                NotifyPropertyChanged("DblAddOnString");
                NotifyPropertyChanged("PreStartMessage");
                return;

            }
            Player Playr = null;
            // Looks the id up in the full player list; if several match the last one wins, and if
            // none does, null goes on to the ref overload, which then does nothing but recompute.
            IEnumerable<Player> testPlayer = from p in PlayersList where p.id == PlayrID select p;
            foreach (Player player in testPlayer)
            {
                Playr = player;
            }
            RegisterPlayer(ref Playr, cash, chips);
            // Any old unbalanced-table error is cleared before the tables are checked again for
            // the new player.
            Errors.RemoveErrorCode("unbalancedTable"); ;
            TestForUnbalancedTable();
            PokerData.SaveTournament(this);
        }
        #endregion

        #region WarningCheck
        private void ValidateFixedPayout()
        {
            // SetStructureHealth is given the registered count and the error list, and a non-empty
            // result plays the Error sound.
            if (PayScheduleFixed.SetStructureHealth(RegisteredPlayerCount, Errors) != "")
            {
                PlayEventSound("Error");
            }
        }

        #endregion

        #region Unregister
        /// <summary>
        /// Move a player from registered players to the plain old player database list (use to listen to events, change ui, etc..)
        /// </summary>
        public void UnregisterPlayer(ref Player removalPlayer)
        {
                if (removalPlayer.IsBusted)
                {
                    // This reverses the registration steps: the busted count, the busted places
                    // (each one below the player's own moves up by one) and the player counts (a
                    // busted player no longer counts as remaining).
                    BustedPlayerCount -= 1;
                }
                else
                {
                    RemainingPlayersCount -= 1;
                }
                // The player is removed from the registered list before the places are shifted.
                CompositePlayers.Remove(removalPlayer);
                foreach (Player busted in PlayersList)
                // inadvertent bust, then used button to bring them back in (but they were in wrong seat and? wrong place)
                {
                    // If the removed player was still in play, every busted place moves up by one;
                    // if they were busted, only places worse than theirs do. With busts at 10, 9
                    // and 8, removing the player at 9 turns the 10 into 9 and leaves 8 unchanged.
                    if (busted.IsBusted && (!removalPlayer.IsBusted || busted.Place > removalPlayer.Place))
                    {
                        busted.Place -= 1;
                    }
                }
                removalPlayer.Unregister();
                OnRegisteredListChanged();
                // Registered count, payouts and average stack are updated after the player is
                // gone, so the new payouts use the smaller field.
                RegisteredPlayerCount -= 1;
                SetPayoutsFixed();
                SetAvgStack();
                NotifyPropertyChanged("RegiseredPlayerCountString");
                NotifyPropertyChanged("RemainingPlayersCountString");
            NotifyPropertyChanged("UnbustedRegisteredPlayersCount");
            NotifyPropertyChanged("RebuyCount");
            NotifyPropertyChanged("RebuyCountString");
            PokerData.SaveTournament(this);
        }

        /// <summary>
        /// Move a player from registered players to the plain old player database list (use to listen to events, change ui, etc..)
        /// </summary>
        public void UnregisterPlayer(int PlayrID)
        {
            // The id must belong to a known player, since the result is used without a null check.
            Player Playr = GetPlayer(PlayrID);
            UnregisterPlayer(ref Playr);
            LogEntry(Playr.NameNickName + " unregistered.");
            TestForUnbalancedTable();
            PokerData.SaveTournament(this);
        }
        #endregion

        #region MinutesPlayed
        /// <summary>
        /// Simple function to calculate the minutes played
        /// </summary>
        private int MinutesPlayed()
        {
            // Convert.ToInt16 rounds the total minutes to the nearest whole minute, so 90.6
            // minutes gives 91; the short value is then widened to int.
            TimeSpan span = DateTime.Now.Subtract(_beginTime);

            return Convert.ToInt16(span.TotalMinutes);
        }
        #endregion

        #region BustPlayer
        /// <summary>
        /// Bust player with place being count of registered players remaining
        /// </summary>
        public void BustPlayer(int PlayrID, int HitmanID)
        {
            // The id must exist, and only registered players can be busted; for others the call
            // does nothing.
            Player finishedPlayer = GetPlayer(PlayrID);
            if (finishedPlayer.IsRegistered)
            {
                // The place is computed before IsBusted is set, so the player is not counted among
                // the already busted: 12 registered with 4 busted gives place 8.
                int Place = CalcBustedPlayersPlace();
                finishedPlayer.IsBusted = true;
                finishedPlayer.LevelBusted = CurrentLevel;
                finishedPlayer.Hitman = GetPlayer(HitmanID);
                finishedPlayer.MinutesPlayed = MinutesPlayed();
                finishedPlayer.Place = Place;
                finishedPlayer.IsBubble = IsBubble(Place);
                Table oldTable = (Table)finishedPlayer.TableTag;
                BustedPlayerCount += 1;
                // Places past PlacesBeingPaid get 0 from GetPrize.
                finishedPlayer.CashPrize = GetPrize(Place);
                if (BountyTournament)
                {
                    // The bounty goes to the eliminating player, looked up by HitmanID.
                    finishedPlayer.Hitman.Bounties.Add(new Bounty(finishedPlayer, BountyAmount));
                }

                LogEntry(finishedPlayer.NameNickName + " finishes in " + Place + " place.");

                // The player's table is captured before TableTag is cleared, so the seat can be
                // freed; a player with no table is simply cleared.
                if (oldTable != null)
                {
                    oldTable.UnseatPlayer(finishedPlayer);
                }
                finishedPlayer.TableTag = null;
                // Tables are rebalanced right after the seat is freed, before the remaining count
                // is lowered.
                TestForUnbalancedTable();
                RemainingPlayersCount -= 1;
                // A second-place bust leaves one player, and the eliminating player is taken as
                // the winner: given place 1 and the first prize, then the tournament is marked
                // complete and the clock paused.
                if (Place == 2)
                {
                    finishedPlayer = finishedPlayer.Hitman;
                    finishedPlayer.Hitman = null;
                    finishedPlayer.LevelBusted = CurrentLevel;
                    finishedPlayer.MinutesPlayed = MinutesPlayed();
                    finishedPlayer.Place = 1;
                    finishedPlayer.CashPrize = GetPrize(1);
                    finishedPlayer.IsBubble = false;
                    TournamentIsComplete = true;                        // no handlers exist yet
                    PauseTimer();
                    // OnTournamentFinsished builds FinishString, so the log entry two steps later
                    // holds the finished text.
                    OnTournamentFinsished();
                    LogEntry("Tournamend complete " + DateTime.Now.ToLongTimeString());
                    LogEntry(FinishString);
                }
                SetAvgStack();
                NotifyPropertyChanged("RemainingPlayersCountString");
                NotifyPropertyChanged("UnbustedRegisteredPlayersCount");
                PokerData.SaveTournament(this);
            }
        }
        #endregion

        #region SetPlayerPayouts
        private void SetPlayerPayouts()
        {
            // Reapplies bubble and prize to every player with a place, after UnbustPlayer has
            // shifted places.
            foreach (Player player in CompositePlayers)
            {
                if (player.Place != 0)
                {
                    player.IsBubble = IsBubble(player.Place);
                    player.CashPrize = GetPrize(player.Place);
                }
            }
        }

        /// <summary>
        /// Restore a busted player to the tournament and shift the finish places back
        /// </summary>
        public void UnbustPlayer(int PlayrID)
        {
            // Reopening a finished tournament is logged and re-notified here; the flag is also
            // cleared below in every case.
            if (TournamentIsComplete)
            {
                LogEntry("Tournament reset to running state");
                TournamentIsComplete = false;
                NotifyPropertyChanged("PauseMessage");          
            }
            Player unfinishedPlayer = GetPlayer(PlayrID);
            TournamentIsComplete = false;                   // Since unbusting someone could change this
            if (unfinishedPlayer.IsRegistered && unfinishedPlayer.IsBusted)
            {
                foreach (Player player in CompositePlayers)
                {
                    // Players who busted after the restored one hold lower place numbers and each
                    // move down by one. With 10 players and busts at 10, 9 and 8, restoring the
                    // player at 9 turns the 8 into 9 and leaves the 10.
                    if (player.Place != 0 && player.Place < unfinishedPlayer.Place)
                    {
                        player.Place += 1;
                    }

                    // remove any bounties held by busted player for the unbusted player
                    if (player.Bounties.Count > 0)
                    {
                        // Bounties for the restored player are gathered first and removed in a
                        // second loop, so the collection being enumerated is not changed during
                        // the enumeration.
                        Bounties unbountyThisPlayer = new Bounties();
                        foreach (Bounty bounty in player.Bounties)
                        {
                            if (PlayrID == bounty.BustedPlayer.id)
                            {
                                unbountyThisPlayer.Add(bounty);      
                            }
                        }
                        foreach (Bounty bounty in unbountyThisPlayer)
                        {
                            player.Bounties.Remove(bounty);     
                        }
                    }
                }

                LogEntry(unfinishedPlayer.NameNickName + " restored to tournament (bust record removed).");
                // Resets every bust field, so the player is back in play with no place or prize.
                unfinishedPlayer.IsBusted = false;
                unfinishedPlayer.LevelBusted = 0;
                unfinishedPlayer.Hitman = null;
                unfinishedPlayer.MinutesPlayed = 0;
                unfinishedPlayer.Place = 0;
                unfinishedPlayer.CashPrize = 0;
                unfinishedPlayer.IsBubble = false;
                TestForUnbalancedTable();
                RemainingPlayersCount += 1;
                BustedPlayerCount -= 1;
                SetAvgStack();
                // Prizes and bubble flags are reapplied after the places have shifted, since a
                // place can move into or out of the paid range.
                SetPlayerPayouts();
                NotifyPropertyChanged("RemainingPlayersCountString");
                NotifyPropertyChanged("UnbustedRegisteredPlayersCount");
                PokerData.SaveTournament(this);
            }
        }
        #endregion

        #region Rebuy
        public void Rebuy(int PlayrID, int cash, int chips)
        {
            // Ignored while rebuys are closed or the player is not registered; the id must belong
            // to a known player.
            if (!AllowRebuys)
            {
                return;
            }
            Player rebuyingPlayer = GetPlayer(PlayrID);
            if (rebuyingPlayer.IsRegistered)
            {
                // The flags true, false mark the record as a rebuy, which the player's RebuyCount
                // and the tournament's RebuyCount reflect.
                BuyinRecord newRecord = new BuyinRecord(PlayrID, cash, chips, true, false);
                rebuyingPlayer.AddBuyinRecord(newRecord);
                SetAvgStack();
                SetPayoutsFixed();
                NotifyPropertyChanged("RebuyCount");
                NotifyPropertyChanged("RebuyCountString");
                LogEntry("Rebuy completed for " + rebuyingPlayer.NameNickName);
                PokerData.SaveTournament(this);
            }
        }
        #endregion dblAddOn
        /// <summary>
        /// Parameters are in the order id, chips, cash, while BuyinRecord takes cash before chips.
        /// Neither overload checks registration, and the id must exist.
        /// </summary>
        public void DblAddOn(int PlayrID, int Chips, int Cash)
        {
            Player DblAdder = GetPlayer(PlayrID);
            BuyinRecord newRecord = new BuyinRecord(PlayrID, Cash, Chips, false, true);
            DblAdder.AddBuyinRecord(newRecord);
            SetAvgStack();
            SetPayoutsFixed();
            NotifyPropertyChanged("DblAddOnCount");
            NotifyPropertyChanged("DblAddOnString");
            NotifyPropertyChanged("PreStartMessage");
            LogEntry("Double add on completed for " + DblAdder.NameNickName);
            PokerData.SaveTournament(this);
        }

        public void DblAddOn(int PlayrID)
        {
            Player DblAdder = GetPlayer(PlayrID);
            // This overload charges the standard BuyIn and gives ChipsStart chips.
            BuyinRecord newRecord = new BuyinRecord(PlayrID, BuyIn, ChipsStart, false, true);
            DblAdder.AddBuyinRecord(newRecord);
            SetAvgStack();
            SetPayoutsFixed();
            NotifyPropertyChanged("DblAddOnCount");
            NotifyPropertyChanged("DblAddOnString");
            LogEntry("Double add on completed for " + DblAdder.NameNickName);
            PokerData.SaveTournament(this);
        }

        #region GetPrize

        public decimal GetPrize(int FinishPlace)
        {
            // Places below 1 and beyond PlacesBeingPaid pay 0; otherwise the place is a 1-based
            // index into PayoutsEachPlace. With 3 places paid, GetPrize(3) returns the third
            // amount and GetPrize(4) returns 0.
            if (FinishPlace < 1)
            {
                return 0;
            }
            if (PlacesBeingPaid >= FinishPlace)
            {
                return PayoutsEachPlace[FinishPlace - 1];
            }
            return 0;
        }
        #endregion

        #region IsBusted
        public bool IsBusted(int PlayrID)
        {
            // The id must belong to a known player.
            Player Playr = GetPlayer(PlayrID);
            return Playr.IsBusted;
        }

        #endregion

        #region TournamentTimerFunctions
        #region StartTimer
        public void StartTimer()
        {
            if (!TournamentHasStarted)
            {
                // This first start marks the tournament as begun. BeginTime stays from here on,
                // so the minutes played count from the start of the tournament.
                BeginTime = DateTime.Now;
                LogEntry("Tournament clock initiated");
                LogEntry("Begin Level " + _currentLevel + " " + DateTime.Now.ToLongTimeString());
                CurrentLevel = 1;  // if starting clock is not building, something is wrong!  we should init this before to 1 just for safety!
                PlayEventSound("ClockStart");
            }

            // Starts the level clock only when it is not running and the tournament is not
            // complete; the events and notifications after this block run either way.
            if ((!_timerRunning) && (!TournamentIsComplete))         // don't start a finished tourney
            {
                // Pressing start during a chip up or break stops the break clock and goes straight
                // to the next level, ending the break early.
                if (ChipUpActive || BreakActive)
                {
                    _breakTimer.Stop();
                    OnNewLevel();       // chip up to break or chip up to end of break
                }

                // ok, this is a mess, but we often have parts of a second in our timer, and we want to reset the tick count
                //    (time offset) to have that initial offset, so if the timer was elapsed for example 22.4355 seconds,
                //    the tick time needs to be set to the current time - 22.43335 due to all the math later - this sucks
                //    because if we elapsed 1000 ms, then stopped and started, we start and tick with only .4335 loss, but
                //    if we reduce time by 1 second, then set the per tick counter to 1 second less, we lose 38 seconds for
                //    all the rest of teh day!  hence this hack...only matters when tourney is started / paused
                if (_timerElapsedSeconds != 0)
                {                    
                    _timeHackTicks = DateTime.Now.AddMilliseconds(-(_timerElapsedSeconds)).Ticks;
                }
                else
                {
                    _timeHackTicks = DateTime.Now.Ticks;
                }

                // OnNewLevel raises CurrentLevel from 0 to 1 and loads that level's structure.
                if (CurrentLevel == 0)
                {
                    OnNewLevel();      //odd case that happened once when starting....
                }
                _timer.Start();
                _timerRunning = true;
                TimerIsPaused = false;

                //when button hit, we know this is being starting (a break or chip up would have started and ended the other way)
                if (SecondsRemainingThisRound != (60 * BlindStruct.Minutes))
                {
                    PlayEventSound("ClockStart");
                }
            }
            // Raised on every call, even when the clock was already running or the tournament is
            // complete.
            OnTimerStarted();
            NotifyPropertyChanged("TournamentHasStarted");
        }
        #endregion
        #region StartBreak 
        public void StartBreak(int seconds)
        {
            // Saves before the break starts. The caller, OnTimedEvent, pauses the level clock
            // first.
            PokerData.SaveTournament(this);
            // The clock shows the break length at once: 600 seconds shows "10:00".
            SetClockTimerString((seconds/60), (seconds%60));
            BreakActive = true;
            _breakTimerElapsedSeconds = 0;
            _breakTimeHackTicks = DateTime.Now.Ticks;   // trying to get small counter to reset ticks every time, not just at time the timer starts...test or shoot me!
            _breakTimer.Start();
            LogEntry(DateTime.Now.ToLongTimeString() + " Begin " + (seconds / 60) + " minute break.");
            NotifyPropertyChanged("CurrentLevelString");
            NotifyPropertyChanged("PauseMessage");
            NotifyPropertyChanged("TimerIsRunning");
            NotifyPropertyChanged("TournamentIsRunning");
            PlayEventSound("Break");
        }
        #endregion
        #region PauseTimer
        /// <summary>
        /// pauses tournament timer and sets ui to pause display and fires events as needed
        /// </summary>
        public void PauseTimer()
        {
            // Does nothing unless the level clock is running; the break clock is not touched here.
            if (_timerRunning)
            {
                _timer.Stop();
                _timerRunning = false;
                TimerIsPaused = true;
                OnTimerPaused();
            }
        }
        #endregion
        #region AddSecondsToTimer
        public void AddSecondsToTimer(int Sec)
        {
            // A negative subtraction moves the elapsed time back, adding time to the clock.
            SubtractSecondsToTimer(-Sec);
        }
        #endregion
        #region SubtractSecondsToTimer
        public void SubtractSecondsToTimer(int Sec)
        {
            if (BreakActive)
            {
                // The change applies only when more than Sec seconds remain, so subtracting 400
                // with 300 left does nothing. Adding 60 passes Sec = -60, moves the reference 60
                // seconds later and leaves 360 seconds.
                if (SecondsRemainingThisBreak > Sec)
                {
                    _breakTimeHackTicks = _breakTimeHackTicks - (TimeSpan.TicksPerSecond * Sec);
                    _breakTimerElapsedSeconds = (TimeSpan.FromTicks(DateTime.Now.Ticks - _breakTimeHackTicks)).TotalMilliseconds;
                    int secondsLeft = SecondsRemainingThisBreak;
                    SetClockTimerString(secondsLeft / 60, secondsLeft % 60);
                }
            }
            else
            {
                // Before the start, a whole number of minutes changes the level length itself:
                // adding 120 seconds passes -120 and adds 2 minutes. Other amounts fall through to
                // the elapsed-time branch below.
                if (!TournamentHasStarted && (Sec % 60 == 0))
                {
                    BlindStruct.Minutes -= (Sec / 60);      // increase or decrease blind time for this level only in minutes (not seconds)
                }
                else
                    if (SecondsRemainingThisRound > Sec)
                    {
                        // The elapsed time moves by Sec from where the clock stands, so a paused or
                        // not yet started clock does not count the time it stood still.
                        _timeHackTicks = _timeHackTicks - (TimeSpan.TicksPerSecond * Sec);
                        // The elapsed value is in milliseconds, hence 1000 times the seconds.
                        _timerElapsedSeconds += 1000.0 * Sec;
                        int secondsLeft = SecondsRemainingThisRound;
                        SetClockTimerString(secondsLeft / 60, secondsLeft % 60);
                    }
            }
        }
        #endregion
        #region GetPlayer
        public Player GetPlayer(int PlayrID)
        {
            // Returns the last player in the full list with that id, or null when there is none.
            Player Playr = null;
            IEnumerable<Player> testPlayer = from p in PlayersList where p.id == PlayrID select p;
            foreach (Player player in testPlayer)
            {
                Playr = player;
            }
            return Playr;
        }

        #endregion
        #region SetAvgStack
        /// <summary>
        /// Called when chips start or chips rebuy are changed so all players are updated
        /// </summary>
        public void SetAvgStack()
        {
            int chipCount = 0;
            int playerCount = 0;
            // Chips are summed over every player in the full list, while only registered players
            // still in play are counted. 40000 chips over 4 players gives 10000; integer division
            // drops the rest, so 10001 also gives 2500.
            foreach (Player player in PlayersList)
            {
                if (player.IsRegistered && !player.IsBusted)
                {
                    playerCount++;
                }
                chipCount += player.TotalChips;
            }
            // When no chips or no players are counted the old average stays.
            if (chipCount != 0 && playerCount != 0)
            {
                AvgStack = (chipCount / playerCount);
            }
        }
        #endregion
        #region SetClockTimerString
        /// <summary>
        /// Sets the clocktimestring we use to format clock and sets foreground as well as edits 0's in smaller numbers
        /// </summary>
        private void SetClockTimerString(int minutes, int seconds)
        {
            // At exactly 0:00 the clock shows the full level length, padded below 10: a 5-minute
            // level shows "05:00".
            SetTimerForeground(minutes * 60 + seconds);
            if (minutes == 0 && seconds == 0)
            {
                if (MinutesPerRound < 10)
                {
                    ClockTimeString = "0" + MinutesPerRound + ":00";
                }
                else
                {
                    ClockTimeString = MinutesPerRound + ":00";
                }
            }
            else
            {
                ClockTimeString = GetMinuteString(minutes) + ":" + GetSecondString(seconds);
            }
        }
        #endregion

        #region Utility Strings
        private string GetMinuteString(int minutes)
        {
            // Zero or negative minutes show "00" and single digits are padded, so 5 shows "05" and
            // 12 shows "12".
            if (minutes > 9)
            {
                return minutes.ToString();
            }
            if (minutes > 0)
            {
                return "0" + minutes;
            }
            return "00";
        }
        private string GetSecondString(int seconds)
        {
            if (seconds > 9)
            {
                return seconds.ToString();
            }
            return "0" + seconds;
        }
        #endregion
        #region UpdateNextBreakVerbose
        private void UpdateNextBreakVerbose(int Sec)
        {
            _winString = "";
            // Zero seconds means no break lies ahead.
            if (Sec == 0)
            {
                _winString = "No Planned Breaks";
            }
            else
            {
                int min = (Sec / 60);
                int sec = (Sec % 60);
                // Minutes and seconds are each padded below 10 and followed by the clock time of
                // the break: 305 seconds reads "Next Break 05:05" plus the time five minutes from
                // now.
                if ((min > 9) && (sec > 9))
                {
                    _winString = "Next Break " + min + ":" + sec + " (" + DateTime.Now.AddSeconds(Sec).ToShortTimeString() + ")" + _winString;
                }
                else if ((min < 10) && (sec > 9))
                {
                    _winString = "Next Break 0" + min + ":" + sec + " (" + DateTime.Now.AddSeconds(Sec).ToShortTimeString() + ")" + _winString;
                }
                else if ((min > 9) && (sec < 10))
                {
                    _winString = "Next Break " + min + ":0" + sec + " (" + DateTime.Now.AddSeconds(Sec).ToShortTimeString() + ")" + _winString;
                }
                else if ((min < 10) && (sec < 10))
                {
                    _winString = "Next Break 0" + min + ":0" + sec + " (" + DateTime.Now.AddSeconds(Sec).ToShortTimeString() + ")" + _winString;
                }
                else
                {
                    _winString = "Next Break " + min + ":0" + sec + " (" + DateTime.Now.AddSeconds(Sec).ToShortTimeString() + ")" + _winString;
                }
            }
            _winString += Environment.NewLine;
            // Shows up to the first six payouts, so PlacesBeingPaid must not exceed the length of
            // PayoutsEachPlace.
            if (PlacesBeingPaid > 5)
            {
                _winString += "Top 6 Payouts: $" + PayoutsEachPlace[0] + "/$" + PayoutsEachPlace[1] + "/$" + PayoutsEachPlace[2] + "/$" + PayoutsEachPlace[3] + "/$" + PayoutsEachPlace[4] + "/$" + PayoutsEachPlace[5];
            }
            else if (PlacesBeingPaid > 4)
            {
                _winString += "Payouts: $" + PayoutsEachPlace[0] + "/$" + PayoutsEachPlace[1] + "/$" + PayoutsEachPlace[2] + "/$" + PayoutsEachPlace[3] + "/$" + PayoutsEachPlace[4];
            }
            else if (PlacesBeingPaid > 3)
            {
                _winString += "Payouts: $" + PayoutsEachPlace[0] + "/$" + PayoutsEachPlace[1] + "/$" + PayoutsEachPlace[2] + "/$" + PayoutsEachPlace[3];
            }
            else if (PlacesBeingPaid > 2)
            {
                _winString += "Payouts: $" + PayoutsEachPlace[0] + "/$" + PayoutsEachPlace[1] + "/$" + PayoutsEachPlace[2];
            }
            else if (PlacesBeingPaid > 1)
            {
                _winString += "Payouts: $" + PayoutsEachPlace[0] + "/$" + PayoutsEachPlace[1];
            }
            else if (PlacesBeingPaid == 1)
            {
                _winString += "Payout: $" + PayoutsEachPlace[0];
            }

            NextBreakVerbose = _winString;
        }

        #endregion
        #region UpdateNextBreak
        private void UpdateNextBreak()
        {
            int breakTime = SecondsRemainingThisRound;  // start at the time we have - we'll add the times of future blind as we find them

            // A break after the current level starts when this level ends.
            if (BlindStruct.BreakMinutes > 0)           // break after current level!
            {
                NextBreak = DateTime.Now.AddSeconds(breakTime).ToShortTimeString();
                UpdateNextBreakVerbose(breakTime);
            }
            else
            {
                // find the time to the next planned break - display same as chip up - no incremental math on the time?
                int i;
                // i is the 1-based number of a later level and its entry sits at i - 1. Each
                // level's minutes are added, including the level that has the break, since the
                // break follows it.
                for (i = CurrentLevel + 1; i < (BlindStructs.Count + 1); i++)                    //i will be future level # we're testing - we could use the function to just pull the break counter, but this -1 is annoying enough as is
                {

                    if (BlindStructs[i - 1].BreakMinutes > 0)                           // ok, next level has a break, so display the time we get at that break
                    {
                        // Example: level 3 with 400 seconds left, level 4 lasting 15 minutes with
                        // no break, and level 5 lasting 15 minutes with a break give 400 + 900 +
                        // 900 = 2200 seconds.
                        breakTime += (60 * BlindStructs[i - 1].Minutes);
                        NextBreak = DateTime.Now.AddSeconds(breakTime).ToShortTimeString();
                        UpdateNextBreakVerbose(breakTime);
                        return;
                    }

                    breakTime += (60 * BlindStructs[i - 1].Minutes);     // no break, but we need the time to get there!
                }
                UpdateNextBreakVerbose(0);
                NextBreak = "---";
            }
            
        }
        #endregion
        #region SetClockTimeRemaining
        public void SetClockTimeRemaining(double secondsRemaining)
        {
            // When a break is running, the break clock is set to match the remaining time.
            // Otherwise the elapsed level time is set in milliseconds, and the tick reference to
            // that long ago, so a running clock goes on from the new time.
            _timeHackTicks = DateTime.Now.AddSeconds(-(BlindStruct.Minutes * 60 - secondsRemaining)).Ticks;

            if (BreakActive)
            {
                _breakTimeHackTicks = DateTime.Now.AddSeconds(-(BlindStruct.BreakMinutes * 60 - secondsRemaining)).Ticks;
                _breakTimerElapsedSeconds = ((BlindStruct.BreakMinutes * 60) - secondsRemaining) * 1000;
                _breakTimer.Start();
            }
            else
            {
                // Example: a 20-minute level set to 300 seconds left gives 900 seconds elapsed,
                // stored as 900000 ms, with the tick reference 900 seconds before now.
                _timerElapsedSeconds = ((BlindStruct.Minutes * 60) - secondsRemaining) * 1000;
            }
        }
       #endregion
        #region OnTimedEvent
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a SynchronizingObject
        /// is set, which the constructor does not do, so this handler and what it calls run off the
        /// UI thread.
        /// </summary>
        private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed time is measured from the tick reference instead of counting ticks, so a
            // late or skipped tick does not drift the clock.
            _timerElapsedSeconds = (TimeSpan.FromTicks(DateTime.Now.Ticks - (_timeHackTicks))).TotalMilliseconds;
            int secondsLeftThisRound = SecondsRemainingThisRound;
            if (TournamentTimerChangedEventHandlerVariable != null)
            {
                // At or past zero, subscribers get the full level length and 0 seconds.
                if (secondsLeftThisRound < 1)
                {
                    TournamentTimerChangedEventHandlerVariable(this, new PokerTimerEvent(MinutesPerRound, 0));
                }
                else
                {
                    TournamentTimerChangedEventHandlerVariable(this, new PokerTimerEvent(secondsLeftThisRound / 60, secondsLeftThisRound % 60));
                }
            }
            SetClockTimerString(secondsLeftThisRound / 60, (secondsLeftThisRound % 60));
            // Saves whenever the seconds left are a multiple of 20, such as 900, 880 and 860, but
            // not at 60, where the one-minute warning fires.
            if ((secondsLeftThisRound % 20) == 0 && secondsLeftThisRound != 60)
            {
                PokerData.SaveTournament(this);
            }

            if (secondsLeftThisRound == 60)
            {
                OnOneMinuteWarning();
            }
            else if (secondsLeftThisRound == 15)
            {
                OnFifteenSecondWarning();
            }
            else if (secondsLeftThisRound == 5)
            {
                PlayEventSound("FiveSecWarning");
            }
            else if (secondsLeftThisRound < 1)
            {
                // At the end of a level: a break with chip up sets the chip-up flag and starts the
                // break; a break alone starts the break; chip up alone pauses and waits for
                // StartTimer to move on; otherwise the next level starts at once.
                if ((BlindStruct.BreakMinutes > 0) && (BlindStruct.ChipUp))
                {
                    ChipUpActive = true;
                    PauseTimer();
                    StartBreak(BlindStruct.BreakMinutes * 60);
                }
                else if ((BlindStruct.BreakMinutes > 0))
                {
                    PauseTimer();
                    StartBreak(BlindStruct.BreakMinutes * 60);
                }
                else if (BlindStruct.ChipUp)
                {
                    PauseTimer();
                    ChipUpActive = true;
                }
                else
                {
                    OnNewLevel();
                }
            }
            // The next-break display is refreshed on every tick, since its clock times move with
            // the current time.
            UpdateNextBreak();
        }

        private void OnBreakTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // Same measure as the level clock, using the break's own tick reference.
            _breakTimerElapsedSeconds = (TimeSpan.FromTicks(DateTime.Now.Ticks - (_breakTimeHackTicks))).TotalMilliseconds;
            int secondsLeftThisBreak = SecondsRemainingThisBreak;
            if (TournamentTimerChangedEventHandlerVariable != null)
            {
                if (secondsLeftThisBreak < 1)
                {
                    TournamentTimerChangedEventHandlerVariable(this, new PokerTimerEvent(MinutesPerRound, 0));
                }
                else
                {
                    TournamentTimerChangedEventHandlerVariable(this, new PokerTimerEvent(secondsLeftThisBreak / 60, secondsLeftThisBreak % 60));
                }
            }
            SetClockTimerString(secondsLeftThisBreak / 60, (secondsLeftThisBreak % 60));
            // During a break the save happens once per whole minute left.
            if ((secondsLeftThisBreak % 60) == 0)
            {
                PokerData.SaveTournament(this);
            }

            if (secondsLeftThisBreak == 60)
            {
                OnOneMinuteWarning();
            }
            else if (secondsLeftThisBreak == 15)
            {
                OnFifteenSecondWarning();
            }
            else if (secondsLeftThisBreak == 5)
            {
                PlayEventSound("FiveSecWarning");
            }
            else if (secondsLeftThisBreak < 1)
            {
                // BreakActive is cleared before StartTimer, so StartTimer does not take its own
                // break-ending path and move the level up a second time.
                BreakActive = false;
                _breakTimer.Stop();

                OnNewLevel();
                StartTimer();
            }
        }
        #endregion
        #region SetTimerForeground
        /// <summary>
        /// Set Timer Foreground to Blue, Orange or Red.
        /// </summary>
        private void SetTimerForeground(int s)
        {
            // More than 60 seconds shows blue, 16 to 60 orange, 1 to 15 red, and exactly 0 blue
            // again; negative values fall to red.
            if (s > 60)
            {
                TimerForeground = Brushes.Blue;
            }
            else if (s > 15)
            {

                TimerForeground = Brushes.Orange;
            }
            else if (s == 0)
            {
                TimerForeground = Brushes.Blue;
            }
            else
            {
                TimerForeground = Brushes.Red;
            }
        }
        #endregion
        #endregion
        #region EventProcessingFunctions
        /// <summary>
        /// Event that fires when simple things happen
        /// </summary>
        private void OnRegisteredListChanged()
        {
            // Raised only when a handler is attached.
            if (RegisteredListChanged != null)
            {
                RegisteredListChanged(this, new EventArgs());
            }
        }

        private void OnFinishRecordChanged()
        {
            if (FinishRecordChanged != null)
            {
                FinishRecordChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event that fires when simple things happen
        /// </summary>
        public void OnPayoutCalculationsChanged()
        {
            if (PayoutsChanged != null)
            {
                PayoutsChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event that fires when 1 minute left on clock
        /// </summary>
        public void OnOneMinuteWarning()
        {
            // Shared by both clocks: logs the time, raises the event and plays the warning sound.
            LogEntry("1 Min Warning: " + DateTime.Now.ToLongTimeString());
            if (OneMinuteWarning != null)
            {
                OneMinuteWarning(this, new EventArgs());
            }
            PlayEventSound("OneMinWarning");
        }

        private void OnBlindStructureChanges(object source, System.EventArgs e)
        {
            // Subscribed in the constructor to BlindStructs.BlindStructureChanged. It reloads the
            // current level's entry so edits to it take effect at once; the BlindStruct setter
            // raises the blind strings, and this adds ClockTimeString and AllowRebuys.
            BlindStruct = BlindStructs[CurrentLevel - 1];
            NotifyPropertyChanged("NextLevelBlindsString");
            NotifyPropertyChanged("BigBlindSmallBlindString");
            NotifyPropertyChanged("CombinedBlindString");
            NotifyPropertyChanged("ClockTimeString");
            NotifyPropertyChanged("NextLevelBlindsString");
            NotifyPropertyChanged("AllowRebuys");
        }

        /// <summary>
        /// Event that fires when 15 sec left on clock
        /// </summary>
        public void OnFifteenSecondWarning()
        {
            if (FifteenSecondWarning != null)
            {
                FifteenSecondWarning(this, new EventArgs());
            }
            PlayEventSound("FifteenSecWarning");
        }

        /// <summary>
        /// Event that fires when new level is started in the clock (can distinguish between breaks or not later)
        /// </summary>
        public void OnNewLevel()
        {
            // Break and chip-up flags are cleared and the level clock is reset to zero elapsed
            // with a fresh tick reference before the level number rises.
            ChipUpActive = false;
            BreakActive = false;
            _timeHackTicks = DateTime.Now.Ticks;
            _timerElapsedSeconds = 0;
            CurrentLevel += 1;
            // CurrentLevel has already moved up here, so CurrentLevel - 1 is the new level's
            // index. Past the last level, the last level's length is shown.
            SetClockTimerString(BlindStructs[Math.Min(CurrentLevel, BlindStructs.Count) - 1].Minutes, 0);
            LogEntry(DateTime.Now.ToLongTimeString() + " Begin Level " + _currentLevel);
           

            // NewLevel is raised before BlindStruct switches, so handlers see the new CurrentLevel
            // with the old structure.
            if (NewLevel != null)
            {
                NewLevel(this, new EventArgs());
            }

            // Past the last level, the last structure stays in use.
            if (CurrentLevel - 1 < BlindStructs.Count)
            {
                BlindStruct = BlindStructs[(CurrentLevel - 1)];
            }
            PlayEventSound("NewLevel");
        }

        public void PlayEventSound(string sound)
        {
            // Plays every entry whose name matches, so duplicate entries play more than once, and
            // an unknown name plays nothing.
            foreach (EventSound snd in EventSounds)
            {
                if (snd.EventName == sound)
                {
                    SoundGenerator.PlayEmbeddedSound(snd.SoundFile);
                }
            }
        }

        /// <summary>
        /// Event that fires when the clock is paused
        /// </summary>
        public void OnTimerPaused()
        {
            if (TimerPaused != null)         // if TimerPaused is registered - speaks to object, if something is subscribed to the event
            {
                TimerPaused(this, new EventArgs());
            }
            PlayEventSound("ClockPause");
            if (BreakActive)
            {
                PlayEventSound("Break");
            }
            NotifyPropertyChanged("PauseMessage");
            NotifyPropertyChanged("TimerIsRunning");
        }

        /// <summary>
        /// Event that fires when the clock is started
        /// </summary>
        public void OnTimerStarted()
        {
            if (TimerStarted != null)
            {
                TimerStarted(this, new EventArgs());
            }
            // Starting the clock ends any chip up still pending.
            if (ChipUpActive)
            {
                ChipUpActive = false;
            }
            NotifyPropertyChanged("PauseMessage");
        }

        /// <summary>
        /// Event that fires when the tournament is finished
        /// </summary>
        public void OnTournamentFinsished()
        {
            // Pauses the clock and stamps the end time, then raises the event, and builds
            // FinishString only afterwards, so handlers run before the finish text is updated.
            PauseTimer();
            _endTime = DateTime.Now;

            if (TournamentFinished != null)
            {
                TournamentFinished(this, new EventArgs());
            }
            SetFinishString();
        }

        /// <summary>
        /// Event that fires when Chips Start Changed
        /// </summary>
        public void OnChipsStartChanged()
        {
            // Raised by the ChipsStart setter after its notifications and before the average stack
            // is recomputed.
            if (ChipsStartChanged != null)
            {
                ChipsStartChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event that fires when Chips Rebuy Changed
        /// </summary>
        public void OnChipsRebuyChanged()
        {
            if (ChipsRebuyChanged != null)
            {
                ChipsRebuyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event that fires when Minutes Per Level is Changed
        /// </summary>
        public void OnMinutesPerLevel()
        {
            if (MinutesPerLevel != null)
            {
                MinutesPerLevel(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event that fires when the average stack is changed
        /// </summary>
        public void OnAvgStack()
        {
            if (ChipsAverageChanged != null)
            {
                ChipsAverageChanged(this, new EventArgs());
            }
        }
        #endregion

        private bool shuffling;
        /// <summary>
        /// Recomputes payouts only; unlike SetPayoutsFixed it does not update PlacesBeingPaid or
        /// raise the payout notifications.
        /// </summary>
        public void OnPayscheduleChanged(object sender, EventArgs e)
        {
            PayCalculator.setPayoutsFixed(this);
        }

        #region INotify Property Change
        #region NotifyPropertyChanged
        /// <summary>
        /// NonSerialized keeps PropertyChanged subscribers out of the serialized state.
        /// </summary>
        [NonSerialized] // so serialization doesn't break tourney
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEventHandlerVariable;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChangedEventHandlerVariable += value; }
            remove { PropertyChangedEventHandlerVariable -= value; }
        }
        #endregion
        #region NotifyPropertyChanged
        /// <summary>
        /// Names are plain strings and must match the property names exactly for bound views to
        /// refresh.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChangedEventHandlerVariable != null)
            {
                PropertyChangedEventHandlerVariable(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #endregion
        #region Properties and Member Variables
        #region References to found players
        /// <summary>
        /// True only while RegisterPlayer(ref Players, ...) or RegisterPlayer(bool) runs; both
        /// methods set it back to false at the end.
        /// </summary>
        private bool _groupAdd;
        #endregion
        #region Timer Private Ivars
        /// <summary>
        /// Level clock, created with a 1000 ms interval in the constructor; started by StartTimer
        /// and stopped by PauseTimer.
        /// </summary>
        [NonSerialized]
        private System.Timers.Timer _timer;
        /// <summary>
        /// Break clock, also 1000 ms; started by StartBreak and SetClockTimeRemaining during a
        /// break, and stopped when the break ends or StartTimer ends it.
        /// </summary>
        [NonSerialized]
        private System.Timers.Timer _breakTimer;

        /// <summary>
        /// DateTime tick value of the moment the level's elapsed time counts from; now minus this
        /// value is the elapsed time.
        /// </summary>
        private long _timeHackTicks;
        private double _secondsHack;
        private long _breakTimeHackTicks;
        private double _breakSecondsHack;

        /// <summary>
        /// Holds milliseconds despite the name: SecondsRemainingThisRound divides it by 1000, and
        /// SubtractSecondsToTimer adds 1000 times the seconds.
        /// </summary>
        private double _timerElapsedSeconds;
        private double _breakTimerElapsedSeconds;
        #endregion

        #region private ivars

        private int _avgStack;

        #endregion
        #endregion
        /// <summary>
        /// Winner String is stored as text because it goes with the memory based tournament, not the db-based finale (though both have winners)
        /// </summary>
        private string _winString;
        #region Tournament Constructor
        /// <summary>
        /// Set up tournament defaults and variables
        /// </summary>
        public Tournament()
        {
            // Order matters: the data must be loaded before the setters further down read it, and
            // BlindStructs must be filled before BlindStruct takes its first entry.
            _pokerData = new PokerData();
            Errors = new PokerErrors();
            TablePreferences = PokerData.GetTablePreferences();
            PaySchedule = PokerData.GetPayoutSchedule();
            PayScheduleFixed = PokerData.GetPayoutScheduleFixed();
            // Checks the fixed payout schedule against zero registered players and reports into
            // the new Errors list.
            PayScheduleFixed.SetStructureHealth(0, Errors);
            MoveOrders = new MoveOrders();
            BlindStructs = PokerData.GetBlindStructures();
            Urls = PokerData.GetUrls();
            EventSounds = PokerData.GetEventSounds();
            
            // Edits to any level now reach OnBlindStructureChanges, which refreshes the current
            // level.
            BlindStructs.BlindStructureChanged += OnBlindStructureChanges;

            _tournamentID = "tournament " + DateTime.UtcNow.ToString();
            // PlayersList is loaded before the AllowRebuys and BlindStruct setters below run,
            // since they reach SetAvgStack, which walks this list.
            PlayersList = PokerData.GetPlayersFromFile();
            Overlay = false;
            _pokerData = null;
            // Both timers are created with handlers attached but not started; StartTimer and
            // StartBreak start them.
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += OnTimedEvent;
            _timerElapsedSeconds = 0;
            _timerRunning = false;
            _nextBreak = "---";
            _breakTimer = new System.Timers.Timer(1000);
            _breakTimer.Elapsed += OnBreakTimedEvent;

            BreakActive = false;
            ChipUpActive = false;
            // CurrentLevel 0 marks a clock that has not started; StartTimer sets it to 1 on the
            // first start.
            CurrentLevel = 0;
            PlacesBeingPaid = 0;
            // SetPayoutsFixed runs here and returns early, because CompositePlayers is still null
            // until later in the constructor.
            HoldbackPercentage = 0;
            HoldbackPool = 0;
            AllowRebuys = false;
            AllowDblAddOn = false;
            TimerForeground = Brushes.Blue;
            // Copies the first level's AllowRebuys and sets RebuyChips to ChipsStart, which is
            // still 0 at this point.
            BlindStruct = BlindStructs[0];
            _tablesShuffled = false;
            TimerIsPaused = false;
            RemainingPlayersCount = 0;
            RegisteredPlayerCount = 0;
            BustedPlayerCount = 0;
            MaxPlayersPerTable = 10;
            // Set last among the lists, which is what makes SetPayoutsFixed do real work from here
            // on.
            CompositePlayers = new RegisteredPlayersList();
            LogEntry("Note!  Application data is being written to " +
                     Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                     "\\HomePokerTournament\\.  Please manually delete these files when no longer needed.");
            // LogEntry puts new entries in front, so this line ends up above the data-folder note.
            LogEntry("Tournament instantiated.");
        }
        #endregion
    }
}

/*
 * Models one tournament level (blinds, ante, its length in minutes, the break after it, and
 * chip-up and rebuy flags) and, in BlindStructures, the ordered list of levels. Each setter stores
 * its value, raises PropertyChanged with the property name and then raises BlindStructureChanged;
 * AllowRebuys raises only the latter. BlindStructures relays a level's change through its own
 * BlindStructureChanged once ChildBlindStructChanges is subscribed to that level's event. All
 * events are left out of serialization, so a deserialized object starts with no subscribers.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace PokerLibrary.Data {
    [Serializable]
    public class BlindStructure: INotifyPropertyChanged {
        /// <summary>
        /// Backing fields for the properties below; writing one directly raises neither event,
        /// since only the setters do that.
        /// </summary>
        private string _structName;
        private int    _level;
        private int    _smallblind;
        private int    _bigblind;
        private int    _ante;
        private int    _minutes;
        private int    _breakMinutes;
        private bool   _chipUp;
        private string _gameName;
        private bool   _allowRebuys;

        /// <summary>
        /// Shared handler type: BlindStructures declares its relay event with it, and
        /// ChildBlindStructChanges matches it so it can be subscribed to a level's event.
        /// </summary>
        public delegate void BlindStructUpdatedEvent(object sender, EventArgs e);
        /// <summary>
        /// The field target puts NonSerialized on the event's hidden delegate field, so handlers
        /// such as bound views are not serialized along with the level.
        /// </summary>
        [field: NonSerializedAttribute]
        public event BlindStructUpdatedEvent BlindStructureChanged;

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        public string StructName {
            get { return _structName; }
            // No equality check: assigning the current value still raises both events, and the
            // same holds for every setter in this class.
            set {
                _structName = value;
                NotifyPropertyChanged("StructName");
                OnUpdate();
            }
        }

        public string GameName {
            get {
                return _gameName; 
            }
            set {
                _gameName = value;
                NotifyPropertyChanged("GameName");
                OnUpdate();
            }
        }

        public int Ante {
            get    { return _ante;  }
            set {
                _ante = value;
                NotifyPropertyChanged("Ante");
                OnUpdate();
            }
        }

        public int Level {
            get { return _level; }
            set {
                _level = value;
                NotifyPropertyChanged("Level");
                OnUpdate();
            }
        }

        public int SmallBlind {
            get { return _smallblind; }
            set {
                _smallblind = value;
                NotifyPropertyChanged("SmallBlind");
                OnUpdate();
            }
        }

        public int BigBlind {
            get { return _bigblind; }
            set {
                _bigblind = value;
                NotifyPropertyChanged("BigBlind");
                OnUpdate();
            }
        }

        public int Minutes {
            get { return _minutes; }
            set {
                _minutes = value;
                NotifyPropertyChanged("Minutes");
                OnUpdate();
            }
        }

        public int BreakMinutes {
            get { return _breakMinutes; }
            set {
                _breakMinutes = value;
                NotifyPropertyChanged("BreakMinutes");
                OnUpdate();
            }
        }

        /// <summary>
        /// Nothing can have subscribed yet during construction, so these setter calls raise no
        /// events. GameName and StructName stay null here, unlike in the other constructors.
        /// </summary>
        public BlindStructure() {
            Level = 0;
            SmallBlind = 0;
            BigBlind = 0;
            AllowRebuys = false;
        }

        public bool AllowRebuys {
            get { return _allowRebuys; }
            // Unlike the other setters this raises no PropertyChanged, so a binding on AllowRebuys
            // only sees the new value when it rereads the property.
            set {
                _allowRebuys = value;
                OnUpdate();
            }
        }

        public bool ChipUp {
            get { return _chipUp; }
            set {
                _chipUp = value;
                NotifyPropertyChanged("ChipUp");
                OnUpdate();
            }
        }

        /// <summary>
        /// Arguments run level, ante, small blind, big blind, minutes, break minutes: (5, 25, 150,
        /// 300, 20, 0) is level 5 with ante 25, blinds 150/300, 20 minutes and no break. Rebuys and
        /// chip-up are off, and the game and structure names get fixed defaults.
        /// </summary>
        public BlindStructure(int Lvl, int ante, int SB, int BB, int Min, int Break) {
            GameName = "Text No Limit Hold 'Em";
            SmallBlind  = SB;
            BigBlind    = BB;
            Level       = Lvl;
            Ante        = ante;
            Minutes     = Min;
            BreakMinutes= Break;
            AllowRebuys = false;
            ChipUp      = false;
            StructName  = "Default";
        }

        /// <summary>
        /// Same as the six-argument form, with the rebuy flag taken from the caller.
        /// </summary>
        public BlindStructure(int Lvl, int ante, int SB, int BB, int Min, int Break, bool RebuysAllowed) {
            GameName = "Text No Limit Hold 'Em";
            SmallBlind = SB;
            BigBlind = BB;
            Level = Lvl;
            Ante = ante;
            Minutes = Min;
            BreakMinutes = Break;
            AllowRebuys = RebuysAllowed;
            ChipUp = false;
            StructName = "Default";
        }

        /// <summary>
        /// The parameter GameName hides the property, hence this.GameName; chip-up stays off and
        /// the structure name is "Default".
        /// </summary>
        public BlindStructure(int Lvl, int ante, int SB, int BB, int Min, int Break, bool RebuysAllowed, string GameName) {
            this.GameName = GameName;
            SmallBlind = SB;
            BigBlind = BB;
            Level = Lvl;
            Ante = ante;
            Minutes = Min;
            BreakMinutes = Break;
            AllowRebuys = RebuysAllowed;
            ChipUp = false;
            StructName = "Default";
        }

        /// <summary>
        /// Adds the chip-up flag, so only StructName still gets its default.
        /// </summary>
        public BlindStructure(int Lvl, int ante, int SB, int BB, int Min, int Break, bool RebuysAllowed, string GameName, bool ChipUp) {
            this.GameName = GameName;
            SmallBlind = SB;
            BigBlind = BB;
            Level = Lvl;
            Ante = ante;
            Minutes = Min;
            BreakMinutes = Break;
            AllowRebuys = RebuysAllowed;
            this.ChipUp = ChipUp;
            StructName = "Default";
        }

        /// <summary>
        /// Every property comes from the arguments.
        /// </summary>
        public BlindStructure(int Lvl, int ante, int SB, int BB, int Min, int Break, bool RebuysAllowed, string GameName, bool ChipUp, string structName) {
            this.GameName = GameName;
            SmallBlind = SB;
            BigBlind = BB;
            Level = Lvl;
            Ante = ante;
            Minutes = Min;
            BreakMinutes = Break;
            AllowRebuys = RebuysAllowed;
            this.ChipUp = ChipUp;
            StructName = structName;
        }

        /// <summary>
        /// Runs after NotifyPropertyChanged in every setter that calls both, so a listener here
        /// sees the field already updated.
        /// </summary>
        private void OnUpdate() {
            if (BlindStructureChanged != null) BlindStructureChanged(this, new EventArgs());
        }

        private void NotifyPropertyChanged(String info) {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }

    /// <summary>
    /// The levels of a tournament in play order: the item at index i is level i + 1. A change to
    /// any level that GetBlindStructures hooked up is passed on through BlindStructureChanged.
    /// </summary>
    [Serializable]
    public class BlindStructures : ObservableCollection<BlindStructure> {
        /// <summary>
        /// Same delegate type as a level's event, so one handler can serve either source; not
        /// serialized, so it is empty after deserialization.
        /// </summary>
        [field: NonSerialized]
        public event BlindStructure.BlindStructUpdatedEvent BlindStructureChanged;

        /// <summary>
        /// Passes the changed level on as sender, not this collection, so a handler can tell which
        /// level was edited.
        /// </summary>
        public void ChildBlindStructChanges(object sender, EventArgs e) {
            if (BlindStructureChanged != null) BlindStructureChanged(sender, e);
        }

        /// <summary>
        /// Rebuys in the first four levels; a break after levels 4 and 12, a chip-up with the break
        /// after level 8, and a chip-up without a break after level 15.
        /// </summary>
        public void SetDefaultSchedule() {
            // Appends without clearing: on a non-empty collection these go after the existing
            // items and index i no longer holds level i + 1. Levels 1 to 4 use the seven-argument
            // constructor with rebuys on; the six-argument rows leave rebuys off. Every level
            // lasts 20 minutes.
            Add(new BlindStructure(1, 0, 25, 50, 20, 0, true));
            Add(new BlindStructure(2, 0, 50, 100, 20, 0, true));
            Add(new BlindStructure(3, 0, 75, 150, 20, 0, true));
            Add(new BlindStructure(4, 0, 100, 200, 20, 10, true));
            Add(new BlindStructure(5, 25, 150, 300, 20, 0));
            Add(new BlindStructure(6, 25, 200, 400, 20, 0));
            Add(new BlindStructure(7, 50, 250, 500, 20, 0));
            // Nine-argument form only to set ChipUp; rebuys off and the game name matches the
            // constructors' default text.
            Add(new BlindStructure(8, 75, 300, 600, 20, 10, false, "Text No Limit Hold 'Em", true));
            Add(new BlindStructure(9, 100, 400, 800, 20, 0));
            Add(new BlindStructure(10, 100, 500, 1000, 20, 0));
            Add(new BlindStructure(11, 200, 600, 1200, 20, 0));
            Add(new BlindStructure(12, 200, 800, 1600, 20, 10));
            Add(new BlindStructure(13, 300, 1000, 2000, 20, 0));
            Add(new BlindStructure(14, 400, 1500, 3000, 20, 0));
            Add(new BlindStructure(15, 500, 2000, 4000, 20, 0, false, "Text No Limit Hold 'Em", true));
            Add(new BlindStructure(16, 1000, 3000, 6000, 20, 0));
            Add(new BlindStructure(17, 1000, 4000, 8000, 20, 0));
            Add(new BlindStructure(18, 1000, 5000, 10000, 20, 0));
        }
    }
}

using System;
using System.ComponentModel;

namespace PokerLibrary.Data {
    /// <summary>
    /// One blind level: its blinds, ante, length, the break after it, and whether rebuys and a
    /// chip-up apply. Every setter raises BlindStructureChanged, so listeners hear about changes
    /// even from inside the constructors.
    /// </summary>
    [Serializable]
    public class BlindStructure: INotifyPropertyChanged {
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

        public delegate void BlindStructUpdatedEvent(object sender, EventArgs e);
        /// <summary>
        /// The events are not serialized, so a stored or restored level comes back with no
        /// subscribers attached.
        /// </summary>
        [field: NonSerializedAttribute]
        public event BlindStructUpdatedEvent BlindStructureChanged;

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        public string StructName {
            get { return _structName; }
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
        /// This constructor leaves GameName and StructName null and Minutes at 0. The other
        /// constructors fill in defaults for these.
        /// </summary>
        public BlindStructure() {
            Level = 0;
            SmallBlind = 0;
            BigBlind = 0;
            AllowRebuys = false;
        }

        /// <summary>
        /// Unlike the other setters, this one raises only BlindStructureChanged and never
        /// PropertyChanged.
        /// </summary>
        public bool AllowRebuys {
            get { return _allowRebuys; }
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
        /// Shorter overloads give a fixed game name, turn chip-up off, and set StructName to
        /// "Default"; only the longest overload sets a custom name.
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
        /// With no subscribers this does nothing, so calls made while the object is being built are
        /// harmless.
        /// </summary>
        private void OnUpdate() {
            if (BlindStructureChanged != null) BlindStructureChanged(this, new EventArgs());
        }

        private void NotifyPropertyChanged(String info) {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }

}

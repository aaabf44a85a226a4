/*
 * Models a tournament entrant: name parts, id, registration and bust-out status, the table the
 * player sits at, buy-in records, bounties and a finish record. Most derived values are computed
 * on read: buy-in totals scan the BuyIns list, Seat, TableName and IsButton ask the Table held in
 * TableTag, and finish properties forward to the FinishRecord. These derived values have no
 * setters of their own, so each setter that changes an input also raises PropertyChanged for the
 * names derived from it. AddBuyinRecord hooks every added record so later edits re-announce all
 * buy-in totals, and Players relays each member's PropertyChanged as its own change events.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Specialized;

namespace PokerLibrary
{
    [System.SerializableAttribute()]
    public class Player : INotifyPropertyChanged, IComparable
    {
        #region Private Members
        int _id;
        string _nickname, _name, _lname, _fname, _mname;
        bool _isActive;
        bool _isRegistered;
        /// <summary>
        /// Holds the Table the player is seated at, or null when unseated; Seat, TableName,
        /// IsButton and Unregister cast it to Table.
        /// </summary>
        object _TableTag;
        bool _isBusted;
        /// <summary>
        /// Null after Unregister until AddBuyinRecord creates a new list; the read-only buy-in
        /// totals below treat null as having no records.
        /// </summary>
        BuyInRecords _buyIns;
        Player _hitman;
        FinishRecord _finishRecord;
        bool _isMoved;
        Bounties _bounties;
        #endregion

        #region Events
        /// <summary>
        /// NonSerialized keeps subscribers, such as a Players list, out of the serialized object
        /// graph.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Event Handlers

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A default player starts active, and id 0 is passed to its FinishRecord.
        /// </summary>
        public Player()
        {
            IsActivePlayer = true;
            InitPlayer();
        }
        /// <summary>
        /// The id is assigned before InitPlayer, so the FinishRecord is built with this player's
        /// id.
        /// </summary>
        public Player(string LastName, string FirstName, string MiddleName, int PlayerID, bool IsActive, string PlayerNickName)
        {
            this.LastName = LastName;
            this.MiddleName = MiddleName;
            this.FirstName = FirstName;
            this.NickName = PlayerNickName;
            this.id = PlayerID;
            this.IsActivePlayer = IsActive;
            InitPlayer();
        }

        public Player(string LastName, int PlayerID, bool IsActive)
        {
            this.LastName = LastName;
            this.id = PlayerID;
            this.IsActivePlayer = IsActive;
            InitPlayer();
        }
        public Player(string LastName, int PlayerID, bool IsActive,string nickname)
        {
            this.LastName = LastName;
            this.id = PlayerID;
            this.IsActivePlayer = IsActive;
            this.NickName = nickname;
            InitPlayer();
        }

        /// <summary>
        /// Every constructor ends here. It gives the player empty buy-in and bounty lists, a fresh
        /// finish record, and unbusted, unregistered status. It writes the fields directly, so no
        /// change events are raised.
        /// </summary>
        private void InitPlayer()
        {
            _buyIns = new BuyInRecords();
            _finishRecord = new FinishRecord(this.id);
            _bounties = new Bounties();
            _isBusted = false;
            _isRegistered = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Recomputed on each read as the sum of all bounty amounts, so bounties of 5 and 10 give
        /// 15.
        /// </summary>
        public int BountyTotalAmount
        {
            get
            {
                int amount = 0;
                foreach (Bounty bounty in this.Bounties)
                {
                    amount += bounty.Amount;
                }
                return amount;
            }
        }
        /// <summary>
        /// Replacing the list also announces BountyTotalAmount, since that total is computed from
        /// it.
        /// </summary>
        public Bounties Bounties
        {
            get
            {
                return this._bounties;
            }

            set
            {
                this._bounties = value;
                NotifyPropertyChanged("Bounties");
                NotifyPropertyChanged("BountyTotalAmount");
            }
        }
        public bool IsRegistered
        {
            get { return _isRegistered; }
            set
            {
                _isRegistered = value;
                this.NotifyPropertyChanged("IsRegistered");
            }
        }
        public bool IsBusted
        {
            get { return this._isBusted; }
            set
            {
                this._isBusted = value;
                this.NotifyPropertyChanged("IsBusted");
            }
        }
        public bool IsActivePlayer
        {
            get
            {
                return this._isActive;
            }
            set
            {
                this._isActive = value;
                this.NotifyPropertyChanged("IsActivePlayer");
            }
        }
        /// <summary>
        /// Joins first, middle and last name with spaces and adds the nickname in double quotes,
        /// skipping any part equal to the empty string. For First "Ann", Middle "", Last "Lee" and
        /// Nick "Ace" it returns Ann Lee "Ace"; with all four empty it returns "Unknown". A null
        /// part is not skipped by these checks and is joined as an empty piece with its separator.
        /// </summary>
        public string NameNickName
        {
            get
            {
                string playerNameNickName = null;

                if (FirstName != "") playerNameNickName = FirstName;
                if (MiddleName != "") playerNameNickName = playerNameNickName == null ? MiddleName : playerNameNickName + " " + MiddleName;
                if (LastName != "") playerNameNickName = playerNameNickName == null ? LastName : playerNameNickName + " " + LastName;
                if (NickName != "") playerNameNickName = playerNameNickName == null ? NickName : playerNameNickName + " \"" + NickName + "\"";

                if (playerNameNickName == null) playerNameNickName = "Unknown";

                return playerNameNickName;
            }
        }
        /// <summary>
        /// The name setters compare first, so an unchanged value raises nothing. A change also
        /// announces NameNickName, which is built from all four parts.
        /// </summary>
        public string LastName
        {
            get
            {
                return _lname;
            }
            set
            {
                if (value != this._lname)
                {
                    this._lname = value;
                    this.NotifyPropertyChanged("LastName");
                    this.NotifyPropertyChanged("NameNickName");
                }
            }
        }
        public string FirstName
        {
            get
            {
                return _fname;
            }
            set
            {
                if (value != this._fname)
                {
                    this._fname = value;
                    this.NotifyPropertyChanged("FirstName");
                    this.NotifyPropertyChanged("NameNickName");
                }
            }
        }
        public string MiddleName
        {
            get
            {
                return _mname;
            }
            set
            {
                if (value != this._mname)
                {
                    this._mname = value;
                    this.NotifyPropertyChanged("MiddleName");
                    this.NotifyPropertyChanged("NameNickName");
                }
            }
        }
        public string NickName
        {
            get
            {
                return _nickname;
            }
            set
            {
                if (value != this._nickname)
                {
                    this._nickname = value;
                    this.NotifyPropertyChanged("NickName");
                    this.NotifyPropertyChanged("NameNickName");
                }
            }
        }

        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (value != this._id)
                {
                    this._id = value;
                    this.NotifyPropertyChanged("id");
                }
            }
        }

        /// <summary>
        /// Seat, TableName and IsButton are read through this value, so they are announced along
        /// with it.
        /// </summary>
        public object TableTag
        {
            get { return _TableTag; }
            set
            {
                _TableTag = value;
                this.NotifyPropertyChanged("TableTag");
                this.NotifyPropertyChanged("TableName");
                this.NotifyPropertyChanged("Seat");
                this.NotifyPropertyChanged("IsButton");
            }
        }

        public BuyInRecords BuyIns
        {
            get { return _buyIns;}
        }

        public FinishRecord PlayerFinishRecord
        {
            get { return this._finishRecord; }
        }

        /// <summary>
        /// The initial buy-in is any record with neither flag set. The getter returns the Cash of
        /// the first such record found, or 0 if there is none, while the setter writes every such
        /// record. The setter needs BuyIns to be non-null, which does not hold between Unregister
        /// and the next AddBuyinRecord. Each record it writes raises its own event, which
        /// BuyinChangeListener turns into announcements of all totals.
        /// </summary>
        public int InitialBuyinCost
        {
            get {
                if (this._buyIns == null) return 0;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (!record.IsDblAddOn && !record.IsRebuy)
                        return record.Cash;
                }
                return 0;
            }
            set
            {
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (!record.IsDblAddOn && !record.IsRebuy)
                        record.Cash = value;
                }
                NotifyPropertyChanged("InitialBuyinCost");
            }
        }
        /// <summary>
        /// Uses the same selection as InitialBuyinCost, reading and writing Chips instead of Cash.
        /// </summary>
        public int InitialBuyinChips
        {
            get
            {
                if (this._buyIns == null) return 0;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (!record.IsDblAddOn && !record.IsRebuy)
                        return record.Chips;
                }
                return 0;
            }
            set
            {
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (!record.IsDblAddOn && !record.IsRebuy)
                        record.Chips = value;
                }
                NotifyPropertyChanged("InitialBuyinChips");
            }
        }
        /// <summary>
        /// True when any record is flagged as a double add-on; HasDblAddedOn below applies the same
        /// test.
        /// </summary>
        public bool DblAddedOn
        {
            get
            {
                if (this._buyIns == null) return false;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsDblAddOn)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Reads the Cash of the first double add-on record, or 0 if there is none. The setter
        /// writes all such records and, like the initial buy-in setters, needs a non-null BuyIns.
        /// </summary>
        public int DblAddOnCost
        {
            get
            {
                if (this._buyIns == null) return 0;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsDblAddOn)
                        return record.Cash;
                }
                return 0;
            }
            set
            {
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsDblAddOn)
                        record.Cash = value;
                }
                NotifyPropertyChanged("DblAddOnCost");
            }
        }
        public int DblAddOnChips
        {
            get
            {
                if (this._buyIns == null) return 0;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsDblAddOn)
                        return record.Chips;
                }
                return 0;

            }
            set
            {
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsDblAddOn)
                        record.Chips = value;
                }
                NotifyPropertyChanged("DblAddOnChips");
            }
        }
        /// <summary>
        /// True when at least one record is a rebuy, stopping at the first one found.
        /// </summary>
        public bool HasRebought
        {
            get
            {
                if (this._buyIns == null) return false;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsRebuy)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Counts records flagged as rebuys; a record flagged as both rebuy and double add-on
        /// counts here as well as in the add-on values.
        /// </summary>
        public int RebuyCount
        {
            get
            {
                if (this._buyIns == null) return 0;
                int count = 0;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsRebuy)
                        count++;
                }
                return count;
            }

        }
        /// <summary>
        /// Sums Cash over rebuy records, so two rebuys of 20 give 40.
        /// </summary>
        public int RebuyCost
        {
            get
            {
                if (this._buyIns == null) return 0;
                int totalCost = 0;
                foreach (BuyinRecord record in this._buyIns)
                {
                    if (record.IsRebuy)
                        totalCost += record.Cash;
                }
                return totalCost;
            }

        }
        public int RebuyChips
        {
            get
            {
                int totalCost = 0;
                if (this._buyIns != null)
                {
                    foreach (BuyinRecord record in this._buyIns)
                    {
                        if (record.IsRebuy)
                            totalCost += record.Chips;
                    }
                }
                return totalCost;
            }

        }
        /// <summary>
        /// Sums Cash over every record regardless of flags: an initial 20, one rebuy of 20 and an
        /// add-on of 10 give 50. TotalChips applies the same sum to Chips.
        /// </summary>
        public int TotalBuyIn
        {
            get
            {
                int totalCost = 0;

                if (this._buyIns != null)
                {
                    foreach (BuyinRecord record in this._buyIns)
                    {
                    
                        totalCost += record.Cash;
                    }
                }
                return totalCost;
            }

        }
        public int TotalChips
        {
            get
            {
                int totalCost = 0;
                if (this._buyIns != null)
                {
                    foreach (BuyinRecord record in this._buyIns)
                    {

                        totalCost += record.Chips;
                    }
                }
                return totalCost;
            }

        }
        public Player Hitman
        {
            get { return _hitman; }
            set { _hitman = value;
            NotifyPropertyChanged("Hitman");
            }
        }
        public bool HasDblAddedOn
        {
            get
            {
                if (this._buyIns == null) return false;
                foreach (BuyinRecord record in this.BuyIns)
                {
                    if (record.IsDblAddOn)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Replacing the finish record changes every value forwarded from it, so each one is
        /// announced.
        /// </summary>
        public FinishRecord FinishRec
        {
            get { return this._finishRecord; }
            set
            {
                this._finishRecord = value;
                this.NotifyPropertyChanged("FinishRec");
                this.NotifyPropertyChanged("Place");
                this.NotifyPropertyChanged("CashPrize");
                this.NotifyPropertyChanged("Cashed");
                this.NotifyPropertyChanged("IsBubble");
                this.NotifyPropertyChanged("LevelBusted");
                this.NotifyPropertyChanged("MinutesPlayed");
            }
        }

        /// <summary>
        /// Place, IsBubble, CashPrize, LevelBusted and MinutesPlayed read and write the finish
        /// record directly and require it to be non-null.
        /// </summary>
        public int Place
        {
            get { return this._finishRecord.Place; }
            set { this._finishRecord.Place = value; this.NotifyPropertyChanged("Place"); }
        }

        public bool IsBubble
        {
            get { return this._finishRecord.Bubble; }
            set { this._finishRecord.Bubble = value; this.NotifyPropertyChanged("IsBubble"); }
        }

        /// <summary>
        /// Cashed depends on the prize, so it is announced too.
        /// </summary>
        public decimal CashPrize
        {
            get { return this._finishRecord.CashPrize; }
            set 
            {
                this._finishRecord.CashPrize = value;
                this.NotifyPropertyChanged("CashPrize"); 
                this.NotifyPropertyChanged("Cashed"); 
            }
        }

        /// <summary>
        /// True only for a prize above zero; a prize of 0 or a negative prize reads as not cashed.
        /// </summary>
        public bool Cashed
        {
            get 
            {
                if (this._finishRecord.CashPrize > 0)
                    return true;
                return false;
            }
        }

        public int LevelBusted
        {
            get { return this._finishRecord.LevelBusted; }
            set { this._finishRecord.LevelBusted = value; this.NotifyPropertyChanged("LevelBusted"); }
        }

        /// <summary>
        /// Stored in the finish record as the minutes played before the player busted.
        /// </summary>
        public int MinutesPlayed
        {
            get { return this._finishRecord.PlayMinutesBeforeBusted; }
            set { this._finishRecord.PlayMinutesBeforeBusted = value; this.NotifyPropertyChanged("MinutesPlayed"); }
        }

        /// <summary>
        /// Compares the table's button seat with this player's seat; with no table it is false.
        /// </summary>
        public bool IsButton
        {
            get
            {
                if (_TableTag != null)
                {
                    Table Table = (Table)TableTag;
                    return (Table.ButtonSeat == this.Seat);
                }
                return false;
            } 
        } 

        /// <summary>
        /// Asks the table for this player's seat number; 0 means the player has no table.
        /// </summary>
        public int Seat
        {
            get
            {
                if (_TableTag != null)
                {
                    Table Table = (Table)TableTag;
                    return Table.GetPlayerSeat(this);
                }
                return 0;
            }
        }
        /// <summary>
        /// Returns the empty string when the player is not seated.
        /// </summary>
        public string TableName
        {
            get
            {
                if (_TableTag != null)
                {
                    Table Table = (Table)TableTag;
                    return Table.TableName;
                }
                return "";
                
            }
        }

        #endregion

        /// <summary>
        /// AddBuyinRecord attaches this handler to each record. Any field of a record may have
        /// changed, so it announces every buy-in value rather than working out which ones moved.
        /// </summary>
        public void BuyinChangeListener(object sender, PropertyChangedEventArgs args)
        {
            this.NotifyPropertyChanged("DblAddedOn");
            this.NotifyPropertyChanged("DblAddOnChips");
            this.NotifyPropertyChanged("DblAddOnCost");
            this.NotifyPropertyChanged("HasDblAddedOn");
            this.NotifyPropertyChanged("HasRebought");
            this.NotifyPropertyChanged("RebuyCount");
            this.NotifyPropertyChanged("RebuyCost");
            this.NotifyPropertyChanged("RebuyChips");
            this.NotifyPropertyChanged("InitialBuyinChips");
            this.NotifyPropertyChanged("InitialBuyinCost");
            this.NotifyPropertyChanged("InitialBuyinChips");
            this.NotifyPropertyChanged("BuyIns");
            this.NotifyPropertyChanged("TotalBuyIn");
            this.NotifyPropertyChanged("TotalChips");
            this.NotifyPropertyChanged("TournamentAllowsDblAddOn");
        }

        public bool IsMoved
        {
            get { return _isMoved;}
            set { this._isMoved = value; this.NotifyPropertyChanged("IsMoved"); }
        }

        /// <summary>
        /// Creates the list if Unregister cleared it, adds the record, and announces the values for
        /// its category. It then subscribes to the record so later edits reach BuyinChangeListener.
        /// </summary>
        public void AddBuyinRecord(BuyinRecord BuyInRecord)
        {
            
            if(this._buyIns == null)
                this._buyIns = new BuyInRecords();

            this._buyIns.Add(BuyInRecord);

            this.NotifyPropertyChanged("BuyIns");

            // Double add-on is checked first, so a record flagged as both is announced only under
            // the add-on group here.
            if (BuyInRecord.IsDblAddOn)
            {
                this.NotifyPropertyChanged("DblAddedOn");
                this.NotifyPropertyChanged("DblAddOnChips");
                this.NotifyPropertyChanged("DblAddOnCost");
                this.NotifyPropertyChanged("HasDblAddedOn");
            }
            else if (BuyInRecord.IsRebuy)
            {
                this.NotifyPropertyChanged("RebuyCount");
                this.NotifyPropertyChanged("RebuyCost");
                this.NotifyPropertyChanged("RebuyChips");
                this.NotifyPropertyChanged("HasRebought");
            }
            else
            {
                this.NotifyPropertyChanged("InitialBuyinChips");
                this.NotifyPropertyChanged("InitialBuyinCost");
                this.NotifyPropertyChanged("InitialBuyinChips");
            }

            this.NotifyPropertyChanged("BuyIns");
            this.NotifyPropertyChanged("TotalBuyIn");
            this.NotifyPropertyChanged("TotalChips");
            this.NotifyPropertyChanged("TournamentAllowsDblAddOn");

            BuyInRecord.PropertyChanged += new PropertyChangedEventHandler(this.BuyinChangeListener);
        }

        /// <summary>
        /// Unseats the player, clears TableTag (which announces TableName, Seat and IsButton) and
        /// drops all buy-in records, so their totals read as 0 or false. It then announces those
        /// values and marks the player unregistered; the finish record and bounties are kept.
        /// </summary>
        public void Unregister()
        {
            // The table is told to unseat the player before the link back to that table is
            // removed.
            if (TableTag != null)
            {
                Table tmpTable = (Table)TableTag;

                tmpTable.UnseatPlayer(this);

                //remove the Link
                TableTag = null;
            }

            _buyIns = null;
            this.NotifyPropertyChanged("DblAddedOn");
            this.NotifyPropertyChanged("DblAddOnChips");
            this.NotifyPropertyChanged("DblAddOnCost");
            this.NotifyPropertyChanged("RebuyCount");
            this.NotifyPropertyChanged("RebuyCost");
            this.NotifyPropertyChanged("RebuyChips");
            this.NotifyPropertyChanged("HasRebought");
            this.NotifyPropertyChanged("Place");
            this.NotifyPropertyChanged("HasDblAddedOn");
            this.NotifyPropertyChanged("InitialBuyinChips");
            this.NotifyPropertyChanged("InitialBuyinCost");
            this.NotifyPropertyChanged("InitialBuyinChips");
            this.NotifyPropertyChanged("BuyIns");
            this.NotifyPropertyChanged("TotalBuyIn");
            this.NotifyPropertyChanged("TotalChips");

            this.IsRegistered = false;
        }



        /// <summary>
        /// Orders players by NameNickName using culture-aware comparison. A null argument returns
        /// 1, placing this player after null, and any object that is not a Player compares as
        /// equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            Player otherPlayer = obj as Player;
            if (otherPlayer != null)
                return string.Compare(this.NameNickName, otherPlayer.NameNickName);
            else
                return 0;

        }
    }

    /// <summary>
    /// Relays every member's PropertyChanged as the list's own change events, so a view bound to
    /// the list refreshes when a player inside it changes.
    /// </summary>
    [System.SerializableAttribute()]
    public class Players : ObservableCollection<Player>
    {
        /// <summary>
        /// Handlers are detached from removed players before being attached to added ones, so
        /// replacing a player with the same instance leaves exactly one handler. A null argument is
        /// the signal sent by ContainedElementChanged and becomes a Reset notification.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e != null)
            {
                Unsubscribe(e.OldItems);
                Subscribe(e.NewItems);
                base.OnCollectionChanged(e);
            }
            else
            {
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Clear raises a Reset that carries no old items. Handlers are therefore detached here,
        /// while the items are still present, instead of in OnCollectionChanged.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (Player p in this)
            {
                p.PropertyChanged -= this.ContainedElementChanged;
            }

            base.ClearItems();
        }
        
        private void Subscribe(IList iList)
        {
            if (iList != null)
            {
                foreach (Player p in iList)
                {
                    p.PropertyChanged += this.ContainedElementChanged;
                }
            }
        }
        private void Unsubscribe(IList iList)
        {
            if (iList != null)
            {
                foreach (Player p in iList)
                {
                    p.PropertyChanged -= this.ContainedElementChanged;
                }
            }
        }
        /// <summary>
        /// Forwards the player's property event as the list's own, then raises a Reset through the
        /// null path above. A single property edit therefore makes every bound view rebuild from
        /// the whole list.
        /// </summary>
        private void ContainedElementChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
            OnCollectionChanged(null);
        }
    }
}

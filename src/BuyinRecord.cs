/*
 * Records one payment a player made into a tournament: the cash paid, the chips received, the
 * player's id and whether it was a rebuy or a double add-on. A record with neither flag counts as
 * the initial buy-in. Setting Cash, Chips or either flag raises PropertyChanged, and
 * Player.AddBuyinRecord subscribes to that so a player's totals are re-announced after an edit.
 * Setting PlayerID raises nothing. BuyInRecords is the observable list a Player keeps these
 * records in.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace PokerLibrary
{
    [System.SerializableAttribute()]
    public class BuyinRecord : INotifyPropertyChanged
    {
        #region Member Variables

        int _cash;
        int _chips;
        int _playerID;
        bool _isRebuy;
        bool _isDblAddOn;
        #endregion

        #region Constructors
        public BuyinRecord() { }
        /// <summary>
        /// Values go through the property setters, so each one raises PropertyChanged, but a newly
        /// built record has no subscribers yet.
        /// </summary>
        public BuyinRecord(int PlyrID, int Cash, int Chips, bool Rebuy, bool DblAddOn)
        {
            PlayerID = PlyrID;
            this.Cash = Cash;
            this.Chips = Chips;
            this.IsDblAddOn = DblAddOn;
            this.IsRebuy = Rebuy;
        }

        #endregion

        #region Properties
        public int PlayerID 
        {
            get { return this._playerID; }
            set { this._playerID = value; } 
        }

        public int Cash 
        {
            get { return this._cash; }
            set {
                this._cash = value;
                this.NotifyPropertyChanged("Cash");
            }
        }

        public int Chips 
        {
            get { return this._chips; }
            set {
                this._chips = value;
                this.NotifyPropertyChanged("Chips");
            }
        }

        public bool IsRebuy 
        {
            get { return this._isRebuy; }
            set {
                this._isRebuy = value;
                this.NotifyPropertyChanged("IsRebuy");
            }
        }
        
        public bool IsDblAddOn 
        {
            get { return this._isDblAddOn; }
            set {
                this._isDblAddOn = value;
                this.NotifyPropertyChanged("IsDblAddOn");
            }
        }

        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is checked for null because an event with no subscribers is null.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }

    [System.SerializableAttribute()]
    public class BuyInRecords : ObservableCollection<BuyinRecord>
    {
    }
}

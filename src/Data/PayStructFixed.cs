/*
 * Holds rows of a fixed payout table that raise PropertyChanged on every property set. The
 * collection groups rows by PlayerCount, checks each group's WinAmount sum, and flags the rows and
 * the error list to match. Event subscription uses a lock-free compare-and-swap loop on the
 * private handler field.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;


namespace PokerLibrary.Data
{
    /// <summary>
    /// One paid place for a given number of entries. PayCalculator gives the place WinAmount
    /// fifths of one entry's share, so a player count's rows are healthy when their WinAmounts add
    /// up to 5 x PlayerCount.
    /// </summary>
    [Serializable]
    public class PayStructFixed : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized keeps subscribers out of a serialized row. A deserialized row starts with
        /// no handlers and notifies no one until something subscribes again.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler changed;

        int _playerCount;
        int _paying;
        int _place;
        int _winAmount;
        bool _isValid;

        /// <summary>
        /// Delegates are immutable, so add builds a combined delegate and swaps it in only if the
        /// field still holds the value it started from. If another thread changed the field in
        /// between, CompareExchange returns that newer value and the loop retries with it. Remove
        /// uses the same loop.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currentHandler = this.changed;

                do
                {
                    oldHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);

                    currentHandler =
                        System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.changed, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }

            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currentHandler = this.changed;

                do
                {
                    oldHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);

                    currentHandler =
                        System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.changed, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
        }

        /// <summary>
        /// Each setter raises PropertyChanged, but a new row has no subscribers yet, so nothing
        /// fires. IsValid is not set here and stays false until SetStructureHealth runs.
        /// </summary>
        public PayStructFixed(int playerCount, int paying, int place, int winAmount)
        {
            PlayerCount = playerCount;
            Paying = paying;
            Place = place;
            WinAmount = winAmount;
        }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                NotifyPropertyChanged("IsValid");
            }
        }

        public int PlayerCount
        {
            get { return _playerCount; }
            set
            {
                _playerCount = value;
                NotifyPropertyChanged("PlayerCount");
            }
        }

        public int Paying
        {
            get { return _paying; }
            set
            {
                _paying = value;
                NotifyPropertyChanged("Paying");
            }
        }

        public int Place
        {
            get { return _place; }
            set
            {
                _place = value;
                NotifyPropertyChanged("Place");
            }
        }

        public int WinAmount
        {
            get { return _winAmount; }
            set
            {
                _winAmount = value;
                NotifyPropertyChanged("WinAmount");
            }
        }

        private void NotifyPropertyChanged(String info)
        {
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(info));
            }
        }
    }


    /// <summary>
    /// A serializable, observable list of fixed payout rows, checked per player count by
    /// SetStructureHealth.
    /// </summary>
    [Serializable]
    public class PayStructsFixed : ObservableCollection<PayStructFixed>
    {
        /// <summary>
        /// Checks the rows of one player count, or of every count when playerCount is 0, and sets
        /// their IsValid. Each unhealthy count gets one error in errors; the text of those errors is
        /// returned, or "" when all is healthy.
        /// </summary>
        public string SetStructureHealth(int playerCount, PokerErrors errors)
        {
            string result = "";
            // Clears every earlier PayStructureFixedError first, including errors for other counts
            // when only one count is checked. Checking a count that has no rows therefore returns
            // "" with no such errors left.
            errors.RemoveErrorCode("PayStructureFixedError");
            // A playerCount of 0 matches every row; any other value keeps only the rows for that
            // count, in one group.
            var counts = from ps in this where playerCount == 0 || ps.PlayerCount == playerCount group ps by ps.PlayerCount;
            foreach (var count in counts)
            {
                int total = count.Sum(ps => ps.WinAmount);
                // For 3 players the rows must sum to 15. Rows of 8, 4 and 2 sum to 14, which flags
                // all three rows invalid and adds "Fixed payouts for 3 players add up to 14
                // instead of 15.".
                bool healthy = total == 5 * count.Key;
                foreach (PayStructFixed ps in count)
                {
                    ps.IsValid = healthy;
                }
                if (!healthy)
                {
                    string message = "Fixed payouts for " + count.Key + " players add up to " + total + " instead of " + (5 * count.Key) + ".";
                    errors.Add(new PokerError(message, "PayStructureFixedError"));
                    // Each unhealthy count adds one line, ending in a newline, to the returned
                    // text.
                    result += message + Environment.NewLine;
                }
            }
            return result;
        }
    }
}

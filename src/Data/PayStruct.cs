/*
 * Holds the Paying, Place and WinPercent values of one pay entry plus an IsValid flag, and each
 * set raises PropertyChanged so bound editors update. Handler storage matches the other notifying
 * classes: a lock-free add and remove over a field that is excluded from serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace PokerLibrary.Data
{
    [Serializable]
    public class PayStruct : INotifyPropertyChanged
    {


        /// <summary>
        /// NonSerialized, so handlers never travel with saved data and are null after loading.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler changed;

        int _paying;
        int _place;
        double _winPercent;
        bool _isValid;
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Retries the combine-and-swap until CompareExchange confirms that no concurrent
            // subscriber changed the list in between.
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

            // Delegate.Remove drops the last matching handler; removing an absent handler leaves
            // the list as it was.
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
        /// Assigns through the setters in the order Paying, Place, WinPercent; IsValid is not set
        /// and starts false.
        /// </summary>
        public PayStruct(int paying, int place, double winPercent )
        {
            Paying = paying;
            Place = place;
            WinPercent = winPercent;
        }


      

        /// <summary>
        /// No code ties IsValid to the other values; it holds whatever a caller last assigned.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                NotifyPropertyChanged("IsValid");
            }
        }

        

        public double WinPercent
        {
            get { return _winPercent; }
            set
            {
                _winPercent = value;
                NotifyPropertyChanged("WinPercent");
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
        public int Paying
        {
            get { return _paying; }
            set
            {
                _paying = value;
                NotifyPropertyChanged("Paying");
            }
        }

       


        /// <summary>
        /// Raising is skipped when no handler is attached, for example right after construction or
        /// deserialization.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(info));
            }
        }



       

    }


}

/*
 * An error carries a message, a code and a recommendation, and raises PropertyChanged when any of
 * them is set through its property. PokerErrors is an observable list of these in which all errors
 * sharing one code can be removed at once, with each removal notifying bound views separately.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel; 

namespace PokerLibrary.Data
{
    [Serializable]
    public class PokerError : INotifyPropertyChanged
    {
        /// <summary>
        /// Excluded from serialization; a loaded error starts with no listeners.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler changed;
        
        private string _errorMessage = null;
        private string _recommonedation = null;
        private string _errorCode = null;
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Optimistic loop: builds the combined list from a snapshot and stores it only if the
            // field still holds that snapshot, otherwise it retries.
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
        /// The message is set through its property but the code goes straight to the field, and
        /// neither notifies anyone here because no handler exists yet. Recommendation stays null.
        /// </summary>
        public PokerError(string error, string errorCode)
        {
            ErrorMessage = error;
            _errorCode = errorCode;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }

        public string ErrorCode
        {
            get { return _errorCode; }
            set
            {
                _errorCode = value;
                NotifyPropertyChanged("ErrorCode");
            }
        }

        public string Recommendation
        {
            get { return _recommonedation; }
            set
            {
                _recommonedation = value;
                NotifyPropertyChanged("Recommendation");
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

   [Serializable]
    public class PokerErrors : ObservableCollection<PokerError>
    {
       /// <summary>
       /// Works in two passes because removing from a collection while a foreach enumerates it
       /// throws InvalidOperationException. Codes match by string value, so a null code removes
       /// every error whose code is null; with no match nothing changes.
       /// </summary>
       public void RemoveErrorCode(string errorCode)
       {

           PokerErrors tempErrors = new PokerErrors();
           //find the errors with error codes that match the one to remove
           //and store them in temp messages
           foreach (PokerError error in this)
           {
               if ( error.ErrorCode == errorCode )
                   tempErrors.Add(error);
           }

           //now, iterate thru the temp errors and remove the
           //ones that match the code
           foreach (PokerError error in tempErrors)
           {
               // Remove finds the first equal item; PokerError defines no Equals, so each
               // collected instance itself is removed, raising one CollectionChanged per error.
               this.Remove(error);
           }



       }
    }
}

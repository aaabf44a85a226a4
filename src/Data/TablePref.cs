/*
 * Names a table and gives it a keep priority, and both values raise PropertyChanged when set.
 * TablePrefs and PayStructs add nothing to ObservableCollection; they provide serializable, named
 * list types for table preferences and pay entries.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace PokerLibrary.Data
{
    [Serializable]
    public class TablePref: INotifyPropertyChanged
     {
        /// <summary>
        /// NonSerialized keeps handlers out of saved data.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler changed;

        string _name;
        int _keepPriority;


        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: retries while another thread swaps the handler list between the
            // read and the CompareExchange.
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

            // Unsubscribing an absent handler leaves the list unchanged; the loop still ends once
            // the swap succeeds.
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
        /// Values are stored as given, with no check on an empty name or on the priority's range.
        /// </summary>
        public TablePref(string name, int priority)
        {
            TableName = name;
            KeepPriority = priority;
        }

        public string TableName
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("TableName");
            }
        }

        public int KeepPriority
        {
            get { return _keepPriority; }
            set
            {
                _keepPriority = value;
                NotifyPropertyChanged("KeepPriority");
            }
        }

        /// <summary>
        /// Passes the property name so listeners can tell which value changed; nothing is raised
        /// when there are no subscribers.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(info));
            }
        }

    }


    /// <summary>
    /// A named subclass that can carry the Serializable attribute; its behaviour is plain
    /// ObservableCollection.
    /// </summary>
    [Serializable]
    public class TablePrefs : ObservableCollection<TablePref>
    {

    }

    [Serializable]
    public class PayStructs : ObservableCollection<PayStruct>
    {

    

    }
}

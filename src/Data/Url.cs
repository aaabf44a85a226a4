/*
 * Pairs a display name with an address string, for lists that show and sort entries by name. The
 * one-argument constructor uses the address as the name too. ToString returns the name, so bound
 * controls show it, and CompareTo orders by name. Urls is an observable collection of these.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace PokerLibrary.Data
{
    [System.SerializableAttribute()]
    public class Url : INotifyPropertyChanged, IComparable
    {
        #region Events
        /// <summary>
        /// NonSerialized on the backing field keeps event subscribers out of the serialized object
        /// graph.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events
       
        #region Private Members
        string _url;
        string _name;
        #endregion Private Members

        #region Event Methods
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion Event Methods

        #region Constructors

        public Url(string address)
        {
            this.Name = address;
            this.Address = address;
        }

        public Url(string name, string address)
        {
            this.Name = name;
            this.Address = address;
        }

        #endregion Constructors

        #region Public Methods
        public override string ToString()
        {
            return this.Name;
        }

        #endregion Public Methods

        #region Properties

        public string Address
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        #endregion Properties

        #region IComparable Members

        /// <summary>
        /// A null argument returns 1, so this instance sorts after null. Any object that is not a
        /// Url compares as equal. Otherwise the names go through culture-aware string.Compare, so
        /// "alpha" sorts before "Beta".
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            Url otherUrl = obj as Url;
            if (otherUrl != null)
                return string.Compare(this.Name, otherUrl.Name);
            else
                return 0;

        }
        #endregion
    }

    [System.SerializableAttribute()]
    public class Urls : ObservableCollection<Url>
    {

    }
}

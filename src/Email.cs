/*
 * An e-mail entry holds a type label and an address, notifies on each set, and sorts by address.
 * EmailAddresses is a plain observable list of these entries.
 */
using System;

using System.ComponentModel;
using System.Collections.ObjectModel; 

namespace PokerLibrary
{
    [Serializable]
    public class Email : INotifyPropertyChanged, IComparable
    {

        
        
        private string _type = null;
        private string _address = null;

        /// <summary>
        /// The field: target applies NonSerialized to the event's backing field, so handlers are
        /// not saved.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public string EmailType
        {
            get { return _type; }
            set
            {
                _type = value;
                NotifyPropertyChanged("EmailType");
            }
        }

        public string EmailAddress
        {
            get { return _address; }
            set
            {
                _address = value;
                NotifyPropertyChanged("EmailAddress");
            }
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// A null argument sorts before this entry. Addresses compare with culture-aware
        /// string.Compare, where a null address sorts first, and any non-Email object compares as
        /// equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            Email otherEmail = obj as Email;
            if (otherEmail != null)
                return string.Compare(this.EmailAddress, otherEmail.EmailAddress);
            else
                return 0;
        }

    

    }

   [Serializable]
    public class EmailAddresses : ObservableCollection<Email>
    {

    }
}

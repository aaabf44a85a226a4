/*
 * Holds the registered players as an observable collection and relays each player's own property
 * changes. Adding or removing a player subscribes or unsubscribes its PropertyChanged handler. A
 * change on any contained player then raises the collection's PropertyChanged and a Reset
 * collection notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;

namespace PokerLibrary
{
    [Serializable]
    public class RegisteredPlayersList : ObservableCollection<Player>
    {
        public RegisteredPlayersList() : base() { }
        public Tournament t { get; set; }

        public void RemovePlayer(Player p)
        {
            this.Remove(p);
        }

        public void AddPlayer(Player p)
        {
            this.Add(p);
        }

        /// <summary>
        /// For a Move or Replace, the old items are unsubscribed before the new ones are
        /// subscribed, so a player that appears in both lists keeps exactly one handler. A null
        /// argument, as passed by ContainedElementChanged, is turned into a Reset.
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
        /// Unsubscribes before clearing because the Reset raised by clearing carries no OldItems.
        /// Without this step, the removed players would keep their handlers.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (Player p in this)
                p.PropertyChanged -= ContainedElementChanged;
            base.ClearItems();
        }

        private void Subscribe(System.Collections.IList iList)
        {
            if (iList != null)
                foreach (Player notifyObj in iList)
                    notifyObj.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ContainedElementChanged);
        }

        private void Unsubscribe(System.Collections.IList iList)
        {
            if (iList != null)
                foreach (Player notifyObj in iList)
                    notifyObj.PropertyChanged -= ContainedElementChanged;
        }

        private void ContainedElementChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
            OnCollectionChanged(null);
        }
    }
}

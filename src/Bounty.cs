/*
 * Pairs a busted player with an amount and raises PropertyChanged whenever either property is set,
 * even to the same value. Bounties is an observable list of these that subscribes to each item's
 * PropertyChanged as items are added and removed. It turns any item change into a collection
 * PropertyChanged plus a Reset notification, so views bound to the list refresh when a single
 * bounty is edited.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel; 

namespace PokerLibrary
{
    [Serializable]
    public class Bounty : INotifyPropertyChanged
    {
        /// <summary>
        /// Marked NonSerialized so subscribed handlers, often UI objects, are not written with the
        /// bounty; after deserialization it is null and listeners must subscribe again.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler changed;
        private Player _player;
        private int _amount;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: combine the new handler into a snapshot and store it only if the
            // field still holds that snapshot; if another thread changed it meanwhile,
            // CompareExchange returns the newer list and the loop retries with it.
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

            // Same retry loop as add, using Delegate.Remove, which drops the last matching entry
            // and leaves the list unchanged when the handler was never added.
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

        public Bounty()
        {     }

        /// <summary>
        /// Goes through the setters, but no one can have subscribed yet, so no notification is
        /// raised here.
        /// </summary>
        public Bounty(Player player, int amount)
        {
            //When a new Bounty is created, assign the values.
            BustedPlayer = player;      
            Amount = amount;
        }
        public Player BustedPlayer
        {
            get { return _player; }
            set {
                _player = value;
                NotifyPropertyChanged("BustedPlayer");
            }
        }

        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                NotifyPropertyChanged("Amount");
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
    public class Bounties : ObservableCollection<Bounty>
    {

  

        // Keep the item subscriptions in step with the collection
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A null argument, as sent by ContainedElementChanged, is replaced by a Reset
            // notification and skips the subscription bookkeeping.
            if (e != null)
            {
                // Old items are unsubscribed before new ones are subscribed, so a Move, whose old
                // and new lists hold the same bounty, ends with exactly one handler on it.
                if (e.OldItems != null)
                    Unsubscribe(e.OldItems);
                if (e.NewItems != null)
                    Subscribe(e.NewItems);
                base.OnCollectionChanged(e);
            }
            else
            {
                base.OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// The base clear raises Reset, which carries no OldItems, so the handlers must be detached
        /// here while the items can still be enumerated.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (Bounty bounty in this)
                //unsubscribe, otherwise the handlers leak memory
                bounty.PropertyChanged -= new PropertyChangedEventHandler(ContainedElementChanged);
            
            base.ClearItems();
        }

        private void Subscribe(IList iList)
        {
            if (iList != null)
            {
                foreach (Bounty bounty in iList)
                    bounty.PropertyChanged += new PropertyChangedEventHandler(ContainedElementChanged);
            }
        }

        private void Unsubscribe(IList iList)
        {
            if (iList != null)
            {
                foreach (Bounty bounty in iList)
                    //unsubscribe, otherwise the handlers leak memory
                    bounty.PropertyChanged -= new PropertyChangedEventHandler(ContainedElementChanged);
            }
        }

       
        /// <summary>
        /// Forwards the bounty's property name as the collection's own PropertyChanged, then
        /// signals Reset so bound views re-read every item.
        /// </summary>
        private void ContainedElementChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
            OnCollectionChanged(null);
        }


        
    }
}

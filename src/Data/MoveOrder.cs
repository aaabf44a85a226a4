/*
 * A move order records at construction which player goes to which destination table and seat. Its
 * three properties are read-only, so an order never changes after creation and raises no
 * PropertyChanged. MoveOrders is an observable list of such orders, and bound views see its
 * changes through CollectionChanged.
 */
using System;
using System.ComponentModel;


using System.Collections.ObjectModel;  //used for observablecollection

namespace PokerLibrary.Data
{

    [Serializable]
    public class MoveOrder:  INotifyPropertyChanged
    {
        /// <summary>
        /// Kept out of serialization so handlers are not saved with the order.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler changed;
        
        private Player _player;
        private Table _destinationTable;
        private int _seat;
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Compare-and-swap loop: retries until no other thread has replaced the handler list
            // between the read and the swap.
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
        /// No argument checks: a null player or table and any seat number are stored as given.
        /// </summary>
        public MoveOrder(Player player, Table destinationTable, int seat )
        {
            _player = player;
            _destinationTable = destinationTable ;
            _seat = seat ;
        }

        

        public Player Player
        {
            get { return _player ; }
        }

        public Table DestinationTable
        {
            get { return _destinationTable;  }
        }


        public int Seat
        {
            get { return _seat; }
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
    public class MoveOrders : ObservableCollection<MoveOrder>
    {
        /// <summary>
        /// Removes the first order equal to the argument; MoveOrder defines no Equals, so that
        /// means the same instance. An order not in the list is ignored, and a removal raises
        /// CollectionChanged.
        /// </summary>
        public void RemoveModeOrder(MoveOrder moveOrder)
        {
            base.Remove(moveOrder);
        }

   
    }
}

/*
 * Pairs an event name with a sound file name and raises a property-change notification whenever
 * either is set, so bound views stay current. EventSounds is a serializable observable list of
 * these pairs. The list of sound files to choose from is read from SoundGenerator on each access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace PokerLibrary
{
    [Serializable]
    public class EventSound : INotifyPropertyChanged, IComparable
    {
        /// <summary>
        /// Handlers are not serialized, so a deserialized item starts with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public List<string> AvailableSoundFiles 
        {
            get 
            {
                return SoundGenerator.AvailableSoundFiles;
            } 
        }

        /// <summary>
        /// Sets both values through the properties, but no handler can be attached yet, so those
        /// notifications reach no one.
        /// </summary>
        public EventSound(string eventname, string soundfile)
        {
            EventName = eventname;
            SoundFile = soundfile;
        }

        string _eventName;
        public string EventName
        {
            get
            {
                return _eventName;
            }
            set
            {
                _eventName = value;
                this.NotifyPropertyChanged("EventName");
            }
        }
        string _soundFile;
        public string SoundFile
        {
            get
            {
                return _soundFile;
            }
            set
            {
                _soundFile = value;
                this.NotifyPropertyChanged("SoundFile");
            }
        }

        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }


        /// <summary>
        /// Sorts by sound file in reverse. With this item's file "a" and the other's "b",
        /// "b".CompareTo("a") is positive, so this item sorts after. An object that is not an
        /// EventSound compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            EventSound es = obj as EventSound;
            if (es != null)
                return es.SoundFile.CompareTo(this._soundFile);
            else
                return 0;
        }
    }

    [Serializable]
    public class EventSounds : ObservableCollection<EventSound>
    {
        public EventSounds()
        {
        }
    }
}

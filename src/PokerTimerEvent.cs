/*
 * Event data carrying a minute and a second value fixed at construction; nothing limits seconds to
 * 0–59.
 */
using System;


namespace PokerLibrary
{
    public class PokerTimerEvent : EventArgs
    {

        private int _min;
        private int _sec;

        public int Min
        {
            get { return _min; }
        }
        public int Sec
        {
            get { return _sec; }
        }


        public PokerTimerEvent(int Minutes, int Seconds)
        {
            _min = Minutes;
            _sec = Seconds;
        }

    }
}

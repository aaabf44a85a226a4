/*
 * A plain serializable holder for one player's tournament result: who busted them, minutes played,
 * level, place, prize, and bubble and cash flags. Nothing here raises change notifications, so
 * bound views are not told of later edits.
 */
using System;

namespace PokerLibrary
{
    [Serializable]
    public class FinishRecord 
    {
        private int _playerID;
        private int bustedBy;  //playerid of the hitman
        private int  playMinutesBeforeBusted;
        private int levelBusted;
        private decimal cashPrize;
        private int place;
        private bool bubble;
        /// <summary>
        /// Exposed through Cashed1; neither constructor nor BustOut sets it, so it stays false
        /// unless assigned.
        /// </summary>
        private bool Cashed;


        public int PlayerID
        {
            get { return _playerID; }
            set
            {
                _playerID = value;
            }
        }


         public int Hitman
        {
            get { return bustedBy ; }
            set
            {
                 bustedBy = value;
            }
        }

         public int PlayMinutesBeforeBusted
        {
            get { return playMinutesBeforeBusted ; }
            set
            {
                playMinutesBeforeBusted = value;
            }
        }

         public int LevelBusted
        {
            get { return levelBusted; }
            set
            {
                levelBusted = value;
            }
        }

         public decimal CashPrize
        {
            get { return cashPrize; }
            set
            {
                 cashPrize = value;
            }
        }

         public int Place
        {
            get { return place ; }
            set
            {
                place = value;
            }
        }

      

        public bool Bubble
        {
            get { return bubble; }
            set
            {
                bubble = value;
            }
        }
        public bool Cashed1
        {
            get { return Cashed; }
            set
            {
                Cashed = value;
            }
        }


        //FinishRecord used for registered but never played
        public FinishRecord(int PlayrID)
        {
            // Only the ID and place 0 are set; hitman, time, level and prize keep their zero
            // defaults and the flags stay false.
            PlayerID = PlayrID;
            Place = 0;
        }

        //FinishRecord used for played and busted  finish record
        public FinishRecord(int PlayrID, int HitMan, int TimePlayed, int Level, int FinishPlace, decimal PrizeWon, bool IsBubble)
        {
            PlayerID = PlayrID;
            Hitman = HitMan;
            PlayMinutesBeforeBusted = TimePlayed;
            LevelBusted = Level;
            Place = FinishPlace;
            Bubble = IsBubble;
            CashPrize = PrizeWon;

        }

        /// <summary>
        /// Writes the same values as the full constructor onto an existing record, and the int
        /// prize widens to decimal without loss. There are no range checks, so any place or level
        /// is stored as given.
        /// </summary>
        public void BustOut(int HitMan, int TimePlayed, int Level, int Prize, int FinishPlace, bool IsBubble)
        {
            Hitman = HitMan;
            PlayMinutesBeforeBusted = TimePlayed;
            LevelBusted = Level;
            CashPrize = Prize;
            Place = FinishPlace;
            Bubble = IsBubble;
        }

        




    }
}

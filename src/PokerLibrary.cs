/*
 * Manages seating at a poker table with up to eleven seats. An empty seat holds a placeholder
 * Player with a negative id, and a seat counts as taken when its player's id is 0 or more (some
 * queries require above 0). Table keeps eleven seat fields and raises PropertyChanged so bound
 * views refresh. Its queries (open seats, seated players, random picks) check the seats one by one
 * in order. The static ShuffleIntoTables shuffles a player list and deals it round-robin across
 * tables by open capacity, then ShuffleIntoSeats seats each table's share through the private
 * SeatPlayer, while UnseatPlayer puts a seat's own placeholder back. Tables is an observable list
 * of tables, and SeatPlayerException is the type of every exception thrown here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq;
using System.ComponentModel;

namespace PokerLibrary
{
    /// <summary>
    /// Serializable with the event and the tournament link excluded; the formatter restores seats,
    /// placeholders and settings from the stream rather than running a constructor.
    /// </summary>
    [Serializable]
    public class Table : INotifyPropertyChanged
    {
        /// <summary>
        /// The field-targeted attribute keeps the event's subscribers out of the serialized state,
        /// so after deserialization the event has no handlers until something subscribes again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when any handler is attached; the names
        /// passed must match property names exactly for bindings to re-read them.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// The eleven placeholders, index i standing for seat i+1; UnseatPlayer takes them back
        /// from here so a seat always gets its own placeholder again.
        /// </summary>
        Players nullPlayers;
        /// <summary>
        /// Ends up referring to the last placeholder created, the one for seat 11.
        /// </summary>
        Player nullPlayer;

        /// <summary>
        /// The code reads each seat's id with no null check, so every seat field must always hold a
        /// Player, either a real one or a placeholder.
        /// </summary>
        Player _seat1;
        Player _seat2;
        Player _seat3;
        Player _seat4;
        Player _seat5;
        Player _seat6;
        Player _seat7;
        Player _seat8;
        Player _seat9;
        Player _seat10;
        Player _seat11;

        string _name;

        /// <summary>
        /// Opaque value exposed as Table11Tag; this class only stores and returns it.
        /// </summary>
        object _tag;

        /// <summary>
        /// 0 means no button, which is the default for a new table and the value SetButton clears
        /// to before it draws; otherwise a seat number.
        /// </summary>
        int _buttonSeat;

        /// <summary>
        /// Stays 0 until assigned. Seats numbered above it are left out by GetOpenSeats and count
        /// against the capacity check in the private SeatPlayer.
        /// </summary>
        int _maxPlayers;

        /// <summary>
        /// Not serialized, so ParentTournament is null after deserialization and for tables made
        /// with the parameterless constructor.
        /// </summary>
        [NonSerialized] Tournament _tournament;

        /// <summary>
        /// Leaves MaxPlayers at 0, so GetOpenSeats returns nothing and the private SeatPlayer
        /// throws until MaxPlayers is set.
        /// </summary>
        public Table()
        {
            initNullPlayers();
        }



        public Table(Tournament t, string name, int maxPlayers)
        {
            _tournament = t;
            // Placeholders must exist before MaxPlayers is assigned, because its setter counts
            // seated players by reading every seat's id.
            initNullPlayers();
            TableName = name;
            // Goes through the setter, so a value above 11 throws SeatPlayerException.
            MaxPlayers = maxPlayers;
        }

        public object Table11Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        public string TableName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("TableName");
            }
        }

        /// <summary>
        /// Builds eleven placeholders named "~~~", the -1 * i argument giving seat i's placeholder
        /// its own negative number from -1 to -11, and puts each in its matching seat so the table
        /// starts empty.
        /// </summary>
        private void initNullPlayers()
        {
            nullPlayers = new Players();
            for (int i = 1; i < 12; i++)
            {
                nullPlayer = new Player("~~~", "", "", -1 * i, false, "");
                // Placeholders point their TableTag at this table just as seated players do.
                nullPlayer.TableTag = this;
                nullPlayers.Add(nullPlayer);
            }
            _seat1 = nullPlayers[0];
            _seat2 = nullPlayers[1];
            _seat3 = nullPlayers[2];
            _seat4 = nullPlayers[3];
            _seat5 = nullPlayers[4];
            _seat6 = nullPlayers[5];
            _seat7 = nullPlayers[6];
            _seat8 = nullPlayers[7];
            _seat9 = nullPlayers[8];
            _seat10 = nullPlayers[9];
            _seat11 = nullPlayers[10];
        }

        public int MaxPlayers
        {
            get
            {
                return _maxPlayers;
            }
            set
            {
                // Shrinking below the seated count is refused: with 7 players seated, setting 6
                // throws while 7 is accepted.
                int i = this.SeatedPlayerCount;
                if (i > value)
                {
                    throw new SeatPlayerException("Please move some Players first.  There are already " + i + " Players seated at the table");
                }
                // There are eleven seat fields, so 11 is the hard limit.
                if (value > 11)
                {
                    throw new SeatPlayerException("The maximum number of Players I can handle at one table is 11.");
                }
                _maxPlayers = value;
                NotifyPropertyChanged("MaxPlayers");
            }
        }


        /// <summary>
        /// Set only by the three-argument constructor; null otherwise.
        /// </summary>
        public Tournament ParentTournament
        {
            get
            {
                return _tournament;
            }
        }

        /// <summary>
        /// Builds a new list of every seat whose id is 0 or more, in seat order 1 to 11, regardless
        /// of MaxPlayers, leaving placeholders out. SeatedPlayers instead requires an id above 0.
        /// </summary>
        public Players TablePlayerList
        {
            get
            {
                Players players = new Players();

                if (_seat1.id > -1)
                {
                    players.Add(_seat1);
                }
                if (_seat2.id > -1)
                {
                    players.Add(_seat2);
                }
                if (_seat3.id > -1)
                {
                    players.Add(_seat3);
                }
                if (_seat4.id > -1)
                {
                    players.Add(_seat4);
                }
                if (_seat5.id > -1)
                {
                    players.Add(_seat5);
                }
                if (_seat6.id > -1)
                {
                    players.Add(_seat6);
                }
                if (_seat7.id > -1)
                {
                    players.Add(_seat7);
                }
                if (_seat8.id > -1)
                {
                    players.Add(_seat8);
                }
                if (_seat9.id > -1)
                {
                    players.Add(_seat9);
                }
                if (_seat10.id > -1)
                {
                    players.Add(_seat10);
                }
                if (_seat11.id > -1)
                {
                    players.Add(_seat11);
                }

                return players;
            }
        }

        /// <summary>
        /// Always builds eleven lines, "Seat n    " plus the occupant's NameNickName, so an empty
        /// seat shows its placeholder's name, and MaxPlayers is ignored. Lines are joined with
        /// Environment.NewLine, with none after the last. Example: ButtonSeat 3 appends "  &lt;===
        /// Button" to the third line only, while ButtonSeat 0 marks no line.
        /// </summary>
        public string PlayerSeatingChartString
        {
            get
            {
                string result = "";
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 1    " + _seat1.NameNickName;
                if (ButtonSeat == 1)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 2    " + _seat2.NameNickName;
                if (ButtonSeat == 2)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 3    " + _seat3.NameNickName;
                if (ButtonSeat == 3)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 4    " + _seat4.NameNickName;
                if (ButtonSeat == 4)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 5    " + _seat5.NameNickName;
                if (ButtonSeat == 5)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 6    " + _seat6.NameNickName;
                if (ButtonSeat == 6)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 7    " + _seat7.NameNickName;
                if (ButtonSeat == 7)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 8    " + _seat8.NameNickName;
                if (ButtonSeat == 8)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 9    " + _seat9.NameNickName;
                if (ButtonSeat == 9)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 10    " + _seat10.NameNickName;
                if (ButtonSeat == 10)
                {
                    result += "  <=== Button";
                }
                if (result != "")
                {
                    result += Environment.NewLine;
                }
                result += "Seat 11    " + _seat11.NameNickName;
                if (ButtonSeat == 11)
                {
                    result += "  <=== Button";
                }
                return result;
            }
        }

        /// <summary>
        /// Accepts any int; SetButton only ever stores 0 or an occupied seat number.
        /// </summary>
        public int ButtonSeat
        {
            get
            {
                return _buttonSeat;
            }
            set
            {
                _buttonSeat = value;
                NotifyPropertyChanged("ButtonSeat");
            }
        }

        /// <summary>
        /// Each SeatN setter raises its own name and SeatedPlayersWithNull so list bindings refresh
        /// too. SeatedPlayers and PlayerSeatingChartString are raised by the seating methods that
        /// call these setters.
        /// </summary>
        public Player Seat1
        {
            get
            {
                return _seat1;
            }
            set
            {
                _seat1 = value;
                NotifyPropertyChanged("Seat1");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat2
        {
            get
            {
                return _seat2;
            }
            set
            {
                _seat2 = value;
                NotifyPropertyChanged("Seat2");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat3
        {
            get
            {
                return _seat3;
            }
            set
            {
                _seat3 = value;
                NotifyPropertyChanged("Seat3");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat4
        {
            get
            {
                return _seat4;
            }
            set
            {
                _seat4 = value;
                NotifyPropertyChanged("Seat4");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }
        public Player Seat5
        {
            get
            {
                return _seat5;
            }
            set
            {
                _seat5 = value;
                NotifyPropertyChanged("Seat5");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat6
        {
            get
            {
                return _seat6;
            }
            set
            {
                _seat6 = value;
                NotifyPropertyChanged("Seat6");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat7
        {
            get
            {
                return _seat7;
            }
            set
            {
                _seat7 = value;
                NotifyPropertyChanged("Seat7");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat8
        {
            get
            {
                return _seat8;
            }
            set
            {
                _seat8 = value;
                NotifyPropertyChanged("Seat8");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat9
        {
            get
            {
                return _seat9;
            }
            set
            {
                _seat9 = value;
                NotifyPropertyChanged("Seat9");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat10
        {
            get
            {
                return _seat10;
            }
            set
            {
                _seat10 = value;
                NotifyPropertyChanged("Seat10");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }

        public Player Seat11
        {
            get
            {
                return _seat11;
            }
            set
            {
                _seat11 = value;
                NotifyPropertyChanged("Seat11");
                NotifyPropertyChanged("SeatedPlayersWithNull");
            }
        }
        /// <summary>
        /// Gives each player in p one seat from seats, reordered so even seat numbers come first
        /// and odd ones after, each group keeping its input order. Example: open seats 1 to 6 and
        /// four shuffled players give the order 2, 4, 6, 1, 3, 5, so the players land on seats 2,
        /// 4, 6 and 1 and seats 3 and 5 stay empty.
        /// </summary>
        private static void ShuffleIntoSeats(int[] seats, Players p, Table t)
        {
            //this method assumes that p.Count == seats.Lenth

            List<int> seatsList;
            List<int> seatsShuffledList;

            seatsList = seats.ToList();
            seatsShuffledList = new List<int>();

            //start by filling up the first half of the shuffled array with even numbered seats

            foreach (int seat in seatsList)
            {
                if (seat % 2 == 0)  //% is mod operator
                {
                    seatsShuffledList.Add(seat);
                }
            }
            //now fill up the second half of the shuffled array with odd numbered seats
            foreach (int seat in seatsList)
            {
                if (seat % 2 != 0)
                {
                    seatsShuffledList.Add(seat);
                }
            }
            Players shufflePlayers = new Players();

            // Only more players than seats is rejected, and fewer is allowed. The check runs
            // before any seat is changed, so a failure leaves the table as it was.
            if (p.Count > seats.Length)
            {
                throw new SeatPlayerException("Invalid args to Table static method ShuffleIntoSeats().  The seats array length must equal the Player count.");
            }

            var random = new System.Random();

            // The shuffle works on this copy, so the caller's p keeps its order.
            foreach (var player in p)
            {
                shufflePlayers.Add(player);
            }
            // With an empty p the shuffle loop below runs zero times, so its modulus by Count is
            // never taken with a count of 0.
            Player picked;

            // shuffle the whole list, twice to be more random
            for (int i = 0; i < shufflePlayers.Count * 2; i++)
            {
                // Each pass moves a random one of the players it has not yet moved to the end, so
                // every order is equally likely. With 4 players the draws are Next(4), Next(3),
                // Next(2) and Next(1), then the same again.
                picked = shufflePlayers[random.Next(shufflePlayers.Count - i % shufflePlayers.Count)];
                // Remove followed by Add moves the picked player to the end of the list.
                shufflePlayers.Remove(picked);
                shufflePlayers.Add(picked);
            }
            //seat players alternating odd, even dealer positions
            foreach (var player in shufflePlayers)
            {
                // Seats through the private overload, so each seat is checked against MaxPlayers
                // and the taken test, the SeatN notifications fire and TableTag is set. An
                // exception partway leaves the players seated before it in place.
                t.SeatPlayer(player, seatsShuffledList[0]);
                // Dropping the head each time walks the reordered seat list from front to back,
                // one seat per player.
                seatsShuffledList.RemoveAt(0);
                // The private overload does not touch IsMoved, so it is cleared here explicitly
                // for each newly seated player.
                player.IsMoved = false;
            }
        }

        /// <summary>
        /// Picks a random occupied seat for the button. ButtonSeat is cleared to 0 first, and 0
        /// means no button yet, which is what an empty table keeps.
        /// </summary>
        public void SetButton()
        {
            // The seed is the current second of the clock, a value from 0 to 59.
            Random rnd = new Random(System.DateTime.Now.Second);
            // Clearing first makes the loop condition true and raises a ButtonSeat change even if
            // the same seat is drawn again.
            ButtonSeat = 0;
            int rndNum;
            // Ends on the first draw that lands on an occupied seat; with SeatedPlayerCount 0 the
            // loop is skipped and ButtonSeat stays 0. Example: only seat 4 taken, draws of 0, 7
            // and 2 repeat and a draw of 4 ends the loop.
            while (ButtonSeat == 0 && SeatedPlayerCount > 0)
            {
                // Next(12) yields 0..11. A draw of 0 or of an empty seat is drawn again.
                rndNum = rnd.Next(12);

                // A false result from SeatIsAvailable here means a taken seat, since draws stay
                // within 0..11 and 0 is excluded by the first test.
                if (rndNum > 0 && !SeatIsAvailable(rndNum))
                {
                    ButtonSeat = rndNum;
                }
            }
        }
        /// <summary>
        /// Seats every player in pList on the tables in tList, using only seats that are open now,
        /// so players already seated keep their places. The steps are a capacity check, a shuffle
        /// of a copy, a round-robin deal into one share per table, then ShuffleIntoSeats for each
        /// table. An exception while seating leaves earlier tables already filled.
        /// </summary>
        public static void ShuffleIntoTables(Players pList, Table[] tList)
        {

            int totalSpace = 0;
            List<Players> seatingLists = new List<Players>();
            Players ShuffledList = new Players();
            // Copy so the shuffle below leaves pList's order untouched.
            foreach (var player in pList)
            {
                ShuffledList.Add(player);
            }


            foreach (var table in tList)
            {
                // Open seats respect each table's MaxPlayers: a 6-max table with 2 seated adds 4.
                totalSpace += table.GetOpenSeats().Length;
                seatingLists.Add(new Players());
            }

            // Capacity is the count of open seats over all tables.
            if (totalSpace < pList.Count)
            {
                // This check also guarantees the dealing loop below always finds a table with
                // room, since fewer players have been dealt than there are open seats; without it
                // the inner while loop could never end once every table was full.
                throw new SeatPlayerException("Invalid args to Table static method ShuffleIntoTables().  Not enough seating capactity.");
            }

            var random = new System.Random();
            Player picked;
            // shuffle the whole list, twice to be more random, in the same way as ShuffleIntoSeats
            for (int i = 0; i < ShuffledList.Count * 2; i++)
            {
                // The same move-to-end pass as ShuffleIntoSeats; with an empty list the loop does
                // not run.
                picked = ShuffledList[random.Next(ShuffledList.Count - i % ShuffledList.Count)];
                ShuffledList.Remove(picked);
                ShuffledList.Add(picked);
            }



            // re-sort according to player lists
            int listCounter = 0;
            // Round-robin deal after the shuffle. 7 players over 3 tables gives shares of 3, 2 and
            // 2. A table whose open seats are all dealt is passed over.
            foreach (var player in ShuffledList)
            {
                // Skips any table whose share already fills its open seats, wrapping with the
                // modulus. Example: tables with 1, 4 and 4 open seats and 7 players: the first
                // table gets one player and later turns there pass on, giving shares of 1, 3 and
                // 3.
                while (seatingLists[listCounter].Count >= tList[listCounter].GetOpenSeats().Length)
                {
                    listCounter = (listCounter + 1) % tList.Length;
                }
                seatingLists[listCounter].Add(player);
                // The next player starts at the following table, wrapping to 0 after the last.
                listCounter++;
                if (listCounter == tList.Length)
                {
                    listCounter = 0;
                }

            }




            // seat the players: even numbers first, then odd
            // ensure that player dealer position is alternating odd and even numbers
            listCounter = 0;
            // tList and seatingLists share indexes, so listCounter pairs each table with the share
            // dealt to it.
            foreach (var table in tList)
            {
                // Read just before this table is seated, so the seats handed over are the ones
                // still empty.
                int[] openSeatsList = table.GetOpenSeats();
                ShuffleIntoSeats(openSeatsList, seatingLists[listCounter], table);
                listCounter++;
                if (listCounter == tList.Length)
                {
                    listCounter = 0;
                }
            }
        }

        /// <summary>
        /// Returns null when SeatedPlayerCount is 0, otherwise loops until a random draw hits a
        /// seat whose id is 0 or more. Seats numbered above MaxPlayers are not excluded, and each
        /// call makes its own Random.
        /// </summary>
        public Player GetRandomSeatedPlayer()
        {
            Random rnd = new Random();
            if (SeatedPlayerCount == 0)
            {
                return null;
            }
            int seat = 0;
            do
            {
                // The upper bound 13 is exclusive, so draws run 0 to 12; 0, 12 and empty seats
                // match nothing and the loop draws again.
                seat = rnd.Next(0, 13);

                if (Seat1.id > -1 && seat == 1) return Seat1;
                if (Seat2.id > -1 && seat == 2) return Seat2;
                if (Seat3.id > -1 && seat == 3) return Seat3;
                if (Seat4.id > -1 && seat == 4) return Seat4;
                if (Seat5.id > -1 && seat == 5) return Seat5;
                if (Seat6.id > -1 && seat == 6) return Seat6;
                if (Seat7.id > -1 && seat == 7) return Seat7;
                if (Seat8.id > -1 && seat == 8) return Seat8;
                if (Seat9.id > -1 && seat == 9) return Seat9;
                if (Seat10.id > -1 && seat == 10) return Seat10;
                if (Seat11.id > -1 && seat == 11) return Seat11;

            }
            while (true);

        }

        /// <summary>
        /// Picks one open seat uniformly from GetOpenSeats.
        /// </summary>
        public int GetRandomOpenSet()
        {

            Random rnd = new Random();
            int[] openSeats = GetOpenSeats();
            // Seats are numbered from 1, so 0 signals that no seat is open.
            if (openSeats.Length == 0) return 0;

            // Next(0, Length) yields an index from 0 to Length - 1, covering every open seat.
            return openSeats[rnd.Next(0, openSeats.Length)];

        }

        /// <summary>
        /// Open seats in ascending order, up to MaxPlayers: a seat is listed when it holds a
        /// placeholder and its number is not above MaxPlayers.
        /// </summary>
        public int[] GetOpenSeats()
        {
            // Example: MaxPlayers 6 with seats 2 and 5 taken gives [1, 3, 4, 6]. ShuffleIntoSeats
            // keeps this ascending order within its even and odd groups.
            List<int> seats = new List<int>();
            if (_seat1.id < 0 && MaxPlayers >= 1)
            {
                seats.Add(1);
            }
            if (_seat2.id < 0 && MaxPlayers >= 2)
            {
                seats.Add(2);
            }
            if (_seat3.id < 0 && MaxPlayers >= 3)
            {
                seats.Add(3);
            }
            if (_seat4.id < 0 && MaxPlayers >= 4)
            {
                seats.Add(4);
            }
            if (_seat5.id < 0 && MaxPlayers >= 5)
            {
                seats.Add(5);
            }
            if (_seat6.id < 0 && MaxPlayers >= 6)
            {
                seats.Add(6);
            }
            if (_seat7.id < 0 && MaxPlayers >= 7)
            {
                seats.Add(7);
            }
            if (_seat8.id < 0 && MaxPlayers >= 8)
            {
                seats.Add(8);
            }
            if (_seat9.id < 0 && MaxPlayers >= 9)
            {
                seats.Add(9);
            }
            if (_seat10.id < 0 && MaxPlayers >= 10)
            {
                seats.Add(10);
            }
            // MaxPlayers cannot exceed 11, so == 11 here behaves the same as >= 11.
            if (Seat11.id < 0 && MaxPlayers == 11)
            {
                seats.Add(11);
            }
            return seats.ToArray();
        }

        /// <summary>
        /// Starts from MaxPlayers and subtracts one for each of the eleven seats whose id is above
        /// 0. Example: MaxPlayers 9 with 3 players seated gives 6.
        /// </summary>
        public int GetOpenSeatsCount()
        {
            int count = MaxPlayers;
            if (_seat1.id > 0)
            {
                count--;
            }
            if (_seat2.id > 0)
            {
                count--;
            }
            if (_seat3.id > 0)
            {
                count--;
            }
            if (_seat4.id > 0)
            {
                count--;
            }
            if (_seat5.id > 0)
            {
                count--;
            }
            if (_seat6.id > 0)
            {
                count--;
            }
            if (_seat7.id > 0)
            {
                count--;
            }
            if (_seat8.id > 0)
            {
                count--;
            }
            if (_seat9.id > 0)
            {
                count--;
            }
            if (_seat10.id > 0)
            {
                count--;
            }
            if (_seat11.id > 0)
            {
                count--;
            }
            return count;
        }


        // a set of null players is used to fill in seats in player lists
        public Players SeatedPlayersWithNull
        {
            // Lists seats 1 to 10 always and seat 11 only at an 11-max table, placeholders
            // included, so a bound view shows every seat position; an 8-max table still yields 10
            // entries.
            get
            {
                // players will be in seating order
                Players players = new Players();
                players.Add(_seat1);
                players.Add(_seat2);
                players.Add(_seat3);
                players.Add(_seat4);
                players.Add(_seat5);
                players.Add(_seat6);
                players.Add(_seat7);
                players.Add(_seat8);
                players.Add(_seat9);
                players.Add(_seat10);
                if (MaxPlayers == 11)
                {
                    players.Add(_seat11);
                }

                return players;
            }

            // The assigned value is ignored; assigning only raises the change notification, which
            // makes bindings re-read the list.
            set
            {

                NotifyPropertyChanged("SeatedPlayersWithNull");
            }

        }

        /// <summary>
        /// A new list on each read of the seats whose id is above 0, in seat order; adding to or
        /// removing from it does not seat or unseat anyone.
        /// </summary>
        public Players SeatedPlayers
        {
            get
            {
                Players players = new Players();

                if (_seat1.id > 0)
                {
                    players.Add(_seat1);
                }
                if (_seat2.id > 0)
                {
                    players.Add(_seat2);
                }
                if (_seat3.id > 0)
                {
                    players.Add(_seat3);
                }
                if (_seat4.id > 0)
                {
                    players.Add(_seat4);
                }
                if (_seat5.id > 0)
                {
                    players.Add(_seat5);
                }
                if (_seat6.id > 0)
                {
                    players.Add(_seat6);
                }
                if (_seat7.id > 0)
                {
                    players.Add(_seat7);
                }
                if (_seat8.id > 0)
                {
                    players.Add(_seat8);
                }
                if (_seat9.id > 0)
                {
                    players.Add(_seat9);
                }
                if (_seat10.id > 0)
                {
                    players.Add(_seat10);
                }
                if (_seat11.id > 0)
                {
                    players.Add(_seat11);
                }

                return players;
            }


        }

        /// <summary>
        /// Counts the entries of SeatedPlayers whose id is above 0, the same test that list already
        /// applies, so the count equals its length.
        /// </summary>
        public int SeatedPlayerCount
        {
            get
            {
                int c = 0;

                if (SeatedPlayers != null)
                {
                    foreach (Player p in SeatedPlayers)
                    {
                        if (p.id > 0)
                        {
                            c++;
                        }
                    }
                }

                return c;
            }

        }

        /// <summary>
        /// Used by ShuffleIntoSeats; takes (Player, int), while the public overload takes (int,
        /// Player). Capacity is checked first: with MaxPlayers 6 and 6 seated, any position throws
        /// before anything changes.
        /// </summary>
        private void SeatPlayer(Player p, int Position)
        {
            int seatedCount = this.SeatedPlayerCount;

            if (seatedCount + 1 > MaxPlayers)
            {
                throw new SeatPlayerException("Table can seat a maximum of " + MaxPlayers +
                    " Players.  There are " + seatedCount + " Players already seated at the table.");
            }

            // A seat id of 0 or more means taken and throws with the occupant's name; a negative
            // id means a placeholder, so the seat is filled through its SeatN setter.
            if (_seat1.id > -1 && Position == 1)
            {
                //should never happen
                throw new SeatPlayerException("Position 1 is already taken by Player " + _seat1.NameNickName);
            }
            else
                if (Position == 1)
            {
                this.Seat1 = p;
            }
            else if (_seat2.id > -1 && Position == 2)
            {
                //should never happen
                throw new SeatPlayerException("Position 2 is already taken by Player " + _seat2.NameNickName);
            }
            else
                if (Position == 2)
            {
                this.Seat2 = p;
            }
            else if (_seat3.id > -1 && Position == 3)
            {
                //should never happen
                throw new SeatPlayerException("Position 3 is already taken by Player " + _seat3.NameNickName);
            }
            else
                if (Position == 3)
            {
                this.Seat3 = p;
            }
            else if (_seat4.id > -1 && Position == 4)
            {
                //should never happen
                throw new SeatPlayerException("Position 4 is already taken by Player " + _seat4.NameNickName);
            }
            else
                if (Position == 4)
            {
                this.Seat4 = p;
            }
            else if (_seat5.id > -1 && Position == 5)
            {
                //should never happen
                throw new SeatPlayerException("Position 5 is already taken by Player " + _seat5.NameNickName);
            }
            else
                if (Position == 5)
            {
                this.Seat5 = p;
            }
            else if (_seat6.id > -1 && Position == 6)
            {
                //should never happen
                throw new SeatPlayerException("Position 6 is already taken by Player " + _seat6.NameNickName);
            }
            else
                if (Position == 6)
            {
                this.Seat6 = p;
            }
            else if (_seat7.id > -1 && Position == 7)
            {
                //should never happen
                throw new SeatPlayerException("Position 7 is already taken by Player " + _seat7.NameNickName);
            }
            else
                if (Position == 7)
            {
                this.Seat7 = p;
            }
            else if (_seat8.id > -1 && Position == 8)
            {
                //should never happen
                throw new SeatPlayerException("Position 8 is already taken by Player " + _seat8.NameNickName);
            }
            else
                if (Position == 8)
            {
                this.Seat8 = p;
            }
            else if (_seat9.id > -1 && Position == 9)
            {
                //should never happen
                throw new SeatPlayerException("Position 9 is already taken by Player " + _seat9.NameNickName);
            }
            else
                if (Position == 9)
            {
                this.Seat9 = p;
            }
            else if (_seat10.id > -1 && Position == 10)
            {
                //should never happen
                throw new SeatPlayerException("Position 10 is already taken by Player " + _seat10.NameNickName);
            }
            else
                if (Position == 10)
            {
                this.Seat10 = p;
            }
            else if (Seat11.id > -1 && Position == 11)
            {
                //should never happen
                throw new SeatPlayerException("Position 11 is already taken by Player " + Seat11.NameNickName);
            }
            else
                if (Position == 11)
            {
                this.Seat11 = p;
            }

            // Links the player back to this table; UnseatPlayer sets it to null again.
            p.TableTag = this;

            NotifyPropertyChanged("SeatedPlayers");
            NotifyPropertyChanged("SeatedPlayersWithNull");
        }

        /// <summary>
        /// Ignores a null player and applies the same taken-seat test as the private overload. It
        /// does not check MaxPlayers or the seated count, and it leaves TableTag unchanged. Seats 1
        /// to 10 are written as fields, so only seat 11 raises its own SeatN event; the three
        /// notifications at the end cover the rest.
        /// </summary>
        public void SeatPlayer(int Position, Player p)
        {
            if (p == null) return;

            if (_seat1.id > -1 && Position == 1)
            {
                //should never happen
                throw new SeatPlayerException("Position 1 is already taken by Player " + _seat1.NameNickName);
            }
            else
                if (Position == 1)
            {
                _seat1 = p;
            }
            else if (_seat2.id > -1 && Position == 2)
            {
                //should never happen
                throw new SeatPlayerException("Position 2 is already taken by Player " + _seat2.NameNickName);
            }
            else
                if (Position == 2)
            {
                _seat2 = p;
            }
            else if (_seat3.id > -1 && Position == 3)
            {
                //should never happen
                throw new SeatPlayerException("Position 3 is already taken by Player " + _seat3.NameNickName);
            }
            else
                if (Position == 3)
            {
                _seat3 = p;
            }
            else if (_seat4.id > -1 && Position == 4)
            {
                //should never happen
                throw new SeatPlayerException("Position 4 is already taken by Player " + _seat4.NameNickName);
            }
            else
                if (Position == 4)
            {
                _seat4 = p;
            }
            else if (_seat5.id > -1 && Position == 5)
            {
                //should never happen
                throw new SeatPlayerException("Position 5 is already taken by Player " + _seat5.NameNickName);
            }
            else
                if (Position == 5)
            {
                _seat5 = p;
            }
            else if (_seat6.id > -1 && Position == 6)
            {
                //should never happen
                throw new SeatPlayerException("Position 6 is already taken by Player " + _seat6.NameNickName);
            }
            else
                if (Position == 6)
            {
                _seat6 = p;
            }
            else if (_seat7.id > -1 && Position == 7)
            {
                //should never happen
                throw new SeatPlayerException("Position 7 is already taken by Player " + _seat7.NameNickName);
            }
            else
                if (Position == 7)
            {
                _seat7 = p;
            }
            else if (_seat8.id > -1 && Position == 8)
            {
                //should never happen
                throw new SeatPlayerException("Position 8 is already taken by Player " + _seat8.NameNickName);
            }
            else
                if (Position == 8)
            {
                _seat8 = p;
            }
            else if (_seat9.id > -1 && Position == 9)
            {
                //should never happen
                throw new SeatPlayerException("Position 9 is already taken by Player " + _seat9.NameNickName);
            }
            else
                if (Position == 9)
            {
                _seat9 = p;
            }
            else if (_seat10.id > -1 && Position == 10)
            {
                //should never happen
                throw new SeatPlayerException("Position 10 is already taken by Player " + _seat10.NameNickName);
            }
            else
                if (Position == 10)
            {
                _seat10 = p;
            }
            else if (Seat11.id > -1 && Position == 11)
            {
                //should never happen
                throw new SeatPlayerException("Position 11 is already taken by Player " + Seat11.NameNickName);
            }
            else
                if (Position == 11)
            {
                Seat11 = p;
            }

            // Marks the player as moved; ResetIsMoved and ShuffleIntoSeats clear the flag.
            p.IsMoved = true;
            NotifyPropertyChanged("SeatedPlayers");
            NotifyPropertyChanged("SeatedPlayersWithNull");
            NotifyPropertyChanged("PlayerSeatingChartString");

        }
        /// <summary>
        /// Clears IsMoved only for players whose id is above 0, the ones SeatedPlayers returns.
        /// </summary>
        public void ResetIsMoved()
        {
            foreach (Player p in SeatedPlayers)
            {
                p.IsMoved = false;
            }
        }

        /// <summary>
        /// Finds the player by id rather than by reference, checks seats 1 to 11 in order and
        /// empties only the first match by putting that seat's own placeholder back, so each
        /// placeholder stays with its seat. A null player is ignored; anyone not found throws.
        /// </summary>
        public void UnseatPlayer(Player p)
        {
            if (p == null) return;
            // The id > -1 guard keeps a negative-id argument from matching a placeholder, so
            // passing a placeholder throws as not seated.
            if (_seat1.id > -1 && _seat1.id == p.id)
            {
                Seat1 = nullPlayers[0];
            }
            else if (_seat2.id > -1 && _seat2.id == p.id)
            {
                Seat2 = nullPlayers[1];
            }
            else if (_seat3.id > -1 && _seat3.id == p.id)
            {
                Seat3 = nullPlayers[2];
            }
            else if (_seat4.id > -1 && _seat4.id == p.id)
            {
                Seat4 = nullPlayers[3];
            }
            else if (_seat5.id > -1 && _seat5.id == p.id)
            {
                Seat5 = nullPlayers[4];
            }
            else if (_seat6.id > -1 && _seat6.id == p.id)
            {
                Seat6 = nullPlayers[5];
            }
            else if (_seat7.id > -1 && _seat7.id == p.id)
            {
                Seat7 = nullPlayers[6];
            }
            else if (_seat8.id > -1 && _seat8.id == p.id)
            {
                Seat8 = nullPlayers[7];
            }
            else if (_seat9.id > -1 && _seat9.id == p.id)
            {
                Seat9 = nullPlayers[8];
            }
            else if (_seat10.id > -1 && _seat10.id == p.id)
            {
                Seat10 = nullPlayers[9];
            }
            else if (Seat11.id > -1 && Seat11.id == p.id)
            {
                Seat11 = nullPlayers[10];
            }
            else
            {
                throw new SeatPlayerException("Player " + p.NameNickName + " is not seated at this table.");
            }

            // Runs only after a seat was freed, since the not-found case has already thrown.
            p.TableTag = null;

            NotifyPropertyChanged("SeatedPlayers");
            NotifyPropertyChanged("PlayerSeatingChartString");
            NotifyPropertyChanged("SeatedPlayersWithNull");
        }

        /// <summary>
        /// Returns, in seat order, every seat whose id is 0 or more except p, compared by
        /// reference. If p does not sit at this table, all of those players are returned.
        /// </summary>
        public Players GetTableHitmen(Player p)
        {
            Players players = new Players();

            if (_seat1.id > -1 && _seat1 != p)
            {
                players.Add(_seat1);
            }
            if (_seat2.id > -1 && _seat2 != p)
            {
                players.Add(_seat2);
            }
            if (_seat3.id > -1 && _seat3 != p)
            {
                players.Add(_seat3);
            }
            if (_seat4.id > -1 && _seat4 != p)
            {
                players.Add(_seat4);
            }
            if (_seat5.id > -1 && _seat5 != p)
            {
                players.Add(_seat5);
            }
            if (_seat6.id > -1 && _seat6 != p)
            {
                players.Add(_seat6);
            }
            if (_seat7.id > -1 && _seat7 != p)
            {
                players.Add(_seat7);
            }
            if (_seat8.id > -1 && _seat8 != p)
            {
                players.Add(_seat8);
            }
            if (_seat9.id > -1 && _seat9 != p)
            {
                players.Add(_seat9);
            }
            if (_seat10.id > -1 && _seat10 != p)
            {
                players.Add(_seat10);
            }
            if (_seat11.id > -1 && _seat11 != p)
            {
                players.Add(_seat11);
            }


            return players;
        }
        /// <summary>
        /// Returns true when the seat is empty (its placeholder has a negative id), and false for a
        /// taken seat or a number outside 1..11.
        /// </summary>
        public bool SeatIsAvailable(int seat)
        {
            // MaxPlayers is not consulted: at a 6-max table an empty seat 9 still returns true,
            // while GetOpenSeats leaves it out.
            if (_seat1.id < 0 && seat == 1)
            {
                return true;
            }
            if (_seat2.id < 0 && seat == 2)
            {
                return true;
            }
            if (_seat3.id < 0 && seat == 3)
            {
                return true;
            }
            if (_seat4.id < 0 && seat == 4)
            {
                return true;
            }
            if (_seat5.id < 0 && seat == 5)
            {
                return true;
            }
            if (_seat6.id < 0 && seat == 6)
            {
                return true;
            }
            if (_seat7.id < 0 && seat == 7)
            {
                return true;
            }
            if (_seat8.id < 0 && seat == 8)
            {
                return true;
            }
            if (_seat9.id < 0 && seat == 9)
            {
                return true;
            }
            if (_seat10.id < 0 && seat == 10)
            {
                return true;
            }
            if (_seat11.id < 0 && seat == 11)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares ids from seat 1 upward and returns the first matching seat number; a player
        /// matching no seat throws SeatPlayerException.
        /// </summary>
        public int GetPlayerSeat(Player p)
        {
            if (_seat1.id == p.id)
            {
                return 1;
            }
            if (_seat2.id == p.id)
            {
                return 2;
            }
            if (_seat3.id == p.id)
            {
                return 3;
            }
            if (_seat4.id == p.id)
            {
                return 4;
            }
            if (_seat5.id == p.id)
            {
                return 5;
            }
            if (_seat6.id == p.id)
            {
                return 6;
            }
            if (_seat7.id == p.id)
            {
                return 7;
            }
            if (_seat8.id == p.id)
            {
                return 8;
            }
            if (_seat9.id == p.id)
            {
                return 9;
            }
            if (_seat10.id == p.id)
            {
                return 10;
            }
            if (Seat11.id == p.id)
            {
                return 11;
            }

            throw new SeatPlayerException("Player " + p.NameNickName + " is not seated at this table.");
        }
    }
    //end of class Table


    [Serializable]
    public class Tables : ObservableCollection<Table>
    {
        public Tables()
            : base()
        {

        }

        /// <summary>
        /// AddTable and RemoveTable pass straight to the ObservableCollection, so each change
        /// raises CollectionChanged for bound views.
        /// </summary>
        public void AddTable(Table tbl)
        {
            Add(tbl);
        }
        /// <summary>
        /// Collection Remove returns false rather than throwing when the table is absent, and that
        /// result is discarded here.
        /// </summary>
        public void RemoveTable(Table tbl)
        {
            Remove(tbl);
        }
    }


}

// *****************************************************
// *       Classes not in PokerLibrary namespace       *
// *****************************************************


    public class UnbalancedTableEvent : EventArgs
    {
        public PokerLibrary.Table LowTable { get; set; }
        public PokerLibrary.Table HighTable { get; set; }
        /// <summary>
        /// Stores the two tables exactly as passed, low first and high second.
        /// </summary>
        public UnbalancedTableEvent(PokerLibrary.Table LowTable, PokerLibrary.Table HighTable)
        {
            this.LowTable = LowTable;
            this.HighTable = HighTable;
        }
    }

    public class SeatPlayerException : Exception
    {
        public string ErrorMessage;
        /// <summary>
        /// The base Exception constructor is called without this text, so handlers read the message
        /// from ErrorMessage rather than Message.
        /// </summary>
        public SeatPlayerException(string ExceptionArgument)
        {
            ErrorMessage = ExceptionArgument;
        }
    }

/*
 * Stores a home poker tournament program's data as files in a folder under the user's
 * application-data directory. Players are kept as an XML document. Sounds, favorite links,
 * payouts, table preferences, blind structures, welcome text and running tournaments are kept as
 * BinaryFormatter blobs. Most members are static and build a path by appending a file name to
 * AppDirectory, which ends in a backslash. Most readers write a default object when their file is
 * missing, so a first call both seeds the file and returns the default. Tournament snapshots
 * rotate through three slot files written on a background worker, and loading picks the newest
 * slot that deserializes; SetTestMode moves only the player-file methods to a Test folder, which
 * Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using PokerLibrary.Data;
using System.ComponentModel;
using System.Linq;

namespace PokerLibrary
{
    /// <summary>
    /// Instance state is only PaySchedule and BlindStruct. The file operations are static and share
    /// _isTest, the saving flag and the save-rotation fields, so every caller in the process sees
    /// the same mode and save state.
    /// </summary>
    [Serializable]
    public class PokerData : IDisposable
    {
        

        public PokerData ()
        {
        }

        #region "Fields and Properties"

 
        /// <summary>
        /// Set only by SetTestMode and never cleared. When true, SeedNewPlayerFile, SavePlayerFile,
        /// AddPlayerToDatabase, DeletePlayerFromDatabase and GetPlayersFromFile use
        /// AppDirectoryTest. Every other member keeps using the real folder.
        /// </summary>
        private static bool _isTest;
        


        public static string AppDirectory
        {
            get{ 
                // Built afresh on each read from the roaming application-data folder. The trailing
                // backslash lets callers form a path by plain concatenation, e.g. AppDirectory +
                // "Fish" gives ...\HomePokerTournament\Fish.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
            }

        }

        /// <remarks>Test only</remarks>
        public static string AppDirectoryTest
        {
            get {
                // A Test subfolder of the same folder; Dispose deletes it together with everything
                // inside it.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\Test\\";
            }
        }
        public static string PlayerFile
        {
            // Name of the XML player file inside whichever directory is in use. Several methods
            // repeat this name as a literal instead of reading the property, so changing the name
            // here alone does not move every reader and writer.
            get { return "Fish"; }
        }


        private PayoutSchedule _payoutSchedule;
        public PayoutSchedule PaySchedule
        {
            get { return _payoutSchedule; }
            set { _payoutSchedule = value; }
        }

        private BlindStructure _blindStructure;
        public BlindStructure BlindStruct
        {
            get { return _blindStructure; }
            set { _blindStructure = value; }
        }


        #endregion









        #region Constructors

        /// <summary>
        /// Runs once, before the first use of any PokerData member, so the real and test folders
        /// are in place before any file access. Directory.CreateDirectory does nothing when the
        /// folder already exists, so this is harmless on every start after the first.
        /// </summary>
        static PokerData()
        {
            if (!System.IO.File.Exists(AppDirectory))
            {
                System.IO.Directory.CreateDirectory(AppDirectory);
            }
            if (! System.IO.File.Exists(AppDirectoryTest))
            {
                System.IO.Directory.CreateDirectory(AppDirectoryTest);
            }

        }
        #endregion

        public void Dispose()
        {
            // Dispose runs this whether or not SetTestMode was called. The static constructor does
            // not run again, so later test-mode saves rely on the DirectoryNotFoundException
            // handlers in SeedNewPlayerFile and SavePlayerFile to recreate the folder.
            if (System.IO.Directory.Exists(AppDirectoryTest))
            {
                // Recursive delete, so the test player file and anything else under Test goes with
                // the folder.
                System.IO.Directory.Delete(AppDirectoryTest, true);
            }
        }

        #region "Saving to file"

        /// <summary>
        /// Checks if the players file exists.
        /// </summary>
        public bool PlayerFileExists(string AppDirectory)
        {
            // The parameter hides the static AppDirectory property inside this method. A caller
            // can therefore ask about the test folder or any other folder; only the file name is
            // fixed.
            if (! System.IO.File.Exists(AppDirectory + PlayerFile))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Seeds the player file with Fish.  
        /// </summary>
        public static void SeedNewPlayerFile()
        {
            var AppDirectory = PokerData.AppDirectory;
            string PlayerFile = "Fish";
            // Only the folder changes in test mode; the file name is the same in both modes.
            if (_isTest)
            {
                AppDirectory = AppDirectoryTest;
                PlayerFile = "Fish";
            }
            XmlDocument xmlPlayerFile = new XmlDocument();
            // The document is built from nothing each time. Calling this when a player file
            // already exists replaces it with the single placeholder player.
            XmlNode xmldecl = xmlPlayerFile.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlPlayerFile.AppendChild(xmldecl);

            XmlNode root = xmlPlayerFile.CreateElement("Players");
            xmlPlayerFile.AppendChild(root);

            XmlNode player = xmlPlayerFile.CreateElement("Player");
            XmlAttribute PlayerId = xmlPlayerFile.CreateAttribute("id");
            XmlAttribute FirstName = xmlPlayerFile.CreateAttribute("fname");
            XmlAttribute MiddleName = xmlPlayerFile.CreateAttribute("mname");
            XmlAttribute LastName = xmlPlayerFile.CreateAttribute("lname");
            // The name attribute is appended with no value set; GetPlayersFromFile never reads it.
            XmlAttribute Name = xmlPlayerFile.CreateAttribute("name");
            XmlAttribute Nickname = xmlPlayerFile.CreateAttribute("nickname");
            XmlAttribute Active = xmlPlayerFile.CreateAttribute("active");
            FirstName.Value = "FirstName";
            MiddleName.Value = "MI";
            LastName.Value = "LastName";
            Nickname.Value = "Nickname";
            // Convert.ToString(true) writes "True", which GetPlayersFromFile reads back through
            // Convert.ToBoolean.
            Active.Value = System.Convert.ToString(true);
            // The placeholder always gets id 1, so AddPlayerToDatabase on a freshly seeded file
            // hands out 2 next.
            PlayerId.Value = System.Convert.ToString(1);
            player.Attributes.Append(PlayerId);
            player.Attributes.Append(FirstName);
            player.Attributes.Append(MiddleName);
            player.Attributes.Append(LastName);
            player.Attributes.Append(Name);
            player.Attributes.Append(Nickname);
            player.Attributes.Append(Active);
            root.AppendChild(player);



            try
            {
                // Save overwrites any existing file at this path.
                xmlPlayerFile.Save(AppDirectory + PlayerFile);
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                // On a missing folder, the folder is created and the same document is saved once
                // more under the same name. A second DirectoryNotFoundException is only written to
                // the console, so the method still returns normally with no file on disk.
                Console.WriteLine("Could not find app directory {0} so creating it for you!  " + ex.ToString());
                System.IO.Directory.CreateDirectory(AppDirectory);
                try
                {
                    xmlPlayerFile.Save(AppDirectory + "Fish");
                }
                catch (System.IO.DirectoryNotFoundException ex2)
                {
                    Console.Write("Unable to create directory.  Maybe you can create the directory or edit the config file to point me to a better place? " + ex2.ToString());
                    System.IO.Directory.CreateDirectory(AppDirectory);
                }
            }

        }
        public static void SavePlayerFile(Tournament t)
        {
            SavePlayerFile(t.PlayersList);
        }
        /// <summary>
        /// Rewrites the whole player file from the given list. Missing ids are filled in first,
        /// then every player becomes one Player element, and the new file replaces the old one by
        /// way of a temporary file.
        /// </summary>
        public static void SavePlayerFile(Players PlayerList)
        {
            var AppDirectory = PokerData.AppDirectory;
            // Temporary name the document is saved under first, in both modes, before it is copied
            // over the real player file.
            string PlayerFile = "NewFish";
            if (_isTest)
            {
                AppDirectory = AppDirectoryTest;
                PlayerFile = "NewFish";
            }

            XmlDocument xmlPlayerFile = new XmlDocument();
            XmlNode xmldecl = xmlPlayerFile.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlPlayerFile.AppendChild(xmldecl);
            XmlNode root = xmlPlayerFile.CreateElement("Players");
            xmlPlayerFile.AppendChild(root);


            // idmax ends one above the largest id that is zero or more. For example, ids 3, 0, 5
            // and -1 give idmax 6.
            int idmax = 0;
            foreach (Player p in PlayerList)
            {
                // Using >= means an id of 0 still lifts idmax to 1.
                if (p.id >= idmax)
                {
                    idmax = p.id + 1;
                }
            }
            // Any player whose id is below 1 gets the next free number, in list order. Continuing
            // the example, the player with 0 becomes 6 and the one with -1 becomes 7.
            foreach (Player p in PlayerList)
            {
                if (p.id < 1)
                {
                    // The new id is set on the caller's Player object, so the list keeps the
                    // assigned ids after the save returns.
                    p.id = idmax;
                    idmax++;
                }
            }
            // Each player writes fname, mname, lname, nickname and active; unlike the seeded file,
            // no name attribute is written.
            foreach (Player p in PlayerList)
            {
                XmlNode player = xmlPlayerFile.CreateElement("Player");
                XmlAttribute PlayerId = xmlPlayerFile.CreateAttribute("id");
                XmlAttribute FirstName = xmlPlayerFile.CreateAttribute("fname");
                XmlAttribute MiddleName = xmlPlayerFile.CreateAttribute("mname");
                XmlAttribute LastName = xmlPlayerFile.CreateAttribute("lname");
                XmlAttribute Nickname = xmlPlayerFile.CreateAttribute("nickname");
                XmlAttribute Active = xmlPlayerFile.CreateAttribute("active");
                FirstName.Value = p.FirstName;
                MiddleName.Value = p.MiddleName;
                LastName.Value = p.LastName;
                Nickname.Value = p.NickName;
                // Writes "True" or "False", the same form SeedNewPlayerFile uses.
                if (p.IsActivePlayer)
                {
                    Active.Value = System.Convert.ToString(true);
                }
                else
                {
                    Active.Value = System.Convert.ToString(false);
                }
                // Ids are unique only as far as the list's own non-zero ids are; the fill-in step
                // above never reuses a number already present.
                PlayerId.Value = p.id.ToString();

                player.Attributes.Append(PlayerId);
                player.Attributes.Append(FirstName );
                player.Attributes.Append(MiddleName);
                player.Attributes.Append(LastName);
                player.Attributes.Append(Nickname);
                player.Attributes.Append(Active);
                root.AppendChild(player);
            }



            try
            {
                //make a new document, delete and rename it.
                xmlPlayerFile.Save(AppDirectory + PlayerFile);
                // File.Delete does not throw when the file is absent, so this sequence also works
                // on the very first save. Between this delete and the copy, the real player file
                // is briefly missing.
                System.IO.File.Delete(AppDirectory + "Fish");
                // A copy rather than a move, so the temporary file is removed by the next line
                // only after the copy has succeeded.
                System.IO.File.Copy(AppDirectory + PlayerFile, AppDirectory + "Fish");
                System.IO.File.Delete(AppDirectory + PlayerFile);
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                // When the folder is missing, it is created and the document saved straight to the
                // real file name, skipping the temporary file.
                Console.WriteLine("Could not find app directory {0} so creating it for you!  " + ex.ToString());
                System.IO.Directory.CreateDirectory(AppDirectory);
                try
                {
                    xmlPlayerFile.Save(AppDirectory + "Fish");
                }
                catch (System.IO.DirectoryNotFoundException ex2)
                {
                    Console.Write("Unable to create directory.  Maybe you can create the directory or edit the config file to point me to a better place? " + ex2.ToString());
                    System.IO.Directory.CreateDirectory(AppDirectory);
                }
            }
            catch (Exception)
            {
                // Any other failure is shown to the user in a message box and swallowed. Callers
                // get no signal that the player file was not written.
                System.Windows.MessageBox.Show("Unhandled exception caught attempting to write " + AppDirectory + PlayerFile + ".  Program execution will continue.  ","File Copy Error",System.Windows.MessageBoxButton.OK,System.Windows.MessageBoxImage.Error);
            }


        }



        /// <summary>
        /// Appends one active player and returns its new id, which is one more than the largest id
        /// already in the file; e.g. existing ids 1, 4 and 2 give 5. The name goes into lname only,
        /// and fname and mname are left out of the new element.
        /// </summary>
        public static int AddPlayerToDatabase( string name, string nickname= "")
        {
            var AppDirectory = PokerData.AppDirectory;
            int ActualID =0;
            String PlayerFile = "Fish";
            if (_isTest)
            {
                AppDirectory = AppDirectoryTest;
            }

            // A missing file is seeded first, so the first added player follows the placeholder.
            // If seeding still leaves no file, a PokerDataException reports the full path.
            if (! System.IO.File.Exists(AppDirectory + PlayerFile))
            {
                PokerData.SeedNewPlayerFile();
                if (!System.IO.File.Exists(AppDirectory + PlayerFile))
                {
                    throw new PokerDataException(AppDirectory + PlayerFile + " does not exist.");
                }
            }
            
            XmlDocument xmlPlayerFile = new XmlDocument();
            // Load reads the file from disk on every call, so players written by other methods
            // since the last read are seen here.
            xmlPlayerFile.Load(AppDirectory + PlayerFile);

            

            // Every child element of the root must carry a numeric id. Convert.ToInt32 throws a
            // FormatException on a missing or non-numeric value, and the new player is then not
            // added.
            foreach (XmlElement ch in xmlPlayerFile.DocumentElement)
            {
                if (System.Convert.ToInt32(ch.GetAttribute("id")) > ActualID)
                {
                    ActualID = System.Convert.ToInt32(ch.GetAttribute("id"));
                }
            }
            XmlNode player;
            player = xmlPlayerFile.CreateElement("Player");
            XmlAttribute PlayerId = xmlPlayerFile.CreateAttribute("id");
            XmlAttribute Nickname = xmlPlayerFile.CreateAttribute("nickname");
            XmlAttribute LastName = xmlPlayerFile.CreateAttribute("lname");
            XmlAttribute Active = xmlPlayerFile.CreateAttribute("active");
            LastName.Value = name;
            // The prefix increment raises ActualID before it is written, so the attribute and the
            // return value hold the same number.
            PlayerId.Value = Convert.ToString(++ActualID);
            Nickname.Value = nickname;
            // Lower case here, while the other writers use "True"; Convert.ToBoolean reads both
            // the same way.
            Active.Value = "true";
            //append the attributes to the Player node
            player.Attributes.Append(PlayerId);
            player.Attributes.Append(LastName);
            player.Attributes.Append(Nickname);
            player.Attributes.Append(Active);

            XmlNode root = xmlPlayerFile.DocumentElement;
            root.AppendChild(player);

            // The whole document is saved back in place, without the temporary-file step that
            // SavePlayerFile uses.
            xmlPlayerFile.Save(AppDirectory + PlayerFile);
            return ActualID;
            

        }
        /// <summary>
        /// Removes the Player element whose id matches PlayerId and saves the file in place. Unlike
        /// the readers, it does not seed a missing file; it throws PokerDataException instead.
        /// </summary>
        public static void DeletePlayerFromDatabase(int PlayerId)
        {
            var AppDirectory = PokerData.AppDirectory;
            String PlayerFile = PokerData.PlayerFile;
            if (_isTest)
            {
                AppDirectory = AppDirectoryTest;
            }
            if (!System.IO.File.Exists(AppDirectory + PlayerFile))
            {
                throw new PokerDataException(AppDirectory + PlayerFile + " does not exist.");
            }
            XmlDocument xmlPlayerFile = new XmlDocument();
            xmlPlayerFile.Load(AppDirectory + PlayerFile);

            

            // Players is the root element name that every writer in this class creates.
            XmlNode existingdata = xmlPlayerFile.SelectSingleNode("Players");
            // XPath compares the attribute as a number here, so PlayerId 5 builds Player[@id = 5]
            // and matches an attribute holding 5. The method expects such an element to exist,
            // since the result goes straight to RemoveChild.
            XmlNode xnExisting = existingdata.SelectSingleNode("Player[@id = " + PlayerId + "]");
            existingdata.RemoveChild(xnExisting);
            

            // Other elements keep their ids; the freed number is not reused, because
            // AddPlayerToDatabase always goes above the current maximum.
            xmlPlayerFile.Save(AppDirectory + PlayerFile);
        }

        #endregion
        #region "Loading from file"
        /// <summary>
        /// Returns the known Players from the known "database".
        /// </summary>
        public static Players GetPlayersFromFile()
        {
            // Reads the player file, seeding it when absent, and returns one Player per element. A
            // brand-new file therefore yields just the placeholder player with id 1.
            var AppDirectory = PokerData.AppDirectory;
            String PlayerFile = PokerData.PlayerFile;
            if (_isTest)
            {
                AppDirectory = AppDirectoryTest;
            }
            if (! System.IO.File.Exists(AppDirectory + PlayerFile))
            {
                PokerData.SeedNewPlayerFile();
            }
      
            
            // A fresh collection on every call, so changes made to the returned players reach the
            // file only through SavePlayerFile.
            Players returnPlayers = new Players();
            XmlDocument xmlPlayerFile  = new XmlDocument();
            xmlPlayerFile.Load(AppDirectory + PlayerFile);

            foreach (XmlElement player in xmlPlayerFile.DocumentElement)
            {
                // Attributes absent from an element come back from GetAttribute as empty strings,
                // which the name fields accept. The id and active attributes must be present and
                // parse, or Convert.ToInt32 or Convert.ToBoolean throws. Convert.ToBoolean ignores
                // case, so "True" and "true" both read as true.
                returnPlayers.Add(new Player(player.GetAttribute("lname"), player.GetAttribute("fname"), player.GetAttribute("mname"), System.Convert.ToInt32(player.GetAttribute("id")), Convert.ToBoolean( player.GetAttribute("active")),player.GetAttribute("nickname")));

            }

            return returnPlayers;
        }
#endregion

        #region "Application State Management"

        /// <summary>
        /// Reads the sound configuration from the real folder regardless of test mode. When the
        /// file is missing, it builds nine default event-to-sound pairs, writes them, and returns
        /// them.
        /// </summary>
        public static EventSounds GetEventSounds()
        {
            string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
            string PrefFile = "SoundConfig";
            EventSounds returnObject;
            System.IO.Stream mystream;

            // The file holds an object graph in BinaryFormatter form, so it can only be read back
            // into the same EventSounds and EventSound types.
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            if (!System.IO.File.Exists(AppDirectory + PrefFile))
            {
                returnObject = new EventSounds();
                returnObject.Add(new EventSound("ClockPause", "beep2"));
                returnObject.Add(new EventSound("ClockStart", "beep13"));
                returnObject.Add(new EventSound("OneMinWarning", "beep7"));
                returnObject.Add(new EventSound("FifteenSecWarning", "beep7"));
                returnObject.Add(new EventSound("FiveSecWarning", "5_second_Beep"));
                returnObject.Add(new EventSound("NewLevel", "wsop"));
                returnObject.Add(new EventSound("Break" , "gong1"));
                returnObject.Add(new EventSound("MoveOrder", "DingLing"));
                returnObject.Add(new EventSound("Error", "tone"));
                // FileMode.Create makes the file, or empties one that appeared since the Exists
                // check, before writing the defaults.
                mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
                myformatter.Serialize(mystream, returnObject);
                mystream.Close();
            }
            else
            {
                mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Open);
                returnObject = (EventSounds)myformatter.Deserialize(mystream);
                mystream.Close();

            }

            //test for an update
            var testFiveSecWarning = false;
            // A file with no FiveSecWarning entry gets that entry appended and saved back, so
            // every later read finds it. A default file already contains the entry, so the save
            // happens only for files that lack it.
            foreach (EventSound es in returnObject)
            {
                if (es.EventName.Equals("FiveSecWarning"))
                {
                    testFiveSecWarning = true;
                }
            }
            if (! testFiveSecWarning)
            {
                returnObject.Add(new EventSound("FiveSecWarning", "5_second_Beep"));
                SaveEventSounds(returnObject);
            }


            return returnObject;

        }

        /// <summary>
        /// Writes a fresh EventSounds built from each entry's EventName and SoundFile, so only
        /// those two values reach the file.
        /// </summary>
        public static void SaveEventSounds(EventSounds eventSounds)
        {
            EventSounds returnObject = new EventSounds();
            foreach (EventSound es in eventSounds)
            {
                returnObject.Add(new EventSound(es.EventName, es.SoundFile));
            }

            string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
            string PrefFile = "SoundConfig";
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // File.Replace needs an existing destination, hence the branch. An existing file is
            // replaced from a temporary SoundConfigtmp, and the previous version is kept as
            // SoundConfig.bak; a first save writes the file directly.
            if (System.IO.File.Exists(AppDirectory + PrefFile)) 
            {
                System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile + "tmp", System.IO.FileMode.Create);
                myformatter.Serialize(mystream, returnObject);
                mystream.Close();
                System.IO.File.Replace(AppDirectory + PrefFile + "tmp", AppDirectory + PrefFile, AppDirectory + PrefFile + ".bak");
            }
            else
            {
                System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
                myformatter.Serialize(mystream, returnObject);
                mystream.Close();
            }
        }


        /// <summary>
        /// Stores the welcome text as one serialized string in the real folder, overwriting any
        /// earlier one; GetWelcomeXaml reads it back.
        /// </summary>
        public static void SaveWelcomeXaml(string Xaml)
        {
            string PrefFile = "WelcomeConfig2";
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
            myformatter.Serialize(mystream, Xaml);
            mystream.Close();
        }
        public static string GetWelcomeXaml()
        {
            string returnObject;

            // Returns null when nothing has been saved yet, so callers must handle the absent
            // case.
            if (PokerData.FileExists("WelcomeConfig2"))
            {
                string AppDirectory = PokerData.AppDirectory;
                string PrefFile = "WelcomeConfig2";

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Open);
                returnObject = (string)myformatter.Deserialize(mystream);
                mystream.Close();

                return returnObject;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes all three tournament save slots and ignores any deletion that fails. Afterwards
        /// SavedTournamentExists is false, unless a slot could not be removed.
        /// </summary>
        public static void RemoveRunning()
        {
            string PrefFile = "running1";
            if (System.IO.File.Exists(AppDirectory + PrefFile))
            {
                try
                {
                    System.IO.File.Delete(AppDirectory + PrefFile);
                }
                catch (Exception)
                {
                }
            }

            PrefFile = "running2";
            if (System.IO.File.Exists(AppDirectory + PrefFile))
            {
                try
                {
                    System.IO.File.Delete(AppDirectory + PrefFile);
                }
                catch (Exception)
                {
                }
            }

            PrefFile = "running3";
            if (System.IO.File.Exists(AppDirectory + PrefFile))
            {
                try
                {
                    System.IO.File.Delete(AppDirectory + PrefFile);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// True from the start of SaveTournament until its worker completes. While it is set,
        /// further SaveTournament calls return at once without saving anything.
        /// </summary>
        public static bool saving = false;
        /// <summary>
        /// Slot number 1 to 3 of the most recent save. It is advanced before each save, so saves
        /// cycle through running1, running2, running3 and back to running1.
        /// </summary>
        private static int saveCt = 0;
        /// <summary>
        /// Filled only by LoadTournament with the existing slot paths, then sorted newest first
        /// together with savedTimes; the two lists share indexes.
        /// </summary>
        private static List<string> savedNames;
        private static List<DateTime> savedTimes;
        /// <summary>
        /// Writes a snapshot of the tournament to the next of three rotating slot files on a
        /// background worker. A save interrupted midway then leaves the other slots intact for
        /// LoadTournament to fall back on.
        /// </summary>
        public static void SaveTournament(Tournament save)
        {
            if (saving)
            {   //in case the timer fires while saving is still in process.
                return;
            }
            // Set on the calling thread before the worker is created, so the very next call
            // already returns early.
            saving = true;
            saveCt = saveCt + 1;
            // Wraps the counter: after slot 3 the increment gives 4, which resets to 1.
            if (saveCt == 0 || saveCt > 3) { saveCt = 1; }
            // The worker reads saveCt when it runs. Since saving stays true until it completes, no
            // other call can advance the counter in between.
            var worker = new BackgroundWorker();
            worker.DoWork += delegate(object sender, DoWorkEventArgs args)
            {
        

                    //make a new one; possible for threads to get caught in mid-stream otherwise;  That screws up the data.
                    PokerLibrary.Data.saveTournament st = new PokerLibrary.Data.saveTournament(save);
                    // The slot chosen above, e.g. running2 on the second save since the process
                    // started.
                    string PrefFile = "running" + saveCt;
                    // Both branches open the slot with FileMode.Create, which empties an existing
                    // file or makes a new one, and then serialize the snapshot.
                    if (System.IO.File.Exists(AppDirectory + PrefFile))
                    {
                        System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        myformatter.Serialize(mystream, st);
                        mystream.Close();
                    }
                    else
                    {
                        System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        myformatter.Serialize(mystream, st);
                        mystream.Close();
                    }

            };

            // Clearing the flag here, after DoWork has finished, keeps new saves from starting
            // while a slot file is still being written.
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs args){
                    // Done, whether the save worked or threw.
                    saving = false;
  
            };

            // RunWorkerAsync returns at once, so SaveTournament ends before the file is written.
            // Code that needs the file on disk has to wait until saving is false.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Saves a fixed pay structure under a name chosen by the caller, in the real folder. Names
        /// that IsProtectedName reports, such as PayoutsFixed or any running slot, are skipped
        /// without notice, so the application's own files cannot be overwritten this way.
        /// </summary>
        public static void SavePayStructure(PokerLibrary.Data.PayStructsFixed payStructsFixed, string FileName)
        {
            if (! IsProtectedName(FileName))
            {
                System.IO.Stream mystream = System.IO.File.Open(AppDirectory + FileName, System.IO.FileMode.Create);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                myformatter.Serialize(mystream, payStructsFixed);
                mystream.Close();
            }
        }
        /// <summary>
        /// Looks only in the real folder, never the test folder, and takes a bare file name rather
        /// than a path.
        /// </summary>
        public static bool FileExists(string FileName)
        {
            var AppDirectory = PokerData.AppDirectory;
            if (System.IO.File.Exists(AppDirectory + FileName))
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
		/// <summary>
		/// Returns null for a name with no file, and otherwise the deserialized structure.
		/// GetPayStructFixed("PayoutsFixed") reads the same file as GetPayoutScheduleFixed, but
		/// does not create defaults when it is missing.
		/// </summary>
		public static PokerLibrary.Data.PayStructsFixed GetPayStructFixed(string FileName) {
		    if(FileExists(FileName) )
		    {
			    string AppDirectory = PokerData.AppDirectory;
			    PokerLibrary.Data.PayStructsFixed payStructsFixed;
			    System.IO.Stream mystream = System.IO.File.Open(AppDirectory + FileName, System.IO.FileMode.Open);
			    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			    payStructsFixed = (PokerLibrary.Data.PayStructsFixed)myformatter.Deserialize(mystream);
			    mystream.Close();
			    return payStructsFixed;
		    }
            else
            {
                return null;
            }
    	}
    	
		/// <summary>
		/// Names of files the application keeps in its folder. Equals compares exactly and
		/// case-sensitively, so "Favs" is protected but "favs" is not. Any name starting with
		/// running is covered, e.g. running1 or runningX.
		/// </summary>
		private static bool IsProtectedName(string FileName) {
			if (FileName.StartsWith("running")) {
				return true;
			}
			
			if (FileName.Equals("BS") || FileName.Equals("default.bs")) {
				return true;
			}
			
			if (FileName.Equals("PayoutsFixed")) {
				return true;
			}

			if (FileName.Equals("Fish")) {
				return true;
			}

			if (FileName.Equals("Favs")) {
				return true;
			}
			
			if (FileName.Equals("Payouts")) {
				return true;
			}
			
			if (FileName.Equals("SoundConfig")) {
                return true;
			}

		    if (FileName.Equals("TP"))
		    {
		        return true;
		    }

		    if (FileName.Equals("WelcomeConfig2") || FileName.Equals("active.dat"))
		    {
		        return true;
		    }
		    return false;
		}
		
		/// <summary>
		/// True if at least one of the three slot files exists in the real folder; when this is
		/// false, LoadTournament returns null.
		/// </summary>
		public static bool SavedTournamentExists() {
			var AppDirectory = PokerData.AppDirectory;


			
			string PrefFile = "running1";
			
			if (System.IO.File.Exists(AppDirectory + PrefFile)) {
				return true;
			}
			
			PrefFile = "running2";
			if (System.IO.File.Exists(AppDirectory + PrefFile)) {
				return true;
			}

			
			
			PrefFile = "running3";
			if (System.IO.File.Exists(AppDirectory + PrefFile)) {
				return true;
			}


			return false;
		}
		
		
	    /// <summary>
	    /// Restores the newest readable snapshot. Slots are ordered by last write time and tried
	    /// newest first, falling back to the next one on any exception. If every existing slot
	    /// fails, a new Tournament with an explanatory Log is returned; null means no slot exists
	    /// at all.
	    /// </summary>
	    public static Tournament LoadTournament() {
	        savedNames = new List<string>();
	        savedTimes= new List<DateTime>();
			string AppDirectory = PokerData.AppDirectory;
			
			string PrefFile = "running";
			
			// i runs from 1 to 3 to match the slot names that SaveTournament writes.
			for (int i = 1; i < 4; i++) {
				if (System.IO.File.Exists(AppDirectory + PrefFile + i)) {
                    savedNames.Add(AppDirectory + PrefFile + i);
                    // Last write time marks the newest save, since the rotation means the slot
                    // number alone does not tell which one is most recent.
                    savedTimes.Add(System.IO.File.GetLastWriteTime(AppDirectory + PrefFile + i));
				}
			}


            // Orders the slots newest first by swapping whenever a later entry is newer. For
            // example, write times 5, 10 and 2 for running1, running2 and running3 become 10, 5,
            // 2, so running2 is tried first, then running1, then running3.
            for (int i = 0; i < savedNames.Count; i++ )
            {
                for (int k = i; k < savedNames.Count; k++)
                {
                    if (savedTimes[i] < savedTimes[k])
                    {
                        string tmpString = savedNames[i];
                        DateTime tmpD = savedTimes[i];
                        savedNames[i] = savedNames[k];
                        savedTimes[i] = savedTimes[k];
                        savedNames[k] = tmpString;
                        savedTimes[k] = tmpD;
                    }
                }
            }
			
			// Each nested catch moves on to the next-newest slot only if there is one. With two
			// slots and both failing, control reaches the else that returns a new tournament.
			if (savedNames.Count > 0) {
				try {
					System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					
					PrefFile = savedNames[0];
					PokerLibrary.Data.saveTournament saver;
					// The using block closes the stream even if deserialization throws, so the
					// next attempt or a later save can open the file.
					using (System.IO.Stream mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Open)) {
						saver = (PokerLibrary.Data.saveTournament)myformatter.Deserialize(mystream);
					}
					// An exception from ConvertToTournament is caught the same way and also drops
					// through to the next slot.
					return saver.ConvertToTournament();
				} catch (Exception) {
					
                    if (savedNames.Count > 1)
                    {
                        try
                        {
														
							PrefFile = savedNames[1];
							System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
							PokerLibrary.Data.saveTournament saver;
							using (System.IO.Stream mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Open)) {
								saver = (PokerLibrary.Data.saveTournament)myformatter.Deserialize(mystream);
							}
							return saver.ConvertToTournament();
						} catch (Exception) {
							if (savedNames.Count > 2) {

								try {
									PrefFile = savedNames[2];
									System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
									PokerLibrary.Data.saveTournament saver;
									using (System.IO.Stream mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Open)) {
										saver = (PokerLibrary.Data.saveTournament)myformatter.Deserialize(mystream);
									}
									return saver.ConvertToTournament();
								} catch (Exception) {
									// Reached after the third and oldest slot also fails.
									return new Tournament() { Log = "Error restoring saved tournament from file.  Perhaps the application is updated and file is no longer compatable?  New tournament instantiated."};
								}
							} else {
								return new Tournament() { Log = "Error restoring saved tournament from file.  Perhaps the application is updated and file is no longer compatable?  New tournament instantiated." };
							}
						}
					} else {
						return new Tournament() { Log = "Error restoring saved tournament from file.  Perhaps the application is updated and file is no longer compatable?  New tournament instantiated."};
					}
					
				}
			} else {
				// No slot files exist, so there is nothing to restore.
				return null;
			}
		}
		
		/// <summary>
		/// Returns the favorite links stored in Favs in the real folder, writing three default
		/// entries first if the file is missing.
		/// </summary>
		public static PokerLibrary.Data.Urls GetUrls() {
			
			
			string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
			
			string PrefFile = AppDirectory + "Favs";
			
			
			Urls Favs = new Urls();
			
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			System.IO.Stream mystream;
			
			if (! System.IO.File.Exists(PrefFile)) {
				Favs.Add(new Url("Google", "http://www.google.com"));
				Favs.Add(new Url("Sample Card Club", "http://www.samplecardclub.example"));
                Favs.Add(new Url("Card Player Hand Calculator", "http://www.google.com/url?sa=t&rct=j&q=poker%20hand%20calculator%20online&source=web&cd=1&sqi=2&ved=0CGAQFjAA&url=http%3A%2F%2Fwww.cardplayer.com%2Fpoker-tools%2Fodds-calculator%2Ftexas-holdem&ei=3V_BT_nQIMfM2AX_oux2&usg=AFQjCNGexxhP5EDSryHHykT8NiySX7Uucw&cad=rja"));
				
				// The defaults are saved at once, so the next call reads them from the file
				// instead of rebuilding them.
				mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Create);
				myformatter.Serialize(mystream, Favs);
				mystream.Close();
			} else {
				mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Open);
				
				Favs = (Urls) myformatter.Deserialize(mystream);
				
				mystream.Close();
			}
			
			return Favs;
		}
		
		/// <summary>
		/// Saves the links the same way as SaveEventSounds: if Favs exists, a temporary file
		/// replaces it and the old one is kept as Favs.bak; otherwise Favs is written directly.
		/// </summary>
		public static void SaveFavoriteuRLS(Urls urls) {
			string PrefFile = "Favs";
			System.IO.Stream mystream;
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

		    if ((System.IO.File.Exists(AppDirectory + PrefFile)))
		    {
		        mystream = System.IO.File.Open(AppDirectory + PrefFile + "tmp", System.IO.FileMode.Create);
		        myformatter.Serialize(mystream, urls);
		        mystream.Close();
		        System.IO.File.Replace(AppDirectory + PrefFile + "tmp", AppDirectory + PrefFile, AppDirectory + PrefFile + ".bak");
		    }
		    else
		    {
		        mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
		        myformatter.Serialize(mystream, urls);
		        mystream.Close();
		    }
		}
		
		
		
		/// <summary>
		/// Reads the Payouts file, creating it from GetDefaultPayouts when it is missing; the real
		/// folder is used regardless of test mode.
		/// </summary>
		public static PokerLibrary.Data.PayStructs GetPayoutSchedule() {
			
			
			
			string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
			
			string PrefFile = AppDirectory + "Payouts";
			
			
			PayStructs returnObject;
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			System.IO.Stream mystream;
			
			if (! System.IO.File.Exists(PrefFile)) {
				returnObject = GetDefaultPayouts();
				
				mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Create);
				myformatter.Serialize(mystream, returnObject);
				mystream.Close();
			} else {
				mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Open);
				returnObject = (PayStructs) myformatter.Deserialize(mystream);
				mystream.Close();
			}
			
			
			return returnObject;
			
		}
		
		/// <summary>
		/// Same pattern for the PayoutsFixed file, seeded from GetDefaultPayoutsFixed.
		/// </summary>
		public static PokerLibrary.Data.PayStructsFixed GetPayoutScheduleFixed() {
			
			
			string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
			
			string PrefFile = AppDirectory + "PayoutsFixed";
			
			
			PayStructsFixed returnObject;
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			System.IO.Stream mystream;
			
			if (! System.IO.File.Exists(PrefFile)) {
				returnObject = GetDefaultPayoutsFixed();
				
				mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Create);
				myformatter.Serialize(mystream, returnObject);
				mystream.Close();
			} else {
				mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Open);
				returnObject = (PayStructsFixed) myformatter.Deserialize(mystream);
				mystream.Close();
			}
			
			
			return returnObject;
		}

        /// <summary>
        /// Overwrites PayoutsFixed with the defaults even if the file exists, and returns them; any
        /// saved changes are lost.
        /// </summary>
        public static PayStructsFixed ResetPayoutScheduleFixedToDefault()
        {


            string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";

            string PrefFile = AppDirectory + "PayoutsFixed";


            PayStructsFixed returnObject;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Stream mystream;


                returnObject = GetDefaultPayoutsFixed();

                mystream = System.IO.File.Open(PrefFile, System.IO.FileMode.Create);
                myformatter.Serialize(mystream, returnObject);
                mystream.Close();

            return returnObject;
        }
		
		/// <summary>
		/// Ten entries grouped by the first value, 1 to 4. Within each group the second value
		/// counts up from 1, and the last values add up to 100: 100; 70+30; 50+30+20; 40+30+20+10.
		/// </summary>
		private static PayStructs GetDefaultPayouts() {
			PayStructs returnObject = new PayStructs();
			
			PayStruct tempPayStruct = new PayStruct(1, 1, 100);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(2, 1, 70);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(2, 2, 30);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(3, 1, 50);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(3, 2, 30);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(3, 3, 20);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(4, 1, 40);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(4, 2, 30);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(4, 3, 20);
			returnObject.Add(tempPayStruct);
			
			tempPayStruct = new PayStruct(4, 4, 10);
			returnObject.Add(tempPayStruct);
			
			return returnObject;
			
		}
		
		/// <summary>
		/// Entries are grouped by the first value, 2 through 40 with none skipped. Within each
		/// group the third value counts up from 1; e.g. group 10 has three entries with last values
		/// 25, 15 and 10. The second value steps from 1 to 6 as the groups grow.
		/// </summary>
		private static PayStructsFixed GetDefaultPayoutsFixed() {
			PayStructsFixed returnObject = new PayStructsFixed();
			
			// For first values 2 to 5, the second value is 1 and each group has a single entry.
			PayStructFixed tfixStruct = new PayStructFixed(2, 1, 1, 10);
            returnObject.Add(tfixStruct);
			
			tfixStruct = new PayStructFixed(3, 1, 1,15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(4, 1, 1, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(5, 1, 1, 25);
            returnObject.Add(tfixStruct);


            // First value 6 is the only group whose second value is 2.
            tfixStruct = new PayStructFixed(6, 2, 1,20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(6, 2, 2, 10);
            returnObject.Add(tfixStruct);


            // From 7 to 14 the second value is 3; groups 7 to 9 have two entries and groups 10 to
            // 14 have three.
            tfixStruct = new PayStructFixed(7, 3, 1,25);
            returnObject.Add(tfixStruct);
			
			
            tfixStruct = new PayStructFixed(7, 3, 2, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(8, 3, 1, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(8, 3, 2, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(9, 3, 1, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(9, 3, 2, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(10, 3, 1, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(10, 3, 2, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(10, 3, 3, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(11, 3, 1, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(11, 3, 2, 15);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(11, 3, 3, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(12, 3, 1, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(12, 3, 2, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(12, 3, 3, 10);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(13, 3, 1,35);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(13, 3, 2, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(13, 3, 3, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(14, 3, 1, 35);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(14, 3, 2, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(14, 3, 3, 15);
            returnObject.Add(tfixStruct);


            // From 15 to 20 the second value is 4, and each group has four entries.
            tfixStruct = new PayStructFixed(15, 4, 1, 35);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(15, 4, 2, 20);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(15, 4, 3, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(15, 4, 4, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(16, 4, 1, 35);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(16, 4, 2, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(16, 4, 3, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(16, 4, 4, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(17, 4, 1, 40);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(17, 4, 2, 20);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(17, 4, 3, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(17, 4, 4, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(18, 4, 1, 40);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(18, 4, 2, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(18, 4, 3, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(18, 4, 4, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(19, 4, 1, 45);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(19, 4, 2, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(19, 4, 3, 20);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(19, 4, 4, 10);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(20, 4, 1, 45);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(20, 4, 2, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(20, 4, 3, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(20, 4, 4, 10);
            returnObject.Add(tfixStruct);


            // From 21 to 30 the second value is 5, with five entries per group.
            tfixStruct = new PayStructFixed(21, 5, 1, 40);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(21, 5, 2, 25);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(21, 5, 3, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(21, 5, 4, 10);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(21, 5, 5, 10);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(22,5, 1, 45);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(22, 5, 2, 25);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(22, 5, 3, 15);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(22, 5, 4, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(22, 5, 5, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(23, 5, 1, 45);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(23, 5, 2, 25);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(23, 5, 3, 20);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(23, 5, 4, 15);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(23, 5,5,10);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(24, 5, 1, 50);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(24, 5, 2, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(24, 5, 3, 20);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(24, 5, 4, 15);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(24, 5, 5, 10);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(25, 5, 1, 50);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(25, 5, 2, 30);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(25, 5, 3, 20);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(25, 5, 4,15);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(25, 5, 5, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(26, 5, 1, 50);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(26, 5, 2, 30);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(26, 5, 3, 25);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(26, 5, 4,15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(26, 5, 5, 10);
            returnObject.Add(tfixStruct);

			
			tfixStruct = new PayStructFixed(27, 5, 1, 55);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(27, 5, 2, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(27, 5, 3, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(27, 5, 4, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(27, 5, 5, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(28, 5, 1, 55);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(28, 5, 2, 35);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(28, 5, 3, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(28, 5, 4, 15);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(28, 5, 5, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(29, 5, 1, 60);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(29, 5, 2, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(29, 5, 3, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(29, 5, 4, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(29, 5, 5, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(30, 5, 1, 60);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(30, 5, 2, 35);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(30, 5, 3, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(30, 5, 4, 15);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(30, 5, 5, 15);
            returnObject.Add(tfixStruct);


            // From 31 to 40 the second value is 6, with six entries per group.
            tfixStruct = new PayStructFixed(31, 6, 1, 60);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(31, 6, 2, 35);
            returnObject.Add(tfixStruct);



            tfixStruct= new PayStructFixed(31, 6, 3,20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(31, 6, 4,20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(31, 6, 5, 10);
            returnObject.Add(tfixStruct);



            tfixStruct= new PayStructFixed(31, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(32, 6, 1, 60);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(32, 6, 2, 35);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(32,6, 3,25);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(32, 6, 4,20);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(32, 6, 5, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(32, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(33, 6, 1, 65);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(33, 6, 2, 35);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(33, 6, 3, 25);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(33, 6, 4, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(33, 6, 5, 15);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(33, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(34, 6, 1, 65);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(34, 6, 2, 35);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(34, 6, 3, 30);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(34, 6, 4, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(34, 6, 5, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(34, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(35, 6, 1, 65);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(35, 6, 2, 40);
            returnObject.Add(tfixStruct);



            tfixStruct= new PayStructFixed(35, 6, 3, 25);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(35, 6, 4, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(35, 6, 5, 15);
            returnObject.Add(tfixStruct);



            tfixStruct = new PayStructFixed(35, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(36, 6, 1, 70);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(36, 6, 2, 40);
            returnObject.Add(tfixStruct);



            tfixStruct= new PayStructFixed(36, 6, 3, 25);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(36, 6, 4, 20);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(36, 6, 5, 15);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(36, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(37, 6, 1, 70);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(37, 6, 2, 40);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(37, 6, 3, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(37, 6, 4, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(37, 6, 5, 15);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(37, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(38, 6, 1, 70);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(38, 6, 2, 45);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(38, 6, 3, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(38, 6, 4, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(38, 6, 5, 15);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(38, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(39, 6, 1, 75);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(39, 6, 2, 40);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(39, 6, 3, 30);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(39, 6, 4, 20);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(39, 6, 5, 20);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(39, 6, 6, 10);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(40, 6, 1, 75);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(40, 6, 2, 45);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(40, 6, 3, 30);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(40, 6, 4, 20);
            returnObject.Add(tfixStruct);


            tfixStruct = new PayStructFixed(40, 6, 5, 20);
            returnObject.Add(tfixStruct);


            tfixStruct= new PayStructFixed(40, 6, 6, 10);
            returnObject.Add(tfixStruct);

			
			// Returns the table whole; GetPayoutScheduleFixed and
			// ResetPayoutScheduleFixedToDefault write it to disk.
			return returnObject;
			
		}

        /// <summary>
        /// Overwrites Payouts in place with FileMode.Create, without the temporary file and .bak
        /// step used by SaveEventSounds and the other backup savers.
        /// </summary>
        public static void SavePayoutSchedule(PayStructs PS)
        {
            string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
            string PrefFile = "Payouts";


            System.IO.Stream mystream;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
            myformatter.Serialize(mystream, PS);
            mystream.Close();
        }
        /// <summary>
        /// Same direct overwrite for PayoutsFixed; the next GetPayoutScheduleFixed call returns
        /// what is saved here.
        /// </summary>
        public static void SavePayoutScheduleFixed(PayStructsFixed PS)
        {
            string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";
            string PrefFile = "PayoutsFixed";


            System.IO.Stream mystream;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
            myformatter.Serialize(mystream, PS);
            mystream.Close();
        }

        /// <summary>
        /// Reads table preferences from TP in the real folder. When the file is missing, it seeds
        /// ten entries named Table 1 to Table 10, each with a second value equal to its table
        /// number.
        /// </summary>
        public static TablePrefs GetTablePreferences()
        {
            string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";

            string PrefFile = "TP";

            TablePrefs returnObject;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Stream mystream;

            if (!System.IO.File.Exists(AppDirectory + PrefFile))
            {
                returnObject = new TablePrefs();
                returnObject.Add(new TablePref("Table 1", 1));
                returnObject.Add(new TablePref("Table 2", 2));
                returnObject.Add(new TablePref("Table 3", 3));
                returnObject.Add(new TablePref("Table 4", 4));
                returnObject.Add(new TablePref("Table 5", 5));
                returnObject.Add(new TablePref("Table 6", 6));
                returnObject.Add(new TablePref("Table 7", 7));
                returnObject.Add(new TablePref("Table 8", 8));
                returnObject.Add(new TablePref("Table 9", 9));
                returnObject.Add(new TablePref("Table 10", 10));

                mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
                myformatter.Serialize(mystream, returnObject);
                mystream.Close();
            }
            else
            {
                mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Open);
                returnObject = (TablePrefs)myformatter.Deserialize(mystream);
                mystream.Close();
            }

            return returnObject;
        }

        /// <summary>
        /// Copies each entry's TableName and KeepPriority into new TablePref objects, so only those
        /// two values are saved. The save uses the temporary-file and .bak scheme.
        /// </summary>
        public static void SaveTablePreferences(TablePrefs tblePrefs)
        {
            string AppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\HomePokerTournament\\";

            string PrefFile = "TP";
            TablePrefs tp = new TablePrefs();

            TablePref tablePref = null;

            foreach (TablePref tblp in tblePrefs)
            {
                tablePref = new TablePref(tblp.TableName, tblp.KeepPriority);
                tp.Add(tablePref);
            }


            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            if ((System.IO.File.Exists(AppDirectory + PrefFile)))
            {
                System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile + "tmp", System.IO.FileMode.Create);
                myformatter.Serialize(mystream, tp);
                mystream.Close();
                System.IO.File.Replace(AppDirectory + PrefFile + "tmp", AppDirectory + PrefFile, AppDirectory + PrefFile + ".bak");
            }
            else
            {
                System.IO.Stream mystream = System.IO.File.Open(AppDirectory + PrefFile, System.IO.FileMode.Create);
                myformatter.Serialize(mystream, tp);
                mystream.Close();
            }
        }



        /// <summary>
        /// Uses default.bs in the real folder. The other overload takes a full path, not a name
        /// inside AppDirectory.
        /// </summary>
        public static BlindStructures GetBlindStructures()
        {
            
            return GetBlindStructures(AppDirectory +"default.bs");
        }
        public static BlindStructures GetBlindStructures(string fileName)
        {
            BlindStructures returnObject;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Stream mystream;


            // A missing file at any given path is created with the default schedule, so reading an
            // unknown path also writes a file there.
            if (!System.IO.File.Exists(fileName))
            {
                returnObject = new BlindStructures();
                returnObject.SetDefaultSchedule();

                mystream = System.IO.File.Open(fileName, System.IO.FileMode.Create);
                myformatter.Serialize(mystream, returnObject);
                mystream.Close();
            }
            else
            {
                mystream = System.IO.File.Open(fileName, System.IO.FileMode.Open);
                // The binder is set only on the read path; the freshly built default goes through
                // no type check.
                myformatter.Binder = new BlindStructuresBinder();
                returnObject = (BlindStructures)myformatter.Deserialize(mystream);
                mystream.Close();
            }
            //set the event handler -- events are not serialized, so they must be hooked up again after loading
            foreach (BlindStructure bs in returnObject)
            {
                // The collection subscribes to each child, so a change to one blind structure
                // reaches ChildBlindStructChanges, both for defaults and for loaded files.
                bs.BlindStructureChanged += returnObject.ChildBlindStructChanges;
            }
            return returnObject;
		}
		
		/// <summary>
		/// Lets a blind structure file name only the types that a saved BlindStructures holds, so a
		/// file from someone else cannot have the formatter build any other object.
		/// </summary>
		private class BlindStructuresBinder : System.Runtime.Serialization.SerializationBinder {
			/// <summary>
			/// Each entry is compared with a type name up to its first comma. For example, a
			/// generic list arrives as
			/// System.Collections.Generic.List`1[[PokerLibrary.Data.BlindStructure followed by
			/// assembly details, and that first part matches the third entry.
			/// </summary>
			private static readonly string[] allowedTypes = {
				"PokerLibrary.Data.BlindStructures",
				"PokerLibrary.Data.BlindStructure",
				"System.Collections.Generic.List`1[[PokerLibrary.Data.BlindStructure",
				"System.Collections.ObjectModel.ObservableCollection`1+SimpleMonitor[[PokerLibrary.Data.BlindStructure"
			};

			/// <summary>
			/// Throws for any type outside the list, which stops deserialization of the whole file.
			/// For an allowed type it returns null, so the formatter resolves the type as it would
			/// with no binder.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) {
				// The part before the first comma leaves out the assembly versions.
				if (!allowedTypes.Contains(typeName.Split(',')[0])) {
					throw new System.Runtime.Serialization.SerializationException(typeName + " does not belong in a blind structure file.");
				}
				return null;
			}
		}

		/// <summary>
		/// Writes to the given full path, overwriting any existing file. Only the nine values
		/// passed to the BlindStructure constructor reach the file, so other state on the originals
		/// is not saved.
		/// </summary>
		public static void SaveBlindStructures(BlindStructures BlindStructs, string fileName) {
			//the "new" object will prevent trying to serialize over events.
			BlindStructures returnObject = new BlindStructures();
			
			BlindStructure bs;
			foreach (BlindStructure b in BlindStructs) {
				bs = new BlindStructure(b.Level, b.Ante, b.SmallBlind, b.BigBlind, b.Minutes, b.BreakMinutes, b.AllowRebuys, b.GameName, b.ChipUp);
				returnObject.Add(bs);
			}
			
			
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// Both branches open with FileMode.Create and do the same work.
			if (System.IO.File.Exists(fileName)) {
				System.IO.Stream mystream = System.IO.File.Open(fileName, System.IO.FileMode.Create);
				myformatter.Serialize(mystream, returnObject);
				mystream.Close();
			} else {
				System.IO.Stream mystream = System.IO.File.Open(fileName, System.IO.FileMode.Create);
				myformatter.Serialize(mystream, returnObject);
				mystream.Close();
			}
		}
		
		/// <summary>
		/// Saves to default.bs, the file the parameterless GetBlindStructures reads.
		/// </summary>
		public static void SaveBlindStructures(BlindStructures BlindStructs) {
			SaveBlindStructures(BlindStructs, AppDirectory +"default.bs");
		}
		#endregion
        #region "Utilities"

        #endregion
        /// <summary>
        /// Static, so one value is shared by every caller, unlike the per-instance PaySchedule.
        /// </summary>
        private static PayoutSchedule _tempPaySchedule;
        public static PayoutSchedule TempPaySchedule
        {
            get { return _tempPaySchedule; }
            set { _tempPaySchedule = value; }
        }

        /// <summary>
        /// A one-way switch with no way back to normal mode. It affects only the player-file
        /// methods, so sounds, payouts, tournaments and the other settings still use the real
        /// folder.
        /// </summary>
        public static void SetTestMode()
        {
            _isTest = true;
        }
    }



}

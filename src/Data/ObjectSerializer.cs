/*
 * Saves a tournament to a fixed active.dat file under the user's application-data folder and loads
 * it back with BinaryFormatter. Because of this, every object reachable from the tournament must
 * be marked Serializable.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


namespace PokerLibrary.Data
{
    public class ObjectSerializer
    {

        public static void SerializeActiveTournament(Tournament objectToSerialize)
        {

            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\HomePokerTournament\";
            // FileMode.Create overwrites any earlier save; File.Open does not create the
            // HomePokerTournament folder, so that folder must already exist.
            Stream saveFileStream = File.Open(path + "active.dat", FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(saveFileStream, objectToSerialize);
            saveFileStream.Close();
        }


        public static Tournament DeSerializeTournament()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\HomePokerTournament\";
            Tournament result = null;
            
            // When no saved file exists, the method returns null rather than throwing.
            if (File.Exists(path + "active.dat"))
            {
                using (Stream openFileStream = File.Open(path + "active.dat", FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    result = (Tournament)bf.Deserialize(openFileStream);
                }
            }
            return result;
        }


    }
}

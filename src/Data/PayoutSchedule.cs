/*
 * A dictionary of payout tables keyed by an integer; in the default table the list for key n has n
 * entries adding to 100, e.g. key 3 gives 50, 30, 20. It does its own serialization: GetObjectData
 * flattens all entries into one string under "Dict" plus the name under "Name", and the
 * deserialization constructor parses that string back, so the two must keep the same format.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace PokerLibrary.Data {

    [Serializable]
    public class PayoutSchedule : Dictionary<int, List<Int32>>, ISerializable {
        /// <summary>
        /// Scratch text rebuilt on each GetObjectData call; after deserialization it holds the last
        /// parsed string, and no other member reads it.
        /// </summary>
        String _SerializedFormat;
        String _name;


        public PayoutSchedule() {
            // Only this constructor sets the default name; the deserialization constructor leaves
            // it null when the stream has no Name.
            _name = "Default";
        }

        public String Name {
            get {return _name;}
            set {_name = value;}
        }

        /// <summary>
        /// Parses the "&lt;key v1 v2 ... &gt;" text written by GetObjectData. Removing '&lt;' and
        /// splitting on '&gt;' leaves one chunk per entry, plus an empty trailing chunk that is
        /// skipped. The name is read where the stream has one.
        /// </summary>
        public PayoutSchedule(SerializationInfo info, StreamingContext ctxt) {
            // Enumerating the entries instead of calling GetValue("Name") avoids the exception
            // GetValue throws when the name is absent.
            foreach (SerializationEntry entry in info) {
                if (entry.Name == "Name") _name = (String)entry.Value;
            }
            _SerializedFormat = (String)info.GetValue("Dict", typeof(String));
            _SerializedFormat = _SerializedFormat.Replace("<", "");

            String[] Tokens;
            List<Int32> Results;

            String[] Keys = _SerializedFormat.Split('>');
            // Example: "<1 100 ><2 70 30 >" becomes "1 100 >2 70 30 >" and splits into "1 100 ",
            // "2 70 30 " and "".
            for (int i = 0; i < Keys.Length; i++) {
                Tokens = Keys[i].Split(' ');
                Results = new List<Int32>();
                // Token 0 is the key and the last token is the empty text after the trailing
                // space, so "2 70 30 " yields 70 and 30. ToInt16 throws on non-numeric text or
                // values outside -32768 to 32767, and here that happens outside the try, ending
                // the constructor.
                for (int j = 1; j < Tokens.Length-1; j++) {
                    Results.Add(Convert.ToInt16(Tokens[j]));
                }
                try {
                    // The empty trailing chunk splits to a single empty token and is skipped here.
                    if (Tokens[0].Equals("")) {
                        continue;
                    }
                    // A bad key, or one already present, throws inside the try; the message goes
                    // to the console, that entry is dropped and parsing goes on.
                    Add(Convert.ToInt16(Tokens[0]), Results);
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes each entry as "&lt;key v1 v2 &gt;" with a trailing space before '&gt;', which the
        /// parsing constructor depends on, and the name beside it.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            // Reset so each call writes only the current entries; an empty dictionary writes ""
            // and parses back empty.
            _SerializedFormat = "";

            foreach (KeyValuePair<Int32, List<Int32>> kvp in this) {
                // Entries come out in the dictionary's enumeration order; parsing adds by key, so
                // that order does not matter on reading.
                _SerializedFormat += ("<" + kvp.Key.ToString() + " ");
                foreach (Int32 n in kvp.Value) {
                    _SerializedFormat += n.ToString() + " ";
                }
                _SerializedFormat += ">";
            }
            info.AddValue("Dict", _SerializedFormat);
            info.AddValue("Name", _name);
        }

        public void SetDefaultSchedule() {
            // Add throws if a key already exists, so this must run on a schedule that has none of
            // keys 1 to 23.
            this.Add(1, new List<Int32>(new int[] { 100 }));
            this.Add(2, new List<Int32>(new int[] { 70, 30 }));
            this.Add(3, new List<Int32>(new int[] { 50, 30, 20 }));
            this.Add(4, new List<Int32>(new int[] { 40, 30, 20, 10 }));
            this.Add(5, new List<Int32>(new int[] { 35, 25, 20, 15, 5 }));
            this.Add(6, new List<Int32>(new int[] { 35, 25, 20, 10, 5, 5 }));
            this.Add(7, new List<Int32>(new int[] { 33, 22, 18, 10, 8, 5, 4 }));
            this.Add(8, new List<Int32>(new int[] { 33, 22, 16, 10, 8, 5, 4, 2 }));
            this.Add(9, new List<Int32>(new int[] { 32, 21, 15, 10, 8, 5, 4, 3, 2 }));
            this.Add(10, new List<Int32>(new int[] { 30, 20, 12, 10, 8, 6, 5, 4, 3, 2 }));
            this.Add(11, new List<Int32>(new int[] { 30, 20, 12, 10, 8, 6, 5, 3, 2, 2, 2 }));
            this.Add(12, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 5, 3, 2, 2, 2, 1 }));
            this.Add(13, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 5, 3, 2, 2, 1, 1, 1 }));
            this.Add(14, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 5, 3, 2, 1, 1, 1, 1, 1 }));
            this.Add(15, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 5, 3, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(16, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 5, 2, 1, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(17, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 5, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(18, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 3, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(19, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(20, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(21, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 6, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(22, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 3, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }));
            this.Add(23, new List<Int32>(new int[] { 30, 20, 11, 10, 8, 3, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }));
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;

namespace PokerLibrary
{
    /// <summary>
    /// Plays the event sounds embedded in the library from its Sounds folder, by file name without
    /// the extension.
    /// </summary>
    public static class SoundGenerator
    {
        private const string ResourcePrefix = "PokerLibrary.Sounds.";

        public static List<string> AvailableSoundFiles
        {
            get
            {
                return (from name in Assembly.GetExecutingAssembly().GetManifestResourceNames()
                        where name.StartsWith(ResourcePrefix) && name.EndsWith(".wav")
                        select Path.GetFileNameWithoutExtension(name.Substring(ResourcePrefix.Length))).ToList();
            }
        }

        /// <summary>
        /// SoundPlayer plays on a thread of its own, so the caller (often the clock's timer thread)
        /// goes on at once. A name with no embedded sound plays nothing.
        /// </summary>
        public static void PlayEmbeddedSound(string soundFile)
        {
            Stream sound = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourcePrefix + soundFile + ".wav");
            if (sound != null)
            {
                new SoundPlayer(sound).Play();
            }
        }
    }
}

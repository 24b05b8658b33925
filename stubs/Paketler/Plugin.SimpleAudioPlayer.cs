// Stand-in for Xamarin.Plugin.SimpleAudioPlayer (no registry here serves it): a speaker that
// reads the sound it is given and records what was played last; the phone stand-in shows it.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new Hoparlor();
    }

    public class Hoparlor : ISimpleAudioPlayer
    {
        byte[] yuklenen;

        /// <summary>The sound played last, and how many times any sound was played.</summary>
        public static byte[] SonCalinan { get; private set; }
        public static int CalmaSayisi { get; private set; }
        public static event Action Calindi;

        public bool Load(Stream audioStream)
        {
            if (audioStream == null)
                return false;

            using (var ms = new MemoryStream())
            {
                audioStream.CopyTo(ms);
                yuklenen = ms.ToArray();
            }
            return true;
        }

        public void Play()
        {
            if (yuklenen == null)
                return;

            SonCalinan = yuklenen;
            CalmaSayisi++;
            Calindi?.Invoke();
        }
    }
}

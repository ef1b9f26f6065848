// Stand-in for DarkTonic's MasterAudio: no audio device is rebuilt, each call is printed.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static void PlaySound(string sType) { System.Console.WriteLine($"[sound] {sType}"); }
        public static void PlaySound3DAtVector3(string sType, Vector3 position) { System.Console.WriteLine($"[sound] {sType} at {position}"); }
        public static void PlaySound3DAtTransform(string sType, Transform source) { System.Console.WriteLine($"[sound] {sType} on {source.name}"); }
        /// <summary>
        /// No sound is tracked, so stopping affects nothing beyond the printed line.
        /// </summary>
        public static void StopAllSoundsOfTransform(Transform source) { System.Console.WriteLine($"[sound] stop all on {source.name}"); }
    }
}

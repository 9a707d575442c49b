/*
 * Builds small binary fixture files for the sound loaders, each through one helper that creates
 * the file, lets a body delegate fill it and returns the path.
 */
using System.IO;
using System.Text;

namespace FableExplorer.Tests
{
    // The sound and misc files of an install, as the start test loads them.
    public class SoundFileTests
    {
        static string Write(string path, System.Action<BinaryWriter> body)
        {
            // Disposing the writer closes the file before the path is returned, so a reader can
            // open it.
            using (var w = new BinaryWriter(File.Create(path))) body(w);
            return path;
        }

        public static string Met(string path) => Write(path, w =>
        {
            w.Write(1u); w.Write(2u);
            foreach (var (id, name) in new[] { (10u, @"Sound\Hero\swing.wav"), (11u, "plain.wav") })
            {
                // Each of the two entries writes its id, its name through Layouts.Str, then the
                // same seven numeric fields.
                w.Write(id); Layouts.Str(w, name); w.Write(500u); w.Write(64u);
                w.Write((ushort)2); w.Write((ushort)1); w.Write(22050u); w.Write(3u); w.Write(400u);
            }
            w.Write(new byte[12]);
        });

        public static string Events(string path) => Write(path, w =>
        {
            w.Write(2);
            // Block 300 has a count of 2 and two records of the same shape; block 301 has a count
            // of 0 and none.
            w.Write(300); w.Write(2u);
            w.Write(7u); w.Write((byte)0); w.Write((byte)0); w.Write(0.25f);
            w.Write(7u); w.Write((byte)0); w.Write((byte)1); w.Write(0.75f);
            w.Write(301); w.Write(0u);
        });

        /// <summary>
        /// A leading 2, then two pairs of unsigned values.
        /// </summary>
        public static string Snds(string path) => Write(path, w => { w.Write(2); w.Write(123u); w.Write(1u); w.Write(456u); w.Write(2u); });

        public static string Lut(string path) => Write(path, w =>
        {
            w.Write(Encoding.ASCII.GetBytes("LiOnHeAd")); w.Write(new byte[32]);
            w.Write(6); w.Write(new byte[6]);
            w.Write(new byte[32]); w.Write(20u); w.Write(1u); w.Write(2u);
            w.Write(1u); w.Write(4u); w.Write(0u);
            w.Write(2u); w.Write(2u); w.Write(4u);
        });
    }
}

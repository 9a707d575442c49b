using System.IO;
using System.Text;
using ShadowNet;
using ShadowNet.Sounds_Lut;
using Xunit;

namespace FableExplorer.Tests
{
    public class SoundFileTests
    {
        static string Write(string path, System.Action<BinaryWriter> body)
        {
            using (var w = new BinaryWriter(File.Create(path))) body(w);
            return path;
        }

        public static string Met(string path) => Write(path, w =>
        {
            w.Write(1u); w.Write(2u);
            foreach (var (id, name) in new[] { (10u, @"Sound\Hero\swing.wav"), (11u, "plain.wav") })
            {
                w.Write(id); Layouts.Str(w, name); w.Write(500u); w.Write(64u);
                w.Write((ushort)2); w.Write((ushort)1); w.Write(22050u); w.Write(3u); w.Write(400u);
            }
            w.Write(new byte[12]);
        });

        public static string Events(string path) => Write(path, w =>
        {
            w.Write(2);
            w.Write(300); w.Write(2u);
            w.Write(7u); w.Write((byte)0); w.Write((byte)0); w.Write(0.25f);
            w.Write(7u); w.Write((byte)0); w.Write((byte)1); w.Write(0.75f);
            w.Write(301); w.Write(0u);
        });

        public static string Snds(string path) => Write(path, w => { w.Write(2); w.Write(123u); w.Write(1u); w.Write(456u); w.Write(2u); });

        public static string Lut(string path) => Write(path, w =>
        {
            w.Write(Encoding.ASCII.GetBytes("LiOnHeAd")); w.Write(new byte[32]);
            w.Write(6); w.Write(new byte[6]);
            w.Write(new byte[32]); w.Write(20u); w.Write(1u); w.Write(2u);
            w.Write(1u); w.Write(4u); w.Write(0u);
            w.Write(2u); w.Write(2u); w.Write(4u);
        });

        [Fact]
        public void ReadsMetResources()
        {
            var met = new MetArchive(Met(Layouts.Temp("dialogue.met")));
            Assert.Equal(2, met.returnCount());
            Assert.Equal("swing.wav", met.getShortString(1));
            Assert.Equal("plain.wav", met.getShortString(2));
            var entry = new MetEntry(met, 1);
            Assert.Equal(10u, entry.ID);
            Assert.Equal(@"Sound\Hero\swing.wav", entry.Path);
            Assert.Equal(22050u, entry.SampleRate);
            Assert.Equal(400u, entry.LoopEnd);
            Assert.Equal((ushort)2, entry.Channels);
        }

        [Fact]
        public void ListsOnlyMetFilesOfTheFolder()
        {
            string dir = Path.GetDirectoryName(Met(Layouts.Temp("a.met")));
            Met(Path.Combine(dir, "b.met"));
            File.WriteAllText(Path.Combine(dir, "c.lug"), "");
            var folder = new MetDirectory(dir + "/");
            Assert.Equal(2, folder.returnCount());
            Assert.EndsWith(".met", folder.returnPath(1));
        }

        [Fact]
        public void ReadsAnimationEventRecords()
        {
            var events = new MiscBINArchive(Events(Layouts.Temp("sound_animation_events.bin")));
            Assert.Equal(2, events.getCount());
            Assert.Equal(301, events.returnID(1));
            var first = events.getEvents(0);
            Assert.Equal(2, first.Length);
            Assert.Equal(7u, first[1].EventID);
            Assert.False(first[0].Stop);
            Assert.True(first[1].Stop);
            Assert.Equal(0.75f, first[1].Time);
            Assert.Empty(events.getEvents(1));
        }

        [Fact]
        public void ReadsSoundTables()
        {
            new Sounds_Bin(Snds(Layouts.Temp("gamesnds.bin")));
            new Sounds_Lut_Archive(Lut(Layouts.Temp("Dialogue.lut")));
        }
    }
}

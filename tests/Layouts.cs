/*
 * Writes BIG archives in one memory stream. The data of every bank comes first, each entry padded
 * to its bank's block size. Then come one index per bank, then the bank table. Last, the header is
 * patched with the table's offset and length, and the bytes are written to the file. Entry and
 * Bank carry the values to write, with defaults for fields a test does not set.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FableExplorer.Tests
{
    // Builds game files byte by byte, each in its file layout.
    public static class Layouts
    {
        public class Entry
        {
            public uint ID, Type = 1, DevFileType = 7, CRC = 99;
            public string Name;
            public string[] Sources = new string[0];
            public byte[] SubHeader = new byte[0];
            public byte[] Data;
        }

        public class Bank
        {
            public string Name;
            public uint ID, BlockSize = 16;
            public Entry[] Entries;
        }

        /// <summary>
        /// Each call makes a new random subfolder under fe-tests in the temp folder. The named file
        /// itself is not created.
        /// </summary>
        public static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "fe-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// A block of 0 throws DivideByZeroException.
        /// </summary>
        public static void Pad(BinaryWriter w, uint block)
        {
            while (w.BaseStream.Position % block != 0) w.Write((byte)0);
        }

        /// <summary>
        /// Length-prefixed ASCII with no terminator of its own. Index appends "\0" to names, so
        /// "TEX_ONE\0" is written with length 8.
        /// </summary>
        public static void Str(BinaryWriter w, string s)
        {
            w.Write((uint)s.Length);
            w.Write(Encoding.ASCII.GetBytes(s));
        }

        // Type statistics, then the entry records.
        public static void Index(BinaryWriter w, Entry[] entries, uint[] starts)
        {
            // Counts entries per type, in ascending type order. The first bank of TextureBig gives
            // (1,1), (2,1).
            var types = new SortedDictionary<uint, uint>();
            foreach (var e in entries) { types.TryGetValue(e.Type, out uint n); types[e.Type] = n + 1; }
            w.Write((uint)types.Count);
            foreach (var t in types) { w.Write(t.Key); w.Write(t.Value); }
            for (int i = 0; i < entries.Length; i++)
            {
                var e = entries[i];
                w.Write(42u); w.Write(e.ID); w.Write(e.Type); w.Write((uint)e.Data.Length); w.Write(starts[i]);
                w.Write(e.DevFileType); Str(w, e.Name + "\0"); w.Write(e.CRC);
                w.Write((uint)e.Sources.Length);
                foreach (var s in e.Sources) Str(w, s);
                w.Write((uint)e.SubHeader.Length); w.Write(e.SubHeader);
            }
        }

        public static string Big(string path, params Bank[] banks)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // The two zero values are placeholders that are patched once the table's position is
            // known.
            w.Write(Encoding.ASCII.GetBytes("BIGB")); w.Write(100u); w.Write(0u); w.Write(0u);
            var starts = new List<uint[]>();
            foreach (var b in banks)
            {
                var s = new uint[b.Entries.Length];
                // Padding comes before each entry, so each start is a multiple of the bank's block
                // size. In TextureBig, TEX_ONE starts at 16 and TEX_TWO at 32. "second entry" then
                // ends at 44, so GUI_ONE in the 32-byte bank starts at 64.
                for (int i = 0; i < s.Length; i++) { Pad(w, b.BlockSize); s[i] = (uint)ms.Position; w.Write(b.Entries[i].Data); }
                starts.Add(s);
            }
            var indexes = new List<uint[]>();
            for (int i = 0; i < banks.Length; i++)
            {
                uint at = (uint)ms.Position;
                Index(w, banks[i].Entries, starts[i]);
                // Stores each index's offset and length for the bank table.
                indexes.Add(new[] { at, (uint)ms.Position - at });
            }
            uint table = (uint)ms.Position;
            w.Write((uint)banks.Length);
            for (int i = 0; i < banks.Length; i++)
            {
                // Bank names are written NUL-terminated, without the length prefix that Str
                // writes.
                w.Write(Encoding.ASCII.GetBytes(banks[i].Name + "\0"));
                w.Write(banks[i].ID); w.Write((uint)banks[i].Entries.Length);
                w.Write(indexes[i][0]); w.Write(indexes[i][1]); w.Write(banks[i].BlockSize);
            }
            uint end = (uint)ms.Position;
            // Offset 8 is the first placeholder. ToArray returns the whole stream regardless of
            // the position left after the seek.
            w.Seek(8, SeekOrigin.Begin); w.Write(table); w.Write(end - table);
            File.WriteAllBytes(path, ms.ToArray());
            return path;
        }

        // Two banks as a texture archive has them: two entries in the first, one in the second.
        public static string TextureBig(string path)
        {
            return Big(path,
                new Bank { Name = "GBANK_MAIN_PC", ID = 5, Entries = new[] {
                    new Entry { ID = 1, Name = "TEX_ONE", Sources = new[] { "a.tga" }, SubHeader = new byte[] { 9, 8 }, Data = new byte[] { 1, 2, 3 } },
                    new Entry { ID = 4, Type = 2, Name = "TEX_TWO", Data = Encoding.ASCII.GetBytes("second entry") } } },
                new Bank { Name = "GBANK_GUI_PC", ID = 6, BlockSize = 32, Entries = new[] {
                    new Entry { ID = 2, Name = "GUI_ONE", Data = new byte[] { 7 } } } });
        }
    }
}

/*
 * Writes names.bin and game.bin byte by byte and checks that NamesBINArchive and GameBINArchive
 * read them, add entries and save them back. It also checks DefinitionDB turning entry data into
 * rows and back. Names and Game write the files. Field and Concat build entry data as a field-name
 * hash followed by raw member bytes. MakeGame puts these together into the fixture that the other
 * test classes reuse.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Fable.ContentManagement;
using Fable.ContentManagement.GameBIN;
using Xunit;

namespace FableExplorer.Tests
{
    public class GameBINTests
    {
        /// <summary>
        /// Names are hashed the same way the archive hashes them, so lookups by name match.
        /// </summary>
        static uint Crc0(string s) => NamesBINArchive.Crc0(s);

        // names.bin holding the given names; returns each name's offset.
        public static uint[] Names(string path, params string[] names)
        {
            // Each record is the name's 4-byte hash followed by the name and a NUL byte. The
            // recorded offset points just past the hash, so "OBJECT" as the first name gets offset
            // 4.
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            var offsets = new uint[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                w.Write(Crc0(names[i]));
                offsets[i] = (uint)body.Position;
                w.Write(Encoding.ASCII.GetBytes(names[i] + "\0"));
            }
            var f = new BinaryWriter(File.Create(path));
            // A header of five 32-bit values (20 bytes) comes before the body, so offsets are
            // counted from the body's start.
            f.Write(0x0007AB1Eu); f.Write(0xA8E36C34u); f.Write((uint)names.Length); f.Write((uint)(20 + body.Length - 16)); f.Write(0u);
            f.Write(body.ToArray());
            f.Close();
            return offsets;
        }

        /// <summary>
        /// Writes the zlib header 0x78 0x9C, then the raw deflate data, then four zero bytes where
        /// a zlib stream keeps its trailing checksum.
        /// </summary>
        static byte[] Zlib(byte[] data)
        {
            var ms = new MemoryStream();
            ms.WriteByte(0x78); ms.WriteByte(0x9C);
            // leaveOpen is true so that disposing the DeflateStream flushes it but leaves ms open
            // for the trailer write.
            using (var d = new DeflateStream(ms, CompressionMode.Compress, true)) d.Write(data, 0, data.Length);
            ms.Write(new byte[4], 0, 4);
            return ms.ToArray();
        }

        // A game.bin with rows of (definition offset, name offset, number), split into chunks.
        internal static void Game(string path, uint[][] rows, byte[][] data, params int[] chunkSizes)
        {
            var w = new BinaryWriter(File.Create(path));
            // The leading byte is followed by 0x1234, which the save test reads back at byte
            // offset 1. After that comes a constant and the row count, then three uints per row.
            w.Write((byte)0); w.Write(0x1234u); w.Write(0xA8E36C34u); w.Write(rows.Length);
            foreach (var r in rows) { w.Write(r[0]); w.Write(r[1]); w.Write(r[2]); }
            var chunks = new MemoryStream();
            // The chunk table has one (start within the chunk area, entries so far) pair per
            // chunk, then a closing pair. For chunk sizes 1, 1 it is (0,1), (length of chunk 0,2),
            // then (total,total).
            w.Write(chunkSizes.Length + 1); w.Write(0u);
            int entry = 0;
            foreach (int n in chunkSizes)
            {
                var c = new BinaryWriter(new MemoryStream());
                // Each chunk starts with n ushort offsets, so the first entry begins at 2*n. With
                // n = 1 the offset is 2.
                int off = 2 * n;
                for (int i = 0; i < n; i++) { c.Write((ushort)off); off += data[entry + i].Length; }
                for (int i = 0; i < n; i++) c.Write(data[entry + i]);
                entry += n;
                w.Write((uint)chunks.Length); w.Write(entry);
                var z = Zlib(((MemoryStream)c.BaseStream).ToArray());
                chunks.Write(z, 0, z.Length);
            }
            // The closing pair gives the total length of the compressed chunk data twice.
            w.Write((uint)chunks.Length); w.Write((uint)chunks.Length);
            w.Write(chunks.ToArray());
            w.Close();
        }

        /// <summary>
        /// A field is its name's hash followed by the member bytes, with no lengths. The reader has
        /// to know each member's size from the definitions.
        /// </summary>
        public static byte[] Field(string name, params byte[][] members)
        {
            var ms = new MemoryStream();
            ms.Write(BitConverter.GetBytes(Crc0(name)), 0, 4);
            foreach (var m in members) ms.Write(m, 0, m.Length);
            return ms.ToArray();
        }

        public static byte[] Concat(params byte[][] parts)
        {
            var ms = new MemoryStream();
            foreach (var p in parts) ms.Write(p, 0, p.Length);
            return ms.ToArray();
        }

        // names.bin and game.bin with a named hero and an unnamed graphic, in two chunks.
        public static GameBINArchive MakeGame(string dir, out NamesBINArchive names)
        {
            // off holds the offsets of OBJECT, HERO and CREATURE, in that order.
            var off = Names(Path.Combine(dir, "names.bin"), "OBJECT", "HERO", "CREATURE");
            // Hero data is 3 leading bytes, CTCHealth with int 250 and byte 5, and
            // CTCGraphicAppearance with uint 2 and float 1.5.
            var heroData = Concat(new byte[] { 1, 2, 3 }, Field("CTCHealth", BitConverter.GetBytes(250), new byte[] { 5 }),
                Field("CTCGraphicAppearance", BitConverter.GetBytes(2u), BitConverter.GetBytes(1.5f)));
            // Row 0 is a CREATURE named HERO. Row 1 is an OBJECT whose name offset is 0xFFFFFFFF,
            // which the read test expects as an empty name. The chunk sizes 1, 1 put one entry in
            // each chunk.
            Game(Path.Combine(dir, "game.bin"), new[] { new[] { off[2], off[1], 0u }, new[] { off[0], 0xFFFFFFFFu, 0u } },
                new[] { heroData, new byte[] { 9, 9, 9 } }, 1, 1);
            names = new NamesBINArchive(Path.Combine(dir, "names.bin"));
            return new GameBINArchive(Path.Combine(dir, "game.bin"), names);
        }

        [Fact]
        public void ReadsEntriesFromTwoChunks()
        {
            var game = MakeGame(Path.GetDirectoryName(Layouts.Temp("x")), out var names);
            Assert.Equal(2, game.EntryCount);
            Assert.Equal("HERO", game[0].Name);
            Assert.Equal("CREATURE", game[0].Definition);
            Assert.Equal("", game[1].Name);
            Assert.Equal("OBJECT", game[1].Definition);
            Assert.Equal(new byte[] { 9, 9, 9 }, game[1].Data);
            Assert.Equal(4u, names.GetOffset("OBJECT"));
            Assert.False(names.HasBeenModified || game.HasBeenModified);
        }

        [Fact]
        public void AddEntryGrowsNamesAndBothSaveAndReadBack()
        {
            string dir = Path.GetDirectoryName(Layouts.Temp("x"));
            var game = MakeGame(dir, out var names);
            game[1].Data = new byte[40000 - 3];
            // A name not yet in names.bin is expected to mark both archives as modified.
            var added = game.AddEntry("NEW_HERO", "CREATURE", new byte[] { 7, 7, 7 });
            Assert.Same(game, added.Archive);
            Assert.True(names.HasBeenModified && game.HasBeenModified);
            game.Save(game.OriginalFileName);
            names.Save(names.OriginalFileName);
            Assert.False(names.HasBeenModified || game.HasBeenModified);

            var names2 = new NamesBINArchive(Path.Combine(dir, "names.bin"));
            var back = new GameBINArchive(Path.Combine(dir, "game.bin"), names2);
            Assert.Equal(3, back.EntryCount);
            Assert.Equal(game[0].Data, back[0].Data);
            Assert.Equal(new byte[40000 - 3], back[1].Data);
            Assert.Equal("NEW_HERO", back[2].Name);
            Assert.Equal("CREATURE", back[2].Definition);
            Assert.Equal(new byte[] { 7, 7, 7 }, back[2].Data);
            // Saving keeps the header value written at byte offset 1.
            Assert.Equal(0x1234u, BitConverter.ToUInt32(File.ReadAllBytes(back.OriginalFileName), 1));
            // Names that already existed keep their offsets after names.bin grows.
            Assert.Equal(4u, names2.GetOffset("OBJECT"));
            Assert.False(names2.HasBeenModified);
        }

        [Fact]
        public void RowsReadAndWrittenBackGiveTheSameBytes()
        {
            var defs = new DefinitionDB("../../../../FableExplorer/def.xml");
            var data = Concat(new byte[] { 1, 0, 2 },
                Field("CTCGraphicAppearance", BitConverter.GetBytes(12u), BitConverter.GetBytes(1.5f)),
                Field("CTCDescription", Encoding.ASCII.GetBytes("A hero\0")));
            var rows = defs.ReadRows(data, out byte[] rest);
            // CTCGraphicAppearance gives two rows (12 and 1.5), and CTCDescription gives one. The
            // 3 leading bytes give no row.
            Assert.Equal(3, rows.Rows.Count);
            Assert.Equal("12", rows.Rows[0]["Value"]);
            Assert.Equal("Graphics", rows.Rows[0]["Link"]);
            Assert.Equal("1.5", rows.Rows[1]["Value"]);
            Assert.Equal("A hero", rows.Rows[2]["Value"]);
            Assert.Empty(rest);
            // Unchanged rows must write back the exact input bytes.
            Assert.Equal(data, defs.WriteRows(data, rows, rest));
            rows.Rows[0]["Value"] = "13";
            // The first member starts at byte 7: 3 leading bytes plus the 4-byte field hash.
            Assert.Equal(13u, BitConverter.ToUInt32(defs.WriteRows(data, rows, rest), 7));
        }

        [Fact]
        public void UnknownFieldStopsRowsAndKeepsTheRestRaw()
        {
            var defs = new DefinitionDB("../../../../FableExplorer/def.xml");
            var tail = Concat(Field("CTCUnknown", new byte[] { 1, 2 }), Field("CTCHealth", new byte[5]));
            var data = Concat(new byte[3], Field("CTCHealth", BitConverter.GetBytes(-4), new byte[] { 1 }), tail);
            var rows = defs.ReadRows(data, out byte[] rest);
            // CTCHealth's two members give the 2 rows. Reading stops at CTCUnknown, so the later
            // CTCHealth stays in the raw rest too.
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("-4", rows.Rows[0]["Value"]);
            Assert.Equal(tail, rest);
            Assert.Equal(data, defs.WriteRows(data, rows, rest));
        }
    }
}

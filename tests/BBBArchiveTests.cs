/*
 * Builds a small BBB .wad by hand and checks that BBBArchive reads its single bank and two
 * entries. It also checks that Recompile writes changed data back in the same block layout. Wad
 * writes the header, then the payloads, then the file table, and finally patches the table's
 * position into the header.
 */
using System.IO;
using System.Text;
using Fable.Archives;
using Xunit;

namespace FableExplorer.Tests
{
    public class BBBArchiveTests
    {
        /// <summary>
        /// This is the .tng payload. EntryViewTests also compares against it.
        /// </summary>
        public const string Tng = "NewThing Object;\r\nEndThing;\r\n";

        // A .wad with a level and a .tng text entry, payloads from 2048 in 2048-byte blocks.
        public static string Wad(string path)
        {
            var entries = new[] {
                new Layouts.Entry { ID = 1, Name = @"Data\Levels\FinalAlbion\X.lev", Data = new byte[] { 1, 2, 3, 4 } },
                new Layouts.Entry { ID = 2, Name = @"Data\Levels\FinalAlbion\X.tng", Data = Encoding.ASCII.GetBytes(Tng) } };
            var w = new BinaryWriter(new MemoryStream());
            // The header is "BBBB" followed by seven uints (32 bytes). The last uint, at offset
            // 28, is a 0 placeholder for the table position.
            w.Write(Encoding.ASCII.GetBytes("BBBB")); w.Write(1u); w.Write(2u); w.Write(3u);
            w.Write(2048u); w.Write(77u); w.Write(2u); w.Write(0u);
            var starts = new uint[2];
            // The 32-byte header pads out to 2048, so the first 4-byte payload starts at 2048 and
            // the second starts at 4096.
            for (int i = 0; i < 2; i++) { Layouts.Pad(w, 2048); starts[i] = (uint)w.BaseStream.Position; w.Write(entries[i].Data); }
            uint table = (uint)w.BaseStream.Position;
            Layouts.Index(w, entries, starts);
            // The table position is only known after the payloads are written, so it is patched
            // into the offset-28 placeholder.
            w.Seek(28, SeekOrigin.Begin); w.Write(table);
            File.WriteAllBytes(path, ((MemoryStream)w.BaseStream).ToArray());
            return path;
        }

        [Fact]
        public void ReadsTheFileTable()
        {
            var wad = new BBBArchive(Wad(Layouts.Temp("FinalAlbion.wad")));
            Assert.Equal(1, wad.Count);
            BBBBank bank = wad[0];
            // The bank is named after the file, not its full path.
            Assert.Equal("FinalAlbion.wad", bank.Name);
            Assert.Equal(2, bank.EntryCount);
            // This is 4096, as traced in Wad.
            Assert.Equal(4096u, bank[1].SourceStartOffset);
            Assert.Equal(Tng, Encoding.ASCII.GetString(bank[1].Data));
            Assert.Equal(@"Data\Levels\FinalAlbion\X.lev", bank[0].DevSymbolName);
            Assert.False(wad.HasBeenModified);
            wad.Close();
        }

        [Fact]
        public void RecompileWritesChangedDataInTheBBBLayout()
        {
            var wad = new BBBArchive(Wad(Layouts.Temp("FinalAlbion.wad")));
            wad[0][0].Data = new byte[3000];
            Assert.True(wad.HasBeenModified);
            string copy = Layouts.Temp("copy.wad");
            wad.Recompile(copy);
            wad.Close();
            // The 3000 bytes from 2048 end at 5048, so the text starts at 6144. Its 29 bytes end
            // at 6173, so the table starts at 8192 (bytes 0, 32, 0, 0). The four bytes of magic
            // are skipped.
            byte[] raw = File.ReadAllBytes(copy);
            // The file table starts on a block boundary after the padded last payload.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0, 3, 0, 0, 0, 0, 8, 0, 0, 77, 0, 0, 0, 2, 0, 0, 0, 0, 32, 0, 0 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(System.Linq.Enumerable.Skip(raw, 4), 28)));

            var back = new BBBArchive(copy);
            // Reopening the copy names the bank after the new file.
            Assert.Equal("copy.wad", back[0].Name);
            Assert.Equal(2048u, back[0][0].SourceStartOffset);
            Assert.Equal(new byte[3000], back[0][0].Data);
            Assert.Equal(6144u, back[0][1].SourceStartOffset);
            Assert.Equal(Tng, Encoding.ASCII.GetString(back[0][1].Data));
            back.Close();
        }
    }
}

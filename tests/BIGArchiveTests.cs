/*
 * Exercises BIGArchive and BIGBank on the texture file from Layouts.TextureBig. The tests cover
 * reading banks, entries, sub-headers and data, and recompiling after edits. They also cover two
 * menu workflows: saving only new entries into a separate archive, and merging another archive by
 * bank name and entry ID. Throughout, an edited or added entry reports IsNew and its archive
 * reports HasBeenModified.
 */
using System.IO;
using System.Linq;
using Fable.Archives;
using Xunit;

namespace FableExplorer.Tests
{
    public class BIGArchiveTests
    {
        [Fact]
        public void OpensBanksEntriesAndData()
        {
            // The expected content has two banks. GBANK_MAIN_PC has ID 5, block size 16 and two
            // entries; the second bank holds one entry whose data is {7}.
            var big = new BIGArchive(Layouts.TextureBig(Layouts.Temp("textures.big")));
            Assert.Equal(2, big.Count);
            Assert.Equal(AssetType.Texture, big.ContentType);
            BIGBank main = big.FindBankByName("GBANK_MAIN_PC");
            Assert.Equal(5u, main.ID);
            Assert.Equal(16u, main.BlockSize);
            Assert.Equal(2, main.EntryCount);
            AssetEntry one = main[0];
            Assert.Equal("TEX_ONE", one.DevSymbolName);
            Assert.Equal(new[] { "a.tga" }, one.DevSources);
            Assert.Equal(new byte[] { 9, 8 }, one.SubHeader);
            Assert.Equal(new byte[] { 1, 2, 3 }, one.Data);
            Assert.Equal(2u, main[1].Type);
            // The lookup is by ID (4), not by position.
            Assert.Equal("second entry", System.Text.Encoding.ASCII.GetString(main.FindEntryByID(4).Data));
            Assert.Equal(new byte[] { 7 }, big[1][0].Data);
            Assert.False(big.HasBeenModified);
            // An unknown bank name gives null rather than throwing.
            Assert.Null(big.FindBankByName("MISSING"));
            big.Close();
            // A second Close must not throw.
            big.Close();
        }

        [Fact]
        public void RecompileWritesEditsAndLeavesEmptyBanksOut()
        {
            var big = new BIGArchive(Layouts.TextureBig(Layouts.Temp("textures.big")));
            big[0][1].Data = new byte[40];
            big[0][0].DevSymbolName = "RENAMED";
            // Passing the archive to the constructor attaches the bank, which is why
            // HasBeenModified turns true.
            new BIGBank("GBANK_EMPTY", 9, 16, big);
            Assert.True(big.HasBeenModified);
            string copy = Layouts.Temp("copy.big");
            big.Recompile(copy);
            big.Close();

            var back = new BIGArchive(copy);
            // The count stays at 2 because Recompile drops the attached bank, which has no
            // entries.
            Assert.Equal(2, back.Count);
            Assert.Null(back.FindBankByName("GBANK_EMPTY"));
            Assert.Equal("RENAMED", back[0][0].DevSymbolName);
            // Renaming an entry keeps its data.
            Assert.Equal(new byte[] { 1, 2, 3 }, back[0][0].Data);
            Assert.Equal(new byte[40], back[0][1].Data);
            // After the first bank's data grew, the second bank's data still starts on a multiple
            // of 32.
            Assert.Equal(0u, back[1][0].SourceStartOffset % 32);
            Assert.Equal(new byte[] { 7 }, back[1][0].Data);
            back.Close();
        }

        [Fact]
        public void SaveChangesWritesOnlyNewEntries()
        {
            // As File > Save Changes As BIG does.
            var original = new BIGArchive(Layouts.TextureBig(Layouts.Temp("textures.big")));
            // Changing only Type is enough to make the entry IsNew. It is the only new entry, so
            // only its bank reaches the patch.
            original[1][0].Type = 3;
            // The archive is created from a content type alone, with no file behind it.
            var changes = new BIGArchive(original.ContentType);
            for (int b = 0; b < original.Count; b++)
            {
                // Every bank is recreated with its name, ID and block size. GBANK_MAIN_PC stays
                // empty here and is dropped on Recompile, which is why the patch has one bank.
                var bank = new BIGBank(original[b].Name, original[b].ID, original[b].BlockSize, changes);
                for (int e = 0; e < original[b].EntryCount; e++)
                    if (original[b][e].IsNew) bank.AddEntry(original[b][e]);
            }
            Assert.Equal(AssetType.Texture, changes.ContentType);
            string patch = Layouts.Temp("patch.big");
            changes.Recompile(patch);
            var back = new BIGArchive(patch);
            Assert.Equal(1, back.Count);
            Assert.Equal("GBANK_GUI_PC", back[0].Name);
            Assert.Equal(3u, back[0][0].Type);
            Assert.Equal(new byte[] { 7 }, back[0][0].Data);
        }

        [Fact]
        public void MergeReplacesByIdAndCopiesOutliveTheirSource()
        {
            // As File > Merge BIG does: banks by name, entries by id.
            var target = new BIGArchive(Layouts.TextureBig(Layouts.Temp("textures.big")));
            // ID 4 already exists in GBANK_MAIN_PC and gets replaced. ID 8 is new and gets added,
            // and GBANK_NEW does not exist in the target.
            var source = new BIGArchive(Layouts.Big(Layouts.Temp("mod.big"),
                new Layouts.Bank { Name = "GBANK_MAIN_PC", ID = 5, Entries = new[] {
                    new Layouts.Entry { ID = 4, Name = "TEX_TWO", Data = new byte[] { 4, 4 } },
                    new Layouts.Entry { ID = 8, Name = "TEX_NEW", Data = new byte[] { 8 } } } },
                new Layouts.Bank { Name = "GBANK_NEW", ID = 7, Entries = new[] {
                    new Layouts.Entry { ID = 1, Name = "N", Data = new byte[] { 1 } } } }));
            for (int c = 0; c < source.Count; c++)
            {
                // A missing bank is created and attached to target, which makes GBANK_NEW
                // target[2].
                BIGBank bank = target.FindBankByName(source[c].Name) ?? new BIGBank(source[c].Name, source[c].ID, source[c].BlockSize, target);
                for (int e = 0; e < source[c].EntryCount; e++)
                {
                    AssetEntry from = source[c][e], to = bank.FindEntryByID(from.ID);
                    // An unknown ID is copied into this bank as a new entry. A known ID only has
                    // its Data replaced.
                    if (to == null) bank.AddEntry(new AssetEntry(from, bank));
                    else to.Data = from.Data;
                }
            }
            // Closing the source before the asserts shows that the copied and replaced data no
            // longer depend on the source's file.
            source.Close();
            Assert.Same(target.FindBankByName("GBANK_NEW"), target[2]);
            // The two original entries plus the added ID 8 make 3.
            Assert.Equal(3, target[0].EntryCount);
            Assert.Equal(new byte[] { 4, 4 }, target[0].FindEntryByID(4).Data);
            Assert.Equal(new byte[] { 8 }, target[0].FindEntryByID(8).Data);
            Assert.Equal(new byte[] { 1 }, target[2][0].Data);
            // With ID 8 now in the bank, the test expects the next new ID to be 9.
            Assert.Equal(9u, target[0].GetNewID());
            // The untouched entry is still read from its own open file.
            Assert.Equal(new byte[] { 1, 2, 3 }, target[0][0].Data);
            // Only entries that were added or whose data was replaced count as new; entry 0 was
            // left alone.
            Assert.False(target[0][0].IsNew);
        }

        [Fact]
        public void NewEntryCountsAsNew()
        {
            // For an empty bank, GetNewID gives 1.
            var big = new BIGArchive(AssetType.Text);
            var bank = new BIGBank("TEXT_ENGLISH_MAIN", 1, 2048, big);
            var entry = new AssetEntry("HELLO", bank.GetNewID(), 3, bank);
            bank.AddEntry(entry);
            Assert.Equal(1u, entry.ID);
            Assert.True(entry.IsNew);
            Assert.Empty(entry.Data);
            // Adding an entry is enough to mark the archive modified.
            Assert.True(big.HasBeenModified);
            Assert.Equal(AssetType.Text, big.ContentType);
        }
    }
}

/*
 * Builds small mod packages on disk and checks how applying them changes loaded game files.
 * Package writes one package with a texture bank and a game.bin bank. The test loads a texture
 * archive and a game.bin, applies a package that replaces entries and then one that adds entries.
 * It then removes the texture archive and expects a third apply to throw and leave game.bin as it
 * was.
 */
using System;
using System.IO;
using Fable.Archives;
using Fable.ContentManagement;
using Fable.ContentManagement.GameBIN;
using Xunit;

namespace FableExplorer.Tests
{
    public class FableModPackageTests
    {
        // A package with a texture bank and a game.bin bank.
        public static string Package(string path, uint textureID, string heroName)
        {
            var mod = new FableModPackage();
            // Same name, ID and block size as the first bank that Layouts.TextureBig writes, so
            // the test can look for the applied entries there.
            var tex = new BIGBank("GBANK_MAIN_PC", 5, 16, mod.Archive);
            var entry = new AssetEntry("TEX_MOD", textureID, 1, tex);
            // The second byte carries the texture ID, so the asserts can tell which package wrote
            // an entry.
            entry.Data = new byte[] { 42, (byte)textureID };
            tex.AddEntry(entry);
            var game = new BIGBank("game.bin", 0, 16, mod.Archive);
            var hero = new AssetEntry(heroName, 1, 0, game);
            // The test later expects an added game.bin entry to take its definition from this
            // source name.
            hero.DevSources = new[] { "CREATURE" };
            hero.Data = new byte[] { 1, 2, 3, 4 };
            game.AddEntry(hero);
            mod.Save(path);
            return path;
        }

        [Fact]
        public void ApplyReplacesAndAddsEntriesAndRefusesUnknownBanks()
        {
            string dir = Path.GetDirectoryName(Layouts.Temp("x"));
            var links = new LinkReferences();
            links.Textures = new BIGArchive(Layouts.TextureBig(Path.Combine(dir, "textures.big")));
            links.Game = GameBINTests.MakeGame(dir, out links.Names);
            var defs = new DefinitionDB("../../../../FableExplorer/def.xml");

            // ID 4 (TEX_TWO) and HERO already exist in the loaded files, so this package replaces
            // them.
            var replace = new FableModPackage(Package(Path.Combine(dir, "r.fmp"), 4, "HERO"));
            replace.Apply(defs, links);
            // ID 12 and NEW_HERO are new, so this package adds one entry to each file.
            var add = new FableModPackage(Package(Path.Combine(dir, "n.fmp"), 12, "NEW_HERO"));
            add.Apply(defs, links);

            var bank = links.Textures[0];
            // The two original texture entries plus the added ID 12 give 3. ID 4 now carries the
            // package's name.
            Assert.Equal(3, bank.EntryCount);
            Assert.Equal("TEX_MOD", bank.FindEntryByID(4).DevSymbolName);
            Assert.Equal(new byte[] { 42, 4 }, bank.FindEntryByID(4).Data);
            Assert.Equal(new byte[] { 42, 12 }, bank.FindEntryByID(12).Data);
            // The two game.bin entries from MakeGame plus NEW_HERO give 3.
            Assert.Equal(3, links.Game.EntryCount);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, links.Game[0].Data);
            Assert.Equal("NEW_HERO", links.Game[2].Name);
            Assert.Equal("CREATURE", links.Game[2].Definition);

            links.Textures = null;
            var refused = new FableModPackage(Package(Path.Combine(dir, "x.fmp"), 20, "OTHER"));
            var error = Assert.Throws<InvalidOperationException>(() => refused.Apply(defs, links));
            Assert.Contains("GBANK_MAIN_PC", error.Message);
            // game.bin still has 3 entries, so the refusal is expected before any bank of the
            // package is applied.
            Assert.Equal(3, links.Game.EntryCount);
        }
    }
}

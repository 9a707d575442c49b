/*
 * Drives the entry-editing forms through reflection. Each test shows a form, edits its private
 * grid, list or text box, and invokes its private click, double-click, drag-drop or save methods
 * directly. It then checks the effect on the archives. The tests set the static frmMain fields the
 * forms read (Definitions, LinkRefs, MainInstance) before they need them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Fable.Archives;
using Fable.ContentManagement;
using Fable.ContentManagement.GameBIN;
using Xunit;

namespace FableExplorer.Tests
{
    public class EntryViewTests
    {
        /// <summary>
        /// Both Public and NonPublic are given because the handlers and controls are private.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        static object Invoke(object form, string name, params object[] args) => form.GetType().GetMethod(name, Any).Invoke(form, args);

        static T Get<T>(object form, string name) => (T)form.GetType().GetField(name, Any).GetValue(form);

        /// <summary>
        /// frmMain.Definitions is loaded from def.xml before the game.bin is built, because the
        /// game.bin view, ReadRows and Apply all read it.
        /// </summary>
        static GameBINArchive Game(out NamesBINArchive names)
        {
            frmMain.Definitions = new DefinitionDB(Path.Combine(Install.Bin, "def.xml"));
            return GameBINTests.MakeGame(Path.GetDirectoryName(Layouts.Temp("x")), out names);
        }

        [Fact]
        public void AssetEntryEditMarksItNewAndRecompileWritesIt()
        {
            var big = new BIGArchive(Layouts.TextureBig(Layouts.Temp("textures.big")));
            var view = new frmBIGEntryView(big[0][0]);
            view.Show();
            var grid = Get<DataGridView>(view, "dgvValues");
            // In this view, row 2 of the grid holds the symbol name and row 5 holds the sources.
            Assert.Equal("TEX_ONE", grid.Rows[2].Cells[1].Value);
            // Applying with no change must leave the archive unmodified.
            Invoke(view, "btnApply_Click", null, EventArgs.Empty);
            Assert.False(big.HasBeenModified);
            grid.Rows[2].Cells[1].Value = "TEX_EDITED";
            // Sources are written ';'-separated and come back as two entries after Recompile.
            grid.Rows[5].Cells[1].Value = "a.tga;b.tga";
            Invoke(view, "btnApply_Click", null, EventArgs.Empty);
            view.Close();
            // Editing through the view marks the entry IsNew, so Recompile writes the new values.
            Assert.True(big[0][0].IsNew);
            string copy = Layouts.Temp("copy.big");
            big.Recompile(copy);
            var back = new BIGArchive(copy);
            Assert.Equal("TEX_EDITED", back[0][0].DevSymbolName);
            Assert.Equal(new[] { "a.tga", "b.tga" }, back[0][0].DevSources);
            back.Close();
        }

        [Fact]
        public void GameBinValueEditReachesTheEntryAndALinkOpensItsTarget()
        {
            var game = Game(out _);
            var view = new frmGameBINEntryView(game[0]);
            view.Show();
            var grid = Get<DataGridView>(view, "dgvRows");
            Assert.Equal("250", grid.Rows[0].Cells["Value"].Value);
            grid.Rows[0].Cells["Value"].Value = "99";
            Invoke(view, "btnSave_Click", null, EventArgs.Empty);
            Assert.True(game.HasBeenModified);
            // Parsing the entry's bytes again shows that the grid edit was stored in Data, not
            // just shown in the grid.
            Assert.Equal("99", frmMain.Definitions.ReadRows(game[0].Data, out byte[] rest).Rows[0]["Value"]);

            AssetEntry opened = null;
            // LinkRefs is set after the view opened, so the double-click handler reads it at click
            // time.
            frmMain.LinkRefs = new LinkReferences { Graphics = new BIGArchive(Layouts.TextureBig(Layouts.Temp("graphics.big"))) };
            // Capturing the entry stands in for opening a display window.
            frmMain.LinkRefs.DisplayAssetEntry = e => opened = e;
            Assert.Equal("Graphics", grid.Rows[2].Cells["Link"].Value);
            // Double-clicking cell (3, 2), on the row whose Link reads "Graphics", should open
            // entry 0 of bank 1 in that archive.
            Invoke(view, "dgvRows_CellDoubleClick", null, new DataGridViewCellEventArgs(3, 2));
            Assert.Same(frmMain.LinkRefs.Graphics[1][0], opened);
            view.Close();
        }

        [Fact]
        public void QuickEditWritesTextIntoTheEntry()
        {
            var wad = new BBBArchive(BBBArchiveTests.Wad(Layouts.Temp("FinalAlbion.wad")));
            // frmQuickEditMenu reads frmMain.MainInstance.lvFiles, so a main form is created and
            // the wad is listed under the name passed below.
            frmMain.MainInstance = new frmMain();
            frmMain.MainInstance.lvFiles.Items.Add(new ListViewItem("FinalAlbion.wad") { Tag = wad });
            var quick = new frmQuickEditMenu("FinalAlbion.wad");
            quick.Show();
            var list = Get<ListBox>(quick, "lstEntries");
            // Only X.tng ends in ".tng"; X.lev is filtered out.
            Assert.Single(list.Items);
            // Setting SelectedIndex fires the handler that loads the entry's text.
            list.SelectedIndex = 0;
            var text = Get<TextBox>(quick, "txtText");
            Assert.Contains("NewThing Object;", text.Text);
            text.Text = "NewThing Edited;";
            Invoke(quick, "btnSave_Click", null, EventArgs.Empty);
            quick.Close();
            // wad[0][1] is the .tng entry.
            Assert.Equal("NewThing Edited;", Encoding.ASCII.GetString(wad[0][1].Data));
            Assert.True(wad.HasBeenModified);
        }

        [Fact]
        public void CreatedPackageHoldsDroppedEntriesAndAppliesBack()
        {
            var game = Game(out var names);
            var textures = new BIGArchive(Layouts.TextureBig(Layouts.Temp("textures.big")));
            var form = new frmCreateFableModPackage();
            form.Show();
            // Each entry is wrapped in a DataObject as a copy drop: one is a BIG texture entry and
            // one is a game.bin entry.
            foreach (object entry in new object[] { textures[0][1], game[0] })
                Invoke(form, "lvEntries_DragDrop", null, new DragEventArgs(new DataObject(entry), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            string path = Layouts.Temp("made.fmp");
            Invoke(form, "savePackage", path);
            form.Close();

            var mod = new FableModPackage(path);
            Assert.Equal(2, mod.Archive.Count);
            Assert.Equal("TEX_TWO", mod.Archive.FindBankByName("GBANK_MAIN_PC")[0].DevSymbolName);
            // The game.bin entry goes into a bank named "game.bin", and its first source is
            // "CREATURE".
            Assert.Equal("CREATURE", mod.Archive.FindBankByName("game.bin")[0].DevSources[0]);
            byte[] heroData = game[0].Data;
            // Both entries are overwritten so that the checks after Apply show the package
            // restoring the saved bytes.
            textures[0][1].Data = new byte[1];
            game[0].Data = new byte[1];
            mod.Apply(frmMain.Definitions, new LinkReferences { Textures = textures, Game = game, Names = names });
            Assert.Equal("second entry", Encoding.ASCII.GetString(textures[0][1].Data));
            Assert.Equal(heroData, game[0].Data);
            Assert.Equal(2, game.EntryCount);
        }
    }
}

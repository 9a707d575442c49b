/*
 * Drives FableExplorer end to end against an install folder written by Install.Make. One test runs
 * the program's -fc command line twice and reads the merged package. The others start frmMain
 * through Install.Start and reach its private handlers by reflection with Install.Call. Each of
 * these closes the window in a finally block. Their asserts read frmMain's static LinkRefs and
 * Definitions, which Install.Start replaces on each start, and the controls of the main window and
 * its MDI children. The last test uses BackupFiles directly on a temp file and a package.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fable.Archives;
using Fable.ContentManagement;
using Fable.ContentManagement.GameBIN;
using Xunit;

namespace FableExplorer.Tests
{
    public class FrmMainTests
    {
        [Fact]
        public void CommandLineMergesPackagesByNameAndWildcardAndRunsAgainOverItsOutput()
        {
            // Layouts.Temp gives a fresh random folder, and the test works in that folder.
            string dir = Path.GetDirectoryName(Layouts.Temp("x"));
            Directory.CreateDirectory(Path.Combine(dir, "more"));
            FableModPackageTests.Package(Path.Combine(dir, "a.fmp"), 1, "A");
            FableModPackageTests.Package(Path.Combine(dir, "more/b.fmp"), 2, "B");
            FableModPackageTests.Package(Path.Combine(dir, "more/c.fmp"), 3, "C");
            File.WriteAllText(Path.Combine(dir, "more/notes.txt"), "");
            for (int run = 1; run <= 2; run++)
            {
                // The second run reads more/merged.fmp among its inputs and writes over it.
                var merge = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Install.Bin, "FableExplorer.exe") + "\" -fc a.fmp more/* more/merged.fmp")
                    { WorkingDirectory = dir, UseShellExecute = false });
                // The test fails if the process is still running after 60 seconds.
                Assert.True(merge.WaitForExit(60000));
                var merged = new FableModPackage(Path.Combine(dir, "more/merged.fmp"));
                // All inputs use the same two bank names, so the merged package holds just those 2
                // banks.
                Assert.Equal(2, merged.Archive.Count);
                var textures = merged.Archive.FindBankByName("GBANK_MAIN_PC");
                // Run 1 merges a, b and c, giving IDs 1, 2 and 3. Run 2 merges those three again
                // plus merged.fmp, which already holds 1, 2 and 3, so each ID appears twice.
                var expected = run == 1 ? new uint[] { 1, 2, 3 } : new uint[] { 1, 1, 2, 2, 3, 3 };
                // The IDs are sorted before the compare, so the order of entries within the bank
                // does not matter.
                Assert.Equal(expected, Enumerable.Range(0, textures.EntryCount).Select(i => textures[i].ID).OrderBy(i => i));
                // Each package adds one hero to game.bin, so its count follows the texture count.
                Assert.Equal(expected.Length, merged.Archive.FindBankByName("game.bin").EntryCount);
            }
            // No package, including merged.fmp after it was read and written in the same run, may
            // end up empty.
            Assert.All(Directory.GetFiles(dir, "*.fmp", SearchOption.AllDirectories), f => Assert.NotEqual(0, new FileInfo(f).Length));
        }

        [Fact]
        public void StartLoadsEveryFileAndShowsTheGameBinTree()
        {
            string install = Install.Make();
            var main = Install.Start(install);
            try
            {
                var names = main.lvFiles.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                Assert.Equal(24, names.Length);
                Assert.Contains("FinalAlbion.wad", names);
                Assert.Contains("Met Files", names);
                Assert.Contains("ScriptDialogue.lut", names);
                // The list item's Tag is the same archive object that LinkRefs.Game holds, not a
                // second load of the file.
                Assert.Same(frmMain.LinkRefs.Game, main.lvFiles.Items.Cast<ListViewItem>().Single(i => i.Text == "game.bin").Tag);
                // The tree groups game.bin entries by definition name, and each node reads "index
                // - name". The unnamed OBJECT entry shows its definition in parentheses instead.
                Assert.Equal(new[] { "CREATURE", "OBJECT" }, main.tvContents.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("0 - HERO", main.tvContents.Nodes[0].Nodes[0].Text);
                Assert.Equal("1 - (OBJECT)", main.tvContents.Nodes[1].Nodes[0].Text);
                Assert.Equal(AssetType.Graphic, frmMain.LinkRefs.Graphics.ContentType);
            }
            finally { main.Close(); }

            // Without game.bin the start says so and goes on with an empty tree.
            File.Delete(install + "data/CompiledDefs/game.bin");
            var shown = new List<string>();
            // While load waits on an error box, this timer closes every open form whose title
            // starts with "Error" and records the title, so Start can return.
            var dismiss = new Timer { Interval = 50, Enabled = true };
            dismiss.Tick += (s, e) => { foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Text.StartsWith("Error")).ToArray()) { shown.Add(box.Text); box.Close(); } };
            main = Install.Start(install);
            try
            {
                Assert.Equal(new[] { "Error loading game.bin" }, shown);
                Assert.Empty(main.tvContents.Nodes);
            }
            finally { dismiss.Dispose(); main.Close(); }
        }

        /// <summary>
        /// Single throws unless exactly one list item has this text.
        /// </summary>
        static ListViewItem Item(frmMain main, string text) => main.lvFiles.Items.Cast<ListViewItem>().Single(i => i.Text == text);

        // A left double-click where the list item or tree node is shown, as the mouse gives it.
        static void DoubleClick(frmMain main, string file)
        {
            // The click lands 2 pixels inside the item's bounds, so the handler's hit test finds
            // it. A click count of 2 makes it a double-click, and the sender is null.
            var at = Item(main, file).Bounds;
            Install.Call(main, "lvFiles_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 2, at.X + 2, at.Y + 2, 0));
        }

        static void DoubleClick(frmMain main, TreeNode node)
        {
            // EnsureVisible expands and scrolls the tree so that the node's Bounds lie on screen
            // before they are used.
            node.EnsureVisible();
            Install.Call(main, "tvContents_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 2, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
        }

        [Theory]
        [InlineData("textures.big", "GBANK_MAIN_PC(TEX_ONE,TEX_TWO) GBANK_GUI_PC(GUI_ONE)")]
        [InlineData("FinalAlbion.wad", @"0(Data\Levels\FinalAlbion\X.lev,Data\Levels\FinalAlbion\X.tng)")]
        [InlineData("sound_animation_events.bin", "0(ID 300,ID 301)")]
        [InlineData("Met Files", "dialogue.met(swing.wav,plain.wav)")]
        public void DoubleClickShowsTheFilesTree(string file, string tree)
        {
            var main = Install.Start(Install.Make());
            try
            {
                DoubleClick(main, file);
                // The tree is flattened to "node(child,child)" per top node, joined by spaces, to
                // match the expected strings.
                Assert.Equal(tree, string.Join(" ", main.tvContents.Nodes.Cast<TreeNode>().Select(n =>
                    n.Text + "(" + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text)) + ")")));
            }
            finally { main.Close(); }
        }

        [Fact]
        public void DoubleClickOnAMetResourceOrAnEventsRecordShowsItsValues()
        {
            var main = Install.Start(Install.Make());
            try
            {
                DoubleClick(main, "Met Files");
                // Opens the first resource of dialogue.met, swing.wav.
                DoubleClick(main, main.tvContents.Nodes[0].Nodes[0]);
                var values = (DataGridView)main.MdiChildren.Single().Controls["dgvValues"];
                Assert.Equal(new[] { "10", @"Sound\Hero\swing.wav", "500", "64", "2", "1", "22050", "3", "400" },
                    values.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
                // Closing this view leaves no child open, so Single() below sees only the events
                // record.
                main.MdiChildren.Single().Close();

                DoubleClick(main, "sound_animation_events.bin");
                DoubleClick(main, main.tvContents.Nodes[0].Nodes[0]);
                var record = main.MdiChildren.Single();
                Assert.Equal("Animation ID 300", record.Controls["lblID"].Text);
                Assert.Equal(new[] { "7 Start 0.25", "7 Stop 0.75" }, ((ListView)record.Controls["lvEvents"]).Items.Cast<ListViewItem>()
                    .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))));
            }
            finally { main.Close(); }
        }

        [Fact]
        public void CloseTakesTheFileOutOfTheListAndReleasesIt()
        {
            string install = Install.Make();
            var main = Install.Start(install);
            try
            {
                // Each file is paired with the close handler for its kind of file. The handler
                // acts on the selected list item.
                foreach (var (file, close) in new[] { ("graphics/pc/textures.big", "mniFileClose_Click"), ("levels/FinalAlbion.wad", "mniBBBClose_Click"),
                    ("CompiledDefs/game.bin", "mniGameBINClose_Click"), ("CompiledDefs/names.bin", "mniNamesBINClose_Click") })
                {
                    Item(main, Path.GetFileName(file)).Selected = true;
                    Install.Call(main, close, null, EventArgs.Empty);
                    Assert.DoesNotContain(main.lvFiles.Items.Cast<ListViewItem>(), i => i.Text == Path.GetFileName(file));
                    // Writing over the file after it is closed checks that the program no longer
                    // holds it open.
                    File.WriteAllBytes(install + "data/" + file, new byte[1]);
                }
                // game.bin was the file shown at start: its tree goes with it.
                Assert.Empty(main.tvContents.Nodes);
            }
            finally { main.Close(); }
        }

        [Fact]
        public void SearchSelectsTheFoundNodeAndReloadRefreshesEntryViews()
        {
            var main = Install.Start(Install.Make());
            try
            {
                var search = new Search();
                search.Show();
                var list = (ListBox)search.Controls["lstResults"];
                // The query "her 0" is expected to match the node text "0 - HERO" and nothing
                // else.
                search.Controls["txtSearch"].Text = "her 0";
                ((Button)search.Controls["btnFind"]).PerformClick();
                Assert.Equal(new object[] { "0 - HERO" }, list.Items.Cast<object>());
                // Selecting a result selects the main tree node whose Tag is the matching game.bin
                // entry.
                list.SelectedIndex = 0;
                Assert.Same(frmMain.LinkRefs.Game[0], main.tvContents.SelectedNode.Tag);
                search.Close();

                // Opens an entry view before the reload, so the assert below checks that the same
                // view still shows rows afterwards.
                Install.Call(main, "DisplayGameBINEntry", frmMain.LinkRefs.Game[0]);
                var before = frmMain.Definitions;
                Install.Call(main, "mniOptionsReload_Click", null, EventArgs.Empty);
                Assert.NotSame(before, frmMain.Definitions);
                var grid = (DataGridView)main.MdiChildren.Single().Controls["dgvRows"];
                Assert.Equal(4, grid.Rows.Count);
            }
            finally { main.Close(); }
        }

        [Fact]
        public void SaveModsAndRunFableRewritesChangedFilesAndReopensThem()
        {
            string install = Install.Make();
            var main = Install.Start(install);
            try
            {
                // The old Graphics archive is kept, so the test can check that a new one is loaded
                // after the run.
                var graphics = frmMain.LinkRefs.Graphics;
                graphics[0][0].Data = new byte[] { 6, 6, 6 };
                frmMain.LinkRefs.Game[1].Data = new byte[] { 8, 8, 8 };
                // Opens views on one graphics entry and two texture entries. The run is expected
                // to close all of them.
                foreach (var entry in new[] { graphics[0][0], frmMain.LinkRefs.Textures[0][0], frmMain.LinkRefs.Textures[0][1] })
                    Install.Call(main, "DisplayAssetEntry", entry);
                // Install.Make copies Fable.exe into the install, so FableDir is set and the run
                // goes ahead.
                Install.Call(main, "mniRunFable_Click", null, EventArgs.Empty);
                Assert.DoesNotContain(main.MdiChildren, f => f is frmBIGEntryView);

                Assert.NotSame(graphics, frmMain.LinkRefs.Graphics);
                Assert.Equal(new byte[] { 6, 6, 6 }, frmMain.LinkRefs.Graphics[0][0].Data);
                Assert.False(frmMain.LinkRefs.Graphics.HasBeenModified);
                var names = new NamesBINArchive(install + "data/CompiledDefs/names.bin");
                // Reading game.bin fresh from disk shows that the change to entry 1 was saved, not
                // just kept in memory.
                Assert.Equal(new byte[] { 8, 8, 8 }, new GameBINArchive(install + "data/CompiledDefs/game.bin", names)[1].Data);
            }
            finally { main.Close(); }
        }

        [Fact]
        public void BackupRestoreAndCompressedPackages()
        {
            var files = new BackupFiles();
            string path = Layouts.Temp("game.bin");
            File.WriteAllBytes(path, new byte[] { 1 });
            // Restore before any backup throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => files.restore(path));
            files.backup(path);
            File.WriteAllBytes(path, new byte[] { 2 });
            files.restore(path);
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(path));

            string fmp = FableModPackageTests.Package(Layouts.Temp("mod.fmp"), 4, "HERO");
            // A freshly written package reads as uncompressed. Compress and decompress then
            // round-trip it to a package that still opens with both banks.
            Assert.False(files.checkCompression(fmp));
            files.compressFMP(fmp);
            Assert.True(files.checkCompression(fmp));
            files.decompressFMP(fmp);
            var mod = new FableModPackage(fmp);
            Assert.Equal(2, mod.Archive.Count);
            // Close is called on the opened package.
            mod.Close();
        }
    }
}

using System;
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
                Assert.True(merge.WaitForExit(60000));
                var merged = new FableModPackage(Path.Combine(dir, "more/merged.fmp"));
                Assert.Equal(2, merged.Archive.Count);
                var textures = merged.Archive.FindBankByName("GBANK_MAIN_PC");
                var expected = run == 1 ? new uint[] { 1, 2, 3 } : new uint[] { 1, 1, 2, 2, 3, 3 };
                Assert.Equal(expected, Enumerable.Range(0, textures.EntryCount).Select(i => textures[i].ID).OrderBy(i => i));
                Assert.Equal(expected.Length, merged.Archive.FindBankByName("game.bin").EntryCount);
            }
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
                Assert.Same(frmMain.LinkRefs.Game, main.lvFiles.Items.Cast<ListViewItem>().Single(i => i.Text == "game.bin").Tag);
                Assert.Equal(new[] { "CREATURE", "OBJECT" }, main.tvContents.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("0 - HERO", main.tvContents.Nodes[0].Nodes[0].Text);
                Assert.Equal("1 - (OBJECT)", main.tvContents.Nodes[1].Nodes[0].Text);
                Assert.Equal(AssetType.Graphic, frmMain.LinkRefs.Graphics.ContentType);

                Install.Call(main, "displayMetDirectory", (ShadowNet.MetDirectory)main.lvFiles.Items.Cast<ListViewItem>().Single(i => i.Text == "Met Files").Tag);
                Assert.Equal("dialogue.met", main.tvContents.Nodes[0].Text);
                Assert.Equal("swing.wav", main.tvContents.Nodes[0].Nodes[0].Text);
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
                search.Controls["txtSearch"].Text = "her 0";
                ((Button)search.Controls["btnFind"]).PerformClick();
                Assert.Equal(new object[] { "0 - HERO" }, list.Items.Cast<object>());
                list.SelectedIndex = 0;
                Assert.Same(frmMain.LinkRefs.Game[0], main.tvContents.SelectedNode.Tag);
                search.Close();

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
                var graphics = frmMain.LinkRefs.Graphics;
                graphics[0][0].Data = new byte[] { 6, 6, 6 };
                frmMain.LinkRefs.Game[1].Data = new byte[] { 8, 8, 8 };
                Install.Call(main, "mniRunFable_Click", null, EventArgs.Empty);

                Assert.NotSame(graphics, frmMain.LinkRefs.Graphics);
                Assert.Equal(new byte[] { 6, 6, 6 }, frmMain.LinkRefs.Graphics[0][0].Data);
                Assert.False(frmMain.LinkRefs.Graphics.HasBeenModified);
                var names = new NamesBINArchive(install + "data/CompiledDefs/names.bin");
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
            Assert.Throws<FileNotFoundException>(() => files.restore(path));
            files.backup(path);
            File.WriteAllBytes(path, new byte[] { 2 });
            files.restore(path);
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(path));

            string fmp = FableModPackageTests.Package(Layouts.Temp("mod.fmp"), 4, "HERO");
            Assert.False(files.checkCompression(fmp));
            files.compressFMP(fmp);
            Assert.True(files.checkCompression(fmp));
            files.decompressFMP(fmp);
            var mod = new FableModPackage(fmp);
            Assert.Equal(2, mod.Archive.Count);
            mod.Close();
        }
    }
}

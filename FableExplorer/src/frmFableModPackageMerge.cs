/*
 * Merges Fable Mod Packages dropped onto the list into one new package. Each drop adds a path and
 * bumps a counter, and the merge button is enabled once two are listed. Merging asks for an output
 * path, then goes through the listed paths. It runs decompressFMP on any package that
 * checkCompression flags, loads it, and copies every entry into the output bank with the same
 * name, creating banks as needed. Finally it saves the result and offers to compress it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Fable.Archives;
using Fable.ContentManagement;
using System.IO;

namespace FableExplorer
{
    public partial class frmFableModPackageMerge : Form
    {
        /// <summary>
        /// Count of listed paths; the merge loop reads list items 0 to items-1, so this must match
        /// the list's count.
        /// </summary>
        private int items = 0;
        public frmFableModPackageMerge()
        {
            InitializeComponent();
        }
        private void frmFableModPackageMerge_DragEnter(object sender,
                              System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Without setting an effect the cursor shows no-drop and DragDrop is not raised.
                e.Effect = DragDropEffects.All;
            }
        }
        private void frmFableModPackageMerge_DragDrop(Object sender, DragEventArgs e)
        {

            Array dataArray = (Array)e.Data.GetData(DataFormats.FileDrop);
            // Only the first path of a multi-file drop is considered.
            string dataString = dataArray.GetValue(0).ToString();
            // A package dropped twice is listed once.
            if (dataString.EndsWith(".fmp") && !lvFileNames.Items.Cast<ListViewItem>().Any(i => i.Text == dataString))
            {
                lvFileNames.Items.Add(dataString);
                items++;
                // Merging needs at least two packages.
                if(items > 1)
                {
                    btnMerge.Enabled = true;
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
            this.Dispose();
        }

        private void btnMerge_Click(object sender, EventArgs e)
        {
            using SaveFileDialog save = new SaveFileDialog();
            save.Filter = "Fable Mod Package|*.fmp";
            if (save.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string file = save.FileName;
            BackupFiles bf = new BackupFiles();
            FableModPackage mod = new FableModPackage();
            for (int i = 0; i < items; i++)
            {
                string dir = Path.GetDirectoryName(lvFileNames.Items[i].Text);
                string fileName = Path.GetFileName(lvFileNames.Items[i].Text);
                // GetDirectoryName returns an empty string for a bare file name, so the current
                // directory is searched instead.
                if (dir == "")
                {
                    dir = System.IO.Directory.GetCurrentDirectory();
                }
                // The file name acts as a search pattern, so a missing file gives an empty array
                // and that entry adds nothing.
                string[] files = Directory.GetFiles(dir, fileName);
                // Check for decompression.
                if (bf.checkCompression(lvFileNames.Items[i].Text))
                {
                    bf.decompressFMP(lvFileNames.Items[i].Text);
                }
                for (int y = 0; y < files.Length; y++)
                {
                    if (files[y].EndsWith(".fmp"))
                    {
                        FableModPackage package = new FableModPackage(files[y]);
                        for (int x = 0; x < package.Archive.Count; x++)
                        {
                            // Banks are matched by name, so same-named banks from several packages
                            // collect into one output bank.
                            BIGBank bank = mod.Archive.FindBankByName(package.Archive[x].Name);
                            if (bank == null)
                            {
                                bank = new BIGBank(package.Archive[x].Name, package.Archive[x].ID, package.Archive[x].BlockSize, mod.Archive);

                            }
                            for (int xx = 0; xx < package.Archive[x].EntryCount; xx++)
                            {
                                bank.AddEntry(new AssetEntry(package.Archive[x][xx], bank));
                            }
                        }
                    }
                }
            }
            mod.Save(file);
            // Compression acts on the file already saved above.
            DialogResult result = MessageBox.Show("Do you want to compress this Fable Mod Package?", "Compress?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                bf.compressFMP(file);
            }
        }
    }
}

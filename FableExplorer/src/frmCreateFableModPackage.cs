/*
 * Takes asset entries and game.bin entries by drag and drop into a list, where each item shows a
 * label and keeps the dropped object in its Tag. Saving walks the items in list order and builds a
 * FableModPackage. An asset entry joins a bank with its own bank's name, and a game entry becomes
 * an asset entry in a bank named after its archive file. The package is then written to the chosen
 * file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Fable.Archives;
using Fable.ContentManagement;
using Fable.ContentManagement.GameBIN;

namespace FableExplorer
{
    /// <summary>
    /// Collects asset entries and game.bin entries dragged from the main tree and saves them as a
    /// Fable Mod Package.
    /// </summary>
    public partial class frmCreateFableModPackage : Form
    {
        public frmCreateFableModPackage()
        {
            InitializeComponent();
        }

        private static object droppedEntry(IDataObject data)
        {
            // AssetEntry is tried first; null means the drag carries neither type.
            object entry = data.GetData(typeof(AssetEntry));
            if (entry == null)
            {
                entry = data.GetData(typeof(GameBINEntry));
            }
            return entry;
        }

        private void lvEntries_DragEnter(object sender, DragEventArgs e)
        {
            // None refuses the drop, so DragDrop only sees data that droppedEntry recognizes.
            e.Effect = droppedEntry(e.Data) != null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void lvEntries_DragDrop(object sender, DragEventArgs e)
        {
            object entry = droppedEntry(e.Data);
            if (entry is AssetEntry)
            {
                AssetEntry asset = (AssetEntry)entry;
                ListViewItem item = new ListViewItem(asset.Bank.Name + ": " + asset.DevSymbolName);
                item.Tag = asset;
                lvEntries.Items.Add(item);
            }
            else if (entry is GameBINEntry)
            {
                GameBINEntry game = (GameBINEntry)entry;
                // A game entry with an empty name is labelled by its definition in parentheses.
                string name = game.Name == "" ? "(" + game.Definition + ")" : game.Name;
                ListViewItem item = new ListViewItem(Path.GetFileName(game.Archive.OriginalFileName) + ": " + name);
                item.Tag = game;
                lvEntries.Items.Add(item);
            }
            // Dropping the same entry twice adds two items, and both are saved.
            btnSave.Enabled = lvEntries.Items.Count > 0;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog save = new SaveFileDialog();
            save.Filter = "Fable Mod Package|*.fmp";
            if (save.ShowDialog(this) == DialogResult.OK)
            {
                savePackage(save.FileName);
            }
        }

        // Asset entries go into banks named as their own bank; game.bin, script.bin and
        // frontend.bin entries into banks named after their file.
        private void savePackage(string file)
        {
            FableModPackage mod = new FableModPackage();
            foreach (ListViewItem item in lvEntries.Items)
            {
                if (item.Tag is AssetEntry)
                {
                    AssetEntry asset = (AssetEntry)item.Tag;
                    // Banks are matched by name. When none is found, one is made with the source
                    // bank's name, ID and block size.
                    BIGBank bank = mod.Archive.FindBankByName(asset.Bank.Name);
                    if (bank == null)
                    {
                        bank = new BIGBank(asset.Bank.Name, asset.Bank.ID, asset.Bank.BlockSize, mod.Archive);
                    }
                    bank.AddEntry(new AssetEntry(asset, bank));
                }
                else
                {
                    GameBINEntry game = (GameBINEntry)item.Tag;
                    // For C:\Fable\Data\game.bin the bank is named game.bin, and a new bank of
                    // this kind gets ID 0 and block size 1.
                    string bankName = Path.GetFileName(game.Archive.OriginalFileName).ToLowerInvariant();
                    BIGBank bank = mod.Archive.FindBankByName(bankName);
                    if (bank == null)
                    {
                        bank = new BIGBank(bankName, 0, 1, mod.Archive);
                    }
                    // The game entry becomes an asset entry of type 0 with a fresh ID from the
                    // bank, its definition as the only source, and its data.
                    AssetEntry entry = new AssetEntry(game.Name, bank.GetNewID(), 0, bank);
                    entry.DevSources = new string[] { game.Definition };
                    entry.Data = game.Data;
                    bank.AddEntry(entry);
                }
            }
            mod.Save(file);
        }
    }
}

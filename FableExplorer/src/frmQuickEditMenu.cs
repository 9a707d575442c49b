/*
 * Lets the user edit, as ASCII text, the ".tng" entries in bank 0 of each BBB archive that the
 * main window lists under the given item text. The constructor fills `entries` and the list box in
 * the same order, so a list index is also an index into `entries`. Selecting an item loads that
 * entry's bytes into the text box, and Save writes the text back into the same entry's Data.
 * Nothing is written to disk here; per the tests, the archive only reports HasBeenModified.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Fable.Archives;

namespace FableExplorer
{
    /// <summary>
    /// Edits the text of the .tng entries of the BBB archive whose list item has the given text.
    /// </summary>
    public partial class frmQuickEditMenu : Form
    {
        /// <summary>
        /// Item i of lstEntries shows entries[i].DevSymbolName; both handlers rely on this to map a
        /// selection back to its entry.
        /// </summary>
        private List<AssetEntry> entries = new List<AssetEntry>();

        public frmQuickEditMenu(string file)
        {
            InitializeComponent();
            Text = "Quick Edit - " + file;
            foreach (ListViewItem item in frmMain.MainInstance.lvFiles.Items)
            {
                // The item text must match exactly. If several items match, the entries from each
                // are appended.
                if (item.Text == file && item.Tag is BBBArchive)
                {
                    BBBBank bank = ((BBBArchive)item.Tag)[0];
                    for (int i = 0; i < bank.EntryCount; i++)
                    {
                        // The comparison ignores case, so ".TNG" also counts.
                        if (bank[i].DevSymbolName.EndsWith(".tng", StringComparison.OrdinalIgnoreCase))
                        {
                            entries.Add(bank[i]);
                            lstEntries.Items.Add(bank[i].DevSymbolName);
                        }
                    }
                }
            }
        }

        private void lstEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected.
            if (lstEntries.SelectedIndex >= 0)
            {
                txtText.Text = Encoding.ASCII.GetString(entries[lstEntries.SelectedIndex].Data);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (lstEntries.SelectedIndex >= 0)
            {
                entries[lstEntries.SelectedIndex].Data = Encoding.ASCII.GetBytes(txtText.Text);
            }
        }
    }
}

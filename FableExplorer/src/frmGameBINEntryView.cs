/*
 * Shows a game.bin entry's data as rows read by frmMain.Definitions, with only the Value column
 * editable, and writes the rows back with the undefined trailing bytes kept. Double-clicking a row
 * follows its Link: the link text names a field of LinkReferences, and reflection fetches that
 * archive from frmMain.LinkRefs, where the value is looked up.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Fable.Archives;
using Fable.ContentManagement;
using Fable.ContentManagement.GameBIN;

namespace FableExplorer
{
    /// <summary>
    /// The values of a game.bin entry as the definitions read them; values are editable and saved
    /// back into the entry, and a linked value opens the entry it names.
    /// </summary>
    public partial class frmGameBINEntryView : Form
    {
        private GameBINEntry entry;
        private DataTable rows;
        /// <summary>
        /// Bytes that ReadRows left undefined; WriteRows gets them back, so saving keeps them.
        /// </summary>
        private byte[] rest;

        public frmGameBINEntryView(GameBINEntry entry)
        {
            InitializeComponent();
            this.entry = entry;
            // An unnamed entry is titled by its definition in parentheses.
            Text = entry.Name == "" ? "(" + entry.Definition + ")" : entry.Name;
            RefreshDefinitionDisplay();
        }

        /// <summary>
        /// Reads the rows again with the current definitions.
        /// </summary>
        public void RefreshDefinitionDisplay()
        {
            rows = frmMain.Definitions.ReadRows(entry.Data, out rest);
            dgvRows.DataSource = rows;
            foreach (DataGridViewColumn column in dgvRows.Columns)
            {
                column.ReadOnly = column.Name != "Value";
            }
            lblRest.Text = "Not defined: " + rest.Length + " bytes";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited into rows before WriteRows reads them.
            dgvRows.EndEdit();
            entry.Data = frmMain.Definitions.WriteRows(entry.Data, rows, rest);
            // Rereads from the new data, so the grid shows what was saved.
            RefreshDefinitionDisplay();
        }

        // Opens the entry that a linked value names: an asset by ID, a game.bin entry by name.
        private void dgvRows_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the header row gives index -1.
            if (e.RowIndex < 0)
            {
                return;
            }
            DataRow row = rows.Rows[e.RowIndex];
            string link = (string)row["Link"], value = (string)row["Value"];
            // Link must match a public field name of LinkReferences, such as "Textures"; any other
            // text gives no field and so no archive.
            System.Reflection.FieldInfo field = link == "" ? null : typeof(LinkReferences).GetField(link);
            object archive = field == null ? null : field.GetValue(frmMain.LinkRefs);
            if (archive is BIGArchive)
            {
                BIGArchive big = (BIGArchive)archive;
                for (int b = 0; b < big.Count; b++)
                {
                    // Value is parsed as an asset ID, and the first bank that holds it wins.
                    AssetEntry target = big[b].FindEntryByID(uint.Parse(value));
                    if (target != null)
                    {
                        frmMain.LinkRefs.DisplayAssetEntry(target);
                        return;
                    }
                }
            }
            else if (archive is GameBINArchive)
            {
                GameBINArchive game = (GameBINArchive)archive;
                for (int i = 0; i < game.EntryCount; i++)
                {
                    if (game[i].Name == value)
                    {
                        frmMain.LinkRefs.DisplayGameBINEntry(game[i]);
                        return;
                    }
                }
            }
            // Reached only when nothing was opened; an empty Link is not a link, so no message is
            // shown.
            if (link != "")
            {
                MessageBox.Show(this, "No entry " + value + " is open in " + link + ".", "Link");
            }
        }
    }
}

/*
 * Shows an entry's values as property/value rows in a grid. The AssetEntry constructor keeps the
 * entry and fills the grid through showEntry; Apply, Export and Import then change the entry, and
 * Apply and Import rebuild the grid from it. The MetEntry constructor fills fixed rows once, makes
 * the grid read-only and hides the buttons, leaving entry null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Fable.Archives;
using ShadowNet;

namespace FableExplorer
{
    /// <summary>
    /// The values of an asset entry, editable, with export and import of its data; or the values
    /// of a sound resource of a .met file, read-only.
    /// </summary>
    public partial class frmBIGEntryView : Form
    {
        private AssetEntry entry;

        public frmBIGEntryView(AssetEntry entry)
        {
            InitializeComponent();
            this.entry = entry;
            Text = entry.DevSymbolName;
            showEntry();
        }

        public frmBIGEntryView(MetEntry me)
        {
            InitializeComponent();
            Text = me.Path;
            dgvValues.ReadOnly = true;
            btnApply.Visible = btnExport.Visible = btnImport.Visible = false;
            // values and names are parallel arrays, and the invariant culture keeps the number
            // text the same on any locale.
            object[] values = { me.ID, me.Path, me.Size, me.Offset, me.Channels, me.Format, me.SampleRate, me.LoopStart, me.LoopEnd };
            string[] names = { "ID", "Path", "Size", "Offset in .lug", "Channels", "Format", "Sample Rate", "Loop Start", "Loop End" };
            for (int i = 0; i < names.Length; i++)
            {
                dgvValues.Rows.Add(names[i], Convert.ToString(values[i], CultureInfo.InvariantCulture));
            }
        }

        private void showEntry()
        {
            // Row order is fixed because value(n) and btnApply_Click read rows 0 to 5 by index, so
            // moving a row means changing both. Rows 6 and 7 are lengths taken from the byte
            // arrays, so they are read-only.
            dgvValues.Rows.Clear();
            dgvValues.Rows.Add("ID", entry.ID.ToString());
            dgvValues.Rows.Add("Type", entry.Type.ToString());
            dgvValues.Rows.Add("Symbol Name", entry.DevSymbolName);
            dgvValues.Rows.Add("Dev File Type", entry.DevFileType.ToString());
            dgvValues.Rows.Add("CRC", entry.DevCRC.ToString());
            dgvValues.Rows.Add("Sources", string.Join(";", entry.DevSources));
            dgvValues.Rows.Add("Sub-Header Size", entry.SubHeader.Length.ToString());
            dgvValues.Rows.Add("Data Size", entry.Data.Length.ToString());
            dgvValues.Rows[6].ReadOnly = dgvValues.Rows[7].ReadOnly = true;
        }

        private string value(int row)
        {
            // Convert.ToString turns a null cell into an empty string, which uint.Parse then
            // rejects for the numeric rows.
            return Convert.ToString(dgvValues.Rows[row].Cells[1].Value);
        }

        // Writes the values that were changed into the entry, which then counts as new.
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited so that its text is in Value before it is read.
            dgvValues.EndEdit();
            // Only fields whose text differs are written, so entering 007 for ID 7 still stores 7.
            // uint.Parse throws on non-numeric or out-of-range text, and fields set before that
            // stay set.
            if (value(0) != entry.ID.ToString())
            {
                entry.ID = uint.Parse(value(0));
            }
            if (value(1) != entry.Type.ToString())
            {
                entry.Type = uint.Parse(value(1));
            }
            if (value(2) != entry.DevSymbolName)
            {
                entry.DevSymbolName = value(2);
            }
            if (value(3) != entry.DevFileType.ToString())
            {
                entry.DevFileType = uint.Parse(value(3));
            }
            if (value(4) != entry.DevCRC.ToString())
            {
                entry.DevCRC = uint.Parse(value(4));
            }
            if (value(5) != string.Join(";", entry.DevSources))
            {
                // Empty parts are dropped, so a;;b; gives two sources and empty text gives none.
                entry.DevSources = value(5).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            Text = entry.DevSymbolName;
            showEntry();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog save = new SaveFileDialog();
            // Offers the last path segment of the symbol name, so a\b\c.tga is offered as c.tga.
            save.FileName = Path.GetFileName(entry.DevSymbolName);
            if (save.ShowDialog(this) == DialogResult.OK)
            {
                File.WriteAllBytes(save.FileName, entry.Data);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            if (open.ShowDialog(this) == DialogResult.OK)
            {
                // The whole file replaces Data, and showEntry rebuilds every row from the entry,
                // so grid edits not yet applied are lost.
                entry.Data = File.ReadAllBytes(open.FileName);
                showEntry();
            }
        }
    }
}

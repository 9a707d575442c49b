using System.Windows.Forms;

namespace FableExplorer
{
    /// <summary>
    /// Asks for the name, definition and data file of a new game.bin entry.
    /// </summary>
    public partial class frmNewGameBINEntry : Form
    {
        public frmNewGameBINEntry()
        {
            InitializeComponent();
        }

        public new string Name
        {
            get { return txtName.Text; }
        }

        public string Definition
        {
            get { return txtDefinition.Text; }
        }

        public string File
        {
            get { return txtFile.Text; }
        }
    }
}

using System.Globalization;
using System.Windows.Forms;

namespace FableExplorer
{
    /// <summary>
    /// Asks for the symbol name and type of a new asset entry.
    /// </summary>
    public partial class frmNewBIGEntry : Form
    {
        public frmNewBIGEntry()
        {
            InitializeComponent();
        }

        public new string Name
        {
            get { return txtName.Text; }
        }

        public uint Type
        {
            get { return uint.Parse(txtType.Text, CultureInfo.InvariantCulture); }
        }
    }
}

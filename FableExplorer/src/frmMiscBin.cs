using System.Globalization;
using System.Windows.Forms;
using ShadowNet;

namespace FableExplorer
{
    /// <summary>
    /// One record of an animation events file: its animation id and events.
    /// </summary>
    public partial class frmMiscBin : Form
    {
        public frmMiscBin(MiscBINArchive archive, int index)
        {
            InitializeComponent();
            lblID.Text = "Animation ID " + archive.returnID(index);
            foreach (MiscBINArchive.Event ev in archive.getEvents(index))
            {
                lvEvents.Items.Add(new ListViewItem(new string[] {
                    ev.EventID.ToString(), ev.Stop ? "Stop" : "Start", ev.Time.ToString(CultureInfo.InvariantCulture) }));
            }
        }
    }
}

/*
 * A borderless splash window that setLocation fills with a picture read from a folder.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FableExplorer
{
    public partial class frmSplashScreen : Form
    {
        public frmSplashScreen()
        {
            InitializeComponent();
        }

        // Shows splash.png from folder.
        public void setLocation(string folder)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(folder, "splash.png")))
            {
                // The copy into a new Bitmap lets the stream close; a GDI+ image loaded from a
                // stream needs that stream kept open.
                picSplash.Image = new Bitmap(Image.FromStream(stream));
            }
        }
    }
}

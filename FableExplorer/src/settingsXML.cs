using System.IO;
using System.Xml;

namespace FableExplorer
{
    /// <summary>
    /// The program's settings, read from settings.xml in the given folder (which ends with a separator).
    /// </summary>
    public class settingsXML
    {
        private XmlDocument doc = new XmlDocument();

        public settingsXML(string folder)
        {
            using (FileStream stream = File.OpenRead(folder + "settings.xml"))
            {
                doc.Load(stream);
            }
        }

        private string value(string name)
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(name);
            return node == null ? "" : node.InnerText.Trim();
        }

        // "true" shows the splash screen at start.
        public string displayFlash()
        {
            return value("splash");
        }

        // A registry key under HKLM holding SetupPath, or FALSE to use the install path.
        public string getRegistry()
        {
            return value("registry");
        }

        // The game's folder, ending with a separator.
        public string getInstallPath()
        {
            return value("installPath");
        }
    }
}

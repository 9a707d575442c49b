using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ShadowNet
{
    /// <summary>
    /// The .met files of the sound folder.
    /// </summary>
    public class MetDirectory
    {
        private string[] paths;

        // folder ends with a separator; each path is folder and file name joined as given.
        public MetDirectory(string folder)
        {
            paths = Directory.GetFiles(folder, "*.met");
            for (int i = 0; i < paths.Length; i++)
            {
                paths[i] = folder + Path.GetFileName(paths[i]);
            }
        }

        public int returnCount()
        {
            return paths.Length;
        }

        public string returnPath(int i)
        {
            return paths[i];
        }
    }

    /// <summary>
    /// A .met file: the sound resources that its .lug file holds.
    /// </summary>
    public class MetArchive
    {
        private List<MetEntry> resources = new List<MetEntry>();

        public MetArchive(string file)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                reader.ReadUInt32();
                uint count = reader.ReadUInt32();
                for (uint i = 0; i < count; i++)
                {
                    MetEntry resource = new MetEntry();
                    resource.ID = reader.ReadUInt32();
                    resource.Path = Encoding.ASCII.GetString(reader.ReadBytes(reader.ReadInt32())).TrimEnd('\0');
                    resource.Size = reader.ReadUInt32();
                    resource.Offset = reader.ReadUInt32();
                    resource.Channels = reader.ReadUInt16();
                    resource.Format = reader.ReadUInt16();
                    resource.SampleRate = reader.ReadUInt32();
                    resource.LoopStart = reader.ReadUInt32();
                    resource.LoopEnd = reader.ReadUInt32();
                    resources.Add(resource);
                }
            }
        }

        public int returnCount()
        {
            return resources.Count;
        }

        // The file name of resource j, counted from 1.
        public string getShortString(int j)
        {
            string path = resources[j - 1].Path;
            return path.Substring(path.LastIndexOf('\\') + 1);
        }

        internal MetEntry getResource(int j)
        {
            return resources[j - 1];
        }
    }

    /// <summary>
    /// The values of one resource of a .met file.
    /// </summary>
    public class MetEntry
    {
        public uint ID, Size, Offset, SampleRate, LoopStart, LoopEnd;
        public ushort Channels, Format;
        public string Path;

        internal MetEntry()
        {
        }

        // Resource j of archive, counted from 1.
        public MetEntry(MetArchive archive, int j)
        {
            MetEntry resource = archive.getResource(j);
            ID = resource.ID;
            Path = resource.Path;
            Size = resource.Size;
            Offset = resource.Offset;
            Channels = resource.Channels;
            Format = resource.Format;
            SampleRate = resource.SampleRate;
            LoopStart = resource.LoopStart;
            LoopEnd = resource.LoopEnd;
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Fable.ContentManagement.GameBIN {
    /// <summary>
    /// names.bin: the names that the compiled definition files refer to by offset.
    /// </summary>
    public class NamesBINArchive {
        public const uint FileMagic = 0x0007AB1E;
        public const uint Version = 0xA8E36C34;
        public const uint NoName = 0xFFFFFFFF;
        private const int HeaderSize = 20;

        private string m_OriginalFileName;
        private List<string> m_Names = new List<string>();
        private Dictionary<uint, string> m_NameByOffset = new Dictionary<uint, string>();
        private Dictionary<string, uint> m_OffsetByName = new Dictionary<string, uint>();
        // Where the next name's record starts, counted from the end of the header.
        private uint m_End;
        private bool m_Modified;

        /// <summary>
        /// Reads the whole file and closes it.
        /// </summary>
        public NamesBINArchive(string file) {
            m_OriginalFileName = file;
            byte[] data = File.ReadAllBytes(file);
            uint count = System.BitConverter.ToUInt32(data, 8);
            int pos = HeaderSize;
            for (uint i = 0; i < count; i++) {
                int start = pos + 4;
                int end = System.Array.IndexOf(data, (byte)0, start);
                Add(Encoding.ASCII.GetString(data, start, end - start));
                pos = end + 1;
            }
        }

        private uint Add(string name) {
            uint offset = m_End + 4;
            m_Names.Add(name);
            m_NameByOffset[offset] = name;
            if (!m_OffsetByName.ContainsKey(name)) {
                m_OffsetByName[name] = offset;
            }
            m_End = offset + (uint)name.Length + 1;
            return offset;
        }

        /// <summary>
        /// The name whose text starts at offset; null for NoName.
        /// </summary>
        public string GetName(uint offset) {
            if (offset == NoName) {
                return null;
            }
            return m_NameByOffset[offset];
        }

        /// <summary>
        /// The offset of name, which is added at the end when missing.
        /// </summary>
        public uint GetOffset(string name) {
            uint offset;
            if (m_OffsetByName.TryGetValue(name, out offset)) {
                return offset;
            }
            m_Modified = true;
            return Add(name);
        }

        public void Save(string file) {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(FileMagic);
            writer.Write(Version);
            writer.Write((uint)m_Names.Count);
            writer.Write(HeaderSize + m_End - 16);
            writer.Write(0u);
            foreach (string name in m_Names) {
                writer.Write(Crc0(name));
                writer.Write(Encoding.ASCII.GetBytes(name + "\0"));
            }
            File.WriteAllBytes(file, stream.ToArray());
            if (file == m_OriginalFileName) {
                m_Modified = false;
            }
        }

        public bool HasBeenModified {
            get { return m_Modified; }
        }

        public string OriginalFileName {
            get { return m_OriginalFileName; }
        }

        /// <summary>
        /// CRC-32 (reflected polynomial 0xEDB88320, start value 0, no final inversion) of the
        /// ASCII bytes of text, as the game files identify names and fields by.
        /// </summary>
        public static uint Crc0(string text) {
            uint crc = 0;
            foreach (byte b in Encoding.ASCII.GetBytes(text)) {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++) {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return crc;
        }
    }
}

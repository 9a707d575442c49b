using System.IO;

namespace Fable.Archives {
    /// <summary>
    /// A BBB archive (FinalAlbion.wad, FinalAlbion_RT.stb): one bank of files, named after the
    /// archive file, whose file table is laid out as a BIG bank index.
    /// </summary>
    public class BBBArchive : BIGArchive {
        private const int HeaderSize = 32;
        private const uint DataStart = 2048;

        // The header as read; its version words and the count at +20 are written back as they are.
        private byte[] m_Header;

        public BBBArchive(string file) {
            m_OriginalFileName = file;
            m_BigFile = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            try {
                BinaryReader reader = new BinaryReader(m_BigFile);
                m_Header = reader.ReadBytes(HeaderSize);
                BBBBank bank = new BBBBank(Path.GetFileName(file), System.BitConverter.ToUInt32(m_Header, 16), this);
                bank.ReadIndex(reader, System.BitConverter.ToUInt32(m_Header, 28), System.BitConverter.ToUInt32(m_Header, 24));
            }
            catch {
                Close();
                throw;
            }
        }

        public new BBBBank this[int index] {
            get { return (BBBBank)base[index]; }
        }

        /// <summary>
        /// Writes the archive to file in the BBB layout.
        /// </summary>
        public override void Recompile(string file) {
            BBBBank bank = this[0];
            using (BinaryWriter writer = new BinaryWriter(File.Create(file))) {
                writer.Write(m_Header);
                BIGBank.PadTo(writer, DataStart);
                uint[][] places = bank.WriteData(writer);
                BIGBank.PadTo(writer, bank.BlockSize);
                uint table = (uint)writer.BaseStream.Position;
                bank.WriteIndex(writer, places);
                writer.Seek(24, SeekOrigin.Begin);
                writer.Write((uint)bank.EntryCount);
                writer.Write(table);
            }
        }
    }

    /// <summary>
    /// The one bank of a BBB archive.
    /// </summary>
    public class BBBBank : BIGBank {
        public BBBBank(string name, uint blockSize, BBBArchive archive)
            : base(name, 0, blockSize, archive) {
        }
    }
}

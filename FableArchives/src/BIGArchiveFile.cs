/*
 * Opens a BIG file and reads its header (4 skipped bytes, a version, the bank table offset), then
 * the bank table, then each bank's index. Each BIGBank constructor registers its bank through
 * AddBank. Entry data stays in the open stream until Close. Recompile writes the header with
 * placeholders, then every bank's data, then every index, then the bank table, and finally patches
 * the table's position and size into the header. ContentType is derived from bank name prefixes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Fable.Archives {
    /// <summary>
    /// A BIG archive: banks of asset entries. Entry records are read when it opens; their data
    /// stays in the file until asked for.
    /// </summary>
    public class BIGArchive : BIGArchiveBase {
        public const uint DefaultVersion = 100;

        /// <summary>
        /// Filled through AddBank, which each BIGBank constructor calls.
        /// </summary>
        protected List<BIGBank> m_Banks = new List<BIGBank>();
        protected string m_OriginalFileName;
        /// <summary>
        /// Read from the file header and written back unchanged by Recompile; new archives use
        /// DefaultVersion.
        /// </summary>
        protected uint m_Version = DefaultVersion;
        /// <summary>
        /// Fallback for ContentType when no bank name has a known prefix.
        /// </summary>
        private AssetType m_ContentType = AssetType.Unknown;

        protected BIGArchive() {
        }

        public BIGArchive(AssetType type) {
            m_ContentType = type;
        }

        public BIGArchive(string file) {
            m_OriginalFileName = file;
            m_BigFile = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            try {
                BinaryReader reader = new BinaryReader(m_BigFile);
                // These 4 bytes are skipped unchecked; Recompile writes "BIGB" there.
                reader.ReadBytes(4);
                m_Version = reader.ReadUInt32();
                uint bankTableOffset = reader.ReadUInt32();
                // The table is a uint bank count, then for each bank a NUL-terminated name, ID,
                // entry count, index offset, index size and block size.
                m_BigFile.Seek(bankTableOffset, SeekOrigin.Begin);
                uint bankCount = reader.ReadUInt32();
                uint[][] indexes = new uint[bankCount][];
                for (uint i = 0; i < bankCount; i++) {
                    List<byte> name = new List<byte>();
                    for (byte c = reader.ReadByte(); c != 0; c = reader.ReadByte()) {
                        name.Add(c);
                    }
                    uint id = reader.ReadUInt32();
                    uint entryCount = reader.ReadUInt32();
                    uint indexOffset = reader.ReadUInt32();
                    // The index size is skipped; Recompile recomputes it.
                    reader.ReadUInt32();
                    uint blockSize = reader.ReadUInt32();
                    // The constructor appends the bank to m_Banks, which starts out empty here, so
                    // m_Banks[i] below is this bank and pairs with indexes[i].
                    new BIGBank(Encoding.ASCII.GetString(name.ToArray()), id, blockSize, this);
                    indexes[i] = new uint[] { indexOffset, entryCount };
                }
                // All bank records are read before any index, because reading an index seeks away
                // from the table.
                for (int i = 0; i < bankCount; i++) {
                    m_Banks[i].ReadIndex(reader, indexes[i][0], indexes[i][1]);
                }
            }
            catch {
                // On any failure the file is closed before the exception is rethrown.
                Close();
                throw;
            }
        }

        public int Count {
            get { return m_Banks.Count; }
        }

        public BIGBank this[int index] {
            get { return m_Banks[index]; }
        }

        public BIGBank FindBankByName(string name) {
            foreach (BIGBank bank in m_Banks) {
                // Returns the first bank whose name matches exactly, with case counting.
                if (bank.Name == name) {
                    return bank;
                }
            }
            return null;
        }

        public AssetType ContentType {
            get {
                // The first bank in order with a known prefix decides; for example, banks "TEXT_A"
                // then "GBANK_B" give Text.
                foreach (BIGBank bank in m_Banks) {
                    if (bank.Name.StartsWith("GBANK_")) {
                        return AssetType.Texture;
                    }
                    if (bank.Name.StartsWith("MBANK_")) {
                        return AssetType.Graphic;
                    }
                    if (bank.Name.StartsWith("TEXT_")) {
                        return AssetType.Text;
                    }
                    if (bank.Name.StartsWith("PARTICLE_")) {
                        return AssetType.Effect;
                    }
                }
                return m_ContentType;
            }
        }

        public void AddBank(BIGBank bank) {
            // Blocks the same bank object from being added twice; two distinct banks with the same
            // name are both kept.
            if (!m_Banks.Contains(bank)) {
                m_Banks.Add(bank);
            }
        }

        public bool HasBeenModified {
            get {
                foreach (BIGBank bank in m_Banks) {
                    for (int i = 0; i < bank.EntryCount; i++) {
                        // Only entries reporting IsNew count, so an archive with no banks or no
                        // entries reports false.
                        if (bank[i].IsNew) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public string OriginalFileName {
            get { return m_OriginalFileName; }
        }

        /// <summary>
        /// Writes the whole archive to file. Banks holding no entry are left out.
        /// </summary>
        public virtual void Recompile(string file) {
            List<BIGBank> banks = new List<BIGBank>();
            foreach (BIGBank bank in m_Banks) {
                if (bank.EntryCount > 0) {
                    banks.Add(bank);
                }
            }
            using (BinaryWriter writer = new BinaryWriter(File.Create(file))) {
                writer.Write(Encoding.ASCII.GetBytes("BIGB"));
                writer.Write(m_Version);
                // Placeholders for the bank table's offset and size, patched at the end.
                writer.Write(0u);
                writer.Write(0u);
                uint[][][] places = new uint[banks.Count][][];
                for (int i = 0; i < banks.Count; i++) {
                    // All data is written before any index, so each index knows where its bank's
                    // data landed.
                    places[i] = banks[i].WriteData(writer);
                }
                uint[][] indexes = new uint[banks.Count][];
                for (int i = 0; i < banks.Count; i++) {
                    uint start = (uint)writer.BaseStream.Position;
                    banks[i].WriteIndex(writer, places[i]);
                    // The index offset and its byte length, the same pair the reader takes from
                    // the bank table.
                    indexes[i] = new uint[] { start, (uint)writer.BaseStream.Position - start };
                }
                uint tableStart = (uint)writer.BaseStream.Position;
                writer.Write((uint)banks.Count);
                for (int i = 0; i < banks.Count; i++) {
                    writer.Write(Encoding.ASCII.GetBytes(banks[i].Name + "\0"));
                    writer.Write(banks[i].ID);
                    writer.Write((uint)banks[i].EntryCount);
                    writer.Write(indexes[i][0]);
                    writer.Write(indexes[i][1]);
                    writer.Write(banks[i].BlockSize);
                }
                uint tableEnd = (uint)writer.BaseStream.Position;
                // Goes back to the two placeholders after the version and fills in the table's
                // start and size.
                writer.Seek(8, SeekOrigin.Begin);
                writer.Write(tableStart);
                writer.Write(tableEnd - tableStart);
            }
        }

        /// <summary>
        /// A second call does nothing, because the stream is set to null after closing.
        /// </summary>
        public void Close() {
            if (m_BigFile != null) {
                m_BigFile.Close();
                m_BigFile = null;
            }
        }
    }
}

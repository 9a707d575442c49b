using System;
using System.Collections.Generic;
using System.IO;

namespace Fable.Archives {
    /// <summary>
    /// The kind of asset an archive holds, told by its bank names.
    /// </summary>
    public enum AssetType {
        Texture,
        Graphic,
        Text,
        Effect,
        Unknown
    }

    /// <summary>
    /// A named bank of asset entries in a BIG archive (or the one bank of a BBB archive).
    /// </summary>
    public class BIGBank : BIGArchiveItem {
        private string m_Name;
        private uint m_ID;
        private uint m_BlockSize;
        private List<AssetEntry> m_Entries = new List<AssetEntry>();

        /// <summary>
        /// Makes a bank and attaches it to archive, where FindBankByName finds it.
        /// </summary>
        public BIGBank(string name, uint id, uint blockSize, BIGArchive archive) {
            m_Name = name;
            m_ID = id;
            m_BlockSize = blockSize;
            m_Archive = archive;
            archive.AddBank(this);
        }

        public string Name {
            get { return m_Name; }
        }

        public uint ID {
            get { return m_ID; }
        }

        public uint BlockSize {
            get { return m_BlockSize; }
        }

        public int EntryCount {
            get { return m_Entries.Count; }
        }

        public AssetEntry this[int index] {
            get { return m_Entries[index]; }
        }

        public void AddEntry(AssetEntry entry) {
            m_Entries.Add(entry);
        }

        public AssetEntry FindEntryByID(uint id) {
            foreach (AssetEntry entry in m_Entries) {
                if (entry.ID == id) {
                    return entry;
                }
            }
            return null;
        }

        public uint GetNewID() {
            uint highest = 0;
            foreach (AssetEntry entry in m_Entries) {
                highest = Math.Max(highest, entry.ID);
            }
            return highest + 1;
        }

        // Reads a bank index (type statistics, then entryCount entry records) at offset.
        internal void ReadIndex(BinaryReader reader, uint offset, uint entryCount) {
            reader.BaseStream.Seek(offset, SeekOrigin.Begin);
            uint typeCount = reader.ReadUInt32();
            reader.BaseStream.Seek(typeCount * 8, SeekOrigin.Current);
            for (uint i = 0; i < entryCount; i++) {
                m_Entries.Add(new AssetEntry(reader, this));
            }
        }

        // Writes each entry's data at the next multiple of the block size; returns the data
        // positions and sizes in entry order.
        internal uint[][] WriteData(BinaryWriter writer) {
            uint[][] places = new uint[m_Entries.Count][];
            for (int i = 0; i < m_Entries.Count; i++) {
                PadTo(writer, m_BlockSize);
                byte[] data = m_Entries[i].Data;
                places[i] = new uint[] { (uint)writer.BaseStream.Position, (uint)data.Length };
                writer.Write(data);
            }
            return places;
        }

        // Writes the bank index for the data places WriteData gave.
        internal void WriteIndex(BinaryWriter writer, uint[][] places) {
            SortedDictionary<uint, uint> typeCounts = new SortedDictionary<uint, uint>();
            foreach (AssetEntry entry in m_Entries) {
                uint count;
                typeCounts.TryGetValue(entry.Type, out count);
                typeCounts[entry.Type] = count + 1;
            }
            writer.Write((uint)typeCounts.Count);
            foreach (KeyValuePair<uint, uint> typeCount in typeCounts) {
                writer.Write(typeCount.Key);
                writer.Write(typeCount.Value);
            }
            for (int i = 0; i < m_Entries.Count; i++) {
                m_Entries[i].WriteRecord(writer, places[i][0], places[i][1]);
            }
        }

        internal static void PadTo(BinaryWriter writer, uint blockSize) {
            long position = writer.BaseStream.Position;
            if (blockSize > 1 && position % blockSize != 0) {
                writer.Write(new byte[blockSize - position % blockSize]);
            }
        }
    }
}

/*
 * Reads a whole game.bin-style file into memory: a skipped byte, a marker, a skipped word, and an
 * entry table of definition offset, name offset and number, with names resolved through
 * NamesBINArchive. A chunk table follows, then zlib chunks, each holding a table of 16-bit offsets
 * and the data of its entries. Save packs entries into new chunks of at most 32768 uncompressed
 * bytes, then writes the header with NamesBINArchive.Version, the entry table, the chunk table and
 * the compressed data. Setting an entry's data marks the archive modified; saving over the
 * original file clears that flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Fable.ContentManagement.GameBIN {
    /// <summary>
    /// game.bin, script.bin or frontend.bin: compiled definition entries, stored in zlib chunks,
    /// whose names and definitions are offsets into names.bin.
    /// </summary>
    public class GameBINArchive {
        /// <summary>
        /// Limit on a chunk's uncompressed size in bytes, counting 2 bytes of offset per entry.
        /// </summary>
        private const int MaxChunkSize = 32768;

        private string m_OriginalFileName;
        private NamesBINArchive m_Names;
        /// <summary>
        /// Read from the header and written back unchanged.
        /// </summary>
        private uint m_FileMarker;
        private List<GameBINEntry> m_Entries = new List<GameBINEntry>();
        /// <summary>
        /// Internal so GameBINEntry's Data setter can set it.
        /// </summary>
        internal bool m_Modified;

        /// <summary>
        /// Reads the whole file and closes it.
        /// </summary>
        public GameBINArchive(string file, NamesBINArchive names) {
            m_OriginalFileName = file;
            m_Names = names;
            BinaryReader reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(file)));
            // Skipped on reading; Save writes 0 here.
            reader.ReadByte();
            m_FileMarker = reader.ReadUInt32();
            // Skipped on reading; Save writes NamesBINArchive.Version here.
            reader.ReadUInt32();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++) {
                string definition = names.GetName(reader.ReadUInt32());
                string name = names.GetName(reader.ReadUInt32());
                // An entry whose name GetName returns as null gets "", which Save writes as
                // NoName.
                if (name == null) {
                    name = "";
                }
                // The third word is the entry's number; its data is filled in later from the
                // chunks.
                m_Entries.Add(new GameBINEntry(this, name, definition, reader.ReadUInt32()));
            }
            // The stored count is one more than the number of chunks; for example, 3 means 2
            // chunks, read as two table rows plus a final end offset.
            int chunks = reader.ReadInt32() - 1;
            reader.ReadUInt32();
            // offsets[c] is chunk c's start relative to the chunk data, with the last slot its
            // end; lastEntry[c] is the index of the first entry in chunk c, and lastEntry[0]
            // defaults to 0.
            uint[] offsets = new uint[chunks + 1];
            int[] lastEntry = new int[chunks + 1];
            for (int c = 0; c < chunks; c++) {
                offsets[c] = reader.ReadUInt32();
                // Each row's second word is the count of entries through the end of that chunk;
                // for example, rows giving 120 then 250 mean chunk 1 holds entries 120 to 249.
                lastEntry[c + 1] = reader.ReadInt32();
            }
            offsets[chunks] = reader.ReadUInt32();
            // A second copy of the end offset (Save writes the length twice), skipped here.
            reader.ReadUInt32();
            long dataStart = reader.BaseStream.Position;
            for (int c = 0; c < chunks; c++) {
                reader.BaseStream.Position = dataStart + offsets[c];
                // A chunk's compressed size is the gap between its offset and the next one.
                byte[] chunk = Inflate(reader.ReadBytes((int)(offsets[c + 1] - offsets[c])));
                int first = lastEntry[c];
                int inChunk = lastEntry[c + 1] - first;
                for (int i = 0; i < inChunk; i++) {
                    // A chunk opens with one ushort offset per entry, measured from the chunk
                    // start; each entry runs to the next offset and the last to the chunk's end,
                    // so offsets 6, 10 and 25 in a 40-byte chunk give lengths 4, 15 and 15.
                    int start = BitConverter.ToUInt16(chunk, i * 2);
                    int end = i + 1 < inChunk ? BitConverter.ToUInt16(chunk, i * 2 + 2) : chunk.Length;
                    byte[] data = new byte[end - start];
                    Array.Copy(chunk, start, data, 0, data.Length);
                    m_Entries[first + i].m_Data = data;
                }
            }
        }

        public int EntryCount {
            get { return m_Entries.Count; }
        }

        public GameBINEntry this[int index] {
            get { return m_Entries[index]; }
        }

        /// <summary>
        /// Adds an entry at the end; its name and definition go through names.bin.
        /// </summary>
        public GameBINEntry AddEntry(string name, string definition, byte[] data) {
            m_Names.GetOffset(definition);
            // An empty name is not passed to names.bin, because Save writes NoName for it.
            if (name != "") {
                m_Names.GetOffset(name);
            }
            // The number is the count of existing entries with the same definition, so the first
            // entry of a definition gets 0 and the third gets 2.
            uint number = 0;
            foreach (GameBINEntry other in m_Entries) {
                if (other.Definition == definition) {
                    number++;
                }
            }
            GameBINEntry entry = new GameBINEntry(this, name, definition, number);
            entry.m_Data = data;
            m_Entries.Add(entry);
            m_Modified = true;
            return entry;
        }

        /// <summary>
        /// Writes the archive to file, rebuilding the names table and the chunks.
        /// </summary>
        public void Save(string file) {
            MemoryStream chunkData = new MemoryStream();
            List<uint[]> chunkRows = new List<uint[]>();
            int index = 0;
            // Greedy packing: each chunk takes at least one entry, even an oversized one, then
            // more while the total plus the next entry's 2 bytes and data stays within the limit;
            // entries of 20000 and 13000 bytes give 20002, then 33004 > 32768, so the second
            // starts a new chunk.
            while (index < m_Entries.Count) {
                int first = index;
                int size = 0;
                do {
                    size += 2 + m_Entries[index].m_Data.Length;
                    index++;
                } while (index < m_Entries.Count && size + 2 + m_Entries[index].m_Data.Length <= MaxChunkSize);
                MemoryStream chunk = new MemoryStream();
                BinaryWriter chunkWriter = new BinaryWriter(chunk);
                // Data begins right after the offset table; with 3 entries, the first starts at 6.
                int offset = (index - first) * 2;
                for (int i = first; i < index; i++) {
                    chunkWriter.Write((ushort)offset);
                    offset += m_Entries[i].m_Data.Length;
                }
                for (int i = first; i < index; i++) {
                    chunkWriter.Write(m_Entries[i].m_Data);
                }
                // The chunk's start within the compressed data and the entry count through this
                // chunk, the pair the reader turns into offsets and lastEntry.
                chunkRows.Add(new uint[] { (uint)chunkData.Position, (uint)index });
                byte[] packed = Deflate(chunk.ToArray());
                chunkData.Write(packed, 0, packed.Length);
            }

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((byte)0);
            writer.Write(m_FileMarker);
            writer.Write(NamesBINArchive.Version);
            writer.Write(m_Entries.Count);
            foreach (GameBINEntry entry in m_Entries) {
                writer.Write(m_Names.GetOffset(entry.Definition));
                writer.Write(entry.Name == "" ? NamesBINArchive.NoName : m_Names.GetOffset(entry.Name));
                writer.Write(entry.m_Number);
            }
            // Count plus one, then a zero word, matching the two values the reader takes first.
            writer.Write(chunkRows.Count + 1);
            writer.Write(0u);
            foreach (uint[] row in chunkRows) {
                writer.Write(row[0]);
                writer.Write(row[1]);
            }
            // The end offset of the last chunk, followed by the word the reader skips; both hold
            // the total length.
            writer.Write((uint)chunkData.Length);
            writer.Write((uint)chunkData.Length);
            chunkData.WriteTo(stream);
            File.WriteAllBytes(file, stream.ToArray());
            // The flag clears only on an exact string match with the file name that was read;
            // saving anywhere else leaves it set.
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

        // A zlib stream: a 2-byte header, the deflated data and the Adler-32 of the data.
        private static byte[] Deflate(byte[] data) {
            MemoryStream output = new MemoryStream();
            // A standard zlib header ahead of the raw deflate data that DeflateStream produces.
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            // leaveOpen is true, so output can still be used after the dispose flushes the last
            // block.
            using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true)) {
                deflate.Write(data, 0, data.Length);
            }
            // Adler-32 of the uncompressed bytes, modulo 65521, appended big-endian after the
            // compressed data.
            uint a = 1, b = 0;
            foreach (byte value in data) {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            uint adler = (b << 16) | a;
            output.WriteByte((byte)(adler >> 24));
            output.WriteByte((byte)(adler >> 16));
            output.WriteByte((byte)(adler >> 8));
            output.WriteByte((byte)adler);
            return output.ToArray();
        }

        private static byte[] Inflate(byte[] zlib) {
            MemoryStream output = new MemoryStream();
            // The 2-byte zlib header is skipped before inflating; the trailing checksum is never
            // checked.
            using (DeflateStream inflate = new DeflateStream(new MemoryStream(zlib, 2, zlib.Length - 2), CompressionMode.Decompress)) {
                inflate.CopyTo(output);
            }
            return output.ToArray();
        }
    }

    /// <summary>
    /// One entry of a compiled definitions file.
    /// </summary>
    public class GameBINEntry {
        private GameBINArchive m_Archive;
        private string m_Name;
        private string m_Definition;
        /// <summary>
        /// The number as stored in the entry table; internal so the archive can read and write it.
        /// </summary>
        internal uint m_Number;
        /// <summary>
        /// Empty until filled from a chunk or by AddEntry.
        /// </summary>
        internal byte[] m_Data = new byte[0];

        internal GameBINEntry(GameBINArchive archive, string name, string definition, uint number) {
            m_Archive = archive;
            m_Name = name;
            m_Definition = definition;
            m_Number = number;
        }

        /// <summary>
        /// The instance name; "" when the entry has none.
        /// </summary>
        public string Name {
            get { return m_Name; }
        }

        public string Definition {
            get { return m_Definition; }
        }

        public byte[] Data {
            get { return m_Data; }
            // The array is stored without a copy, so later changes to it by the caller show in the
            // entry; setting it marks the owning archive modified.
            set {
                m_Data = value;
                m_Archive.m_Modified = true;
            }
        }

        public GameBINArchive Archive {
            get { return m_Archive; }
        }
    }
}

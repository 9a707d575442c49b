/*
 * Holds one bank entry whose fixed header lives in unmanaged memory, in up to three blocks: the
 * header as read, an edited copy made on the first change, and a scratch block filled while
 * writing. Getters read the edited copy when there is one and the read header otherwise, and every
 * setter goes through EditHeader first. Data comes from an unmanaged buffer once it has been set,
 * and until then from the archive stream at the recorded start and size. WriteRecord writes fields
 * in the same order the reading constructor takes them, and the finalizer frees whichever blocks
 * were allocated.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Fable.Archives {
    /// <summary>
    /// Header of one entry record in a bank index, in file order from the magic number on.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BIGBankEntryHeader {
        public uint Magic;
        public uint ID;
        public uint Type;
        public uint Size;
        public uint Start;
        public uint DevFileType;
        public uint DevCRC;
    }

    /// <summary>
    /// One asset in a bank of a BIG or BBB archive. Its data is read from the archive file when
    /// first asked for, until new data is set.
    /// </summary>
    public class AssetEntry : BIGBankEntry {
        public const uint EntryMagic = 42;

        private string m_DevSymbolName = "";
        private string[] m_DevSources = new string[0];
        private byte[] m_SubHeader = new byte[0];
        /// <summary>
        /// Byte count of the unmanaged m_Data buffer, which is at least one byte long even when
        /// this is 0.
        /// </summary>
        private int m_DataLength;

        // Reads one entry record of a bank index.
        internal unsafe AssetEntry(BinaryReader reader, BIGBank bank) {
            m_Bank = bank;
            m_Archive = bank.Archive;
            m_SourceHeader = AllocHeader();
            m_SourceHeader->Magic = reader.ReadUInt32();
            m_SourceHeader->ID = reader.ReadUInt32();
            m_SourceHeader->Type = reader.ReadUInt32();
            m_SourceHeader->Size = reader.ReadUInt32();
            m_SourceHeader->Start = reader.ReadUInt32();
            m_SourceHeader->DevFileType = reader.ReadUInt32();
            // The symbol name sits between DevFileType and DevCRC, so the record is read field by
            // field rather than as one struct; the stored name ends in a NUL (WriteRecord appends
            // one), which is trimmed here.
            m_DevSymbolName = ReadString(reader).TrimEnd('\0');
            m_SourceHeader->DevCRC = reader.ReadUInt32();
            // A uint count, then that many length-prefixed ASCII strings.
            m_DevSources = new string[reader.ReadUInt32()];
            for (int i = 0; i < m_DevSources.Length; i++) {
                m_DevSources[i] = ReadString(reader);
            }
            // The sub-header is a uint length, then that many raw bytes.
            m_SubHeader = reader.ReadBytes((int)reader.ReadUInt32());
            // Where the original data lies, kept apart from the headers so Data can still read it
            // from the file after the header is edited.
            m_SourceStartOffset = m_SourceHeader->Start;
            m_SourceLength = m_SourceHeader->Size;
        }

        /// <summary>
        /// Copies the header, strings and data of source now, so the copy outlives the source's
        /// archive. The copy counts as new.
        /// </summary>
        public unsafe AssetEntry(AssetEntry source, BIGBank bank) {
            m_Bank = bank;
            m_Archive = bank.Archive;
            m_NewHeader = AllocHeader();
            *m_NewHeader = *source.CurrentHeader;
            m_DevSymbolName = source.m_DevSymbolName;
            m_DevSources = (string[])source.m_DevSources.Clone();
            m_SubHeader = (byte[])source.m_SubHeader.Clone();
            // Data returns a fresh array (from the source's buffer or its file) and the setter
            // copies it into a new unmanaged buffer, so this entry no longer reads from the
            // source's file.
            Data = source.Data;
        }

        /// <summary>
        /// The source header stays null, so CurrentHeader always returns the new one; Start, Size,
        /// DevFileType and DevCRC stay zero and the sources and sub-header stay empty until set.
        /// </summary>
        public unsafe AssetEntry(string name, uint id, uint type, BIGBank bank) {
            m_Bank = bank;
            m_Archive = bank.Archive;
            m_NewHeader = AllocHeader();
            m_NewHeader->Magic = EntryMagic;
            m_NewHeader->ID = id;
            m_NewHeader->Type = type;
            m_DevSymbolName = name;
        }

        /// <summary>
        /// A null pointer converts to IntPtr.Zero, which FreeMemory skips, so blocks that were
        /// never allocated are passed through harmlessly.
        /// </summary>
        unsafe ~AssetEntry() {
            FreeMemory((IntPtr)m_SourceHeader);
            FreeMemory((IntPtr)m_NewHeader);
            FreeMemory((IntPtr)m_RecompileHeader);
            FreeMemory((IntPtr)m_Data);
        }

        private static void FreeMemory(IntPtr p) {
            if (p != IntPtr.Zero) {
                Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>
        /// AllocHGlobal returns uninitialised memory, so the block is zeroed before use.
        /// </summary>
        private static unsafe BIGBankEntryHeader* AllocHeader() {
            BIGBankEntryHeader* header = (BIGBankEntryHeader*)Marshal.AllocHGlobal(sizeof(BIGBankEntryHeader));
            *header = new BIGBankEntryHeader();
            return header;
        }

        private unsafe BIGBankEntryHeader* CurrentHeader {
            get { return m_NewHeader != null ? m_NewHeader : m_SourceHeader; }
        }

        // The header to edit: made as a copy of the source header on the first edit, which makes
        // the entry count as new.
        private unsafe BIGBankEntryHeader* EditHeader() {
            if (m_NewHeader == null) {
                m_NewHeader = AllocHeader();
                *m_NewHeader = *m_SourceHeader;
            }
            return m_NewHeader;
        }

        public unsafe uint ID {
            get { return CurrentHeader->ID; }
            set { EditHeader()->ID = value; }
        }

        public unsafe uint Type {
            get { return CurrentHeader->Type; }
            set { EditHeader()->Type = value; }
        }

        public unsafe uint DevFileType {
            get { return CurrentHeader->DevFileType; }
            set { EditHeader()->DevFileType = value; }
        }

        public unsafe uint DevCRC {
            get { return CurrentHeader->DevCRC; }
            set { EditHeader()->DevCRC = value; }
        }

        public unsafe string DevSymbolName {
            get { return m_DevSymbolName; }
            // The strings and arrays are not in the header, but their setters still call
            // EditHeader, so changing only one of them also makes the entry count as new.
            set { EditHeader(); m_DevSymbolName = value; }
        }

        public unsafe string[] DevSources {
            // The stored array itself is returned, so changing its elements alters the entry
            // without passing through EditHeader.
            get { return m_DevSources; }
            set { EditHeader(); m_DevSources = value; }
        }

        public unsafe byte[] SubHeader {
            get { return m_SubHeader; }
            set { EditHeader(); m_SubHeader = value; }
        }

        public unsafe byte[] Data {
            get {
                // Once set, data comes from the unmanaged buffer as a new managed copy on every
                // call.
                if (m_Data != null) {
                    byte[] copy = new byte[m_DataLength];
                    Marshal.Copy((IntPtr)m_Data, copy, 0, m_DataLength);
                    return copy;
                }
                // Otherwise the data is read from the archive stream at the original offset on
                // every call; a length of zero never touches the file.
                byte[] data = new byte[m_SourceLength];
                if (m_SourceLength > 0) {
                    FileStream file = m_Archive.m_BigFile;
                    file.Seek(m_SourceStartOffset, SeekOrigin.Begin);
                    file.Read(data, 0, data.Length);
                }
                return data;
            }
            set {
                FreeMemory((IntPtr)m_Data);
                // At least one byte is allocated so an empty array still leaves m_Data non-null,
                // which marks the data as set; for example, a length of 0 allocates 1 byte,
                // m_DataLength becomes 0, and the getter returns an empty array.
                m_Data = (sbyte*)Marshal.AllocHGlobal(Math.Max(value.Length, 1));
                Marshal.Copy(value, 0, (IntPtr)m_Data, value.Length);
                m_DataLength = value.Length;
                m_DataIsNew = true;
            }
        }

        // Writes this entry's record with the given data position, as it stands after a recompile.
        internal unsafe void WriteRecord(BinaryWriter writer, uint start, uint size) {
            // The scratch block is reused across writes; start and size go into it instead of the
            // current header, so the entry's own header and its new state stay untouched.
            if (m_RecompileHeader == null) {
                m_RecompileHeader = AllocHeader();
            }
            *m_RecompileHeader = *CurrentHeader;
            m_RecompileHeader->Start = start;
            m_RecompileHeader->Size = size;
            writer.Write(m_RecompileHeader->Magic);
            writer.Write(m_RecompileHeader->ID);
            writer.Write(m_RecompileHeader->Type);
            writer.Write(m_RecompileHeader->Size);
            writer.Write(m_RecompileHeader->Start);
            writer.Write(m_RecompileHeader->DevFileType);
            // The NUL is appended to match the trim done on reading.
            WriteString(writer, m_DevSymbolName + "\0");
            writer.Write(m_RecompileHeader->DevCRC);
            writer.Write((uint)m_DevSources.Length);
            foreach (string source in m_DevSources) {
                WriteString(writer, source);
            }
            writer.Write((uint)m_SubHeader.Length);
            writer.Write(m_SubHeader);
        }

        /// <summary>
        /// Strings are stored as a uint byte length followed by ASCII bytes; when written,
        /// characters outside ASCII become '?'.
        /// </summary>
        private static string ReadString(BinaryReader reader) {
            return Encoding.ASCII.GetString(reader.ReadBytes((int)reader.ReadUInt32()));
        }

        private static void WriteString(BinaryWriter writer, string text) {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            writer.Write((uint)bytes.Length);
            writer.Write(bytes);
        }
    }
}

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Fable.Archives {
    // This base class contains all common members that need to be declared before
    // the members in the BIGArchive class.
    //
    // This is necessary to make the correct declaration and usage of nested
    // class definitions.
    //
    // Since this class must be derived from to be of any use,
    // it is appropriate to call the class an abstract base class, but in the
    // interest of C# and Managed C++ compatibility, the abstract keyword is not
    // used in the definition of this class.
    public class BIGArchiveItem {
        // Member variables:

        // Parent archive object.
        protected BIGArchive m_Archive;
        // Data start and length in file.
        protected uint m_SourceStartOffset;
        protected uint m_SourceLength;

        // Properties:
        public uint SourceStartOffset {
            get {
                return m_SourceStartOffset;
            }
        }
        public uint SourceLength {
            get {
                return m_SourceLength;
            }
        }
        public BIGArchive Archive {
            get {
                return m_Archive;
            }
        }
    }

    public class BIGBankEntry : BIGArchiveItem {
        // Member variables:
        protected bool m_DataIsNew;
        /// <summary>
        /// Header as read from the archive when it was opened; kept so the unchanged value is
        /// available when no new header exists.
        /// </summary>
        protected unsafe BIGBankEntryHeader* m_SourceHeader;
        /// <summary>
        /// Null until the header is edited; a non-null value makes the entry count as new.
        /// </summary>
        protected unsafe BIGBankEntryHeader* m_NewHeader;
        protected unsafe BIGBankEntryHeader* m_RecompileHeader;
        protected unsafe sbyte* m_Data;
        protected BIGBank m_Bank;

        // Properties:

        // This property returns the magic number which may have been changed since
        // the bank was opened.
        public unsafe uint MagicNumber {
            get {
                // Reads the first four bytes of the header as the magic number, preferring the
                // edited header; if both pointers are null this dereferences null.
                return (uint)(*(int*)(m_NewHeader == null ? m_SourceHeader : m_NewHeader));
            }
        }
        public BIGBank Bank {
            get {
                return m_Bank;
            }
        }
        public unsafe bool IsNew {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // An entry counts as changed when either its header was replaced or its data was
                // flagged new, so either edit alone marks it for writing back.
                return (m_NewHeader != null || m_DataIsNew);
            }
        }

        public void Release() {
            // Only stops the finalizer from running for this entry; no memory behind the header or
            // data pointers is released here.
            GC.SuppressFinalize(this);
        }
    }

    // This base class must be defined last since it uses some previously defined objects.
    //
    // Since this class must be derived from to be of any use,
    // it is appropriate to call the class an abstract base class, but in the
    // interest of C# and Managed C++ compatibility, the abstract keyword is not
    // used in the definition of this class.
    public class BIGArchiveBase {
        // Member variables:

        // This is the BIG file that holds all the data in this archive.
        public System.IO.FileStream m_BigFile;
    }
}

using System.Collections.Generic;
using System.IO;

namespace ShadowNet
{
    /// <summary>
    /// A *snds.bin file: the sound id of each sound symbol, by crc0 of the symbol.
    /// </summary>
    public class Sounds_Bin
    {
        private Dictionary<uint, uint> soundIDs = new Dictionary<uint, uint>();

        public Sounds_Bin(string file)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    soundIDs[reader.ReadUInt32()] = reader.ReadUInt32();
                }
            }
        }
    }
}

namespace ShadowNet.Sounds_Lut
{
    /// <summary>
    /// A .lut file: a segment of clip data and the table of where each sound's clip lies in it.
    /// </summary>
    public class Sounds_Lut_Archive
    {
        private byte[] clipData;
        private Dictionary<uint, uint[]> clips = new Dictionary<uint, uint[]>();

        public Sounds_Lut_Archive(string file)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                reader.ReadBytes(8);
                reader.ReadBytes(32);
                clipData = reader.ReadBytes(reader.ReadInt32());
                reader.ReadBytes(32);
                reader.ReadUInt32();
                reader.ReadUInt32();
                uint count = reader.ReadUInt32();
                for (uint i = 0; i < count; i++)
                {
                    uint id = reader.ReadUInt32();
                    uint length = reader.ReadUInt32();
                    uint offset = reader.ReadUInt32();
                    clips[id] = new uint[] { offset, length };
                }
            }
        }
    }
}

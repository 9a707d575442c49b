/*
 * Reads the whole file in one pass into two parallel lists. Record i's animation id is ids[i] and
 * its events are events[i]. getCount, returnID and getEvents all read by that shared index,
 * counted from 0, with no bounds check of their own.
 */
using System.Collections.Generic;
using System.IO;

namespace ShadowNet
{
    /// <summary>
    /// An animation events file (sound_animation_events.bin, game_animation_events.bin): per
    /// animation id, the events that happen while it plays.
    /// </summary>
    public class MiscBINArchive
    {
        public class Event
        {
            public uint EventID;
            public bool Stop;
            public float Time;
        }

        private List<int> ids = new List<int>();
        private List<Event[]> events = new List<Event[]>();

        public MiscBINArchive(string file)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    ids.Add(reader.ReadInt32());
                    // The u32 after the id is this record's event count. Each event then takes 10
                    // bytes: a u32 id, one skipped byte, the stop byte and a 4-byte float.
                    Event[] record = new Event[reader.ReadUInt32()];
                    for (int e = 0; e < record.Length; e++)
                    {
                        record[e] = new Event();
                        record[e].EventID = reader.ReadUInt32();
                        reader.ReadByte();
                        // Only a byte of exactly 1 sets Stop; 0 or any other value leaves it
                        // false.
                        record[e].Stop = reader.ReadByte() == 1;
                        record[e].Time = reader.ReadSingle();
                    }
                    events.Add(record);
                }
            }
        }

        public int getCount()
        {
            return ids.Count;
        }

        public int returnID(int i)
        {
            return ids[i];
        }

        public Event[] getEvents(int i)
        {
            return events[i];
        }
    }
}

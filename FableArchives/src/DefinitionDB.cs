/*
 * Loads def.xml into a map from field name to its member list and a map from crc0 of each name
 * back to that name. ReadRows steps past the 3-byte head of an entry, reads a field's crc0, looks
 * the field up, and reads each member's value by type into a string row. It stops at an unknown
 * crc0 or at the end of the data and returns the unread tail separately. WriteRows reverses this:
 * the head, then for each run of rows the field's crc0 and values, then the tail. Rows must stay
 * grouped per field, with one row per member in member order, for WriteRows to regroup them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Fable.ContentManagement.GameBIN;

namespace Fable.ContentManagement {
    /// <summary>
    /// The field definitions of def.xml, which turn a game.bin entry's data into rows of values
    /// and back. An entry's data is 3 bytes, then fields: crc0 of the field's name, then its
    /// members in order.
    /// </summary>
    public class DefinitionDB {
        /// <summary>
        /// These head bytes are copied through and never parsed.
        /// </summary>
        private const int HeadSize = 3;

        /// <summary>
        /// Type selects how ReadValue and WriteValue handle the value; Link is only carried into
        /// the rows.
        /// </summary>
        private class Member {
            public string Name, Type, Link;
        }

        private Dictionary<uint, string> m_FieldNames = new Dictionary<uint, string>();
        /// <summary>
        /// A later field element with the same name replaces the earlier one.
        /// </summary>
        private Dictionary<string, List<Member>> m_Fields = new Dictionary<string, List<Member>>();

        public DefinitionDB(string file) {
            XmlDocument doc = new XmlDocument();
            using (FileStream stream = File.OpenRead(file)) {
                doc.Load(stream);
            }
            // GetElementsByTagName matches descendants at any depth, not only direct children.
            foreach (XmlElement field in doc.DocumentElement.GetElementsByTagName("field")) {
                List<Member> members = new List<Member>();
                foreach (XmlElement member in field.GetElementsByTagName("member")) {
                    Member m = new Member();
                    m.Name = member.GetAttribute("name");
                    m.Type = member.GetAttribute("type");
                    m.Link = member.GetAttribute("link");
                    members.Add(m);
                }
                string name = field.GetAttribute("name");
                m_Fields[name] = members;
                // If two names share a crc0, the later one wins the lookup.
                m_FieldNames[NamesBINArchive.Crc0(name)] = name;
            }
        }

        /// <summary>
        /// Reads the fields of data into rows (Field, Member, Type, Value, Link) up to the first
        /// field it doesn't know; the bytes from there on are returned in rest.
        /// </summary>
        public DataTable ReadRows(byte[] data, out byte[] rest) {
            DataTable rows = new DataTable("Definition");
            foreach (string column in new string[] { "Field", "Member", "Type", "Value", "Link" }) {
                rows.Columns.Add(column, typeof(string));
            }
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            // Data shorter than the head yields no rows and an empty rest.
            reader.BaseStream.Position = Math.Min(HeadSize, data.Length);
            long known = reader.BaseStream.Position;
            try {
                string field;
                // Four bytes are needed for a crc0; an unknown crc0 is consumed, but known is not
                // advanced, so rest begins at that crc0.
                while (data.Length - reader.BaseStream.Position >= 4 && m_FieldNames.TryGetValue(reader.ReadUInt32(), out field)) {
                    // A field's rows are gathered first and added only after all its members are
                    // read, so a field cut short by the end of data adds no partial rows and its
                    // bytes stay in rest; for example, 3 head bytes, a known crc0 and 2 bytes for
                    // a single "int" member makes ReadInt32 throw, known stays 3, and rest is 6
                    // bytes.
                    List<object[]> fieldRows = new List<object[]>();
                    foreach (Member m in m_Fields[field]) {
                        fieldRows.Add(new object[] { field, m.Name, m.Type, ReadValue(m.Type, reader), m.Link });
                    }
                    foreach (object[] row in fieldRows) {
                        rows.Rows.Add(row);
                    }
                    known = reader.BaseStream.Position;
                }
            }
            catch (EndOfStreamException) {
            }
            rest = new byte[data.Length - known];
            Array.Copy(data, known, rest, 0, rest.Length);
            return rows;
        }

        /// <summary>
        /// The bytes of an entry: the first 3 bytes of data, the rows' fields, then rest.
        /// </summary>
        public byte[] WriteRows(byte[] data, DataTable rows, byte[] rest) {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // The head comes from the original data, not from the rows.
            writer.Write(data, 0, Math.Min(HeadSize, data.Length));
            int index = 0;
            // Each pass takes the Field of the current row, writes its crc0, then consumes as many
            // rows as that field has members, using only their Type and Value; the Field of the
            // following rows is not checked.
            while (index < rows.Rows.Count) {
                string field = (string)rows.Rows[index]["Field"];
                writer.Write(NamesBINArchive.Crc0(field));
                for (int m = 0; m < m_Fields[field].Count; m++, index++) {
                    WriteValue(writer, (string)rows.Rows[index]["Type"], (string)rows.Rows[index]["Value"]);
                }
            }
            writer.Write(rest);
            return stream.ToArray();
        }

        /// <summary>
        /// Integers use the invariant culture; floats use "R" so that parsing the text gives back
        /// the same value.
        /// </summary>
        private static string ReadValue(string type, BinaryReader reader) {
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (type) {
                case "byte": return reader.ReadByte().ToString(c);
                case "short": return reader.ReadInt16().ToString(c);
                case "ushort": return reader.ReadUInt16().ToString(c);
                case "int": return reader.ReadInt32().ToString(c);
                case "uint": return reader.ReadUInt32().ToString(c);
                case "float": return reader.ReadSingle().ToString("R", c);
                // Any other type name is read as a NUL-terminated ASCII string, and WriteValue
                // writes it back with its NUL.
                default:
                    List<byte> text = new List<byte>();
                    for (byte b = reader.ReadByte(); b != 0; b = reader.ReadByte()) {
                        text.Add(b);
                    }
                    return Encoding.ASCII.GetString(text.ToArray());
            }
        }

        private static void WriteValue(BinaryWriter writer, string type, string value) {
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (type) {
                // Parse throws on text it cannot read, and on values out of range for the type,
                // such as "300" as a byte.
                case "byte": writer.Write(byte.Parse(value, c)); break;
                case "short": writer.Write(short.Parse(value, c)); break;
                case "ushort": writer.Write(ushort.Parse(value, c)); break;
                case "int": writer.Write(int.Parse(value, c)); break;
                case "uint": writer.Write(uint.Parse(value, c)); break;
                case "float": writer.Write(float.Parse(value, c)); break;
                default: writer.Write(Encoding.ASCII.GetBytes(value + "\0")); break;
            }
        }
    }
}

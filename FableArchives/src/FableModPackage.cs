using System;
using System.Collections.Generic;
using Fable.Archives;
using Fable.ContentManagement.GameBIN;

namespace Fable.ContentManagement {
    /// <summary>
    /// A Fable Mod Package (.fmp): a BIG file. Asset entries sit in banks named as their source
    /// bank; game.bin, script.bin and frontend.bin entries in banks of those names, each with the
    /// entry's name as symbol name, its definition as first source and its data.
    /// </summary>
    public class FableModPackage {
        public static readonly string[] GameBINBanks = { "game.bin", "script.bin", "frontend.bin" };

        private BIGArchive m_Archive;

        public FableModPackage() {
            m_Archive = new BIGArchive(AssetType.Unknown);
        }

        // Reads the package whole into memory and closes its file, so the file can be written
        // over while the package is in use.
        public FableModPackage(string file) {
            m_Archive = new BIGArchive(AssetType.Unknown);
            BIGArchive source = new BIGArchive(file);
            try {
                for (int b = 0; b < source.Count; b++) {
                    BIGBank bank = new BIGBank(source[b].Name, source[b].ID, source[b].BlockSize, m_Archive);
                    for (int e = 0; e < source[b].EntryCount; e++) {
                        bank.AddEntry(new AssetEntry(source[b][e], bank));
                    }
                }
            }
            finally {
                source.Close();
            }
        }

        public BIGArchive Archive {
            get { return m_Archive; }
        }

        public void Save(string file) {
            m_Archive.Recompile(file);
        }

        public void Close() {
            m_Archive.Close();
        }

        /// <summary>
        /// Places each bank into the open archive that holds a bank of its name (entries
        /// replaced by ID, else added) and each .bin bank into that file (entries replaced by
        /// name, else added). A bank that no open archive holds is refused before anything changes.
        /// </summary>
        public void Apply(DefinitionDB definitions, LinkReferences links) {
            List<object> targets = new List<object>();
            for (int b = 0; b < m_Archive.Count; b++) {
                string name = m_Archive[b].Name;
                object target = Array.IndexOf(GameBINBanks, name) >= 0 ? (object)FindGameBINArchive(links, name) : FindAssetBank(links, name);
                if (target == null) {
                    throw new InvalidOperationException("The package's bank " + name + " is in no open archive; open the file that holds it first.");
                }
                targets.Add(target);
            }
            for (int b = 0; b < m_Archive.Count; b++) {
                BIGBank bank = m_Archive[b];
                for (int e = 0; e < bank.EntryCount; e++) {
                    if (targets[b] is GameBINArchive) {
                        ApplyGameBINEntry((GameBINArchive)targets[b], bank[e]);
                    }
                    else {
                        ApplyAssetEntry((BIGBank)targets[b], bank[e]);
                    }
                }
            }
        }

        private static BIGBank FindAssetBank(LinkReferences links, string name) {
            BIGArchive[] archives = { links.Graphics, links.Textures, links.Text, links.Effects, links.FrontEndBIG, links.FinalAlbionWAD, links.FinalAlbionSTB };
            foreach (BIGArchive archive in archives) {
                BIGBank bank = archive == null ? null : archive.FindBankByName(name);
                if (bank != null) {
                    return bank;
                }
            }
            return null;
        }

        private static GameBINArchive FindGameBINArchive(LinkReferences links, string name) {
            return name == "game.bin" ? links.Game : name == "script.bin" ? links.Script : links.FrontEndBIN;
        }

        private static void ApplyAssetEntry(BIGBank target, AssetEntry entry) {
            AssetEntry existing = target.FindEntryByID(entry.ID);
            if (existing == null) {
                target.AddEntry(new AssetEntry(entry, target));
                return;
            }
            existing.Data = entry.Data;
            existing.SubHeader = entry.SubHeader;
            existing.Type = entry.Type;
            existing.DevCRC = entry.DevCRC;
            existing.DevFileType = entry.DevFileType;
            existing.DevSources = entry.DevSources;
            existing.DevSymbolName = entry.DevSymbolName;
        }

        private static void ApplyGameBINEntry(GameBINArchive target, AssetEntry entry) {
            string name = entry.DevSymbolName;
            for (int i = 0; name != "" && i < target.EntryCount; i++) {
                if (target[i].Name == name) {
                    target[i].Data = entry.Data;
                    return;
                }
            }
            target.AddEntry(name, entry.DevSources[0], entry.Data);
        }
    }
}

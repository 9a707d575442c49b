using Fable.Archives;
using Fable.ContentManagement.GameBIN;

namespace Fable.ContentManagement {
    public delegate void DisplayAssetEntryEventHandler(AssetEntry entry);

    public delegate void DisplayGameBINEntryEventHandler(GameBINEntry entry);

    /// <summary>
    /// The open game archives that links and packages reach, and the hooks that open an entry's
    /// view.
    /// </summary>
    public class LinkReferences {
        public BIGArchive Graphics;
        public BIGArchive Textures;
        public BIGArchive Text;
        public BIGArchive Effects;
        public BIGArchive FrontEndBIG;
        public BBBArchive FinalAlbionWAD;
        public BBBArchive FinalAlbionSTB;
        public NamesBINArchive Names;
        public GameBINArchive Game;
        public GameBINArchive Script;
        public GameBINArchive FrontEndBIN;
        public DisplayAssetEntryEventHandler DisplayAssetEntry;
        public DisplayGameBINEntryEventHandler DisplayGameBINEntry;
    }
}

/*
 * Test parallelization is off because tests share frmMain's static fields, which Start overwrites.
 * Make writes each data file with the writers from Layouts and the other test classes into a fresh
 * temp folder. It also copies Fable.exe from the test output and writes settings.xml pointing at
 * that folder. Start repeats Main's setup steps in order, and Call reaches frmMain members by name
 * through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using Fable.ContentManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FableExplorer.Tests
{
    // A game install folder holding every file that frmMain_Load names, and the main window
    // started on it as frmMain.Main starts it.
    public static class Install
    {
        /// <summary>
        /// The folder of the test assembly. FableExplorer.exe and Fable.exe are taken from here.
        /// </summary>
        public static string Bin => Path.GetDirectoryName(typeof(Install).Assembly.Location);

        public static string Make()
        {
            // The trailing "/" lets the file paths below be joined by plain string concatenation.
            string dir = Path.GetDirectoryName(Layouts.Temp("x")) + "/";
            foreach (var sub in new[] { "graphics/pc", "lang/English", "misc/pc", "levels", "CompiledDefs", "Sound", "Misc", "Defs" })
                Directory.CreateDirectory(dir + "data/" + sub);
            Big(dir + "data/graphics/graphics.big", "MBANK_ALLMESHES");
            Layouts.TextureBig(dir + "data/graphics/pc/textures.big");
            Big(dir + "data/graphics/pc/frontend.big", "GBANK_FRONT_END_PC");
            Big(dir + "data/lang/English/text.big", "TEXT_ENGLISH_MAIN");
            Big(dir + "data/misc/pc/effects.big", "PARTICLE_MAIN_PC");
            Big(dir + "data/lang/English/dialogue.big", "LIPSYNC_ENGLISH_MAIN");
            BBBArchiveTests.Wad(dir + "data/levels/FinalAlbion.wad");
            BBBArchiveTests.Wad(dir + "data/levels/FinalAlbion_RT.stb");
            GameBINTests.MakeGame(dir + "data/CompiledDefs", out _);
            // script.bin and frontend.bin are byte copies of game.bin.
            File.Copy(dir + "data/CompiledDefs/game.bin", dir + "data/CompiledDefs/script.bin");
            File.Copy(dir + "data/CompiledDefs/game.bin", dir + "data/CompiledDefs/frontend.bin");
            SoundFileTests.Met(dir + "data/Sound/dialogue.met");
            SoundFileTests.Events(dir + "data/Misc/sound_animation_events.bin");
            SoundFileTests.Events(dir + "data/Misc/game_animation_events.bin");
            foreach (var n in new[] { "dialoguesnds", "dialoguesnds2", "gamesnds", "scriptdialoguesnds", "scriptdialoguesnds2" })
                SoundFileTests.Snds(dir + "data/Defs/" + n + ".bin");
            foreach (var n in new[] { "Dialogue2", "Dialogue", "ScriptDialogue2", "ScriptDialogue" })
                SoundFileTests.Lut(dir + "data/lang/English/" + n + ".lut");
            File.Copy(Path.Combine(Bin, "Fable.exe"), dir + "Fable.exe");
            // Start reads registry FALSE and installPath from this file to set FableDir.
            File.WriteAllText(dir + "settings.xml", "<settings><registry>FALSE</registry><splash>false</splash><installPath>" + dir + "</installPath></settings>");
            return dir;
        }

        /// <summary>
        /// One bank with ID 1 holding one two-byte entry with ID 2.
        /// </summary>
        static void Big(string path, string bank) => Layouts.Big(path, new Layouts.Bank { Name = bank, ID = 1, Entries = new[] {
            new Layouts.Entry { ID = 2, Name = bank + "_ENTRY", Data = new byte[] { 2, 2 } } } });

        /// <summary>
        /// Public and private, instance and static members are all searched, so a name that matches
        /// more than one overload makes GetMethod throw. Pass a null target for static methods.
        /// </summary>
        public static object Call(object target, string name, params object[] args) =>
            typeof(frmMain).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);

        // What Main does after reading the command line: settings, definitions, hooks, the window.
        public static frmMain Start(string settingsFolder)
        {
            var settings = new settingsXML(settingsFolder);
            frmMain.MainInstance = new frmMain();
            frmMain.LinkRefs = new LinkReferences();
            frmMain.FableExplorerDir = Bin;
            // The delegates are bound by name to the window's entry-view methods, so entries
            // opened through LinkRefs show in this window.
            frmMain.LinkRefs.DisplayAssetEntry = (DisplayAssetEntryEventHandler)Delegate.CreateDelegate(typeof(DisplayAssetEntryEventHandler), frmMain.MainInstance, "DisplayAssetEntry");
            frmMain.LinkRefs.DisplayGameBINEntry = (DisplayGameBINEntryEventHandler)Delegate.CreateDelegate(typeof(DisplayGameBINEntryEventHandler), frmMain.MainInstance, "DisplayGameBINEntry");
            Call(null, "ReloadDefinitions");
            string install = settings.getInstallPath();
            // FableDir is the install path only if registry is FALSE and Fable.exe is there.
            // Otherwise it is null.
            frmMain.FableDir = settings.getRegistry() == "FALSE" && File.Exists(install + "Fable.exe") ? install : null;
            // Show raises the form's Load event, which loads the install's files before Start
            // returns.
            frmMain.MainInstance.Show();
            return frmMain.MainInstance;
        }
    }
}

/*
 * Hosts the main window of an archive explorer for game data files, and its Main either merges mod
 * packages from the command line and exits or starts the GUI. On startup, Main reads settings,
 * loads XML definitions and finds the install directory (FableDir) from settings or the registry,
 * and the form's Load handler then opens a fixed set of archives under that directory. Each
 * archive goes into lvFiles as an item whose Tag is the archive object, and every handler
 * dispatches on that Tag's exact type. Double-clicking an item fills tvContents and records the
 * archive in m_CurrentDisplayed; double-clicking a tree node opens an MDI child view. The static
 * LinkRefs is kept pointing at the loaded archive of each kind, and "Save Mods and Run" writes
 * modified archives back in place, shows the run dialog, then reopens them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using ShadowNet;
using Fable.Archives;
using Fable.ContentManagement;
using Fable.ContentManagement.GameBIN;
using Microsoft.Win32;
namespace FableExplorer
{
	/// <summary>
	/// Main window of the explorer.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set in Main before the form is shown and before any delegate is bound to its methods;
        /// being public static, it can be reached without passing a reference.
        /// </summary>
        public static frmMain MainInstance;
        /// <summary>
        /// Filled by ReloadDefinitions from def.xml and handed to FableModPackage.Apply; if loading
        /// throws, it keeps its previous value, which is null on the first failure.
        /// </summary>
        public static DefinitionDB Definitions;
        /// <summary>
        /// Taken from Environment.CurrentDirectory, not Application.StartupPath as the settings
        /// are, so def.xml is looked up in whatever directory the process started in.
        /// </summary>
        public static string FableExplorerDir;
        /// <summary>
        /// Holds one reference per archive kind plus the delegates that open entry views;
        /// mniOpen_Click, frmMain_Load and mniRunFable_Click keep these references pointing at the
        /// archive objects currently in lvFiles.
        /// </summary>
        public static LinkReferences LinkRefs;
        /// <summary>
        /// Install directory, used by plain concatenation such as FableDir + @"data\...", so it
        /// must end with a separator; null means no install was found, and then frmMain_Load loads
        /// nothing and backup/restore do nothing.
        /// </summary>
        public static string FableDir = null;
        /// <summary>
        /// The single Search window; foundAMatch selects by node indexes in tvContents, so the
        /// window is closed whenever a double-click replaces the tree.
        /// </summary>
        public static Search search;
        /// <summary>
        /// Text of the list item last pressed with the left or right button: a bare name for
        /// preloaded items, a full path for files added through Open. Backup, restore and Quick
        /// Edit read it.
        /// </summary>
        public string currentFile;

        #region RegionCode
		private System.Windows.Forms.MainMenu mmMain;
		private System.Windows.Forms.MenuItem mniFile;
		private System.Windows.Forms.MenuItem mniOpen;
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.Splitter splitLeft;
		public System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.Splitter spltLeftCenter;
		public System.Windows.Forms.TreeView tvContents;
		private System.Windows.Forms.ContextMenu cmBIGArchives;
		private System.Windows.Forms.MenuItem mniFileClose;
		/// <summary>
		/// The archive object whose contents tvContents now shows, or null; close handlers compare
		/// against it to clear the tree, and loading a mod package uses it to redraw.
		/// </summary>
		private object m_CurrentDisplayed;
		private System.Windows.Forms.MenuItem mniRecompile;
		private System.Windows.Forms.MenuItem mniApplyChanges;
		private System.Windows.Forms.MenuItem mniSaveChanges;
		private System.Windows.Forms.MenuItem mniMerge;
		private System.Windows.Forms.ContextMenu cmGameBINArchives;
		private System.Windows.Forms.MenuItem mniGameBINSaveAs;
		private System.Windows.Forms.MenuItem mniGameBINClose;
		private System.Windows.Forms.MenuItem mniGameBINCreateEntry;
		private System.Windows.Forms.ContextMenu cmNamesBINArchives;
		private System.Windows.Forms.MenuItem mniNamesBINSaveAs;
		private System.Windows.Forms.MenuItem mniNamesBINClose;
		private System.Windows.Forms.MenuItem mniOptions;
		private System.Windows.Forms.MenuItem mniOptionsReload;
		private System.Windows.Forms.MenuItem mniActions;
		private System.Windows.Forms.MenuItem mniRunFable;
		private System.Windows.Forms.ContextMenu cmBIGBank;
		private System.Windows.Forms.MenuItem mniNewAssetEntry;
		private System.Windows.Forms.MenuItem mniCreateFMP;
		private System.Windows.Forms.MenuItem mniLoadFMP;
		private System.Windows.Forms.ContextMenu cmBBBArchives;
		private System.Windows.Forms.MenuItem mniBBBRecompile;
		private System.Windows.Forms.MenuItem mniBBBClose;
		private System.Windows.Forms.MenuItem mniSearch;
		private System.Windows.Forms.MenuItem mniMergeFMP;
		private System.Windows.Forms.MenuItem mniNamesBINBackup;
		private System.Windows.Forms.MenuItem mniNamesBINRestore;
		private System.Windows.Forms.MenuItem mniGameBINBackup;
		private System.Windows.Forms.MenuItem mniGameBINRestore;
		/// <summary>
		/// Shown and enabled by lvFiles_MouseDown only when the pressed BBB item's text is exactly
		/// "FinalAlbion.wad".
		/// </summary>
		private System.Windows.Forms.MenuItem mniBBBFree;
		private System.Windows.Forms.MenuItem mnBBBQuickEdit;
		/// <summary>
		/// Required designer variable.
		/// </summary> 
		private System.ComponentModel.Container components = null;
        #endregion

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // This static setting turns off the cross-thread access check for every control in the
            // process, not only this form.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mmMain = new System.Windows.Forms.MainMenu(this.components);
			this.mniFile = new System.Windows.Forms.MenuItem();
			this.mniOpen = new System.Windows.Forms.MenuItem();
			this.mniCreateFMP = new System.Windows.Forms.MenuItem();
			this.mniLoadFMP = new System.Windows.Forms.MenuItem();
			this.mniMergeFMP = new System.Windows.Forms.MenuItem();
			this.mniOptions = new System.Windows.Forms.MenuItem();
			this.mniOptionsReload = new System.Windows.Forms.MenuItem();
			this.mniActions = new System.Windows.Forms.MenuItem();
			this.mniRunFable = new System.Windows.Forms.MenuItem();
			this.mniSearch = new System.Windows.Forms.MenuItem();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.tvContents = new System.Windows.Forms.TreeView();
			this.spltLeftCenter = new System.Windows.Forms.Splitter();
			this.lvFiles = new System.Windows.Forms.ListView();
			this.splitLeft = new System.Windows.Forms.Splitter();
			this.cmBIGArchives = new System.Windows.Forms.ContextMenu();
			this.mniApplyChanges = new System.Windows.Forms.MenuItem();
			this.mniRecompile = new System.Windows.Forms.MenuItem();
			this.mniSaveChanges = new System.Windows.Forms.MenuItem();
			this.mniMerge = new System.Windows.Forms.MenuItem();
			this.mniFileClose = new System.Windows.Forms.MenuItem();
			this.cmGameBINArchives = new System.Windows.Forms.ContextMenu();
			this.mniGameBINBackup = new System.Windows.Forms.MenuItem();
			this.mniGameBINRestore = new System.Windows.Forms.MenuItem();
			this.mniGameBINSaveAs = new System.Windows.Forms.MenuItem();
			this.mniGameBINCreateEntry = new System.Windows.Forms.MenuItem();
			this.mniGameBINClose = new System.Windows.Forms.MenuItem();
			this.cmNamesBINArchives = new System.Windows.Forms.ContextMenu();
			this.mniNamesBINBackup = new System.Windows.Forms.MenuItem();
			this.mniNamesBINRestore = new System.Windows.Forms.MenuItem();
			this.mniNamesBINSaveAs = new System.Windows.Forms.MenuItem();
			this.mniNamesBINClose = new System.Windows.Forms.MenuItem();
			this.cmBIGBank = new System.Windows.Forms.ContextMenu();
			this.mniNewAssetEntry = new System.Windows.Forms.MenuItem();
			this.cmBBBArchives = new System.Windows.Forms.ContextMenu();
			this.mnBBBQuickEdit = new System.Windows.Forms.MenuItem();
			this.mniBBBRecompile = new System.Windows.Forms.MenuItem();
			this.mniBBBClose = new System.Windows.Forms.MenuItem();
			this.mniBBBFree = new System.Windows.Forms.MenuItem();
			this.pnlLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// mmMain
			// 
			this.mmMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.mniFile,
																				   this.mniOptions,
																				   this.mniActions,
																				   this.mniSearch});
			// 
			// mniFile
			// 
			this.mniFile.Index = 0;
			this.mniFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mniOpen,
																					this.mniCreateFMP,
																					this.mniLoadFMP,
																					this.mniMergeFMP});
			this.mniFile.Text = "File";
			// 
			// mniOpen
			// 
			this.mniOpen.Index = 0;
			this.mniOpen.Text = "Open";
			this.mniOpen.Click += new System.EventHandler(this.mniOpen_Click);
			// 
			// mniCreateFMP
			// 
			this.mniCreateFMP.Index = 1;
			this.mniCreateFMP.Text = "Create Fable Mod Package";
			this.mniCreateFMP.Click += new System.EventHandler(this.mniCreateFMP_Click);
			// 
			// mniLoadFMP
			// 
			this.mniLoadFMP.Index = 2;
			this.mniLoadFMP.Text = "Load Fable Mod Package";
			this.mniLoadFMP.Click += new System.EventHandler(this.mniLoadFMP_Click);
			// 
			// mniMergeFMP
			// 
			this.mniMergeFMP.Index = 3;
			this.mniMergeFMP.Text = "Merge Fable Mod Packages";
			this.mniMergeFMP.Click += new System.EventHandler(this.mniMergeFMP_Click);
			// 
			// mniOptions
			// 
			this.mniOptions.Index = 1;
			this.mniOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mniOptionsReload});
			this.mniOptions.Text = "Options";
			// 
			// mniOptionsReload
			// 
			this.mniOptionsReload.Index = 0;
			this.mniOptionsReload.Text = "Reload XML Definitions";
			this.mniOptionsReload.Click += new System.EventHandler(this.mniOptionsReload_Click);
			// 
			// mniActions
			// 
			this.mniActions.Index = 2;
			this.mniActions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mniRunFable});
			this.mniActions.Text = "Actions";
			// 
			// mniRunFable
			// 
			this.mniRunFable.Index = 0;
			this.mniRunFable.Text = "Save Mods and Run Fable";
			this.mniRunFable.Click += new System.EventHandler(this.mniRunFable_Click);
			// 
			// mniSearch
			// 
			this.mniSearch.Index = 3;
			this.mniSearch.Text = "&Search";
			this.mniSearch.Click += new System.EventHandler(this.mniSearch_Click);
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.tvContents);
			this.pnlLeft.Controls.Add(this.spltLeftCenter);
			this.pnlLeft.Controls.Add(this.lvFiles);
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(278, 393);
			this.pnlLeft.TabIndex = 6;
			// 
			// tvContents
			// 
			this.tvContents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvContents.HideSelection = false;
			this.tvContents.Location = new System.Drawing.Point(0, 161);
			this.tvContents.Name = "tvContents";
			this.tvContents.Size = new System.Drawing.Size(278, 232);
			this.tvContents.TabIndex = 2;
			this.tvContents.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvContents_MouseUp);
			this.tvContents.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvContents_MouseDown);
			// 
			// spltLeftCenter
			// 
			this.spltLeftCenter.Dock = System.Windows.Forms.DockStyle.Top;
			this.spltLeftCenter.Location = new System.Drawing.Point(0, 153);
			this.spltLeftCenter.Name = "spltLeftCenter";
			this.spltLeftCenter.Size = new System.Drawing.Size(278, 8);
			this.spltLeftCenter.TabIndex = 1;
			this.spltLeftCenter.TabStop = false;
			// 
			// lvFiles
			// 
			this.lvFiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.lvFiles.Location = new System.Drawing.Point(0, 0);
			this.lvFiles.MultiSelect = false;
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(278, 153);
			this.lvFiles.TabIndex = 0;
			this.lvFiles.UseCompatibleStateImageBehavior = false;
			this.lvFiles.View = System.Windows.Forms.View.List;
			this.lvFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvFiles_MouseUp);
			this.lvFiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvFiles_MouseDown);
			// 
			// splitLeft
			// 
			this.splitLeft.Location = new System.Drawing.Point(278, 0);
			this.splitLeft.MinSize = 100;
			this.splitLeft.Name = "splitLeft";
			this.splitLeft.Size = new System.Drawing.Size(3, 393);
			this.splitLeft.TabIndex = 7;
			this.splitLeft.TabStop = false;
			// 
			// cmBIGArchives
			// 
			this.cmBIGArchives.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mniApplyChanges,
																						  this.mniRecompile,
																						  this.mniSaveChanges,
																						  this.mniMerge,
																						  this.mniFileClose});
			// 
			// mniApplyChanges
			// 
			this.mniApplyChanges.Index = 0;
			this.mniApplyChanges.Text = "Apply Changes";
			this.mniApplyChanges.Visible = false;
			this.mniApplyChanges.Click += new System.EventHandler(this.mniApplyChanges_Click);
			// 
			// mniRecompile
			// 
			this.mniRecompile.Index = 1;
			this.mniRecompile.Text = "Recompile";
			this.mniRecompile.Click += new System.EventHandler(this.mniRecompile_Click);
			// 
			// mniSaveChanges
			// 
			this.mniSaveChanges.Index = 2;
			this.mniSaveChanges.Text = "Save Changes As BIG";
			this.mniSaveChanges.Click += new System.EventHandler(this.mniSaveChanges_Click);
			// 
			// mniMerge
			// 
			this.mniMerge.Index = 3;
			this.mniMerge.Text = "Merge BIG";
			this.mniMerge.Click += new System.EventHandler(this.mniMerge_Click);
			// 
			// mniFileClose
			// 
			this.mniFileClose.Index = 4;
			this.mniFileClose.Text = "Close";
			this.mniFileClose.Click += new System.EventHandler(this.mniFileClose_Click);
			// 
			// cmGameBINArchives
			// 
			this.cmGameBINArchives.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.mniGameBINBackup,
																							  this.mniGameBINRestore,
																							  this.mniGameBINSaveAs,
																							  this.mniGameBINCreateEntry,
																							  this.mniGameBINClose});
			// 
			// mniGameBINBackup
			// 
			this.mniGameBINBackup.Index = 0;
			this.mniGameBINBackup.Text = "Backup";
			this.mniGameBINBackup.Click += new System.EventHandler(this.mniGameBINBackup_Click);
			// 
			// mniGameBINRestore
			// 
			this.mniGameBINRestore.Index = 1;
			this.mniGameBINRestore.Text = "Restore";
			this.mniGameBINRestore.Click += new System.EventHandler(this.mniGameBINRestore_Click);
			// 
			// mniGameBINSaveAs
			// 
			this.mniGameBINSaveAs.Index = 2;
			this.mniGameBINSaveAs.Text = "Save As...";
			this.mniGameBINSaveAs.Click += new System.EventHandler(this.mniGameBINSaveAs_Click);
			// 
			// mniGameBINCreateEntry
			// 
			this.mniGameBINCreateEntry.Index = 3;
			this.mniGameBINCreateEntry.Text = "Create New Entry";
			this.mniGameBINCreateEntry.Click += new System.EventHandler(this.mniGameBINCreateEntry_Click);
			// 
			// mniGameBINClose
			// 
			this.mniGameBINClose.Index = 4;
			this.mniGameBINClose.Text = "Close";
			this.mniGameBINClose.Click += new System.EventHandler(this.mniGameBINClose_Click);
			// 
			// cmNamesBINArchives
			// 
			this.cmNamesBINArchives.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.mniNamesBINBackup,
																							   this.mniNamesBINRestore,
																							   this.mniNamesBINSaveAs,
																							   this.mniNamesBINClose});
			// 
			// mniNamesBINBackup
			// 
			this.mniNamesBINBackup.Index = 0;
			this.mniNamesBINBackup.Text = "Backup";
			this.mniNamesBINBackup.Click += new System.EventHandler(this.mniNamesBINBackup_Click);
			// 
			// mniNamesBINRestore
			// 
			this.mniNamesBINRestore.Index = 1;
			this.mniNamesBINRestore.Text = "Restore";
			this.mniNamesBINRestore.Click += new System.EventHandler(this.mniNamesBINRestore_Click);
			// 
			// mniNamesBINSaveAs
			// 
			this.mniNamesBINSaveAs.Index = 2;
			this.mniNamesBINSaveAs.Text = "Save As...";
			this.mniNamesBINSaveAs.Click += new System.EventHandler(this.mniNamesBINSaveAs_Click);
			// 
			// mniNamesBINClose
			// 
			this.mniNamesBINClose.Index = 3;
			this.mniNamesBINClose.Text = "Close";
			this.mniNamesBINClose.Click += new System.EventHandler(this.mniNamesBINClose_Click);
			// 
			// cmBIGBank
			// 
			this.cmBIGBank.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mniNewAssetEntry});
			// 
			// mniNewAssetEntry
			// 
			this.mniNewAssetEntry.Index = 0;
			this.mniNewAssetEntry.Text = "New Entry";
			this.mniNewAssetEntry.Click += new System.EventHandler(this.mniNewAssetEntry_Click);
			// 
			// cmBBBArchives
			// 
			this.cmBBBArchives.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnBBBQuickEdit,
																						  this.mniBBBRecompile,
																						  this.mniBBBClose,
																						  this.mniBBBFree});
			// 
			// mnBBBQuickEdit
			// 
			this.mnBBBQuickEdit.Index = 0;
			this.mnBBBQuickEdit.Text = "Quick Edit";
			this.mnBBBQuickEdit.Click += new System.EventHandler(this.mnBBBQuickEdit_Click);
			// 
			// mniBBBRecompile
			// 
			this.mniBBBRecompile.Index = 1;
			this.mniBBBRecompile.Text = "Recompile";
			this.mniBBBRecompile.Click += new System.EventHandler(this.mniBBBRecompile_Click);
			// 
			// mniBBBClose
			// 
			this.mniBBBClose.Index = 2;
			this.mniBBBClose.Text = "Close";
			this.mniBBBClose.Click += new System.EventHandler(this.mniBBBClose_Click);
			// 
			// mniBBBFree
			// 
			this.mniBBBFree.Enabled = false;
			this.mniBBBFree.Index = 3;
			this.mniBBBFree.Text = "FreeRoam Patch";
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(864, 393);
			this.Controls.Add(this.splitLeft);
			this.Controls.Add(this.pnlLeft);
			this.IsMdiContainer = true;
			this.Menu = this.mmMain;
			this.Name = "frmMain";
			this.Text = "Fable Explorer";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.pnlLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Windows Forms and the common file dialogs need a single-threaded apartment on the UI
		/// thread.
		/// </summary>
		[STAThread]
		private static void Main() 
		{
            
            // Both the command-line merge and the whole GUI session run inside this try, so any
            // exception that escapes shows a box with its type, message and stack trace and then
            // Main ends.
            try
            {
                // Index 0 is the program path, so Length > 1 means at least one real argument was
                // given.
                string[] argv = System.Environment.GetCommandLineArgs();
                // Any argument at all, recognised or not, ends at the return below without opening
                // the window.
                if (argv.Length > 1)
                {
                    // The form is exe -fc input... output, so four elements is the minimum: for
                    // "exe -fc c:\mods\*.fmp out.fmp", Length is 4 and only argv[2] is an input.
                    if (argv[1] == "-fc" && argv.Length >= 4)//command for BIG merging
                    {
                        //usage #1:  FableXplorer -fc <big.fmp> <new.fmp>
                        //usage #2:  FableXplorer -fc c:\path\*.fmp <new.fmp>
                        FableModPackage Mod = new FableModPackage();
                        // Inputs run from argv[2] through argv[Length-2]; the last argument is
                        // kept for the output path.
                        for (int i = 2; i < argv.Length-1; i++)
                        {
                            //get the path and filename
                            string path = Path.GetDirectoryName(argv[i]);
                            // The file part may hold wildcards and is used as the search pattern
                            // for Directory.GetFiles.
                            string file = Path.GetFileName(argv[i]);
                            //if its "", it's in the current dir
                            if (path == "")
                            {
                                // A bare name such as "a.fmp" has an empty directory part, so it
                                // is resolved against the current directory.
                                path = Directory.GetCurrentDirectory();
                            }
                            // A literal file name yields that one file or none; a directory that
                            // does not exist throws, which the outer catch reports.
                            string[] modfiles = Directory.GetFiles(path, file);
                            //get all the fmps in that folder
                            for (int i2 = 0; i2 < modfiles.Length; i2++)
                            {
                                //merge the file
                                if (modfiles[i2].EndsWith(".fmp"))
                                {
                                    // Each matching package is loaded whole and its archive's
                                    // banks are copied into Mod.
                                    FableModPackage Mod2 = new FableModPackage(modfiles[i2]);

                                    //this code is largely a copy of the BIG load/merge code
                                    for (int c = 0; c < Mod2.Archive.Count; c++)
                                    {
                                        // Banks are matched by name, so banks with the same name
                                        // from several packages collect into one target bank.
                                        BIGBank TargetBank = Mod.Archive.FindBankByName(Mod2.Archive[c].Name);
                                        if (TargetBank == null)
                                        {
                                            // An unmatched bank is created from the source bank's
                                            // name, ID and block size, with Mod.Archive given as
                                            // its owner.
                                            TargetBank = new BIGBank(Mod2.Archive[c].Name, Mod2.Archive[c].ID, Mod2.Archive[c].BlockSize, Mod.Archive);
                                        }
                                        for (int e = 0; e < Mod2.Archive[c].EntryCount; e++)
                                        {
                                            // Each entry is wrapped in a new AssetEntry bound to
                                            // TargetBank. No FindEntryByID lookup is made here,
                                            // unlike mniMerge_Click, so handling of an ID already
                                            // present is left to AddEntry.
                                            TargetBank.AddEntry(new AssetEntry(Mod2.Archive[c][e], TargetBank));
                                        }
                                    }
                                }
                            }
                        }

     
                        // Written once after every input has been merged, and written even when no
                        // input file matched.
                        Mod.Save(argv[argv.Length - 1]);
                    }
                    // Covers -fc and also any other argument, so an unknown switch exits silently.
                    return;
                }
	            // Must run before any control is created to affect it.
	            Application.EnableVisualStyles();
                // Settings are read from the executable's folder, passed with a trailing
                // backslash.
                settingsXML settings =  new settingsXML(Application.StartupPath.ToString() + "\\");
                frmSplashScreen frmS = new frmSplashScreen();
                frmS.setLocation(Application.StartupPath.ToString());
                // The setting is compared as a lower-cased string, so "True" and "TRUE" also show
                // the splash.
                if(settings.displayFlash().ToString().ToLower() == "true")
                {
                    frmS.Show();
                }
				// Created before the LinkRefs delegates below, which bind to this instance's
				// methods.
				MainInstance = new frmMain();
                
				LinkRefs = new LinkReferences();
                // Must be set before ReloadDefinitions, which builds the def.xml path from it.
                FableExplorerDir = Environment.CurrentDirectory;
				
				// LinkRefs gets delegates to the private view-opening methods, so code holding
				// only LinkRefs can open an entry window as a child of this form.
				LinkRefs.DisplayAssetEntry = new DisplayAssetEntryEventHandler(MainInstance.DisplayAssetEntry);
				LinkRefs.DisplayGameBINEntry = new DisplayGameBINEntryEventHandler(MainInstance.DisplayGameBINEntry);
                
				// A failure here is shown in a message box and startup continues with Definitions
				// unset.
				ReloadDefinitions();
				
				// The registry path comes from the settings and is opened under
				// HKEY_LOCAL_MACHINE; OpenSubKey returns null when the key does not exist.
				RegistryKey FableReg = Registry.LocalMachine.OpenSubKey(settings.getRegistry()); 
			
				string checkRegString = settings.getRegistry();
				
				// "FALSE" turns the registry lookup off: the configured install path is accepted
				// only if it holds Fable.exe or default.xbe, and it must end with a separator
				// because names are appended directly.
				if(checkRegString == "FALSE")
				{
					string installdir = settings.getInstallPath();
					if(File.Exists(installdir+"Fable.exe") || File.Exists(installdir + "default.xbe") )
					{
						FableDir = installdir;
					}
					else
					{
						// Without either executable, the key is cleared so FableDir stays null and
						// nothing is preloaded.
						FableReg = null;
					}
				}
								
				// When a key was opened, its SetupPath value replaces any directory chosen above;
				// if that value is missing, ToString throws and the outer catch ends startup.
				if (FableReg != null)
				{
					FableDir = FableReg.GetValue("SetupPath").ToString();
					FableReg.Close();
				}
                // The first Show raises Load, so frmMain_Load loads every archive here while the
                // splash is still visible; the splash is closed only afterwards.
                MainInstance.Show();
                frmS.Close();
                MainInstance.Focus();
                // Runs the message loop on the form already shown and returns when it closes.
                Application.Run(MainInstance);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message + System.Environment.NewLine + "From: " + e.StackTrace, e.GetType().ToString());
            }
			
		}

		/// <summary>
		/// Adds one user-chosen archive to lvFiles, choosing the archive class by file name ending
		/// and updating the matching LinkRefs slot.
		/// </summary>
		private void mniOpen_Click(object sender, System.EventArgs e)
		{
            BackupFiles bck = new BackupFiles();
			OpenFileDialog OFDMain = new OpenFileDialog();
			// Three filter groups; the names.bin and game-type .bin cases below are told apart by
			// their file names, not by the filter.
			OFDMain.Filter = "Fable BIG Archives|*.big|Fable Bin Archives|*.bin|Fable BBB Archives|*.stb;*.wad";
			OFDMain.CheckFileExists = true;
			DialogResult Result = OFDMain.ShowDialog(this);
			if (Result == DialogResult.OK)
			{
				// EndsWith is case-sensitive here, so a name such as "X.BIG" matches none of the
				// branches and the dialog result is ignored.
				if (OFDMain.FileName.EndsWith(".big"))
				{
                    // A compressed .big is passed to decompressFMP before BIGArchive reads it.
                    if (bck.checkCompression(OFDMain.FileName))
                    {
                        bck.decompressFMP(OFDMain.FileName);
                    }
					BIGArchive big = new BIGArchive(OFDMain.FileName);
					ListViewItem NewItem = new ListViewItem(OFDMain.FileName);
                    NewItem.Tag = big;
					lvFiles.Items.Add(NewItem);

					// The archive's ContentType decides which LinkRefs slot it replaces; any other
					// content type leaves LinkRefs unchanged.
					if (big.ContentType == AssetType.Texture)
					{
						LinkRefs.Textures = big;
					}
					else if (big.ContentType == AssetType.Text)
					{
						LinkRefs.Text = big;
					}
					else if (big.ContentType == AssetType.Graphic)
					{
						LinkRefs.Graphics = big;
					}
					else if (big.ContentType == AssetType.Effect)
					{
						LinkRefs.Effects = big;
					}
				}
				else if (OFDMain.FileName.EndsWith(".stb") || OFDMain.FileName.EndsWith(".wad"))
				{
					BBBArchive bbb = new BBBArchive(OFDMain.FileName);
					ListViewItem NewItem = new ListViewItem(OFDMain.FileName);
					NewItem.Tag = bbb;
					lvFiles.Items.Add(NewItem);
				}
				else if (OFDMain.FileName.EndsWith("names.bin"))
				{
					NamesBINArchive names = new NamesBINArchive(OFDMain.FileName);
					ListViewItem NewItem = new ListViewItem(OFDMain.FileName);
					NewItem.Tag = names;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Names = names;
				}
				else if (OFDMain.FileName.EndsWith("game.bin") | OFDMain.FileName.EndsWith("frontend.bin") | OFDMain.FileName.EndsWith("script.bin"))
				{
					NamesBINArchive names = null;
					// There is no break, so with several names archives loaded, the last one in
					// list order is used.
					for (int i = 0; i < lvFiles.Items.Count; i++)
					{
						if (lvFiles.Items[i].Tag.GetType() == typeof(NamesBINArchive))
						{
							names = ((NamesBINArchive)lvFiles.Items[i].Tag);
						}
					}
					// Game, frontend and script bins are decoded against a names archive, so one
					// must already be in the list.
					if (names == null)
					{
						MessageBox.Show(this, "You must load names.bin before game.bin");
						return;
					}
					GameBINArchive game = new GameBINArchive(OFDMain.FileName, names);
					ListViewItem NewItem = new ListViewItem(OFDMain.FileName);
					NewItem.Tag = game;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Game = game;
				}
			}
		}

		/// <summary>
		/// Adds one game-bin entry node, grouped under a top-level node whose text equals the
		/// entry's Definition. For example, i=5 with an empty Name and Definition "X" gives "5 -
		/// (X)" under a node "X", which is created if absent.
		/// </summary>
		private void AddGameBINEntry(int i, GameBINEntry e)
		{
			TreeNode NewNode;
			if (e.Name != "")
			{
				NewNode = new TreeNode(i.ToString() + " - " + e.Name);
			}
			else 
			{
				NewNode = new TreeNode(i.ToString() + " - (" + e.Definition + ")");
			}
			NewNode.Tag = e;
			// Linear search of top-level nodes by exact text, repeated for every entry added.
			int DefinitionNodeIndex = -1;
			for (int i2 = 0; i2 < tvContents.Nodes.Count; i2++)
			{
				if (tvContents.Nodes[i2].Text == e.Definition)
				{
					DefinitionNodeIndex = i2;
					break;
				}
			}
			if (DefinitionNodeIndex > -1)
			{
				tvContents.Nodes[DefinitionNodeIndex].Nodes.Add(NewNode);
			}
			else
			{
				// Group nodes carry no Tag, so double-clicking or right-clicking them does
				// nothing.
				TreeNode DefinitionNode = new TreeNode(e.Definition);
				tvContents.Nodes.Add(DefinitionNode);
				DefinitionNode.Nodes.Add(NewNode);
			}
		}

		/// <summary>
		/// Rebuilds the tree with every entry of a game-type bin, grouped by definition.
		/// </summary>
		private void DisplayGameBINContents(GameBINArchive archive)
		{
			tvContents.BeginUpdate();
			tvContents.Nodes.Clear();
			m_CurrentDisplayed = archive;
			for (int id = 0; id < archive.EntryCount; id++)
			{
				AddGameBINEntry(id, archive[id]);
			}
			// Sorted sorts by node text, so entry labels order as strings: "10 - a" comes before
			// "2 - b". It stays on for entries added later by mniGameBINCreateEntry_Click.
			tvContents.Sorted = true;
			tvContents.EndUpdate();
		}

		/// <summary>
		/// Rebuilds the tree with one node per BBB bank, labelled by its index, each holding its
		/// entries labelled by DevSymbolName and tagged with the AssetEntry.
		/// </summary>
		private void DisplayBBBContents(BBBArchive archive)
		{
			tvContents.BeginUpdate();
			// Cleared because a previous game-bin display leaves Sorted on, and these nodes must
			// stay in bank and entry order for foundAMatch's indexes.
			tvContents.Sorted = false;
			tvContents.Nodes.Clear();
			m_CurrentDisplayed = archive;
			for (int id = 0; id < archive.Count; id++)
			{
				BBBBank bank = archive[id];
				TreeNode bankNode = new TreeNode(id.ToString());
                bankNode.Tag = bank;
				// Child nodes are built into an array and added with one AddRange per bank.
				TreeNode[] entryNodes = new TreeNode[bank.EntryCount];
				for (int entryid = 0; entryid < bank.EntryCount; entryid++)
				{
					AssetEntry entry = bank[entryid];
					entryNodes[entryid] = new TreeNode(entry.DevSymbolName);
					entryNodes[entryid].Tag = entry;
				}
				bankNode.Nodes.AddRange(entryNodes);
				tvContents.Nodes.Add(bankNode);
			}
			tvContents.EndUpdate();
		}

		/// <summary>
		/// Same layout as DisplayBBBContents, but banks are labelled by name and tagged with the
		/// BIGBank, which tvContents_MouseUp needs for the bank menu.
		/// </summary>
		private void DisplayBIGContents(BIGArchive archive)
		{
			tvContents.BeginUpdate();
			tvContents.Sorted = false;
			tvContents.Nodes.Clear();
			m_CurrentDisplayed = archive;
			for (int id = 0; id < archive.Count; id++)
			{
				BIGBank bank = archive[id];
				TreeNode bankNode = new TreeNode(bank.Name);
				bankNode.Tag = bank;
				TreeNode[] entryNodes = new TreeNode[bank.EntryCount];
				for (int entryid = 0; entryid < bank.EntryCount; entryid++)
				{
					AssetEntry entry = bank[entryid];
					entryNodes[entryid] = new TreeNode(entry.DevSymbolName);
					entryNodes[entryid].Tag = entry;
				}
				bankNode.Nodes.AddRange(entryNodes);
				tvContents.Nodes.Add(bankNode);
			}
			tvContents.EndUpdate();
		}
		
		/// <summary>
		/// A double left click shows the item's archive in the tree; any left or right press
		/// records the item in currentFile.
		/// </summary>
		private void lvFiles_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListViewItem selItem = lvFiles.GetItemAt(e.X, e.Y);
			if (selItem != null)
			{
				if (e.Button == MouseButtons.Left)
				{
					if (e.Clicks == 2 && selItem.Tag != null)
					{
                        // The Search window is closed before the tree is replaced, since its
                        // results refer to node positions.
                        if (search != null && !search.IsDisposed)
                        {
                            search.Close();
                        }
						// Matching is by exact type; names bins, sound bins and lut archives have
						// no branch, so double-clicking them leaves the tree unchanged.
						if (selItem.Tag.GetType() == typeof(BIGArchive))
						{
							DisplayBIGContents((BIGArchive)selItem.Tag);
						}
						else if (selItem.Tag.GetType() == typeof(GameBINArchive))
						{
							DisplayGameBINContents((GameBINArchive)selItem.Tag);
						}
						else if (selItem.Tag.GetType() == typeof(BBBArchive))
						{
							DisplayBBBContents((BBBArchive)selItem.Tag);
						}
                        else if (selItem.Tag.GetType() == typeof(MiscBINArchive))
                        {
                            displayMiscBin((MiscBINArchive)selItem.Tag);
                        }
                        else if (selItem.Tag.GetType() == typeof(MetDirectory))
                        {
                            displayMetDirectory((MetDirectory)selItem.Tag);
                        }
					}
					// Set on single clicks too, so a right-click menu and Quick Edit act on the
					// last pressed item.
					currentFile = selItem.Text;
				}
				else if (e.Button == MouseButtons.Right)
				{
					currentFile = selItem.Text;
				}
				// Runs for any button. The comparison is with a bare name, so only the preloaded
				// FinalAlbion.wad item enables the menu item, not one opened by full path; a
				// middle click tests the previous currentFile.
				if (selItem.Tag.GetType() == typeof(BBBArchive))
				{
					if (currentFile == "FinalAlbion.wad")
					{
						mniBBBFree.Enabled = true;
						mniBBBFree.Visible = true;
					}
					else
					{
						mniBBBFree.Enabled = false;
						mniBBBFree.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// A left press selects the node at once; a double press opens a view for its Tag, and a
		/// single press starts a copy drag carrying the Tag object.
		/// </summary>
		private void tvContents_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode selNode = tvContents.GetNodeAt(e.X, e.Y);
			if (e.Button == MouseButtons.Left && selNode != null)
			{
				tvContents.SelectedNode = selNode;
				if (e.Clicks == 2)
				{
					if (selNode.Tag != null)
					{
						if (selNode.Tag.GetType() == typeof(AssetEntry))
						{
							// Dispatch is on the exact Tag type; bank nodes and group nodes match
							// nothing here.
							DisplayAssetEntry((AssetEntry)selNode.Tag);
						}
                        else if (selNode.Tag.GetType() == typeof(MetEntry))
                        {
                            DisplayMetData((MetEntry)selNode.Tag);
                        }
						else if (selNode.Tag.GetType() == typeof(GameBINEntry))
						{
							DisplayGameBINEntry((GameBINEntry)selNode.Tag);
						}
                        else if (selNode.Tag.GetType() == typeof(MiscBINArchive))
                        {
                            // Every node of a misc bin tree carries the same archive as Tag, so
                            // the node's Index picks the word. The root "0" node is index 0 among
                            // top-level nodes and opens word 0.
                            DisplayMiscBinEntry((MiscBINArchive)selNode.Tag, selNode.Index );
                        }
					}
				}
				else if (e.Clicks == 1 && selNode.Tag != null)
				{
					// DoDragDrop blocks until the drag ends, which also happens on the first press
					// of every double-click.
					DoDragDrop(selNode.Tag, DragDropEffects.Copy);
				}
			}
		}

		/// <summary>
		/// Opens a new MDI child for every double-click, even for an entry already open.
		/// </summary>
		private void DisplayAssetEntry(AssetEntry entry)
		{
			frmBIGEntryView frm = new frmBIGEntryView(entry);
			frm.MdiParent = this;
			// MDIChildClosed acts only on game-bin views, so for this window the handler does
			// nothing.
			frm.FormClosed += new FormClosedEventHandler(MDIChildClosed);
			frm.Show();
		}

        private void DisplayMetData(MetEntry me)
        {
            frmBIGEntryView frm = new frmBIGEntryView(me);
            frm.MdiParent = this;
            frm.FormClosed += new FormClosedEventHandler(MDIChildClosed);
            frm.Show();
        }

		private void DisplayGameBINEntry(GameBINEntry entry)
		{
			frmGameBINEntryView frm = new frmGameBINEntryView(entry);
			frm.MdiParent = this;
			frm.FormClosed += new FormClosedEventHandler(MDIChildClosed);
			frm.Show();
		}

		/// <summary>
		/// The BIG context menu's Close: clears the tree if it shows this archive, closes the
		/// archive and removes its list item.
		/// </summary>
		private void mniFileClose_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(BIGArchive))
				{
					if (m_CurrentDisplayed == Selected.Tag) { tvContents.Nodes.Clear(); m_CurrentDisplayed = null; }
					((BIGArchive)Selected.Tag).Close();
					Selected.Tag = null;
					Selected.Remove();
				}
			}
		}

		/// <summary>
		/// A right release selects only the item under the cursor, so the menu handlers'
		/// SelectedItems[0] refers to the item that was clicked.
		/// </summary>
		private void lvFiles_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListViewItem selItem = lvFiles.GetItemAt(e.X, e.Y);
			if (selItem != null)
			{
				if (e.Button == MouseButtons.Left)
				{//if they left clicked, they arn't here
					// Left clicks are handled in lvFiles_MouseDown.
					return;
				}
				else if (e.Button == MouseButtons.Right)
				{//show a context menu
					lvFiles.SelectedItems.Clear();
					selItem.Selected = true;
					// Only these four types have menus; other item types get no menu.
					if (selItem.Tag.GetType() == typeof(BIGArchive))
					{
						cmBIGArchives.Show(lvFiles, new Point(e.X, e.Y));
					}
					else if (selItem.Tag.GetType() == typeof(NamesBINArchive))
					{
						cmNamesBINArchives.Show(lvFiles, new Point(e.X, e.Y));
					}
					else if (selItem.Tag.GetType() == typeof(GameBINArchive))
					{
						cmGameBINArchives.Show(lvFiles, new Point(e.X, e.Y));
					}
					else if (selItem.Tag.GetType() == typeof(BBBArchive))
					{
						cmBBBArchives.Show(lvFiles, new Point(e.X,e.Y));
					}
				}
			}
		}

		/// <summary>
		/// Writes the selected BIG archive to a chosen path; the loaded archive stays open and
		/// listed.
		/// </summary>
		private void mniRecompile_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(BIGArchive))
				{
					SaveFileDialog SaveDialog = new SaveFileDialog();
					SaveDialog.Filter = "Fable Big Archives|*.big";
					if (SaveDialog.ShowDialog(this) == DialogResult.OK)
					{
						((BIGArchive)Selected.Tag).Recompile(SaveDialog.FileName);
					}
				}
			}
		}

		private void mniApplyChanges_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Writes a new BIG file holding only entries flagged IsNew. A bank with 3 entries, 1 of
		/// them new, is written with that 1 entry under the same name, ID and block size; a bank
		/// with no new entries is left out.
		/// </summary>
		private void mniSaveChanges_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(BIGArchive))
				{
					SaveFileDialog SaveDialog = new SaveFileDialog();
					SaveDialog.Filter = "Fable Big Archives|*.big";
					if (SaveDialog.ShowDialog(this) == DialogResult.OK)
					{
						BIGArchive OriginalArchive = (BIGArchive)Selected.Tag;
						BIGArchive NewArchive = new BIGArchive(OriginalArchive.ContentType);
						for (int bankid = 0; bankid < OriginalArchive.Count; bankid++)
						{
							BIGBank OriginalBank = OriginalArchive[bankid];
							BIGBank NewBank = new BIGBank(OriginalBank.Name, OriginalBank.ID, OriginalBank.BlockSize, NewArchive);
							for (int entryid = 0; entryid < OriginalBank.EntryCount; entryid++)
							{
								// The original entry objects are passed to NewBank; no copy is
								// made here.
								if (OriginalBank[entryid].IsNew) { NewBank.AddEntry(OriginalBank[entryid]); }
							}
							if (NewBank.EntryCount > 0) { NewArchive.AddBank(NewBank); }
						}
						NewArchive.Recompile(SaveDialog.FileName);
					}
				}
			}
		}

		/// <summary>
		/// Merges a second BIG file into the selected archive: banks are matched by name and
		/// entries by ID, unmatched ones are added and matched ones have their data and dev fields
		/// overwritten.
		/// </summary>
		private void mniMerge_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(BIGArchive))
				{
					OpenFileDialog OpenDialog = new OpenFileDialog();
					OpenDialog.Filter = "Fable Big Archives|*.big";
					if (OpenDialog.ShowDialog(this) == DialogResult.OK)
					{
						BIGArchive SourceArchive = (BIGArchive)Selected.Tag;
						BIGArchive NewArchive = new BIGArchive(OpenDialog.FileName);
						for (int c = 0; c < NewArchive.Count; c++)
						{
							BIGBank NewBIGBank = NewArchive[c];
							BIGBank SourceBank = SourceArchive.FindBankByName(NewBIGBank.Name);
							if (SourceBank == null)
							{
								// A bank missing from the target is created with SourceArchive as
								// its owner.
								SourceBank = new BIGBank(NewBIGBank.Name, NewBIGBank.ID, NewBIGBank.BlockSize, SourceArchive);
							}
							for (int e2 = 0; e2 < NewBIGBank.EntryCount; e2++)
							{
								AssetEntry NewEntry = NewBIGBank[e2];
								AssetEntry SourceEntry = SourceBank.FindEntryByID(NewEntry.ID);
								if (SourceEntry == null)
								{
									// A new entry copied from the source and bound to SourceBank,
									// then added to it.
									SourceEntry = new AssetEntry(NewEntry, SourceBank);
									SourceBank.AddEntry(SourceEntry);
								}
								else
								{
									// Fields are assigned one by one onto the existing entry,
									// which keeps its own ID and bank.
									SourceEntry.Data = NewEntry.Data;
                                    SourceEntry.SubHeader = NewEntry.SubHeader;
                                    SourceEntry.Type = NewEntry.Type;
                                    SourceEntry.DevCRC = NewEntry.DevCRC;
                                    SourceEntry.DevFileType = NewEntry.DevFileType;
                                    SourceEntry.DevSources = NewEntry.DevSources;
                                    SourceEntry.DevSymbolName = NewEntry.DevSymbolName;	
								}
							}
						}
						// The merged file is closed after every value has been read from it.
						NewArchive.Close();
						// The tree is rebuilt only if it shows the target archive, so newly added
						// entries appear.
						if (m_CurrentDisplayed == SourceArchive)
						{
							DisplayBIGContents(SourceArchive);
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the selected game-type bin to a chosen path, with the loaded archive left open.
		/// </summary>
		private void mniGameBINSaveAs_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(GameBINArchive))
				{
					SaveFileDialog SaveDialog = new SaveFileDialog();
					SaveDialog.Filter = "Fable Bin Archives|*.bin";
					if (SaveDialog.ShowDialog(this) == DialogResult.OK)
					{
						((GameBINArchive)Selected.Tag).Save(SaveDialog.FileName);
					}
				}
			}
		}
		
		/// <summary>
		/// Saves the selected names archive to a chosen path.
		/// </summary>
		private void mniNamesBINSaveAs_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(NamesBINArchive))
				{
					SaveFileDialog SaveDialog = new SaveFileDialog();
					SaveDialog.Filter = "Fable Bin Archives|*.bin";
					if (SaveDialog.ShowDialog(this) == DialogResult.OK)
					{
						((NamesBINArchive)Selected.Tag).Save(SaveDialog.FileName);
					}
				}
			}
		}
		
		/// <summary>
		/// Drops the names archive from the list and clears the tree if it was shown; no Close call
		/// is made on the archive.
		/// </summary>
		private void mniNamesBINClose_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(NamesBINArchive))
				{
					if (m_CurrentDisplayed == Selected.Tag) { tvContents.Nodes.Clear(); m_CurrentDisplayed = null; }
					Selected.Tag = null;
					Selected.Remove();
				}
			}
		}
		
		/// <summary>
		/// Same as the names close, for game-type bins.
		/// </summary>
		private void mniGameBINClose_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(GameBINArchive))
				{
					if (m_CurrentDisplayed == Selected.Tag) { tvContents.Nodes.Clear(); m_CurrentDisplayed = null; }
					Selected.Tag = null;
					Selected.Remove();
				}
			}
		}
		
		/// <summary>
		/// Creates an entry from a file chosen in a dialog, whose raw bytes become the entry data
		/// under the given name and definition.
		/// </summary>
		private void mniGameBINCreateEntry_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(GameBINArchive))
				{
					GameBINArchive gvp = (GameBINArchive)Selected.Tag;
					frmNewGameBINEntry frm = new frmNewGameBINEntry();
					frm.ShowDialog(this);
					if (frm.DialogResult == DialogResult.OK)
					{
						FileStream rdr = File.OpenRead(frm.File);
						// The file length is cast to int, and the whole file is read with one Read
						// call.
						byte[] data = new byte[rdr.Length];
						rdr.Read(data, 0, (int)rdr.Length);
						rdr.Close();
						// The new entry is taken to be the last one, which is why its index is
						// EntryCount - 1 below.
						GameBINEntry NewEntry = gvp.AddEntry(frm.Name, frm.Definition, data);
						// Added to the tree only when this archive is on display; with Sorted on,
						// it is placed in text order.
						if (m_CurrentDisplayed == gvp)
						{
							AddGameBINEntry(gvp.EntryCount - 1, NewEntry);
						}
					}
				}
			}
		}

		/// <summary>
		/// Static so Main can call it before the form exists; errors are shown and swallowed.
		/// </summary>
		private static void ReloadDefinitions()
		{
		    try
            {
                Definitions = new DefinitionDB(FableExplorerDir + "\\def.xml");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error Loading XML Definitions");
            }
		}

		private void mniOptionsReload_Click(object sender, System.EventArgs e)
		{
			ReloadDefinitions();
			// Open game-bin views are redrawn so they use the reloaded definitions.
			for (int i = 0; i < MdiChildren.Length; i++)
			{
				if (MdiChildren[i].GetType() == typeof(frmGameBINEntryView))
				{
					((frmGameBINEntryView)MdiChildren[i]).RefreshDefinitionDisplay();
				}
			}
		}

		/// <summary>
		/// Only game-bin views are removed from the form's controls and disposed on close.
		/// </summary>
		private void MDIChildClosed(object sender, FormClosedEventArgs e)
		{
			if (sender.GetType() == typeof(frmGameBINEntryView))
			{
				this.Controls.Remove((frmGameBINEntryView)sender);
				((frmGameBINEntryView)sender).Dispose();
			}
		}
		
		/// <summary>
		/// Runs on the first Show in Main, after FableDir is settled. Each file gets its own try,
		/// so one missing or bad archive is reported and the rest still load.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			if ( FableDir != null )
			{
				try
				{
					// Paths are built by concatenation; graphics.big lives directly under
					// data\graphics, and textures and frontend under its pc folder.
					BIGArchive graphicsBIG = new BIGArchive(FableDir + @"data\graphics\graphics.big");
					ListViewItem NewItem = new ListViewItem("graphics.big");
					NewItem.Tag = graphicsBIG;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Graphics = graphicsBIG;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading graphics.big");
				}
				
				try
				{
					BIGArchive textureBIG = new BIGArchive(FableDir + @"data\graphics\pc\textures.big");
					ListViewItem NewItem = new ListViewItem("textures.big");
					NewItem.Tag = textureBIG;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Textures = textureBIG;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading textures.big");
				}

				try 
				{
					BIGArchive frontendBIG = new BIGArchive(FableDir + @"data\graphics\pc\frontend.big");
					ListViewItem NewItem = new ListViewItem("frontend.big");
					NewItem.Tag = frontendBIG;
					lvFiles.Items.Add(NewItem);
					LinkRefs.FrontEndBIG = frontendBIG;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading frontend.big");
				}
				
				try
				{
					// Text and dialogue archives are read from the English language folder only.
					BIGArchive textBIG = new BIGArchive(FableDir + @"data\lang\English\text.big");
					ListViewItem NewItem = new ListViewItem("text.big");
					NewItem.Tag = textBIG;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Text = textBIG;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading text.big");
				}
				
				try 
				{
					BIGArchive effectsBIG = new BIGArchive(FableDir + @"data\misc\pc\effects.big");
					ListViewItem NewItem = new ListViewItem("effects.big");
					NewItem.Tag = effectsBIG;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Effects = effectsBIG;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading effects.big");
				}

                try
                {
                    // Listed for browsing, but not stored in LinkRefs.
                    BIGArchive dlgBIG = new BIGArchive(FableDir + @"data\lang\English\dialogue.big");
                    ListViewItem NewItem = new ListViewItem("dialogue.big");
                    NewItem.Tag = dlgBIG;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading dialogue.big");
                }

				// The level archives are optional: a missing file is skipped with no message.
				if (File.Exists(FableDir + @"data\levels\FinalAlbion.wad"))
				{
					try
					{
						BBBArchive bbb = new BBBArchive(FableDir + @"data\levels\FinalAlbion.wad");
						ListViewItem NewItem = new ListViewItem("FinalAlbion.wad");
						NewItem.Tag = bbb;
						lvFiles.Items.Add(NewItem);
						LinkRefs.FinalAlbionWAD = bbb;
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, "Error loading FinalAlbion.wad");
					}
				}
				
				if (File.Exists(FableDir + @"data\levels\FinalAlbion_RT.stb"))
				{
					try
					{
						BBBArchive rt = new BBBArchive(FableDir + @"data\levels\FinalAlbion_RT.stb");
						ListViewItem NewItem = new ListViewItem("FinalAlbion_RT.stb");
						NewItem.Tag = rt;
						lvFiles.Items.Add(NewItem);
						LinkRefs.FinalAlbionSTB = rt;
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, "Error loading FinalAlbion_RT.stb");
					}
				}
								
				// Declared outside the try so the three game-type bins below receive it; if
				// names.bin fails, they are constructed with null.
				NamesBINArchive names = null;
				try
				{
				
					names = new NamesBINArchive(FableDir + @"data\CompiledDefs\names.bin");
					ListViewItem NewItem = new ListViewItem("names.bin");
					// Items are coloured only for display; no code here reads ForeColor.
					NewItem.ForeColor = Color.Red;
					NewItem.Tag = names;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Names = names;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading names.bin");
				}
				
				try
				{
					GameBINArchive script = new GameBINArchive(FableDir + @"data\CompiledDefs\script.bin", names);
					ListViewItem NewItem = new ListViewItem("script.bin");
					NewItem.Tag = script;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Script = script;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading script.bin");
				}
				
				try
				{
					GameBINArchive frontend = new GameBINArchive(FableDir + @"data\CompiledDefs\frontend.bin", names);
					ListViewItem NewItem = new ListViewItem("frontend.bin");
					NewItem.Tag = frontend;
					lvFiles.Items.Add(NewItem);
					LinkRefs.FrontEndBIN = frontend;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading frontend.bin");
				}
				
				try
				{
					GameBINArchive game = new GameBINArchive(FableDir + @"data\CompiledDefs\game.bin", names);
					ListViewItem NewItem = new ListViewItem("game.bin");
					NewItem.Tag = game;
					lvFiles.Items.Add(NewItem);
					LinkRefs.Game = game;
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error loading game.bin");
				}
                // sound folder added to ListView
                try
                {
                    // The whole sound folder is listed as one item; displayMetDirectory opens its
                    // files on double-click.
                    MetDirectory metDir = new MetDirectory(FableDir + @"data\Sound\");
                    ListViewItem NewItem = new ListViewItem("Met Files");
                    NewItem.ForeColor = Color.Green;
                    NewItem.Tag = metDir;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading sound_animation_events.bin");
                }

                try
                {
                    // Opened as a misc bin, which lvFiles_MouseDown shows through displayMiscBin.
                    MiscBINArchive bword = new MiscBINArchive(FableDir + @"data\Misc\sound_animation_events.bin");
                    ListViewItem NewItem = new ListViewItem("sound_animation_events.bin");
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading sound_animation_events.bin");
                }

                try
                {
                    MiscBINArchive bword = new MiscBINArchive(FableDir + @"data\Misc\game_animation_events.bin");
                    ListViewItem NewItem = new ListViewItem("game_animation_events.bin");
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading game_animation_events.bin");
                }

                try
                {
                    // Sound bins and lut archives are listed, but no handler here has a branch for
                    // their types.
                    Sounds_Bin bword = new Sounds_Bin(FableDir + @"data\Defs\dialoguesnds.bin");
                    ListViewItem NewItem = new ListViewItem("dialoguesnds.bin");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading dialoguesnds.bin");
                }

                try
                {
                    Sounds_Bin bword = new Sounds_Bin(FableDir + @"data\Defs\dialoguesnds2.bin");
                    ListViewItem NewItem = new ListViewItem("dialoguesnds2.bin");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading dialoguesnds2.bin");
                }

                try
                {
                    Sounds_Bin bword = new Sounds_Bin(FableDir + @"data\Defs\gamesnds.bin");
                    ListViewItem NewItem = new ListViewItem("gamesnds.bin");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading gamesnds.bin");
                }

                try
                {
                    Sounds_Bin bword = new Sounds_Bin(FableDir + @"data\Defs\scriptdialoguesnds.bin");
                    ListViewItem NewItem = new ListViewItem("scriptdialoguesnds.bin");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading scriptdialoguesnds.bin");
                }

                try
                {
                    Sounds_Bin bword = new Sounds_Bin(FableDir + @"data\Defs\scriptdialoguesnds2.bin");
                    ListViewItem NewItem = new ListViewItem("scriptdialoguesnds2.bin");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading scriptdialoguesnds2.bin");
                }

                try
                {
                    ShadowNet.Sounds_Lut.Sounds_Lut_Archive bword = new ShadowNet.Sounds_Lut.Sounds_Lut_Archive(FableDir + @"data\lang\English\Dialogue2.lut");
                    ListViewItem NewItem = new ListViewItem("Dialogue2.lut");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading Dialogue2.lut");
                }

                try
                {
                    ShadowNet.Sounds_Lut.Sounds_Lut_Archive bword = new ShadowNet.Sounds_Lut.Sounds_Lut_Archive(FableDir + @"data\lang\English\Dialogue.lut");
                    ListViewItem NewItem = new ListViewItem("Dialogue.lut");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading Dialogue.lut");
                }

                try
                {
                    ShadowNet.Sounds_Lut.Sounds_Lut_Archive bword = new ShadowNet.Sounds_Lut.Sounds_Lut_Archive(FableDir + @"data\lang\English\ScriptDialogue2.lut");
                    ListViewItem NewItem = new ListViewItem("ScriptDialogue2.lut");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading ScriptDialogue2.lut");
                }

                try
                {
                    ShadowNet.Sounds_Lut.Sounds_Lut_Archive bword = new ShadowNet.Sounds_Lut.Sounds_Lut_Archive(FableDir + @"data\lang\English\ScriptDialogue.lut");
                    ListViewItem NewItem = new ListViewItem("ScriptDialogue.lut");
                    NewItem.ForeColor = Color.Red;
                    NewItem.Tag = bword;
                    lvFiles.Items.Add(NewItem);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error loading ScriptDialogue.lut");
                }

                // This makes game.bin the current file for backup and restore. If game.bin failed
                // to load, LinkRefs.Game is null and the tree stays empty.
                currentFile = "game.bin";
				// When game.bin loaded, it is shown at once and m_CurrentDisplayed is set to it.
				if (LinkRefs.Game != null)
				{
					DisplayGameBINContents(LinkRefs.Game);
				}
			}
		}

		/// <summary>
		/// Writes every modified archive back to its own file, shows the run dialog, then reopens
		/// the BIG and BBB archives and repoints LinkRefs at the new objects.
		/// </summary>
		private void mniRunFable_Click(object sender, System.EventArgs e)
		{
			// Asset entry views are closed before their archives are recompiled and closed
			// underneath them. The children are taken once, as each Close shortens MdiChildren.
			Form[] children = MdiChildren;
			for (int id = 0; id < children.Length; id++)
			{
				if (children[id].GetType() == typeof(frmBIGEntryView))
				{
					children[id].Close();
				}
			}
			// Game-type bins are saved in this pass; names archives are saved only in the separate
			// pass after it.
			for (int id = 0; id < lvFiles.Items.Count; id++)
			{
				if (lvFiles.Items[id].Tag.GetType() == typeof(BIGArchive))
				{
					BIGArchive bigArch = (BIGArchive)lvFiles.Items[id].Tag;
					if (bigArch.HasBeenModified)
					{
						// A modified archive is recompiled to a sibling file (textures.big to
						// textures.bigx), closed so the original is released, then the original is
						// deleted and the new file renamed over it.
						bigArch.Recompile(bigArch.OriginalFileName + "x");
						bigArch.Close();
						File.Delete(bigArch.OriginalFileName);
						File.Move(bigArch.OriginalFileName + "x", bigArch.OriginalFileName);
					}
					else
					{ 
						// Unmodified archives are closed too, so all BIG files are released while
						// the dialog runs.
						bigArch.Close();
					}

                    // The tree's nodes refer to entries of an archive just closed, so the tree is
                    // emptied.
                    if (bigArch == m_CurrentDisplayed)
                    {
                        tvContents.Nodes.Clear();
                    }

				}
				// BBB archives follow the same recompile, replace or close steps as BIG archives.
				if (lvFiles.Items[id].Tag.GetType() == typeof(BBBArchive))
				{
					BBBArchive bbbArch = (BBBArchive)lvFiles.Items[id].Tag;
					if (bbbArch.HasBeenModified)
					{
						bbbArch.Recompile(bbbArch.OriginalFileName + "x");
						bbbArch.Close();
						File.Delete(bbbArch.OriginalFileName);
						File.Move(bbbArch.OriginalFileName + "x", bbbArch.OriginalFileName);
					}
					else
					{
						bbbArch.Close();

					}

                    if (bbbArch == m_CurrentDisplayed)
                    {
                        tvContents.Nodes.Clear();
                    }
				}
				if (lvFiles.Items[id].Tag.GetType() == typeof(GameBINArchive))
				{
					GameBINArchive gvsArch = (GameBINArchive)lvFiles.Items[id].Tag;
					// Game-type bins are saved in place and left open; they are not reopened
					// afterwards.
					if (gvsArch.HasBeenModified)
					{
						gvsArch.Save(gvsArch.OriginalFileName);
					}
				}
			}
			for (int id = 0; id < lvFiles.Items.Count; id++)
			{
				if (lvFiles.Items[id].Tag.GetType() == typeof(NamesBINArchive))
				{
					NamesBINArchive namesArch = (NamesBINArchive)lvFiles.Items[id].Tag;
					if (namesArch.HasBeenModified)
					{
						namesArch.Save(namesArch.OriginalFileName);
					}
				}
			}
			frmRunFable frm = new frmRunFable();
			// Modal: the reopening below happens only after this dialog closes.
			frm.ShowDialog();

			for (int id = 0; id < lvFiles.Items.Count; id++)
			{
				if (lvFiles.Items[id].Tag.GetType() == typeof(BIGArchive))
				{
					BIGArchive bigArch = (BIGArchive)lvFiles.Items[id].Tag;
					// Every BIG is reopened from its original path, modified or not, and the new
					// object replaces the Tag; dialogue.big has no LinkRefs slot, so only its Tag
					// changes.
					lvFiles.Items[id].Tag = new BIGArchive(bigArch.OriginalFileName);

					// LinkRefs slots are matched by reference to the old object, so each is moved
					// to the reopened one.
					if (bigArch == LinkRefs.Effects)
					{
						LinkRefs.Effects = (BIGArchive)lvFiles.Items[id].Tag;
					}
					else if (bigArch == LinkRefs.Graphics)
					{
						LinkRefs.Graphics = (BIGArchive)lvFiles.Items[id].Tag;
					}
					else if (bigArch == LinkRefs.Text)
					{
						LinkRefs.Text = (BIGArchive)lvFiles.Items[id].Tag;
					}
					else if (bigArch == LinkRefs.Textures)
					{
						LinkRefs.Textures = (BIGArchive)lvFiles.Items[id].Tag;
					}
					else if (bigArch == LinkRefs.FrontEndBIG)
					{
						LinkRefs.FrontEndBIG = (BIGArchive)lvFiles.Items[id].Tag;
					}
				}
				else if (lvFiles.Items[id].Tag.GetType() == typeof(BBBArchive))
				{
					// BBB archives are reopened the same way and the two level slots repointed.
					BBBArchive bbbArch = (BBBArchive)lvFiles.Items[id].Tag;
					lvFiles.Items[id].Tag = new BBBArchive(bbbArch.OriginalFileName);

					if (bbbArch == LinkRefs.FinalAlbionWAD)
					{
						LinkRefs.FinalAlbionWAD = (BBBArchive)lvFiles.Items[id].Tag;
					}
					else if (bbbArch == LinkRefs.FinalAlbionSTB)
					{
						LinkRefs.FinalAlbionSTB = (BBBArchive)lvFiles.Items[id].Tag;
					}
				}
			}
			
			// Open game-bin views are refreshed after the archives are saved and reopened.
			for (int id = 0; id < MdiChildren.Length; id++)
			{
				if (MdiChildren[id].GetType() == typeof(frmGameBINEntryView))
				{
					((frmGameBINEntryView)MdiChildren[id]).RefreshDefinitionDisplay();
				}
			}
		}

		/// <summary>
		/// A right release on a BIG bank node selects it and shows the bank menu;
		/// mniNewAssetEntry_Click relies on that selection.
		/// </summary>
		private void tvContents_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeNode selNode = tvContents.GetNodeAt(e.X, e.Y);
				if (selNode != null)
				{
					tvContents.SelectedNode = selNode;
					if (selNode.Tag != null)
					{
						// BBB bank nodes carry a BBBBank, so they get no menu.
						if (selNode.Tag.GetType() == typeof(BIGBank))
						{
							cmBIGBank.Show(tvContents, new Point(e.X, e.Y));
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Adds a new entry to the bank selected by the right-click, with an ID from GetNewID, and
		/// appends its node under that bank node.
		/// </summary>
		private void mniNewAssetEntry_Click(object sender, System.EventArgs e)
		{
			frmNewBIGEntry frm = new frmNewBIGEntry();
			frm.ShowDialog();
			if (frm.DialogResult == DialogResult.OK)
			{
				// SelectedNode was set to a BIGBank node by tvContents_MouseUp just before the
				// menu opened.
				BIGBank bank = (BIGBank)tvContents.SelectedNode.Tag;
				AssetEntry entry = new AssetEntry(frm.Name, bank.GetNewID(), frm.Type, bank);
				bank.AddEntry(entry);
				
				TreeNode NewNode = new TreeNode(entry.DevSymbolName);
				NewNode.Tag = entry;
				tvContents.SelectedNode.Nodes.Add(NewNode);
			}
		}

		/// <summary>
		/// Opened as a non-modal MDI child.
		/// </summary>
		private void mniCreateFMP_Click(object sender, System.EventArgs e)
		{
			frmCreateFableModPackage frm = new frmCreateFableModPackage();
			frm.MdiParent = this;
			frm.Show();
		}

		/// <summary>
		/// Applies a mod package to the loaded archives through Definitions and LinkRefs, then
		/// redraws the tree if it shows a game-type bin or a BIG archive.
		/// </summary>
		private void mniLoadFMP_Click(object sender, System.EventArgs e)
		{
			BackupFiles bck = new BackupFiles();
			OpenFileDialog OpenDialog = new OpenFileDialog();
			OpenDialog.Filter = "Fable Mod Package (*.fmp)|*.fmp";
			if (OpenDialog.ShowDialog() == DialogResult.OK)
			{
				FableModPackage Mod = null;
				try
				{
                    // As in Open, a compressed file is passed to decompressFMP before the package
                    // is read.
                    if (bck.checkCompression(OpenDialog.FileName))
                    {
                        bck.decompressFMP(OpenDialog.FileName);
                    }
					Mod = new FableModPackage(OpenDialog.FileName);
					// The package receives LinkRefs, so it works on the archive objects referenced
					// there.
					Mod.Apply(Definitions, LinkRefs);
					if (m_CurrentDisplayed != null)
					{
						if (m_CurrentDisplayed.GetType() == typeof(GameBINArchive))
						{
							DisplayGameBINContents((GameBINArchive)m_CurrentDisplayed);
						}
						else if (m_CurrentDisplayed.GetType() == typeof(BIGArchive))
						{
							DisplayBIGContents((BIGArchive)m_CurrentDisplayed);
						}
					}
				}
				catch (Exception ex)
				{
					// On failure the package is closed and the error shown; the finally block also
					// runs Close on both paths.
					if (Mod != null) { Mod.Close(); }
					MessageBox.Show(this, ex.Message, "Error loading FMP");
				}
				finally
				{
					if (Mod != null) { Mod.Close(); }
				}
			}
		}

		/// <summary>
		/// Writes the selected BBB archive to a chosen path, with the loaded archive left open.
		/// </summary>
		private void mniBBBRecompile_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(BBBArchive))
				{
					SaveFileDialog SaveDialog = new SaveFileDialog();
					SaveDialog.Filter = "Fable Stb Archives|*.stb;*.wad";
					if (SaveDialog.ShowDialog(this) == DialogResult.OK)
					{
						((BBBArchive)Selected.Tag).Recompile(SaveDialog.FileName);
					}
				}
			}
		}

		/// <summary>
		/// Clears the tree if it shows this archive, closes it and removes its list item.
		/// </summary>
		private void mniBBBClose_Click(object sender, System.EventArgs e)
		{
			if (lvFiles.SelectedItems.Count == 1)
			{
				ListViewItem Selected = lvFiles.SelectedItems[0];
				if (Selected.Tag.GetType() == typeof(BBBArchive))
				{
					if (m_CurrentDisplayed == Selected.Tag) { tvContents.Nodes.Clear(); m_CurrentDisplayed = null; }
					((BBBArchive)Selected.Tag).Close();
					Selected.Tag = null;
					Selected.Remove();
				}
			}
		}

		/// <summary>
		/// Keeps one Search window: it is created on first use, restored and raised while alive,
		/// and recreated once it has been closed and disposed.
		/// </summary>
		private void mniSearch_Click(object sender, System.EventArgs e)
		{
            if (search == null)
            {
                search = new Search();
                search.Show();
            }
            else
            {
                if (!search.IsDisposed)
                {
                    search.WindowState = FormWindowState.Normal;
                    search.BringToFront(); 
                    search.Show();
                }
                else
                {
                    search = new Search();
                    search.Show();
                }
            }

		}

        /// <summary>
        /// Selects a search hit by position: (2, -1) selects the third top-level node, (2, 0) that
        /// node's first child. The indexes must fit the tree now shown, or the indexer throws.
        /// </summary>
        public void foundAMatch(int parent, int child)//used to find a matching search result
        {
            if (child != -1)
            {
                tvContents.SelectedNode = tvContents.Nodes[parent].Nodes[child];
            }
            else
            {
                tvContents.SelectedNode = tvContents.Nodes[parent];
            }
        }

		private void mniMergeFMP_Click(object sender, System.EventArgs e)
		{
			frmFableModPackageMerge frm = new frmFableModPackageMerge();
			frm.MdiParent = this;
			frm.Show();
		}

        private void mniNamesBINBackup_Click(object sender, EventArgs e)
        {
            backupBin();            
        }

        private void mniGameBINBackup_Click(object sender, EventArgs e)
        {
            backupBin();
        }

        /// <summary>
        /// Backs up the file named by currentFile in the CompiledDefs folder; both backup menu
        /// items share it. With FableDir null nothing happens and no message is shown.
        /// </summary>
        private void backupBin()
        {
            BackupFiles tmp = new BackupFiles();
            if (FableDir != null)
            {
                // currentFile is a bare name for preloaded items and a full path for files opened
                // through Open, which Path.Combine keeps as it is.
                tmp.backup(Path.Combine(FableDir + "data\\CompiledDefs\\", currentFile));
                MessageBox.Show("File Has Been Backed Up");
            }
        }

        /// <summary>
        /// Restores the CompiledDefs file named by currentFile; any exception is reported under the
        /// title "File Does Not Exist".
        /// </summary>
        private void restoreBin()
        {
            try
            {
                BackupFiles tmp = new BackupFiles();
                if (FableDir != null)
                {

                    // Same path rule as backupBin: "game.bin" becomes FableDir +
                    // "data\CompiledDefs\game.bin".
                    tmp.restore(Path.Combine(FableDir + "data\\CompiledDefs\\", currentFile));
                    MessageBox.Show("File Has Been Restored, Please Restart Fable Explorer Before Doing Further Editting");
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "File Does Not Exist");
            }        
        }

        private void mniGameBINRestore_Click(object sender, EventArgs e)
        {
            restoreBin();
        }

        private void mniNamesBINRestore_Click(object sender, EventArgs e)
        {
            restoreBin();
        }

        private void mnBBBQuickEdit_Click(object sender, EventArgs e)
        {
            // The quick-edit window receives currentFile, the last pressed item's text.
            frmQuickEditMenu frm = new frmQuickEditMenu(currentFile);
			frm.MdiParent = this;
			frm.Show();
        }

        /// <summary>
        /// Shows a misc bin as one root node "0" whose children read "ID n", where n comes from
        /// returnID for each word index.
        /// </summary>
        private void displayMiscBin(MiscBINArchive mbArchive)
        {
            tvContents.BeginUpdate();
            tvContents.Sorted = false;
            tvContents.Nodes.Clear();
            m_CurrentDisplayed = mbArchive;
            TreeNode bankNode = new TreeNode("0");
            bankNode.Tag = mbArchive;
            TreeNode[] wordNodes = new TreeNode[mbArchive.getCount()];
            for (int wordid = 0; wordid < mbArchive.getCount(); wordid++)
            {
                int id = mbArchive.returnID(wordid);
                wordNodes[wordid] = new TreeNode("ID " + id.ToString());
                // Every child is tagged with the archive itself, so tvContents_MouseDown passes
                // the node's Index to pick the word.
                wordNodes[wordid].Tag = mbArchive;
            }
            bankNode.Nodes.AddRange(wordNodes);
            tvContents.Nodes.Add(bankNode);
            tvContents.EndUpdate();

        }

        private void DisplayMiscBinEntry(MiscBINArchive mbArchive, int index)
        {
            frmMiscBin frm = new frmMiscBin(mbArchive, index);
            frm.MdiParent = this;
            frm.FormClosed += new FormClosedEventHandler(MDIChildClosed);
            frm.Show();
        }

        /// <summary>
        /// Shows a sound folder: one node per file from the directory, each holding its met
        /// entries. A MetArchive is built for every file each time this runs.
        /// </summary>
        private void displayMetDirectory(MetDirectory md)
        {
            tvContents.BeginUpdate();
            tvContents.Sorted = false;
            tvContents.Nodes.Clear();
            m_CurrentDisplayed = md;
            string file;
            int len;
            MetEntry me;
            MetArchive ma;
            for (int i = 0; i < md.returnCount(); i++)
            {
                file = md.returnPath(i);
                ma = new MetArchive(file);

                // Keeps the text after the last backslash: "...\Sound\a.met" gives "a.met". With
                // no backslash, LastIndexOf gives -1, len becomes 0 and the whole string is kept.
                len = file.LastIndexOf("\\") + 1;
                file = file.Substring(len, file.Length - len);

                TreeNode bankNode = new TreeNode(file);
                bankNode.Tag = ma;
                TreeNode[] metNodes = new TreeNode[ma.returnCount()];
                // Met entries are numbered from 1: entry j goes to array slot j-1, so a file with
                // 3 entries fills slots 0 to 2 with entries 1 to 3.
                for (int j = 1; j < ma.returnCount() + 1; j++)
                {
                    me = new MetEntry(ma, j);
                    metNodes[j - 1] = new TreeNode(ma.getShortString(j));
                    metNodes[j - 1].Tag = me;
                }
                bankNode.Nodes.AddRange(metNodes);
                tvContents.Nodes.Add(bankNode);
            }
            tvContents.EndUpdate();
        }




    }
}

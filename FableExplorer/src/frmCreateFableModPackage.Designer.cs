namespace FableExplorer
{
    partial class frmCreateFableModPackage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lvEntries = new System.Windows.Forms.ListView();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(446, 28);
            this.label1.TabIndex = 0;
            this.label1.Text = "Drag entries from the tree of the main window into the box below, then save them as" +
    " a Fable Mod Package.";
            // 
            // lvEntries
            // 
            this.lvEntries.AllowDrop = true;
            this.lvEntries.Location = new System.Drawing.Point(15, 44);
            this.lvEntries.Name = "lvEntries";
            this.lvEntries.Size = new System.Drawing.Size(443, 215);
            this.lvEntries.TabIndex = 1;
            this.lvEntries.UseCompatibleStateImageBehavior = false;
            this.lvEntries.View = System.Windows.Forms.View.List;
            this.lvEntries.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvEntries_DragEnter);
            this.lvEntries.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvEntries_DragDrop);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(190, 271);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(91, 22);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmCreateFableModPackage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 305);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lvEntries);
            this.Controls.Add(this.label1);
            this.Name = "frmCreateFableModPackage";
            this.Text = "Create Fable Mod Package";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvEntries;
        private System.Windows.Forms.Button btnSave;
    }
}

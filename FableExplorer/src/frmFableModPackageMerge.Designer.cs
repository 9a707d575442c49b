namespace FableExplorer
{
    partial class frmFableModPackageMerge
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
            this.lvFileNames = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.btnMerge = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvFileNames
            // 
            this.lvFileNames.AllowDrop = true;
            this.lvFileNames.Location = new System.Drawing.Point(15, 60);
            this.lvFileNames.Name = "lvFileNames";
            this.lvFileNames.Size = new System.Drawing.Size(443, 199);
            this.lvFileNames.TabIndex = 1;
            this.lvFileNames.UseCompatibleStateImageBehavior = false;
            this.lvFileNames.View = System.Windows.Forms.View.List;
            this.lvFileNames.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmFableModPackageMerge_DragEnter);
            this.lvFileNames.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmFableModPackageMerge_DragDrop);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(466, 28);
            this.label1.TabIndex = 2;
            this.label1.Text = "Drag Fable Mod Packages (FMPs) from outside of Fable Explorer and place into box " +
    "below. When you are ready hit the merge button to combine the FMPs";
            // 
            // btnMerge
            // 
            this.btnMerge.Enabled = false;
            this.btnMerge.Location = new System.Drawing.Point(65, 287);
            this.btnMerge.Name = "btnMerge";
            this.btnMerge.Size = new System.Drawing.Size(91, 22);
            this.btnMerge.TabIndex = 3;
            this.btnMerge.Text = "Merge";
            this.btnMerge.UseVisualStyleBackColor = true;
            this.btnMerge.Click += new System.EventHandler(this.btnMerge_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(296, 287);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(91, 22);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmFableModPackageMerge
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 321);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnMerge);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lvFileNames);
            this.Name = "frmFableModPackageMerge";
            this.Text = "Merge Fable Mod Package";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvFileNames;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnMerge;
        private System.Windows.Forms.Button btnClose;
    }
}

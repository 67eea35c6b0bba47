namespace MergeDEVFiles
{

	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	partial class FrmMain : System.Windows.Forms.Form
	{
		[System.Runtime.CompilerServices.AccessedThroughProperty("MenuStrip1")]
		private System.Windows.Forms.MenuStrip _MenuStrip1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("FileToolStripMenuItem")]
		private System.Windows.Forms.ToolStripMenuItem _FileToolStripMenuItem;
		[System.Runtime.CompilerServices.AccessedThroughProperty("ExitToolStripMenuItem")]
		private System.Windows.Forms.ToolStripMenuItem _ExitToolStripMenuItem;
		[System.Runtime.CompilerServices.AccessedThroughProperty("OpenFileDialog1")]
		private System.Windows.Forms.OpenFileDialog _OpenFileDialog1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("DEVName1")]
		private System.Windows.Forms.TextBox _DEVName1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("BtnFile1")]
		private System.Windows.Forms.Button _BtnFile1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("DEVName2")]
		private System.Windows.Forms.TextBox _DEVName2;
		[System.Runtime.CompilerServices.AccessedThroughProperty("Label2")]
		private System.Windows.Forms.Label _Label2;
		[System.Runtime.CompilerServices.AccessedThroughProperty("Label1")]
		private System.Windows.Forms.Label _Label1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("BtnFile2")]
		private System.Windows.Forms.Button _BtnFile2;
		[System.Runtime.CompilerServices.AccessedThroughProperty("btnMerge")]
		private System.Windows.Forms.Button _btnMerge;
		[System.Runtime.CompilerServices.AccessedThroughProperty("Label3")]
		private System.Windows.Forms.Label _Label3;
		[System.Runtime.CompilerServices.AccessedThroughProperty("DEVOutputName")]
		private System.Windows.Forms.TextBox _DEVOutputName;
		[System.Runtime.CompilerServices.AccessedThroughProperty("SaveFileDialog1")]
		private System.Windows.Forms.SaveFileDialog _SaveFileDialog1;

		//Form überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try {
				if (disposing && components != null) {
					components.Dispose();
				}
			} finally {
				base.Dispose(disposing);
			}
		}

		//Für den Windows Form-Designer ist die folgende Prozedur erforderlich
		//Kann mit dem Windows Form-Designer modifiziert werden.  
		//Verwenden Sie nicht den Code-Editor zur Bearbeitung.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.MenuStrip1 = new System.Windows.Forms.MenuStrip();
			this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.DEVName1 = new System.Windows.Forms.TextBox();
			this.BtnFile1 = new System.Windows.Forms.Button();
			this.DEVName2 = new System.Windows.Forms.TextBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label1 = new System.Windows.Forms.Label();
			this.BtnFile2 = new System.Windows.Forms.Button();
			this.btnMerge = new System.Windows.Forms.Button();
			this.Label3 = new System.Windows.Forms.Label();
			this.DEVOutputName = new System.Windows.Forms.TextBox();
			this.SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.MenuStrip1.SuspendLayout();
			this.SuspendLayout();
			//
			//MenuStrip1
			//
			this.MenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.FileToolStripMenuItem });
			this.MenuStrip1.Location = new System.Drawing.Point(0, 0);
			this.MenuStrip1.Name = "MenuStrip1";
			this.MenuStrip1.Size = new System.Drawing.Size(761, 24);
			this.MenuStrip1.TabIndex = 2;
			this.MenuStrip1.Text = "MenuStrip1";
			//
			//FileToolStripMenuItem
			//
			this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ExitToolStripMenuItem });
			this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
			this.FileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.FileToolStripMenuItem.Text = "&File";
			//
			//ExitToolStripMenuItem
			//
			this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
			this.ExitToolStripMenuItem.Size = new System.Drawing.Size(93, 22);
			this.ExitToolStripMenuItem.Text = "E&xit";
			//
			//OpenFileDialog1
			//
			this.OpenFileDialog1.Filter = "Railway Operations Simulator DEV files|*.dev";
			this.OpenFileDialog1.InitialDirectory = "C:\\";
			this.OpenFileDialog1.Title = "Select a DEVELOPMENT File";
			//
			//DEVName1
			//
			this.DEVName1.Enabled = false;
			this.DEVName1.Location = new System.Drawing.Point(178, 43);
			this.DEVName1.Name = "DEVName1";
			this.DEVName1.Size = new System.Drawing.Size(423, 20);
			this.DEVName1.TabIndex = 3;
			this.DEVName1.Text = "<no selection>";
			//
			//BtnFile1
			//
			this.BtnFile1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.BtnFile1.Location = new System.Drawing.Point(607, 40);
			this.BtnFile1.Name = "BtnFile1";
			this.BtnFile1.Size = new System.Drawing.Size(38, 32);
			this.BtnFile1.TabIndex = 5;
			this.BtnFile1.Text = ". . .";
			this.BtnFile1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.BtnFile1.UseVisualStyleBackColor = true;
			//
			//DEVName2
			//
			this.DEVName2.Enabled = false;
			this.DEVName2.Location = new System.Drawing.Point(178, 79);
			this.DEVName2.Name = "DEVName2";
			this.DEVName2.Size = new System.Drawing.Size(423, 20);
			this.DEVName2.TabIndex = 6;
			this.DEVName2.Text = "<no selection>";
			//
			//Label2
			//
			this.Label2.Location = new System.Drawing.Point(104, 86);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(65, 13);
			this.Label2.TabIndex = 7;
			this.Label2.Text = ".DEV File 2";
			//
			//Label1
			//
			this.Label1.Location = new System.Drawing.Point(104, 46);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(68, 13);
			this.Label1.TabIndex = 4;
			this.Label1.Text = ".DEV File 1";
			//
			//BtnFile2
			//
			this.BtnFile2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.BtnFile2.Location = new System.Drawing.Point(607, 76);
			this.BtnFile2.Name = "BtnFile2";
			this.BtnFile2.Size = new System.Drawing.Size(38, 32);
			this.BtnFile2.TabIndex = 8;
			this.BtnFile2.Text = ". . .";
			this.BtnFile2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.BtnFile2.UseVisualStyleBackColor = true;
			//
			//btnMerge
			//
			this.btnMerge.Location = new System.Drawing.Point(332, 199);
			this.btnMerge.Name = "btnMerge";
			this.btnMerge.Size = new System.Drawing.Size(114, 31);
			this.btnMerge.TabIndex = 9;
			this.btnMerge.Text = "Merge Files";
			this.btnMerge.UseVisualStyleBackColor = true;
			//
			//Label3
			//
			this.Label3.Location = new System.Drawing.Point(104, 121);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(96, 20);
			this.Label3.TabIndex = 11;
			this.Label3.Text = "Output .DEV File:";
			//
			//DEVOutputName
			//
			this.DEVOutputName.Enabled = false;
			this.DEVOutputName.Location = new System.Drawing.Point(206, 118);
			this.DEVOutputName.Name = "DEVOutputName";
			this.DEVOutputName.Size = new System.Drawing.Size(395, 20);
			this.DEVOutputName.TabIndex = 10;
			this.DEVOutputName.Text = "<no selection>";
			//
			//FrmMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(761, 291);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.DEVOutputName);
			this.Controls.Add(this.btnMerge);
			this.Controls.Add(this.BtnFile2);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.DEVName2);
			this.Controls.Add(this.BtnFile1);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.DEVName1);
			this.Controls.Add(this.MenuStrip1);
			this.MainMenuStrip = this.MenuStrip1;
			this.Name = "FrmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Railroad Operations Simulator - Merge two Development Files";
			this.MenuStrip1.ResumeLayout(false);
			this.MenuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal virtual System.Windows.Forms.MenuStrip MenuStrip1 {
			get { return _MenuStrip1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _MenuStrip1 = value; }
		}

		internal virtual System.Windows.Forms.ToolStripMenuItem FileToolStripMenuItem {
			get { return _FileToolStripMenuItem; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _FileToolStripMenuItem = value; }
		}

		internal virtual System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem {
			get { return _ExitToolStripMenuItem; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				System.EventHandler obj = this.ExitToolStripMenuItem_Click;
				if (this._ExitToolStripMenuItem != null) {
					this._ExitToolStripMenuItem.Click -= obj;
				}
				this._ExitToolStripMenuItem = value;
				if (this._ExitToolStripMenuItem != null) {
					this._ExitToolStripMenuItem.Click += obj;
				}
			}
		}

		internal virtual System.Windows.Forms.OpenFileDialog OpenFileDialog1 {
			get { return _OpenFileDialog1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _OpenFileDialog1 = value; }
		}

		internal virtual System.Windows.Forms.TextBox DEVName1 {
			get { return _DEVName1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _DEVName1 = value; }
		}

		internal virtual System.Windows.Forms.Button BtnFile1 {
			get { return _BtnFile1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				System.EventHandler obj = this.BtnFile1_Click;
				if (this._BtnFile1 != null) {
					this._BtnFile1.Click -= obj;
				}
				this._BtnFile1 = value;
				if (this._BtnFile1 != null) {
					this._BtnFile1.Click += obj;
				}
			}
		}

		internal virtual System.Windows.Forms.TextBox DEVName2 {
			get { return _DEVName2; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _DEVName2 = value; }
		}

		internal virtual System.Windows.Forms.Label Label2 {
			get { return _Label2; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _Label2 = value; }
		}

		internal virtual System.Windows.Forms.Label Label1 {
			get { return _Label1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _Label1 = value; }
		}

		internal virtual System.Windows.Forms.Button BtnFile2 {
			get { return _BtnFile2; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				System.EventHandler obj = this.BtnFile2_Click;
				if (this._BtnFile2 != null) {
					this._BtnFile2.Click -= obj;
				}
				this._BtnFile2 = value;
				if (this._BtnFile2 != null) {
					this._BtnFile2.Click += obj;
				}
			}
		}

		internal virtual System.Windows.Forms.Button btnMerge {
			get { return _btnMerge; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				System.EventHandler obj = this.BtnMerge_Click;
				if (this._btnMerge != null) {
					this._btnMerge.Click -= obj;
				}
				this._btnMerge = value;
				if (this._btnMerge != null) {
					this._btnMerge.Click += obj;
				}
			}
		}

		internal virtual System.Windows.Forms.Label Label3 {
			get { return _Label3; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _Label3 = value; }
		}

		internal virtual System.Windows.Forms.TextBox DEVOutputName {
			get { return _DEVOutputName; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _DEVOutputName = value; }
		}

		internal virtual System.Windows.Forms.SaveFileDialog SaveFileDialog1 {
			get { return _SaveFileDialog1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _SaveFileDialog1 = value; }
		}
	}
}

/*
 * Shows a modal warning before an import and lets the user turn it off for later imports.
 * ShowIfNeed opens the dialog only while the application's flag is on. butOk_Click stores the
 * inverted tick box and sets the result to OK, and ShowIfNeed then copies the
 * IsImportWarningEnable value back to the application.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ManualDataImporter
{
	public class frmWarningBeforeImport : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.CheckBox cheDisableShowIt;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWarningBeforeImport));
			this.butOk = new System.Windows.Forms.Button();
			this.cheDisableShowIt = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// butOk
			// 
			this.butOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butOk.Location = new System.Drawing.Point(196, 116);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 0;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			this.butOk.Click += new System.EventHandler(this.butOk_Click);
			// 
			// cheDisableShowIt
			// 
			this.cheDisableShowIt.AutoSize = true;
			this.cheDisableShowIt.Location = new System.Drawing.Point(12, 145);
			this.cheDisableShowIt.Name = "cheDisableShowIt";
			this.cheDisableShowIt.Size = new System.Drawing.Size(190, 17);
			this.cheDisableShowIt.TabIndex = 1;
			this.cheDisableShowIt.Text = "Příště již tuto zprávu nezobrazovat";
			this.cheDisableShowIt.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(113, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(350, 91);
			this.label1.TabIndex = 2;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::ManualDataImporter.Properties.Resources.stop;
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(95, 91);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// frmWarningBeforeImport
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butOk;
			this.ClientSize = new System.Drawing.Size(466, 176);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cheDisableShowIt);
			this.Controls.Add(this.butOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmWarningBeforeImport";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Upozornění";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;

		/// <summary>
		/// Defaults to enabled, so a dialog that is never confirmed reports the warning as still
		/// on.
		/// </summary>
		private bool _IsImportWarningEnable = true;

		#region constructors

		public frmWarningBeforeImport()
		{
			InitializeComponent();
		}
		#endregion
    
		#region  methods

		/// <summary>
		/// Does nothing while the flag is false, so once turned off the dialog stays hidden until
		/// the application's flag becomes true again.
		/// </summary>
		internal static void ShowIfNeed(CApplication application)
		{
			if(application.IsImportWarningEnable)
			{
				frmWarningBeforeImport frm = new frmWarningBeforeImport();
				// Only OK stores the choice. The button, Enter and Esc all run butOk_Click.
				// Closing from the title bar leaves the setting unchanged.
				if(frm.ShowDialog() == DialogResult.OK)
				{
					application.IsImportWarningEnable = frm.IsImportWarningEnable;
				}
				// A new form is made on each call and disposed here, after its value has been
				// read.
				frm.Dispose();
			}
		}

		#endregion	
    
		#region Events Handlers - Event Source = Designer

		private void butOk_Click(object sender, System.EventArgs e)
		{
			// The tick box asks not to show the warning again, so it is inverted here.
			_IsImportWarningEnable = !cheDisableShowIt.Checked;
			// Replaces the Cancel result the button itself gives the form, so ShowIfNeed sees OK.
			this.DialogResult = DialogResult.OK;
		}

		#endregion

		public bool IsImportWarningEnable
		{
			get{return _IsImportWarningEnable;}
		}
	}
}

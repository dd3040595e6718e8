using System;
using System.Reflection;
using System.Windows.Forms;

namespace IDEA.Forms
{
	/// <summary>
	/// Informace o aplikaci: název, verze a copyright z atributů spuštěného programu.
	/// </summary>
	public class frmAboutForm : System.Windows.Forms.Form
	{
		#region designer generate code

		private System.Windows.Forms.Label labTitle;
		private System.Windows.Forms.Label labVersion;
		private System.Windows.Forms.Label labCopyright;
		private System.Windows.Forms.Button butOk;

		private void InitializeComponent()
		{
			this.labTitle = new System.Windows.Forms.Label();
			this.labVersion = new System.Windows.Forms.Label();
			this.labCopyright = new System.Windows.Forms.Label();
			this.butOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labTitle
			// 
			this.labTitle.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
			this.labTitle.Location = new System.Drawing.Point(12, 12);
			this.labTitle.Name = "labTitle";
			this.labTitle.Size = new System.Drawing.Size(316, 24);
			this.labTitle.TabIndex = 1;
			// 
			// labVersion
			// 
			this.labVersion.Location = new System.Drawing.Point(12, 44);
			this.labVersion.Name = "labVersion";
			this.labVersion.Size = new System.Drawing.Size(316, 16);
			this.labVersion.TabIndex = 2;
			// 
			// labCopyright
			// 
			this.labCopyright.Location = new System.Drawing.Point(12, 64);
			this.labCopyright.Name = "labCopyright";
			this.labCopyright.Size = new System.Drawing.Size(316, 16);
			this.labCopyright.TabIndex = 3;
			// 
			// butOk
			// 
			this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butOk.Location = new System.Drawing.Point(253, 92);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 23);
			this.butOk.TabIndex = 0;
			this.butOk.Text = "OK";
			this.butOk.UseVisualStyleBackColor = true;
			// 
			// frmAboutForm
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butOk;
			this.ClientSize = new System.Drawing.Size(340, 127);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.labTitle);
			this.Controls.Add(this.labVersion);
			this.Controls.Add(this.labCopyright);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAboutForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		#endregion

		#region constructors

		public frmAboutForm()
		{
			InitializeComponent();

			// Started from a test host or another program, there may be no entry assembly.
			Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
			AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));

			// When the title attribute is missing or empty, the assembly's simple name is shown
			// instead, and the window caption reuses whatever text the label got.
			labTitle.Text = title != null && title.Title.Length > 0 ? title.Title : assembly.GetName().Name;
			labVersion.Text = "Verze " + assembly.GetName().Version;
			labCopyright.Text = copyright != null ? copyright.Copyright : string.Empty;
			this.Text = "O aplikaci " + labTitle.Text;
		}
		#endregion

		#region methods

		public static void ShowAbout()
		{
			using(frmAboutForm frm = new frmAboutForm())
			{
				// OK is both the accept and the cancel button, so Enter and Esc both close the
				// dialog.
				frm.ShowDialog();
			}
		}

		#endregion
	}
}

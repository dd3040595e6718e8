/*
 * Displays measuring programs as top-level tree nodes, with their registrations as checkable child
 * nodes. The initial ticks come from the registration collection passed in. A program node is
 * ticked only when all of its registrations are ticked, and ticking a program node sets the same
 * state on all of its registrations. When the form closes, the passed collection is rebuilt from
 * the ticked registration nodes. The AfterCheck handler is detached whenever code changes ticks
 * itself, so those changes do not re-enter Recheck.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ManualDataImporter
{
	/// <summary>
	/// Pro vyber, ktere registrace se budou nacitat.
	/// </summary>
	public class frmRegistrationSelect : System.Windows.Forms.Form
	{
		#region PRVKY DESIGNER

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TreeView lisItemColl;
		private System.Windows.Forms.Label labCount;
		private System.Windows.Forms.Button butClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IDEA.Forms.RealPosition realPosition1;
		#endregion        

		#region CONSTRUCTORS

		/// <summary>
		/// Konstruktor pro Designer.
		/// </summary>
		public frmRegistrationSelect()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Konstruktor pro aplikaci.
		/// </summary>
		internal frmRegistrationSelect(CApplication application, CRegistrationColl registrationColl) : this()
		{
			// The same collection is both the input and the output: FormClosed replaces its
			// contents in place.
			_Application = application;
			_RegistrationColl =registrationColl;
		}
		#endregion

		#region METHODS

		/// <summary>
		/// vypise merici programy a jejich registrace v stromove forme.
		/// </summary>
		/// <param name="treeView"></param>
		/// <param name="application"></param>
		private void ShowMeasuringProgramInTreeView(System.Windows.Forms.TreeView treeView, CApplication application)
		{
			// The AfterCheck handler is attached only at the end of this method, so an early
			// return leaves ticks without propagation or recount, and closing then empties the
			// collection.
			if(application.MeasuringProgramColl == null)
				return;

			//odpoji obsluhu udalosti
			lisItemColl.AfterCheck -= new TreeViewEventHandler(lisItemColl_AfterCheck);

			//vymaz predeslou listu
			treeView.Nodes.Clear();

			//vykresleni
			System.Drawing.Font registrationFont = new Font(treeView.Font, FontStyle.Regular);
			// The tree font becomes bold for program nodes, while registration nodes keep the
			// regular copy through NodeFont.
			treeView.Font = new Font(treeView.Font, FontStyle.Bold);
			
			foreach(CMeasuringProgram mp in application.MeasuringProgramColl)
			{
				TreeNode mpNode = new TreeNode
				{
					Text = mp.ToString(),
					Tag = mp,
				};
				treeView.Nodes.Add(mpNode);

				foreach(CRegistration reg in mp.RegistrationColl)
				{
					TreeNode regNode = new TreeNode
					{
						Text = reg.ToString(),
						Tag = reg,
						NodeFont = registrationFont,
						ImageIndex = 2,
						SelectedImageIndex = 3,
						Checked = _RegistrationColl.Exists(reg)
					};
					mpNode.Nodes.Add(regNode);
				}
				//oprava oznacovani parenda prvku
				RecheckMPNode(mpNode);
			}

			treeView.ExpandAll();
			if(treeView.Nodes.Count > 0)
				//focus na prvni polozku
				treeView.SelectedNode = treeView.Nodes[0];
			treeView.Focus();
			
			//spocita zvolene registrace
			Recount();

			//pripoji obsluhu udalosti
			lisItemColl.AfterCheck += new TreeViewEventHandler(lisItemColl_AfterCheck);
		}

		/// <summary>
		/// Pocet zvolenych registraci.
		/// </summary>
		private void Recount()
		{
			// Only second-level nodes are counted, so ticked program nodes never add to the total.
			int i = 0;
			foreach(TreeNode mpNode in lisItemColl.Nodes)
			{
				foreach(TreeNode regNode in mpNode.Nodes)
				{
					if(regNode.Checked)
						i++;
				}
			}
			labCount.Text = String.Format("Počet: {0}", i);
		}

		/// <summary>
		/// Oprava zaskrtnutiuz u Parent a Childs
		/// </summary>
		private void Recheck(TreeNode node)
		{
			// Setting Checked from code raises AfterCheck again, so without this detach every
			// child change would call Recheck once more.
			lisItemColl.AfterCheck -= new TreeViewEventHandler(lisItemColl_AfterCheck);
			// For example, ticking a program ticks all of its registrations, while unticking one
			// registration unticks its program.
			if(node.Tag is CMeasuringProgram)
				RecheckRegNode(node);
			else if(node.Tag is CRegistration)
				RecheckMPNode(node.Parent);
			Recount();
			lisItemColl.AfterCheck += new TreeViewEventHandler(lisItemColl_AfterCheck);
		}
	
		/// <summary>
		/// Oprava zaskrtnuti u registracnich elemnetu
		/// </summary>
		private void RecheckMPNode(TreeNode node)
		{
			// The node starts ticked, and the first unticked child clears it.
			node.Checked = true;
			foreach(TreeNode regNode in node.Nodes)
			{
				if(regNode.Checked == false)
				{
					node.Checked = false;
					break;
				}
			}
		}
	
		/// <summary>
		/// Oprava zaskrtnuti u systemovych elementu
		/// </summary>
		private void RecheckRegNode(TreeNode node)
		{
			foreach(TreeNode regNode in node.Nodes)
				regNode.Checked = node.Checked;
		}

		#endregion

		#region EVENT HANDLE METHODS

		/// <summary>
		/// Kliknuti na close button
		/// </summary>
		private void butClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Nacteni formulare
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmRegistrationSelect_Load(object sender, System.EventArgs e)
		{
			lisItemColl.Visible = false;
			ShowMeasuringProgramInTreeView(lisItemColl, _Application);
			lisItemColl.Visible = true;
		}

		/// <summary>
		/// Po zaskrtnuti polozky
		/// </summary>
		private void lisItemColl_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			Recheck(e.Node);
		}
		
		/// <summary>
		/// pri uzavreni formulare
		/// </summary>
		private void frmRegistrationSelect_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// This runs on any close, including Escape or the Cancel-result button, so the
			// selection is saved in every case. Registrations outside the tree are dropped.
			_RegistrationColl.Clear();
			foreach(TreeNode mpNode in lisItemColl.Nodes)
			{
				foreach(TreeNode regNode in mpNode.Nodes)
				{
					if(regNode.Checked)
						_RegistrationColl.Add(regNode.Tag as CRegistration);
				}
			}
		}
		#endregion

		#region Windows designer created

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
		#endregion

		#region Window Designed created

		private System.ComponentModel.IContainer components;

		private CApplication _Application;
		private CRegistrationColl _RegistrationColl;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRegistrationSelect));
			this.panel1 = new System.Windows.Forms.Panel();
			this.labCount = new System.Windows.Forms.Label();
			this.butClose = new System.Windows.Forms.Button();
			this.lisItemColl = new System.Windows.Forms.TreeView();
			this.realPosition1 = new IDEA.Forms.RealPosition(this.components);
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.labCount);
			this.panel1.Controls.Add(this.butClose);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 420);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(284, 34);
			this.panel1.TabIndex = 1;
			// 
			// labCount
			// 
			this.labCount.AutoSize = true;
			this.labCount.Location = new System.Drawing.Point(7, 10);
			this.labCount.Name = "labCount";
			this.labCount.Size = new System.Drawing.Size(47, 13);
			this.labCount.TabIndex = 0;
			this.labCount.Text = "Počet: 0";
			// 
			// butClose
			// 
			this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butClose.Location = new System.Drawing.Point(206, 5);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(71, 24);
			this.butClose.TabIndex = 1;
			this.butClose.Text = "&Zavřít";
			this.butClose.UseVisualStyleBackColor = true;
			this.butClose.Click += new System.EventHandler(this.butClose_Click);
			// 
			// lisItemColl
			// 
			this.lisItemColl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lisItemColl.CheckBoxes = true;
			this.lisItemColl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lisItemColl.FullRowSelect = true;
			this.lisItemColl.Location = new System.Drawing.Point(0, 0);
			this.lisItemColl.Name = "lisItemColl";
			this.lisItemColl.Size = new System.Drawing.Size(284, 420);
			this.lisItemColl.TabIndex = 0;
			// 
			// realPosition1
			// 
			this.realPosition1.SetRestoreLocation(this, true);
			// 
			// frmRegistrationSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butClose;
			this.ClientSize = new System.Drawing.Size(284, 454);
			this.Controls.Add(this.lisItemColl);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRegistrationSelect";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Seznam vybraných registrací";
			this.Load += new System.EventHandler(this.frmRegistrationSelect_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmRegistrationSelect_FormClosed);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}

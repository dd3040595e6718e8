using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IDEA.Forms
{
	/// <summary>
	/// Malé modální okno s textem a ukazatelem průběhu. Operace běží v jiném vlákně a hlásí se
	/// přes IProgressCallback; volání se předávají do vlákna okna (Invoke). Volání, která přijdou
	/// dřív, než okno má handle, se uloží a provedou se po jeho vytvoření, v pořadí.
	/// </summary>
	public class frmProgressWindow : Form, IProgressCallback
	{
		private readonly Label labText;
		private readonly ProgressBar prgBar;
		private readonly Button butCancel;
		private readonly Queue<MethodInvoker> m_Pending = new Queue<MethodInvoker> ();
		private bool m_IsReady;

		public frmProgressWindow ()
		{
			labText = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft };
			prgBar = new ProgressBar { Dock = DockStyle.Fill };
			butCancel = new Button { Dock = DockStyle.Right, Text = "Storno", Width = 75, DialogResult = DialogResult.Cancel };

			SuspendLayout ();
			ClientSize = new Size (400, 55);
			Controls.Add (prgBar);
			Controls.Add (butCancel);
			Controls.Add (labText);
			CancelButton = butCancel;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout (false);
		}

		/// <summary>
		/// Zobrazí nebo skryje tlačítko Storno (zavře okno).
		/// </summary>
		public bool EnableCancelButton
		{
			set { butCancel.Visible = value; }
		}

		protected override void OnHandleCreated (EventArgs e)
		{
			base.OnHandleCreated (e);
			lock (m_Pending) {
				// Queued calls go ahead of any later Invoke, because both use the window's message queue.
				while (m_Pending.Count > 0)
					BeginInvoke (m_Pending.Dequeue ());
				m_IsReady = true;
			}
		}

		protected override void OnHandleDestroyed (EventArgs e)
		{
			lock (m_Pending)
				m_IsReady = false;
			base.OnHandleDestroyed (e);
		}

		private void Post (MethodInvoker action)
		{
			lock (m_Pending) {
				if (! m_IsReady) {
					m_Pending.Enqueue (action);
					return;
				}
			}
			if (InvokeRequired)
				Invoke (action);
			else
				action ();
		}

		#region IProgressCallback
		public void Begin ()
		{
			Post (delegate { prgBar.Style = ProgressBarStyle.Marquee; });
		}

		public void Begin (int min, int max)
		{
			Post (delegate {
				prgBar.Style = ProgressBarStyle.Blocks;
				prgBar.Minimum = min;
				prgBar.Maximum = Math.Max (min, max);
				prgBar.Value = min;
			});
		}

		public void SetText (string text)
		{
			Post (delegate { labText.Text = text; });
		}

		public void StepTo (int value)
		{
			Post (delegate { prgBar.Value = Math.Min (Math.Max (value, prgBar.Minimum), prgBar.Maximum); });
		}

		public void End ()
		{
			Post (Close);
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace IDEA.Forms
{
	/// <summary>
	/// Remembers where the user left a window: for each control given to SetRestoreLocation(control,
	/// true) it restores the placement saved last time (a form's location, size and window state when
	/// it loads; another control's size, e.g. a docked panel's width, when its handle is created) and
	/// saves it again when the form closes or the control's handle is destroyed. The placements are
	/// kept in the user's registry under Software\&lt;company&gt;\&lt;product&gt;\RealPosition\&lt;form name&gt;,
	/// one value per control.
	/// </summary>
	[ProvideProperty("RestoreLocation", typeof(Control))]
	public class RealPosition : Component, IExtenderProvider
	{
		private const string FormValueName = "$this";
		private readonly HashSet<Control> m_Controls = new HashSet<Control>();

		public RealPosition()
		{
		}

		public RealPosition(IContainer container)
			: this()
		{
			container.Add(this);
		}

		public bool CanExtend(object extendee)
		{
			return extendee is Control;
		}

		public bool GetRestoreLocation(Control control)
		{
			return m_Controls.Contains(control);
		}

		/// <summary>
		/// True: the control's placement is restored and saved; false: it is left alone.
		/// </summary>
		public void SetRestoreLocation(Control control, bool restore)
		{
			if (restore == m_Controls.Contains(control))
			{
				return;
			}

			Form form = control as Form;
			if (restore)
			{
				m_Controls.Add(control);
				if (form != null)
				{
					form.Load += Form_Load;
					form.FormClosed += Form_FormClosed;
				}
				else
				{
					control.HandleCreated += Control_HandleCreated;
					control.HandleDestroyed += Control_HandleDestroyed;
				}
			}
			else
			{
				m_Controls.Remove(control);
				if (form != null)
				{
					form.Load -= Form_Load;
					form.FormClosed -= Form_FormClosed;
				}
				else
				{
					control.HandleCreated -= Control_HandleCreated;
					control.HandleDestroyed -= Control_HandleDestroyed;
				}
			}
		}

		private void Form_Load(object sender, EventArgs e)
		{
			Form form = (Form)sender;
			int[] saved = Read(form, FormValueName, 5);
			if (saved == null)
			{
				return;
			}

			Rectangle bounds = new Rectangle(saved[0], saved[1], saved[2], saved[3]);
			// A placement on a screen that is no longer there is not restored.
			if (!Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(bounds)))
			{
				return;
			}

			form.StartPosition = FormStartPosition.Manual;
			if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
			{
				form.Bounds = bounds;
			}
			else
			{
				form.Location = bounds.Location;
			}

			form.WindowState = saved[4] == (int)FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
		}

		private void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			Form form = (Form)sender;
			Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			Write(form, FormValueName, bounds.X, bounds.Y, bounds.Width, bounds.Height, (int)form.WindowState);
		}

		private void Control_HandleCreated(object sender, EventArgs e)
		{
			// Restored once the form has loaded and scaled its controls.
			Control control = (Control)sender;
			control.BeginInvoke((MethodInvoker)delegate
			{
				RestoreSize(control, control.FindForm());
			});
		}

		private static void RestoreSize(Control control, Form form)
		{
			int[] saved = Read(form, control.Name, 2);
			if (saved != null && saved[0] > 0 && saved[1] > 0)
			{
				control.Size = new Size(saved[0], saved[1]);
			}
		}

		private void Control_HandleDestroyed(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			if (!control.RecreatingHandle)
			{
				Write(control.FindForm(), control.Name, control.Width, control.Height);
			}
		}

		private static RegistryKey OpenKey(Form form, bool create)
		{
			if (form == null || string.IsNullOrEmpty(form.Name))
			{
				return null;
			}

			string path = "Software\\" + Application.CompanyName + "\\" + Application.ProductName + "\\RealPosition\\" + form.Name;
			return create ? Registry.CurrentUser.CreateSubKey(path) : Registry.CurrentUser.OpenSubKey(path);
		}

		/// <summary>The saved numbers, or null when nothing (or something unreadable) is saved.</summary>
		private static int[] Read(Form form, string name, int count)
		{
			using (RegistryKey key = OpenKey(form, false))
			{
				string[] parts = Convert.ToString(key != null ? key.GetValue(name) : null).Split(',');
				int[] numbers = new int[parts.Length];
				for (int index = 0; index < parts.Length; index++)
				{
					if (!int.TryParse(parts[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[index]))
					{
						return null;
					}
				}

				return numbers.Length == count ? numbers : null;
			}
		}

		private static void Write(Form form, string name, params int[] numbers)
		{
			using (RegistryKey key = OpenKey(form, true))
			{
				if (key != null)
				{
					key.SetValue(name, string.Join(",", numbers.Select(number => number.ToString(CultureInfo.InvariantCulture))));
				}
			}
		}
	}
}

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace IDEA.Library
{
	/// <summary>
	/// Údaje o sestavení programu.
	/// </summary>
	public static class MyAssembly
	{
		/// <summary>
		/// Hodnota registrů (v MyRegistry.UserAppDataRegistry) s adresou webové stránky programu.
		/// </summary>
		public const string WebAddressValueName = "WebAddress";

		private static Assembly ProgramAssembly
		{
			get { return typeof (MyAssembly).Assembly; }
		}

		/// <summary>
		/// Titulek sestavení (AssemblyTitle), jinak jméno sestavení.
		/// </summary>
		public static string GetAssemblyTitle ()
		{
			AssemblyTitleAttribute title = (AssemblyTitleAttribute) Attribute.GetCustomAttribute (ProgramAssembly, typeof (AssemblyTitleAttribute));
			return title != null && title.Title.Length > 0 ? title.Title : ProgramAssembly.GetName ().Name;
		}

		internal static string GetAssemblyProduct ()
		{
			AssemblyProductAttribute product = (AssemblyProductAttribute) Attribute.GetCustomAttribute (ProgramAssembly, typeof (AssemblyProductAttribute));
			return product != null && product.Product.Length > 0 ? product.Product : ProgramAssembly.GetName ().Name;
		}

		/// <summary>
		/// Soubor nápovědy pro Help.ShowHelp: &lt;jméno sestavení&gt;.chm vedle programu.
		/// </summary>
		public static string GetHelpNameSpace ()
		{
			string location = ProgramAssembly.Location;
			return Path.Combine (Path.GetDirectoryName (location), Path.GetFileNameWithoutExtension (location) + ".chm");
		}

		/// <summary>
		/// Otevře webovou stránku programu v prohlížeči. Adresa je hodnota WebAddress v registrech
		/// programu; bez ní se zobrazí jen hlášení.
		/// </summary>
		public static void ShowAppInfoOnWEB ()
		{
			string address = Convert.ToString (MyRegistry.UserAppDataRegistry.GetValue (WebAddressValueName, string.Empty)).Trim ();
			if (address.Length == 0) {
				MessageBox.Show (string.Format ("Adresa webové stránky programu není nastavena (hodnota registrů '{0}').", WebAddressValueName),
					GetAssemblyTitle (), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			Process.Start (address);
		}
	}
}

using System;
using System.Reflection;
using Microsoft.Win32;

namespace IDEA.Library
{
	/// <summary>
	/// Klíč registrů pro uživatelská nastavení programu.
	/// </summary>
	public static class MyRegistry
	{
		/// <summary>
		/// HKCU\Software\&lt;firma&gt;\&lt;produkt&gt; podle atributů sestavení programu (jako
		/// Application.UserAppDataRegistry, ale bez čísla verze); klíč se založí, pokud chybí.
		/// </summary>
		public static RegistryKey UserAppDataRegistry
		{
			get {
				Assembly assembly = typeof (MyRegistry).Assembly;
				AssemblyCompanyAttribute company = (AssemblyCompanyAttribute) Attribute.GetCustomAttribute (assembly, typeof (AssemblyCompanyAttribute));
				string companyName = company != null && company.Company.Length > 0 ? company.Company : "IDEA";
				return Registry.CurrentUser.CreateSubKey ("Software\\" + companyName + "\\" + MyAssembly.GetAssemblyProduct ());
			}
		}
	}
}

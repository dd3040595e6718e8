using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ManualDataImporter.Tests
{
	/// <summary>
	/// Base of the tests that open the metadata example (tests/data/example.mat), each in its own
	/// temporary data directory, deleted after the test.
	/// </summary>
	public abstract class ExampleData : IDisposable
	{
		protected static readonly string Example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "example.mat");

		readonly List<string> m_Directories = new List<string>();

		public void Dispose()
		{
			foreach (string dir in m_Directories)
				Directory.Delete(dir, true);
		}

		// A new data directory holding the given metadata file (the example by default) as "example.mat".
		protected string NewDataDirectory(byte[] metadata = null)
		{
			string dir = Path.Combine(Path.GetTempPath(), "mdi-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			m_Directories.Add(dir);
			File.WriteAllBytes(Path.Combine(dir, "example.mat"), metadata ?? File.ReadAllBytes(Example));
			return dir;
		}

		// Opens the metadata the way the program does: data directory, then the metadata name.
		protected static CApplication Open(string dir)
		{
			CApplication app = new CApplication();
			app.DataDirectory = dir;
			app.Metadata = "example";
			return app;
		}

		protected static CRegistration Reg(CApplication app, int id) => app.GetRegistrationColl().Cast<CRegistration>().Single(r => r.Id == id);
	}
}

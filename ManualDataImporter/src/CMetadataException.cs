using System;

namespace ManualDataImporter
{
    #region Výjímka neúplného XML tagu
	/// <summary>
	/// Výjímka neúplného XML tagu
	/// </summary>
	public class XMLTagMissingException:Exception
	{
		/// <summary>
		/// The tag name is placed in the user message; the message text is shown to the user.
		/// </summary>
		public XMLTagMissingException (string tagName) :base (string.Format ("V souboru s metadaty nebyla nalezena informace '{0}'.", tagName))
		{
		}
	}
	#endregion


	#region Výjímka o chybějících nebo chybně nastavených atributech
	/// <summary>
	/// Výjímka o chybějících nebo chybně nastavených atributech
	/// </summary>
	public class XMLAtributeMissingException:Exception
	{
		/// <summary>
		/// Reports the element, not the attribute, because the catch sites don't know which
		/// attribute failed.
		/// </summary>
		public XMLAtributeMissingException (string tagName) :base (string.Format ("V souboru s metadaty v sekci '{0}' jsou chybné nebo chybějící atributy.", tagName))
		{
		}
	}
	#endregion


	/// <summary>
	/// Nesouhlasí verze dat s verzí aplikace.
	/// </summary>
    public class InvalidDataVersion:Exception
    {
        /// <summary>
        /// The file name is only the text the caller passes; LoadMetadata passes the name of the
        /// stream it read.
        /// </summary>
        public InvalidDataVersion(string fileName, int supportedVersion, int currentVersion):
            base(string.Format("Verze formátu datového souboru '{0}' neodpovídá požadované verzi (požadovaná: {1}; aktuální: {2}).", fileName, supportedVersion, currentVersion))
        {
        }
    }

}

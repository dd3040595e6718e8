/*
 * Starts the Windows Forms application with visual styles on and GDI+ text rendering off by
 * default, running Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace ManualDataImporter
{
    static class Program
    {
        /// <summary>
        /// Hlavní vstupní bod aplikace.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}

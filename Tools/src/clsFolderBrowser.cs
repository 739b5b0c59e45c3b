/*
 * Static helpers that show a folder picker or a single-file picker and return the chosen path, or
 * an empty string on cancel.
 */
using System;
using System.Windows.Forms;

namespace Tools
{
    /// <summary>
    /// Zurverfüguungstellung von Methoden Umgang mit dem Folderbrowser
    /// </summary>
    public class clsFolderBrowser : System.Windows.Forms.Design.FolderNameEditor
    {
        #region "Methoden"

        /// <summary>
        /// sStartFolder must not be null; an empty string keeps the dialog's default start folder.
        /// The trailing backslash lets callers append a file name directly, as clsErrorData does
        /// with sDatabasePath.
        /// </summary>
        public static string GetFolder(string sStartFolder)
        {
            string sTempPfad = "";
            System.Windows.Forms.FolderBrowserDialog fd = new System.Windows.Forms.FolderBrowserDialog();
            if (sStartFolder.Length > 0)
            {
                fd.SelectedPath = sStartFolder;
            }

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                sTempPfad = fd.SelectedPath;
                sTempPfad.TrimEnd();
                if (!sTempPfad.EndsWith("\\"))
                {
                    sTempPfad = sTempPfad + "\\";
                }
            }
            return sTempPfad;
        }

        public static string getFileName()
        {
            string sFile = "";
            OpenFileDialog fd = new OpenFileDialog();
            // Only one file can be chosen, and the dialog is disposed before returning.
            fd.Multiselect = false;
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                sFile = fd.FileName;
            }
            fd.Dispose();
            fd = null;
            return sFile;
        }

        #endregion

    }




}

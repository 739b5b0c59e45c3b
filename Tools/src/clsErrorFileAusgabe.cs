/*
 * Writes error lines to a text file. open() creates the folder if needed and replaces any existing
 * file, writeError appends one line and flushes it, and close() releases the writer and stream;
 * open() must come first.
 */
using System.Text;
using System.IO;

namespace Tools
{
    public class clsErrorFileAusgabe
    {
        FileStream oFileStream;
        StreamWriter oStreamWriter;


        public clsErrorFileAusgabe()
        {
            
        }

        public void writeError(string sError)
        {
        
            oStreamWriter.WriteLine(sError);
            oStreamWriter.Flush();
        }

        public void open(string sPfad, string sFileName)
        {
            if(!Directory.Exists(sPfad))
            {
               Directory.CreateDirectory(sPfad);
            }
            File.Delete(sPfad + "\\" + sFileName);

            oFileStream = new FileStream(sPfad + "\\" + sFileName,FileMode.Create , FileAccess.Write,FileShare.Write);
            // Encoding.Default writes in the system's ANSI code page.
            oStreamWriter = new StreamWriter(oFileStream,System.Text.Encoding.Default);
        }

        public void close()
        {
            oStreamWriter.Flush();
           oStreamWriter.Close();
            oStreamWriter = null;
            oFileStream.Close();
            oFileStream = null;
        }

    }
}

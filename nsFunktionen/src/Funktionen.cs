/*
 * Static helpers with no shared state: day and year spans between yyyyMMdd strings, normalising
 * ICD and OPS codes, turning a compact date-time string into display form, and picking or
 * relocating a file name.
 */
using System;
using System.Windows.Forms;

namespace nsFunktionen
{
  public sealed class Funktionen
  {
		public Funktionen()
		{
		}

		#region Date functions

		/// <summary>
		/// Inputs are yyyyMMdd; they are rearranged to dd.MM.yyyy and parsed by Convert.ToDateTime
		/// with the current culture.
		/// </summary>
		public static double GetDateDifferenz_Days(string strStart, string strEnd)
		{
			// The default 1 is returned when parsing fails or the end is not after the start, so
			// the result is never below 1: equal dates give 0 days and thus 1.
			int lDays = 1;

			// Substring runs outside the try, so inputs shorter than 8 characters throw instead of
			// giving the default.
			string startDTStr = strStart.Substring(6, 2) + "." + strStart.Substring(4, 2) + "." + strStart.Substring(0, 4);
			string endDTStr = strEnd.Substring(6, 2) + "." + strEnd.Substring(4, 2) + "." + strEnd.Substring(0, 4);

			try
			{
				DateTime dt1 = Convert.ToDateTime(startDTStr);
				DateTime dt2 = Convert.ToDateTime(endDTStr);

				TimeSpan ts = new TimeSpan(dt2.Ticks - dt1.Ticks);
				if (ts.Days > 0)
				{
					lDays = ts.Days;
				}
			}
			catch
			{;}

			return lDays;
		}

		public static double GetDateDifferenz_Years(string strStart, string strEnd)
		{
			int lYears = 0;

			string startDTStr = strStart.Substring(6, 2) + "." + strStart.Substring(4, 2) + "." + strStart.Substring(0, 4);
			string endDTStr = strEnd.Substring(6, 2) + "." + strEnd.Substring(4, 2) + "." + strEnd.Substring(0, 4);
			try
			{
				DateTime dt1 = Convert.ToDateTime(startDTStr);
				DateTime dt2 = Convert.ToDateTime(endDTStr);

				TimeSpan ts = new TimeSpan(dt2.Ticks - dt1.Ticks);
				if (ts.Days > 0)
				{
					// Integer division: 730 days give 2 and 729 give 1; failures and non-positive
					// spans give 0.
					lYears = ts.Days / 365;
				}
			}
			catch
			{
				;
			}

			return lYears;
		}
		#endregion // Date functions

        #region IcdOpsKode functions

		/*Diese funktion formatiert die vergebenen ICD kode aus dem Dokumemt des MDs um. Inbesondere dienen sie zur   Entfernung von :*! + . für weitere Funktionen */
		public static string TransformIcdKode(string sInputICDKode)
        {
			string ret = sInputICDKode.Trim();

           
			ret = ret.Replace(".-", "");
			ret = ret.Replace("*", "");
			ret = ret.Replace("!", "");
			ret = ret.Replace("+", "");
			ret = ret.Replace("#", "");
			// A dot is inserted after the third character when none follows it: I251 becomes
			// I25.1.
			if (ret.Length > 3 && ret.IndexOf(".", 3) == -1)
			{
				ret = ret.Substring(0, 3) + "." + ret.Substring(3);
			}

			// A trailing dot means nothing follows the category, so every dot is dropped: I25.
			// becomes I25.
			if (ret.EndsWith("."))
			{
				ret = ret.Replace(".", "");
			}

			return ret;

		}
		/*
		* Transforms an Ops Code from format "81622" to format
		*  "8-162.2"
		*/
		public static string TransformOpsToFullKode(string OpsKode)
        {
			string OpsKodeAsString = OpsKode;

			// Only codes longer than 3 characters without a dash at position 1 are reformatted;
			// 8162 becomes 8-162 with no dot because the result has only 5 characters.
			if (OpsKodeAsString.Length > 3 && OpsKode.Substring(1, 1) != "-")
			{
				OpsKodeAsString = OpsKode.Substring(0, 1) + "-" + OpsKode.Substring(1);
				if (OpsKodeAsString.Length > 5 && OpsKodeAsString.Substring(4, 1) != ".")
				{
					OpsKodeAsString = OpsKodeAsString.Substring(0, 5) + "." + OpsKodeAsString.Substring(5);
				}
			}

			return OpsKodeAsString;

		}
		#endregion //IcdOpsKode functions

		#region diverse Funktionen
		public static string transformDateTimeStringToAussgabe (string sOriginalDateTime)
        {
			// Padding to 14 characters with zeros gives a date-only yyyyMMdd input the time
			// 00:00:00; characters past 14 are ignored.
			string sDateTime = sOriginalDateTime.PadRight(14, '0');

			string sAusgabe = sDateTime.Substring(6, 2) + "." + sDateTime.Substring(4, 2) + "." + sDateTime.Substring(0, 4) + " " + sDateTime.Substring(8, 2) + ":" + sDateTime.Substring(10, 2) + ":" + sDateTime.Substring(12, 2); 
			return sAusgabe;
		}
		public static string GetFileName()
		{
			string strFileName = "";
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Multiselect = false;
			openFileDialog1.Filter = "Paragraph §21 (*.*)|*.*";
			// An empty string is returned when the dialog is cancelled.
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				strFileName = openFileDialog1.FileName;
			}
			openFileDialog1.Dispose();

			return strFileName;
		}
		public static string ChangeFilePath(string strFile, string strNewPath)
		{
			string strFileNameNew = "";

			if (strFile.Length > 0)
			{
				System.IO.FileInfo fi = new System.IO.FileInfo(strFile);
				string strFileNameOld = fi.Name;

				// strNewPath is joined as is, so it must end with a separator; an empty strFile
				// gives an empty result.
				strFileNameNew = strNewPath + strFileNameOld;
			}

			return strFileNameNew;
		}

		#endregion
	}
}

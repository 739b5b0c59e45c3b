using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Text;
using System.Data.OleDb;

namespace Tools
{
	/// <summary>
	/// verschiedene Funktionen
	/// </summary>
	public class clsFunctions
	{
	
		public clsFunctions()
		{
			
		}

        /// <summary>
		///  Lesen der ini-Einträge eines bestimmten Sektion's
		/// </summary>
		public static System.Collections.SortedList getIniSection(string sFilename, string sSection)
		{
			
			// sSection must include the brackets, e.g. "[Import]", because whole header lines are
			// compared case-insensitively. Comment prefixes are tested before trimming, so an
			// indented comment line is not skipped.
			string str;
			bool blSection = false;
			int iCount;
			SortedList sl = new SortedList();
			
			try
			{
				
				// using closes the file also when reading stops early.
				using (System.IO.StreamReader objsr = new System.IO.StreamReader(sFilename,Encoding.Default))
				while((str = objsr.ReadLine()) != null)
				{
					// Kommentare überlesen
					if (!str.StartsWith(";") && !str.StartsWith("//") && !str.StartsWith("REM"))
					{
						// evtl. überflüssige Blanks entfernen
						str = str.Trim();
						if (str.StartsWith("[") && str.EndsWith("]"))
						{
							if (str.ToUpper() == sSection.ToUpper())
							{
								blSection = true;
							}
							else
							{
								blSection = false;
							}
						}
						else if (blSection)
						{
							
							//'Kommentar in der Value entfernen
							iCount = str.IndexOf("/*");
							if (iCount > -1)
							{
								str = str.Substring(0,iCount);
							}
							
							// Only the parts before the first '=' and between the first and second
							// '=' are used, so "a=b=c" gives key "a" and value "b". Keys are not
							// trimmed, lookups on them are case-sensitive, and the first
							// occurrence of a key wins.
							string[] sTemp = str.Split('=');
							if(sTemp.Length > 1 && sl.IndexOfKey(sTemp[0]) == -1)
							{
								sl.Add(sTemp[0], sTemp[1].Trim());
							}
						}
					}
				}
			}
			catch 
			{
			}
			
			// Any read failure, such as a missing file, is swallowed, and the entries gathered so
			// far, possibly none, are returned.
			return sl;
		}
					
		/// <summary>
		/// Nummerisches Datum (JJJJMMTTHHmmss) aufbereiten für die Übergabe an SQL Server.
		/// </summary>
		public static string getDateTimeInsertString(string sTime)
		{
			// Needs at least eight digits, otherwise the result is empty. Missing time digits are
			// padded with zeros, so a yyyyMMdd value becomes "dd.MM.yyyy 00:00:00", and digits
			// beyond fourteen are ignored.
			string d = "";
			
			if(sTime.Length > 7)
			{
				sTime = sTime.PadRight(14, '0');
				d = sTime.Substring(6,2) + "." + sTime.Substring(4,2)+ "." + sTime.Substring(0,4) +
					" " + sTime.Substring(8, 2) + ":" + sTime.Substring(10, 2) + ":" + sTime.Substring(12, 2);
				try
				{
					// Parsed only as a check under the current culture; an impossible value such
					// as month 13 makes the result empty.
					Convert.ToDateTime(d);
				}
				catch (Exception)
				{
					d = "";
				}
			}
			return d;
		}
		
		/// <summary>
		/// Runden double
		/// </summary>
		public static string getDoubleAsEuroString(double dbTemp, int iStellen, bool bFillRight, bool bWithNegativExp, bool bWithPositivExp)
		{
			// Splits the rounded text at the comma and puts a '.' before every three integer
			// digits from the right. Example: 1234567.891 with two places rounds to "1234567,89"
			// and becomes "1.234.567,89 €". A leading sign is set aside first, so it is not
			// counted as a digit: -123.5 gives "-123,50 €".
			string sBloecke = "";
			string sGanzes = "";
			string sVorzeichen = "";
			string sTemp= getDoubleAsStringRound(dbTemp, iStellen, bFillRight, bWithNegativExp, bWithPositivExp);
			if (sTemp.StartsWith("-") || sTemp.StartsWith("+"))
			{
				sVorzeichen = sTemp.Substring(0, 1);
				sTemp = sTemp.Substring(1);
			}
			int iPos = sTemp.IndexOf(',');
			if(iPos > -1)
			{
				sGanzes = sTemp.Substring(iPos);
				sTemp = sTemp.Substring(0, iPos);
			}
			
			if(sTemp.Length > 3)
			{
				while (sTemp.Length > 3)
				{
					sBloecke = "." + sTemp.Substring(sTemp.Length - 3) + sBloecke;
					sTemp = sTemp.Substring(0,sTemp.Length-3);
				}
				sBloecke = sTemp + sBloecke;
			}
			else
			{
				sBloecke = sTemp;
			}
			
			return (sVorzeichen + sBloecke + sGanzes + " €");
		}
		
        /// <summary>
        /// Rounds to iStellen decimals by checking whether the digit after the last kept one is
        /// above 4; a value within 1e-11 of zero returns "0" without padding. bFillRight only
        /// affects values with no fractional part, e.g. 5 with two places gives "5,00".
        /// </summary>
        public static string getDoubleAsStringRound(double dbTemp, int iStellen, bool bFillRight, bool bWithNegativExp, bool bWithPositivExp)
        {
            if (dbTemp == 0 || (dbTemp < 0.00000000001 && dbTemp > -0.00000000001))
            {
                return "0";
            }
            int iIntTemp = 0;

            int iZahl;
            int iNaechsteZahl;

            string leadingZero = "";

            string sTemp = dbTemp.ToString();
            int iPos = sTemp.IndexOf(",");

            if (iPos > 0)
            {
                iIntTemp = Convert.ToInt32(sTemp.Substring(0, iPos));
                // Keeps iStellen+1 fraction digits: the kept ones plus the digit that decides
                // rounding.
                string sTempDez = sTemp.Substring(iPos + 1).PadRight(iStellen + 5, '0');
                sTempDez = sTempDez.Substring(0, iStellen + 1);



                string sTempLeft;

                // Leading zeros are tracked separately because converting the kept digits to int
                // drops them, e.g. "09" becomes 9.
                leadingZero = getLeftCount(sTempDez, "0");
                if (iStellen == 0)
                {
                    iZahl = Convert.ToInt32(sTempDez.Substring(0, 1));
                }
                else
                {
                    iZahl = Convert.ToInt32(sTempDez.Substring(0, iStellen));
                }
                sTempLeft = sTempDez.Substring(iStellen, 1);


                if (Convert.ToInt32(sTempLeft) > 4)
                {
                    iNaechsteZahl = iZahl + 1;

                    // Carry into the integer part: 2.996 with two places gives iZahl 99, which
                    // becomes 100, so the integer part rises to 3 and the fraction is reset,
                    // yielding "3,00".
                    if (iNaechsteZahl.ToString().Length > iZahl.ToString().Length && leadingZero.Length == 0)
                    {
                        if (iIntTemp >= 0)
                        {
                            iIntTemp++;
                        }
                        else
                        {
                            iIntTemp--;
                        }
                        iZahl = 0;
                        sTempLeft = iZahl.ToString();
                    }
                    else if (iStellen == 0)
                    {
                        // With no decimals, a round-up goes straight to the integer part, away
                        // from zero: 2.5 gives 3 and -2.5 gives -3.
                        if (iIntTemp >= 0)
                        {
                            iIntTemp++;
                        }
                        else
                        {
                            iIntTemp--;
                        }
                    }
                    else
                    {
                        // A carry inside the fraction uses up one leading zero: 1.095 keeps "09"
                        // as 9, which rounds to 10, so one zero is dropped, yielding "1,10".
                        if (iNaechsteZahl.ToString().Length > iZahl.ToString().Length && leadingZero.Length > 0)
                        {
                            iZahl++;
                            leadingZero = leadingZero.Substring(0, leadingZero.Length - 1);
                            sTempLeft = leadingZero + iZahl.ToString();
                        }
                        else if (leadingZero.Length == iStellen && iStellen > 0)
                        {
                            // When all kept digits are zeros, getLeftCount counted them all, so
                            // one is dropped before appending: 1.006 gives "0" + "1", yielding
                            // "1,01".
                            iZahl++;
                            sTempLeft = leadingZero.Substring(0, iStellen - 1) + iZahl.ToString();
                        }
                        else
                        {
                            // Plain round-up: 1.046 keeps "04", rounds 4 to 5 and restores the
                            // zero, yielding "1,05".
                            iZahl++;
                            sTempLeft = leadingZero + iZahl.ToString();
                        }
                    }
                }
                else
                {
                    // No round-up: all iStellen+1 digits are kept and the extra one is cut off
                    // below.
                    sTempLeft = sTempDez;
                }


                sTemp = iIntTemp.ToString();
                if (iStellen > 0)
                {
                    // Padding covers fractions shorter than iStellen before they are cut to
                    // exactly iStellen digits.
                    sTempLeft = sTempLeft.PadRight(iStellen + 1, '0');
                    sTemp = sTemp + "," + sTempLeft.Substring(0, iStellen);
                }

            }
            else
            {
                if (bFillRight && iStellen > 0)
                {
                    sTemp = sTemp + "," + "".PadRight(iStellen, '0');
                }
            }


            // A negative integer part already carries '-'. When the integer part is zero the sign
            // is lost, e.g. -0.25 becomes "0,25", and only bWithNegativExp restores it;
            // bWithPositivExp adds '+' to positive values.
            if (!sTemp.StartsWith("+") && !sTemp.StartsWith("-"))
            {
                if (bWithPositivExp && dbTemp > 0)
                {
                    sTemp = "+" + sTemp;
                }
                else if (bWithNegativExp && dbTemp < 0)
                {
                    sTemp = "-" + sTemp;
                }
            }

            return sTemp;
        }

        /// <summary>
        /// Returns the run of sZeichen at the start of sString, e.g. "006" and "0" give "00"; the
        /// result is empty when the first character differs.
        /// </summary>
        private static string getLeftCount(string sString, string sZeichen)
        {
            string sReturn = "";
            for (int i = 0; i < sString.Length; i++)
            {
                if (sString.Substring(i, 1) == sZeichen)
                {
                    sReturn += sZeichen;
                }
                else { break; }

            }
            return sReturn;
        }
        //======================================================
        /// <summary>
        /// priviadet eine boolschen wert aus einem j oder n
        /// </summary>
        public static bool getJ2Bool(string sTemp, bool bDefault)
		{
			// Only an exact uppercase "J" or "N" changes the result; any other text, lowercase or
			// null, returns bDefault.
			bool bRueckgabe = bDefault;
			if(sTemp == "J")
			{
				bRueckgabe = true;
			}
			else if(sTemp == "N")
			{
				bRueckgabe = false;
			}
			
			return bRueckgabe;
		}
    //======================================================
    /// <summary>
    ///  Lesen der per Ini Datei vorgegebenen Einträge
    /// </summary>
    public static string getIniString(string sFilename, string sSektion,string sEntry, string sDefault )
		{
			
            string s = sDefault;
            string str; 
            bool blSection = false;
            // The brackets are added here, so callers pass the bare section name, unlike
            // getIniSection.
            sSektion = "[" + sSektion.ToUpper() + "]";
            try
            {

                System.IO.StreamReader objsr = new System.IO.StreamReader(sFilename,Encoding.Default);

                while ((str = objsr.ReadLine()) != null)
                {
                    // Kommentare überlesen

                    if (!str.StartsWith(";") && !str.StartsWith("//") && !str.StartsWith("REM"))
                    {
                        // evtl. überflüssige Blanks entfernen
                        str = str.Trim();
                        if (str.StartsWith("[") && str.EndsWith("]"))
                        {
                            if (str.ToUpper() == sSektion.ToUpper())
                            {
                                blSection = true;
                            }
                            else
                            {
                                blSection = false;
                            }
                        }
                        if (blSection && str.ToUpper().StartsWith(sEntry.ToUpper() + "="))
                        {

                            s = str.Substring(sEntry.Length + 1);
                            //'Kommentar in der Value entfernen
            
                            int iCount = s.IndexOf("/*");
                            if (iCount > -1)
                            {
                                s = s.Substring(0, iCount).Trim();
                            }
                            // The first matching line wins; later duplicates are ignored.
                            break;
                        }
                    }
                }
                objsr.Close();
                objsr = null;
            }
            catch { }

			// sDefault is returned when the entry is missing or the file cannot be read.
			return s;
		}
		//======================================================
		/// <summary>
		/// Den Monatsnamen zur x-ten Zahl liefern
		/// </summary>
		public static string getMonthText(int iMonat)
		{
			// Returns the range from January up to the given month, e.g. 3 gives "Januar-März" and
			// 1 just "Januar"; values outside 1 to 12 give an empty string.
			string sMonat="";
			switch (iMonat)
			{
				case 1:
					sMonat = "Januar";
					break;
				case 2:
					sMonat = "Januar-Februar";
					break;
				case 3:
					sMonat = "Januar-März";
					break;
				case 4:
					sMonat = "Januar-April";
					break;
				case 5:
					sMonat = "Januar-Mai";
					break;
				case 6:
					sMonat = "Januar-Juni";
					break;
				case 7:
					sMonat = "Januar-Juli";
					break;
				case 8:
					sMonat = "Januar-August";
					break;
				case 9:
					sMonat = "Januar-September";
					break;
				case 10:
					sMonat = "Januar-Oktober";
					break;
				case 11:
					sMonat = "Januar-November";
					break;
				case 12:
					sMonat = "Januar-Dezember";
					break;
			}
			return sMonat;
		}

	}

}

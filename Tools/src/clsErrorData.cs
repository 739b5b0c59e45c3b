/*
 * Collects the errors of one import run. Every WriteError call raises an in-memory count per error
 * code and appends a row to the data_error table, and code 1999 also records the IK and case
 * number as a duplicate. The constructor only prepares column names and the code-to-text table.
 * The caller then sets the database fields and calls open(), which keeps one ADODB connection and
 * recordset until close(). getErrorAsString summarizes the in-memory counts, while the two
 * grouping methods query the table through their own short-lived OLE DB connections.
 */
using System;
using System.Data;
using ADODB;
using Tools;
using System.Collections;
using System.Data.OleDb;

namespace Tools
{

	public class clsErrorData
	{
	
		/// <summary>
		/// Opened by open() and kept until close(); the recordset below writes through it.
		/// </summary>
		private Connection oConnection;

		/// <summary>
		/// Recordset on data_error used by WriteError; null until open() and again after close().
		/// </summary>
		private MyAdoRecordSetClass _rsError;
		/// <summary>
		/// oValues is reused for every row, so a slot keeps its last value until it is assigned
		/// again; its slot order must match oFields.
		/// </summary>
		private object[] oFields;
		private object[] oValues;
	
		/// <summary>
		/// Joined directly to sDatabaseName and ".mdb", so it must end with a path separator, as
		/// GetFolder's result does.
		/// </summary>
		public string sDatabasePath;
	
		public string sDatabaseName;

        /// <summary>
        /// Only the exact, case-sensitive value "SqlServer" selects SQL Server; any other value,
        /// null included, selects Access.
        /// </summary>
        public string sDatabaseTyp;

        public string sSqlServerName;

		public SortedList slErrorNames;
	
		/// <summary>
		/// Values start as int 1 and become long after the first increment.
		/// </summary>
		public SortedList slErrorList;

        /// <summary>
        /// Keys are "IK#Fallnummer" for each distinct case reported with code 1999; the values are
        /// empty and only the keys are read.
        /// </summary>
        public SortedList slErrorDoppelteFallnummern;
    
		public clsErrorData()
		{
			// Konstruktion		

			slErrorNames = new SortedList();
			slErrorList = new SortedList();
            slErrorDoppelteFallnummern = new SortedList();

			//  - Objekt bauen
			buildObjects();
			//  - Fehlerliste laden
			fillErrorList();
		}
	
		/// <summary>
		/// Call after setting sDatabaseTyp and the name fields, and before any WriteError call.
		/// </summary>
		public void open()
		{
			openConnection();
		}
	
		private void buildObjects()
		{
			oFields = new object[8];
			
			oFields[0] = "ErrorKode";
			oFields[1] = "IK";
			oFields[2] = "KH-internes-Kennzeichen";
			oFields[3] = "ImportFeld";
			oFields[4] = "Value";
			oFields[5] = "Hinweis";
			oFields[6] = "Zeile";
			oFields[7] = "File";
				
			oValues = new object[8];
		}

		
		/// <summary>
		/// Either increments the code's counter or starts it at 1. Reading the value via ToString
		/// and Convert.ToInt64 handles both the int first value and the later longs; three calls
		/// with "1001" leave 1, then 2, then 3.
		/// </summary>
		private void addErrorToList(string sErrorKode)
		{
			int iIndex = slErrorList.IndexOfKey(sErrorKode);
			if (iIndex > -1)
			{
				long lZaehler = Convert.ToInt64(slErrorList.GetByIndex(iIndex).ToString());
				lZaehler += 1;
				slErrorList.SetByIndex(iIndex, lZaehler);
			}
			else
			{
				slErrorList.Add(sErrorKode, 1);
			}
			
		}
	
		/// <summary>
		/// Builds one line per counted code in the SortedList's string order, which for four-digit
		/// codes is also numeric order. Each line is the count left-aligned in ten characters, then
		/// the description, or a fallback text when the code has no entry in slErrorNames. Example:
		/// 12 errors with "1008" give "12" padded to ten characters followed by "fall.csv: PLZ
		/// leer".
		/// </summary>
		public string getErrorAsString()
		{
			string sErrorText = "";
			
			string str = "";
	
			for (int i = 0; i < slErrorList.Count; i++)
			{
				string sKey = slErrorList.GetKey(i).ToString();
				int iIndex = slErrorNames.IndexOfKey(sKey);
				long lZaehler = Convert.ToInt64(slErrorList.GetByIndex(i));
				if (iIndex > -1)
				{
					sErrorText = slErrorNames.GetByIndex(iIndex).ToString();
				}
				else
				{
					sErrorText = "keine Fehlerbeschreibung hinterlegt!";
				}
				
				str += lZaehler.ToString().PadRight(10) + sErrorText + Environment.NewLine;
				
			}

            // The duplicate block appears only when at least one case was recorded; each key has
            // its '#' replaced, so "123#45" prints as "IK: 123 Fallnummer: 45".
            if (slErrorDoppelteFallnummern.Count > 0)
            {
                str += slErrorDoppelteFallnummern.Count.ToString().PadRight(10) + "fall.csv: mehrfach vorkommende Fallnummern (diese Fälle wurden nicht importiert!" + Environment.NewLine;
                string sFallnummer;
                for (int i = 0; i < slErrorDoppelteFallnummern.Count; i++)
                {
                    sFallnummer = slErrorDoppelteFallnummern.GetKey(i).ToString();
                    str += "".PadRight(10) + "IK: " + sFallnummer.Replace("#", " Fallnummer: ") + Environment.NewLine;

                }

            }



			return str;
		}
	
		/// <summary>
		/// Codes are grouped by thousands: 0xxx for any line, 1xxx fall.csv, 2xxx ops.csv, 3xxx
		/// icd.csv, 4xxx fab.csv and 5xxx generic field checks, with x099 for an invalid
		/// discharging site. SortedList.Add throws on an existing key, so a new code needs an
		/// unused key, and it must stay numeric for WriteError's Convert.ToInt32.
		/// </summary>
		private void fillErrorList()
		{
			//  - standard Kodes
			slErrorNames.Add("0001" , "Nicht lesbare Sonderzeichen in Datenzeile");
			slErrorNames.Add("0002" , "Datensatz entspricht nicht dem offiziellen Datenformat nach §21 KHEntgG");
			//  - fall.csv
			slErrorNames.Add("1001" , "fall.csv: Geburtsjahr leer");
			slErrorNames.Add("1002" , "fall.csv: Geburtsjahr zu kurz oder zu lang");
			slErrorNames.Add("1003" , "fall.csv: Geburtsmonat leer");
			slErrorNames.Add("1004" , "fall.csv: Geburtsmonat ungültig");
			slErrorNames.Add("1005" , "fall.csv: Geschlecht leer");
			slErrorNames.Add("1006" , "fall.csv: Geschlecht ungültig");
			slErrorNames.Add("1007" , "fall.csv: Geschlecht zu kurz oder zu lang");
			slErrorNames.Add("1008" , "fall.csv: PLZ leer");
			slErrorNames.Add("1009" , "fall.csv: PLZ zu lang");
			slErrorNames.Add("1010" , "fall.csv: Aufnahmedatum leer");
			slErrorNames.Add("1011" , "fall.csv: Aufnahmedatum ungültig");
			slErrorNames.Add("1012" , "fall.csv: Aufnahmeanlass leer");
			slErrorNames.Add("1013" , "fall.csv: Aufnahmeanlass ungültig");
			slErrorNames.Add("1014" , "fall.csv: Aufnahmegrund leer");
			slErrorNames.Add("1015" , "fall.csv: Aufnahmegrund ungültig");
			slErrorNames.Add("1016" , "fall.csv: Aufnahmegewicht leer");
			slErrorNames.Add("1017" , "fall.csv: Aufnahmegewicht zu lang");
			slErrorNames.Add("1018" , "fall.csv: Aufnahmegewicht ungültig");
			slErrorNames.Add("1019" , "fall.csv: Entlassungsdatum leer");
			slErrorNames.Add("1020" , "fall.csv: Entlassungsdatum ungültig");
			slErrorNames.Add("1021" , "fall.csv: Entlassungsgrund leer");
			slErrorNames.Add("1022" , "fall.csv: Entlassungsgrund ungültig");
			slErrorNames.Add("1023" , "fall.csv: Entlassungsgrund 2-Stellig, mit 9 aufgefüllt");
			slErrorNames.Add("1024" , "fall.csv: Alter-in-Tagen-am-Aufnahmetag leer");
			slErrorNames.Add("1025" , "fall.csv: Alter-in-Tagen-am-Aufnahmetag zu lang");
			slErrorNames.Add("1026" , "fall.csv: Alter-in-Tagen-am-Aufnahmetag ungültig");
			slErrorNames.Add("1027" , "fall.csv: Alter-in-Jahren-am-Aufnahmetag leer");
			slErrorNames.Add("1028" , "fall.csv: Alter-in-Jahren-am-Aufnahmetag zu lang");
			slErrorNames.Add("1029" , "fall.csv: Alter-in-Jahren-am-Aufnahmetag ungültig");
			slErrorNames.Add("1030" , "fall.csv: Beurlaubungstage zu lang");
			slErrorNames.Add("1031" , "fall.csv: Beurlaubungstage ungültig");
			slErrorNames.Add("1032" , "fall.csv: Patientennummer leer");
			slErrorNames.Add("1033" , "fall.csv: Patientennummer zu kurz oder zu lang");
			slErrorNames.Add("1034" , "fall.csv: Beatmungsstunden ungültig");
			slErrorNames.Add("1035", "fall.csv: Beatmungsstunden zu lang");
			//  - fall.csv
			slErrorNames.Add("1099" , "fall.csv: Entlassender Standort ungültig");
            // WriteError also records each case reported with this code in
            // slErrorDoppelteFallnummern.
            slErrorNames.Add("1999", "fall.csv: Mehrfach vorkommende Fallnummern, diese werden nicht importiert");
			//  - ops.csv
			slErrorNames.Add("2001" , "ops.csv: IK leer");
			slErrorNames.Add("2002" , "ops.csv: IK zu lang");
			slErrorNames.Add("2003" , "ops.csv: KH-internes-Kennzeichen leer");
			slErrorNames.Add("2004" , "ops.csv: KH-internes-Kennzeichen zu lang");
			slErrorNames.Add("2005" , "ops.csv: OPS-Version leer");
			slErrorNames.Add("2006" , "ops.csv: OPS-Version ersetzt");
			slErrorNames.Add("2007" , "ops.csv: OPS-Version ungültig");
			slErrorNames.Add("2008" , "ops.csv: OPS-Kode leer");
			slErrorNames.Add("2009" , "ops.csv: OPS-Kode zu lang");
			slErrorNames.Add("2010" , "ops.csv: OPS-Kode ungültig");
			slErrorNames.Add("2011" , "ops.csv: Lokalisation ungültig");
			slErrorNames.Add("2012" , "ops.csv: OPS Datum leer");
			slErrorNames.Add("2013" , "ops.csv: OPS Datum ungültig");
			slErrorNames.Add("2014" , "ops.csv: Belegoperateur leer, auf N gesetzt");
			slErrorNames.Add("2015" , "ops.csv: Belegoperateur ungültig, auf N gesetzt");
			slErrorNames.Add("2016" , "ops.csv: Beleganästhesist leer, auf N gesetzt");
			slErrorNames.Add("2017" , "ops.csv: Beleganästhesist ungültig, auf N gesetzt");
            slErrorNames.Add("2018", "ops.csv: Beleghebamme leer, auf N gesetzt");
            slErrorNames.Add("2019", "ops.csv: Beleghebamme ungültig, auf N gesetzt");

			
			//  - ops.csv
			slErrorNames.Add("2099" , "ops.csv: Entlassender Standort ungültig");
			//  - icd.csv
			slErrorNames.Add("3001" , "icd.csv: IK leer");
			slErrorNames.Add("3002" , "icd.csv: IK zu lang");
			slErrorNames.Add("3003" , "icd.csv: KH-internes-Kennzeichen leer");
			slErrorNames.Add("3004" , "icd.csv: KH-internes-Kennzeichen zu lang");
			slErrorNames.Add("3005" , "icd.csv: Diagnoseart ungültig, durch ND ersetzt");
			slErrorNames.Add("3006" , "icd.csv: Diagnoseart leer, durch ND ersetzt");
			slErrorNames.Add("3007" , "icd.csv: Diagnoseart zu lang");
			slErrorNames.Add("3008" , "icd.csv: ICD-Version leer");
			slErrorNames.Add("3009" , "icd.csv: ICD-Version ersetzt");
			slErrorNames.Add("3010" , "icd.csv: ICD-Version ungültig");
			slErrorNames.Add("3011" , "icd.csv: ICD-Kode leer");
			slErrorNames.Add("3012" , "icd.csv: ICD-Kode zu lang");
			slErrorNames.Add("3013" , "icd.csv: ICD-Kode ungültig");
			slErrorNames.Add("3014" , "icd.csv: Sekundär-Kode leer");
			slErrorNames.Add("3015" , "icd.csv: Sekundär-Kode zu lang");
			slErrorNames.Add("3016" , "icd.csv: Sekundär-Kode ungültig");
			slErrorNames.Add("3017" , "icd.csv: Lokalisation ungültig");
			//  - icd.csv
			slErrorNames.Add("3099" , "icd.csv: Entlassender Standort ungültig");
			//  - fab.csv
			slErrorNames.Add("4001" , "fab.csv: IK leer");
			slErrorNames.Add("4002" , "fab.csv: IK zu lang");
			slErrorNames.Add("4003" , "fab.csv: KH-internes-Kennzeichen leer");
			slErrorNames.Add("4004" , "fab.csv: KH-internes-Kennzeichen zu lang");
			slErrorNames.Add("4005" , "fab.csv: FAB leer");
			slErrorNames.Add("4006" , "fab.csv: FAB mit HA erweitert");
			slErrorNames.Add("4007" , "fab.csv: FAB zu kurz");
			slErrorNames.Add("4008" , "fab.csv: FAB beginnt nicht mit HA/BA/BE, durch HA ersetzt");
			slErrorNames.Add("4009" , "fab.csv: FAB ungültig");
			slErrorNames.Add("4010" , "fab.csv: Aufnahmedatum leer");
			slErrorNames.Add("4011" , "fab.csv: Aufnahmedatum ungültig");
			slErrorNames.Add("4012" , "fab.csv: Entlassungdatum leer");
			slErrorNames.Add("4013" , "fab.csv: Entlassungdatum ungültig");
			slErrorNames.Add("4014" , "fab.csv: FAB nur 3-Stellig, mit HA0 links aufgefüllt");
			slErrorNames.Add("4015" , "fab.csv: FAB zu lang");
			//  - fab.csv
			slErrorNames.Add("4099" , "fab.csv: Entlassender Standort ungültig");
			
			slErrorNames.Add("5000" , " Wert zu lang/kurz");
			slErrorNames.Add("5001" , " leeres Pflichtfeld");
			slErrorNames.Add("5002" , " Item nicht in Importzeile vorhanden");
			slErrorNames.Add("5003" , " ungültiger Zahlenwert z.B 1- oder *65n");
			slErrorNames.Add("5004", " Datenzeile konnte nicht geschrieben werden");
		}
	//=======================================================================================	
		private void openConnection()
		{
			if (sDatabaseTyp == "SqlServer")
			{
				openConnectionSqlServer();
			}
			else
			{
				openConnectionAccess();
			}
		
		}
	//=======================================================================================	
		private void openConnectionSqlServer()
		{

			// Uses Windows authentication through the SQL Server Native Client provider, so the
			// running account needs access to the catalog.
			string c = @"Provider=SQLNCLI;Trusted_Connection=yes;Persist Security Info=False;Initial Catalog=" + sDatabaseName + ";Data Source=" + sSqlServerName;
			oConnection = new ADODB.ConnectionClass();
			oConnection.Open(c, null, null, 0);

			_rsError = new MyAdoRecordSetClass();
			// With batch-optimistic locking, rows added with AddNew stay cached in the recordset
			// until UpdateBatch sends them, which is why WriteError calls UpdateBatch after every
			// row.
			_rsError.Open("data_error", oConnection, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockBatchOptimistic, 0);

		}

		//=======================================================================================	
		private void openConnectionAccess()
		{
			
			
			oConnection = new ADODB.ConnectionClass();
            // Path, name and ".mdb" are concatenated without any separator being inserted.
            oConnection.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sDatabasePath + sDatabaseName + ".mdb", "", "", (int)ADODB.ConnectOptionEnum.adConnectUnspecified);

            _rsError = new MyAdoRecordSetClass(); 
            _rsError.Open("data_error", oConnection, ADODB.CursorTypeEnum.adOpenDynamic, ADODB.LockTypeEnum.adLockOptimistic, (int)ADODB.CommandTypeEnum.adCmdTableDirect); 
			
		}
	
		//=======================================================================================	
		private void closeConnection()
		{
			// Failures while closing are printed to the console and not passed on.
			try
			{
				oConnection.Close();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}
		
		}
	
		//=======================================================================================	
		public void WriteError(string sErrorKode, string strIK, string strFallnummer, string strFeldname, string strFehlerWert,  string strHinweis, string sZeile, string sFileName)
		{
			// The count is raised before anything is written, so it also includes calls whose row
			// fails. Calling this before open() leaves _rsError null, so both inserts fail and
			// only the console sees the exception.
			try
			{
                addErrorToList(sErrorKode);

				// Stored as an integer, so leading zeros are lost: "0001" is saved as 1. A
				// non-numeric code throws here and ends in the fallback row.
				oValues[0] = Convert.ToInt32(sErrorKode);
				oValues[1] = strIK;
				oValues[2] = strFallnummer;
				oValues[3] = strFeldname;
				oValues[4] = strFehlerWert;
				oValues[5] = strHinweis;
				oValues[6] = sZeile;
				oValues[7] = sFileName;
				_rsError.AddNew(oFields, oValues);

                // adAffectCurrent sends only the row just added, so each error reaches the table
                // at once rather than at close().
                _rsError.UpdateBatch(ADODB.AffectEnum.adAffectCurrent);


                // Duplicates are recorded only after their row was written. The IndexOfKey check
                // keeps one entry per IK and case number, because SortedList.Add would throw on a
                // repeated key.
                if (sErrorKode == "1999")
                {
                    //  Fall ist doppelt
                    //  Fall + IK mit in eine Liste, damit diese am Ende ausgewiesen werden kann                    
                    string sDoppelteFallnummer = strIK + "#" + strFallnummer;                    
                    if (slErrorDoppelteFallnummern.IndexOfKey(sDoppelteFallnummer) == -1)
                    {
                        slErrorDoppelteFallnummern.Add(sDoppelteFallnummer, "");

                    }
                }
                
			}catch (Exception e)
			{
				string s = "";
                try { s = s + "#" + strIK + "#"; } catch { s = s + "# IK Nummer nicht lesbar #" ; };
				
                try {s = s + "#" + strFallnummer + "#"; }catch{s = s + "# FallNummer nicht lesbar #" ;}
                try {s = s + "#" + strFeldname + "#";} catch{s = s + "# Feldname nicht lesbar #" ;}
                try {s = s + "#" + strFehlerWert + "#";} catch{s = s + "# Fehlerwert nicht lesbar #" ;}
                try {s = s + "#" + strHinweis + "#" ;} catch{s = s + "# Hinweis nicht lesbar #" ;}
				// The fallback row has code 9999 and empty identifying fields, with the exception
				// text and the '#'-delimited arguments placed in Hinweis. It is not counted in
				// slErrorList, and Zeile and File are those of this call.
				oValues[0] = 9999;
				oValues[1] = "";
				oValues[2] = "";
				oValues[3] = "";
				oValues[4] = "";
				oValues[5] = e.ToString() + " Info:" + s;
				oValues[6] = sZeile;
				oValues[7] = sFileName;
                try
                {
                    // If even the fallback insert fails, the error is only printed, and the
                    // exception goes no further.
                    _rsError.AddNew(oFields, oValues);
                    _rsError.UpdateBatch(ADODB.AffectEnum.adAffectCurrent);
                }
                catch (Exception e1)
                {
				   Console.WriteLine(e1.ToString());
                }
				
			}
		}
	

		//=======================================================================================	
		public void writeHtmlReport()
		{
		}

		//=======================================================================================	
		private void writeHtmlReport_Head()
		{
		}
		//=======================================================================================	
		private long writeHtmlReport_ErrorKodes(DataRow dr)
		{
			return 0;
		}
		//=======================================================================================	
		private long writeHtmlReport_Errors(DataRow dr)
		{

			return 0;
		}
	
		//=======================================================================================	
		public SortedList getErrorKodeAsGroup(long lErrorKode, string sIK)
		{
			// Opens and closes its own OLE DB connection within the call, so it does not depend on
			// open() and sees the rows already sent by UpdateBatch.
			OleDbConnection con;			
			SortedList sl = new SortedList();
            if (sDatabaseTyp == "SqlServer")
            {
                con = new OleDbConnection("Provider=SQLOLEDB;Initial Catalog=" + sDatabaseName + ";Integrated security=SSPI;Data Source=" + sSqlServerName);
                con.Open();
            }
            else
            {
                con = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sDatabasePath + sDatabaseName + ".mdb");
                con.Open();
            }
			

			// Counts rows per ImportFeld for one error code and IK. The IK is bound to the
			// positional '?' parameter, with null sent as an empty string, while the code is
			// written into HAVING as the text of a long.
			OleDbCommand oleDbCmd = new OleDbCommand(
				"SELECT data_error.ErrorKode, data_error.ImportFeld, Count(data_error.ImportFeld) AS AnzahlvonImportFeld "
				+ "FROM data_error "
				+ "WHERE IK = ? "
				+ "GROUP BY data_error.ErrorKode, data_error.ImportFeld "
				+ "HAVING (((data_error.ErrorKode)=" + lErrorKode.ToString() + "))",con);
			oleDbCmd.Parameters.AddWithValue("?", sIK ?? "");
			
			try
			{
				OleDbDataReader myReader = oleDbCmd.ExecuteReader();
				while (myReader.Read())
				{
					// Key is the ImportFeld name and value its count; grouping gives each name once,
					// so Add meets no duplicate key, but a NULL ImportFeld makes GetString throw.
					sl.Add(myReader.GetString(1), myReader.GetInt32(2));
				}
				myReader.Close();
				oleDbCmd.Dispose();
			}
			finally
			{
				// also when the query or a row throws
				con.Close();
				con.Dispose();
			}
			return sl;
		}

		//=======================================================================================	
		public SortedList getErrorAsGroup(string sIK)
		{
			OleDbConnection con;
			SortedList sl = new SortedList();
            if (sDatabaseTyp == "SqlServer")
            {
                con = new OleDbConnection("Provider=SQLOLEDB;Initial Catalog=" + sDatabaseName + ";Integrated security=SSPI;Data Source=" + sSqlServerName);
                con.Open();
            }
            else
            {
                con = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sDatabasePath + sDatabaseName + ".mdb");
                con.Open();
            }
			

			// Counts rows per error code for one IK, using the same connection handling as
			// getErrorKodeAsGroup.
			OleDbCommand oleDbCmd = new OleDbCommand(
				"SELECT data_error.ErrorKode, Count(data_error.ErrorKode) AS Anzahl "
				+ "FROM data_error "
				+ "WHERE IK = ? "
				+ "GROUP BY data_error.ErrorKode",con);
			oleDbCmd.Parameters.AddWithValue("?", sIK ?? "");
							
			try
			{
				OleDbDataReader myReader = oleDbCmd.ExecuteReader();
				while (myReader.Read())
				{
					// Keys here are Int32 codes, not the four-digit strings used in slErrorNames, so
					// code 1 must be formatted as "0001" to find its text.
					sl.Add(myReader.GetInt32(0),myReader.GetInt32(1));
				}
				myReader.Close();
				oleDbCmd.Dispose();
			}
			finally
			{
				con.Close();
				con.Dispose();
			}
			return sl;
		}
	

		//=======================================================================================	
		public void close()
		{
			// The recordset is closed before its connection. If open() was never called, the null
			// recordset throws, the exception is printed and closeConnection is not reached.
			try
			{		
				_rsError.Close();
				_rsError = null;
				closeConnection();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}
			
			
		}
	}


}

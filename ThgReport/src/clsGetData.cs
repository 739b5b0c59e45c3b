/*
 * Loads heart-surgery records into a list of cases, keyed by case number, from one of two sources.
 * One is a semicolon-separated text file whose header is checked column by column. The other is a
 * set of Advantage database tables that are queried and turned, row by row, into text lines in the
 * same column layout. Both paths end in getOpItem, which splits a line into an operation item, and
 * addOpToFallList, which attaches that item to its case. oError, oProgressbar and the selection
 * fields must be set before getData is called. The date types 6 and 7, or a non-empty operator
 * type, need setAdsConnection first, and type 7 also needs setAdsCommand.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Configuration;

using Tools;
using Advantage.Data.Provider;

namespace ThgReport
{
	public class clsGetData
	{
		/// <summary>
		/// In file mode this holds the first line with quotes and spaces removed. In database mode
		/// it holds a fixed header string built in qims_readData, which is never passed through
		/// checkHeader.
		/// </summary>
		public string Header;
		/// <summary>
		/// Must be set before getData. Header mismatches, the generated SQL and caught exceptions
		/// are all written here.
		/// </summary>
		public clsErrorFileAusgabe oError;
		public string sFileName;
		/// <summary>
		/// Maps each case number to its case item. It is created once in the constructor, so
		/// repeated getData calls keep adding to the same list.
		/// </summary>
		private SortedList oSortedList;
		/// <summary>
		/// Advanced once per database row, so it must be set for the database path.
		/// </summary>
		public clsProgressbar oProgressbar;
		/// <summary>
		/// Chooses the column layout in getOpItem. When true, column 135 holds the EMAH value and
		/// the personal columns start at 136. checkHeader or qims_getSQL01 sets it, and nothing
		/// here sets it back to false.
		/// </summary>
		private bool bEMAH = false;
		/// <summary>
		/// Re-read from the "plzTyp" app setting before use. It selects the postcode rewrite done
		/// in setPlzToKode.
		/// </summary>
		public string sPlzTyp;

		/// <summary>
		/// "J" selects the database path; any other value reads sFileName.
		/// </summary>
		public string sGetDataFromQIMS = "";
		/// <summary>
		/// Values "1" to "7" choose the WHERE clause in qims_getSQL01. "6" and "7" also mean the
		/// connection comes from setAdsConnection.
		/// </summary>
		public string sDateTyp = "";
		/// <summary>
		/// Start value, year or day offset, depending on sDateTyp.
		/// </summary>
		public string sDateValue1 = "";
		/// <summary>
		/// End date, used only by date type "1".
		/// </summary>
		public string sDateValue2 = "";
		public string sConnection = "";
		/// <summary>
		/// Operator number (type "1") or month number (type "M"). Only its digits reach the SQL.
		/// </summary>
		public string sOperateur = "";
		/// <summary>
		/// Any non-empty value also means the connection comes from setAdsConnection instead of
		/// being opened here.
		/// </summary>
		public string sOperateureTyp = "";

		/// <summary>
		/// Line built from the current database row in file layout. It is emptied when building
		/// fails, so the row is skipped.
		/// </summary>
		private string sZeile;

		/// <summary>
		/// Either opened in qims_openconnection from the app setting or injected through
		/// setAdsConnection.
		/// </summary>
		private AdsConnection qimsConnection;
		/// <summary>
		/// Must hold an injected command before date type "7" reads jobs. The sub-queries later
		/// replace it with their own commands.
		/// </summary>
		private AdsCommand cmdTemp;
		/// <summary>
		/// Main query reader. qims_getJobKodes also uses it briefly before the main query opens it.
		/// </summary>
		private AdsDataReader drQIMS;
		/// <summary>
		/// Reader for the per-row sub-queries against QS_HK, QS_DGALL and QS_LEALL.
		/// </summary>
		private AdsDataReader drTemp;

		public clsGetData()
		{
			oSortedList = new SortedList();
		}

		/// <summary>
		/// Returns the shared list after loading from the chosen source. Calling it again adds more
		/// operations to the cases already stored.
		/// </summary>
		public SortedList getData()
		{
			if ( sGetDataFromQIMS == "J" )
			{
				qims_readData();
			}
			else 
			{
				readFile();
			}
			return oSortedList;
		}

		/// <summary>
		/// Reads the file with the system default encoding. Data rows are read only if checkHeader
		/// accepts the first line.
		/// </summary>
		private void readFile()
		{
			//Dateiinhalt mit der Datei assoziieren.
			using ( System.IO.StreamReader sr = new System.IO.StreamReader(sFileName, System.Text.Encoding.Default) )
			{
				//Inhalt der Textdatei einlesen
				string str = sr.ReadLine().Replace("\"", null);
				// Spaces are removed so that header names compare exactly in checkHeader.
				str = str.Replace(" ", "");

				Header = str;
				// checkHeader also sets bEMAH. If it fails, no rows are added and the reasons are
				// in oError.
				if ( checkHeader(str) )
				{
					//Zeile lesen
					while ( ( str = sr.ReadLine() ) != null ) 
					{
						// Rows lose spaces but, unlike the header, keep any double quotes.
						str = str.Replace(" ", "");
						if ( checkRow(str) )
						{
							// Each accepted row becomes one operation item, and operations that
							// share a case number are grouped by addOpToFallList.
							clsOpItem oOpItem = getOpItem(str);
							addOpToFallList(oOpItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps a line in the common column layout onto an operation item. It needs at least 130
		/// columns: 0 to 29 are fixed fields, 30 to 79 are OPS codes and 80 to 129 are ICD codes.
		/// Column 2 is not stored.
		/// </summary>
		private clsOpItem getOpItem(string sZeile)
		{
			// Re-read for every row so that setPlzToKode below uses the current setting.
			sPlzTyp = ConfigurationManager.AppSettings.Get("plzTyp");
		
			string[] aColumns = sZeile.Split(';');

			string sTemp;
			int iDelimeter;

			clsOpItem opItem = new clsOpItem();

			opItem.sIK = aColumns[0];
			opItem.sFallnummer = aColumns[1];
			opItem.sGeschlecht = aColumns[3];

			sTemp = aColumns[4];
			// No phone number is passed, so type "2" leaves a file postcode unchanged.
			opItem.sPLZ = setPlzToKode(sTemp,"");

			opItem.sEntlassungsgrund = aColumns[5];
			opItem.sAlter_bei_Op_in_Jahren = aColumns[6];
			opItem.sAlter_bei_Op_in_Tagen = aColumns[7];
			opItem.sOPDateTime = aColumns[8];
			opItem.sNotfall = aColumns[9];
			opItem.sNotfallNachPTCA = aColumns[10];
			opItem.sAnzahlVorOp = aColumns[11];
			opItem.sChronische_Lungenerkrankung = aColumns[12];
			opItem.sExtrakardiale_Arteriopathie = aColumns[13];
			opItem.sNeurologische_Dysfunktion = aColumns[14];
			opItem.sFrühere_Herzoperation = aColumns[15];
			opItem.sSerum_Kreatinin = aColumns[16];
			opItem.sAktive_Endokarditis = aColumns[17];
			opItem.sKritischer_praeoperativer_Status = aColumns[18];
			opItem.sInstabile_Angina = aColumns[19];
			opItem.sLV_Dysfunktion_eingeschraenkt = aColumns[20];
			opItem.sLV_Dysfunktion_schlecht = aColumns[21];
			opItem.sKuerzlicher_Myokardinfarkt = aColumns[22];
			opItem.sPulmonale_Hypertonie = aColumns[23];
			opItem.sZusatzeingriffe_zur_Bypassoperation = aColumns[24];
			opItem.sEingriff_an_der_thorakalen_Aorta = aColumns[25];
			opItem.sPost_Infarkt_VSD = aColumns[26];
			opItem.sAristotle_BasicScore = aColumns[27];
			opItem.sAristotle_ComprehensiveScore = aColumns[28];
			opItem.sRACHS_1 = aColumns[29];

			// The full line with '#' turned back into spaces. It is shortened further down when
			// personal columns are present.
			opItem.sImportString = sZeile.Replace('#',' ');

			// An empty age keeps the item's default. Text that is not numeric makes Convert throw
			// a FormatException.
			if ( opItem.sAlter_bei_Op_in_Jahren.Length > 0 )
			{
				opItem.lAlter = Convert.ToInt64(opItem.sAlter_bei_Op_in_Jahren);
			}
			if ( opItem.sAnzahlVorOp.Length > 0 )
			{
				opItem.iAnzahlVorOp = Convert.ToInt32(opItem.sAnzahlVorOp);
			}


			// Builds the OPS list from columns 30 to 79. Each code is trimmed, upper-cased and cut
			// at its first space, so " 5-361.03 abc" becomes "5-361.03", and the codes are joined
			// with ';'.
			sTemp = "";
			//OPS-Kodiert
			for (int i=30; i<80 ; i++)
			{
				if ( aColumns[i].Length > 0 )
				{
					string sKode = aColumns[i].Trim().ToUpper();
					iDelimeter = sKode.IndexOf(" ");
					if ( iDelimeter >= 0 )
					{
						sKode = sKode.Substring(0,iDelimeter);
					}

					sTemp = sTemp + sKode.Trim() + ";";
				}
			}
			// Drops the last separator. If every column is empty, sOpsKodes stays "".
			if ( sTemp.EndsWith(";") )
			{
				sTemp = sTemp.Substring(0,sTemp.Length-1);
			}
			opItem.sOpsKodes = sTemp;

			// ICD codes from columns 80 to 129 are only trimmed and upper-cased, not cut at a
			// space.
			sTemp = "";
			//ICD-Kodiert
			for (int i=80; i<130 ; i++)
			{
				if ( aColumns[i].Length > 0 )
				{
					sTemp = sTemp + aColumns[i].Trim().ToUpper() + ";";
				}
			}
			if ( sTemp.EndsWith(";") )
			{
				sTemp = sTemp.Substring(0, sTemp.Length-1);
			}
			opItem.sIcdKodes = sTemp;

			// Extended fields 130 to 134 are read only when the line goes past column 129. sOPID
			// keeps any '#' characters, because only sImportString is converted back.
			if ( aColumns.Length > 130 )
			{
				opItem.sOPID						= aColumns[130].Trim();
				opItem.sAufnahmebefundDiabetes	= aColumns[131].Trim();
				opItem.sAufnahmeRhythmus		= aColumns[132].Trim();
				opItem.sLogEuroscore			= aColumns[133].Trim();
				opItem.sKCHScore				= aColumns[134].Trim();
			}
			// In the EMAH layout, column 135 holds the EMAH value.
			if ( bEMAH )
			{
				opItem.sEMAH = aColumns[135].Trim();
			}
			// Personal and grouping columns 136 to 143 are read only as far as the line reaches.
			// Each deeper field needs the earlier ones to be present.
			if ( bEMAH && aColumns.Length>136 )
			{
				opItem.sName				= aColumns[136].Trim();
				if ( aColumns.Length>137 )
				{
					opItem.sVorname				= aColumns[137].Trim();
					if ( aColumns.Length>138 )
					{
						opItem.sGebDatum			= aColumns[138].Trim();
						if ( aColumns.Length>139 )
						{
							opItem.sHamburgKode			= aColumns[139].Trim();
							if ( aColumns.Length>140 )
							{
								opItem.sHamburgText			= aColumns[140].Trim();
								if ( aColumns.Length>141 )
								{
									opItem.sOPGruppeValue		= aColumns[141].Trim();
									if ( aColumns.Length>142 )
									{
										opItem.sOPGruppeText		= aColumns[142].Trim();
									}
									if ( aColumns.Length>143 )
									{
										opItem.sOldTHG_LSTK		= aColumns[143].Trim();
									}
								}
							}
						}
					}
				}
				// The import string is cut to columns 0 to 135. A 145-column database line
				// therefore keeps everything up to the EMAH value and drops name, birth date and
				// later fields.
				opItem.sImportString = String.Join(";",aColumns,0,136);
				opItem.sImportString = opItem.sImportString.Replace('#',' ');

			}
			else if ( !bEMAH && aColumns.Length > 135 )
			{
				// Without EMAH the personal columns start one earlier, at 135. There is no
				// sOldTHG_LSTK column in this layout.
				opItem.sName				= aColumns[135].Trim();
				if ( aColumns.Length>136 )
				{
					opItem.sVorname				= aColumns[136].Trim();
					if ( aColumns.Length>137 )
					{
						opItem.sGebDatum			= aColumns[137].Trim();
						if ( aColumns.Length>138 )
						{
							opItem.sHamburgKode			= aColumns[138].Trim();
							if ( aColumns.Length>139 )
							{
								opItem.sHamburgText			= aColumns[139].Trim();
								if ( aColumns.Length>140 )
								{
									opItem.sOPGruppeValue		= aColumns[140].Trim();
									if ( aColumns.Length>141 )
									{
										opItem.sOPGruppeText		= aColumns[141].Trim();
									}
								}
							}
						}
					}
				}
				// Same cut as above, but at 135 columns, so the personal fields are left out of
				// the import string.
				opItem.sImportString = String.Join(";",aColumns,0,135);
				opItem.sImportString = opItem.sImportString.Replace('#',' ');
			}
			return opItem;
		}

		private bool checkRow(string strZeile)
		{
			return true;
		}

		/// <summary>
		/// Validates the header and returns true only when every expected column name is in its
		/// place. Each mismatch is written to oError, so a single call reports all of them.
		/// </summary>
		private bool checkHeader(string sHeader)
		{
			bool bRC = true;
			// IndexOf > 0 turns EMAH on when "AHF" appears anywhere in the upper-cased header
			// except at its very first character.
			if ( sHeader.ToUpper().IndexOf("AHF") > 0 )
			{
				bEMAH = true;
			}


			string[] aColumns = sHeader.Split(';');
			// A header with fewer than 130 columns is rejected without an error message.
			if ( aColumns.Length < 130 )
			{
				bRC = false;
			}
			else
			{
				// Both sides are upper-cased, so the names match regardless of case: "ik" passes
				// as "IK".
				if ( aColumns[0].ToUpper() != "IK".ToUpper() )
				{
					oError.writeError("Headerspalte IK nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[1].ToUpper() != "Fallnummer".ToUpper() )
				{
					oError.writeError("Headerspalte Fallnummer nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[2].ToUpper() != "Patientennummer".ToUpper() )
				{
					oError.writeError("Headerspalte Patientennummer nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[3].ToUpper() != "Geschlecht".ToUpper() )
				{
					oError.writeError("Headerspalte Geschlecht nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[4].ToUpper() != "PLZ".ToUpper() )
				{
					oError.writeError("Headerspalte PLZ nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[5].ToUpper() != "Entlassungsgrund".ToUpper() )
				{
					oError.writeError("Headerspalte Entlassungsgrund nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[6].ToUpper() != "Alter_bei_OP_in_Jahren".ToUpper() )
				{
					oError.writeError("Headerspalte Alter_bei_OP_in_Jahren nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[7].ToUpper() != "Alter_bei_OP_in_Tagen".ToUpper() )
				{
					oError.writeError("Headerspalte Alter_bei_OP_in_Tagen nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[8].ToUpper() != "OP_Datum".ToUpper() )
				{
					oError.writeError("Headerspalte OP_Datum nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[9].ToUpper() != "Notfall_OP".ToUpper() )
				{
					oError.writeError("Headerspalte Notfall_OP nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[10].ToUpper() != "Notfall_nach_PTCA".ToUpper() )
				{
					oError.writeError("Headerspalte Notfall_nach_PTCA nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[11].ToUpper() != "Anzahl_Voroperationen".ToUpper() )
				{
					oError.writeError("Headerspalte Anzahl_Voroperationen nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[12].ToUpper() != "Chronische_Lungenerkrankung".ToUpper() )
				{
					oError.writeError("Headerspalte Chronische_Lungenerkrankung nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[13].ToUpper() != "Extrakardiale_Arteriopathie".ToUpper() )
				{
					oError.writeError("Headerspalte Extrakardiale_Arteriopathie nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[14].ToUpper() != "Neurologische_Dysfunktion".ToUpper() )
				{
					oError.writeError("Headerspalte Neurologische_Dysfunktion nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[15].ToUpper() != "frühere_Herzoperation".ToUpper() )
				{
					oError.writeError("Headerspalte frühere_Herzoperation nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[16].ToUpper() != "Serum_Kreatinin".ToUpper() )
				{
					oError.writeError("Headerspalte Serum_Kreatinin nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[17].ToUpper() != "Aktive_Endokarditis".ToUpper() )
				{
					oError.writeError("Headerspalte Aktive_Endokarditis nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[18].ToUpper() != "Kritischer_praeoperativer_Status".ToUpper() )
				{
					oError.writeError("Headerspalte Kritischer_praeoperativer_Status nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[19].ToUpper() != "Instabile_Angina".ToUpper() )
				{
					oError.writeError("Headerspalte Instabile_Angina nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[20].ToUpper() != "LV_Dysfunktion_eingeschraenkt".ToUpper() )
				{
					oError.writeError("Headerspalte LV_Dysfunktion_eingeschraenkt nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[21].ToUpper() != "LV_Dysfunktion_schlecht".ToUpper() )
				{
					oError.writeError("Headerspalte LV_Dysfunktion_schlecht nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[22].ToUpper() != "Kuerzlicher_Myokardinfarkt".ToUpper() )
				{
					oError.writeError("Headerspalte Kuerzlicher_Myokardinfarkt nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[23].ToUpper() != "Pulmonale_Hypertonie".ToUpper() )
				{
					oError.writeError("Headerspalte Pulmonale_Hypertonie nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[24].ToUpper() != "Zusatzeingriffe_zur_Bypassoperation".ToUpper() )
				{
					oError.writeError("Headerspalte Zusatzeingriffe_zur_Bypassoperation nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[25].ToUpper() != "Eingriff_an_der_thorakalen_Aorta".ToUpper() )
				{
					oError.writeError("Headerspalte Eingriff_an_der_thorakalen_Aorta nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[26].ToUpper() != "Post_Infarkt_VSD".ToUpper() )
				{
					oError.writeError("Headerspalte Post_Infarkt_VSD nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[27].ToUpper() != "Aristotle_BasicScore".ToUpper() )
				{
					oError.writeError("Headerspalte Aristotle_BasicScore nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[28].ToUpper() != "Aristotle_ComprehensiveScore".ToUpper() )
				{
					oError.writeError("Headerspalte Aristotle_ComprehensiveScore nicht vorhanden");
					bRC = false;
				}
				if ( aColumns[29].ToUpper() != "RACHS_1".ToUpper() )
				{
					oError.writeError("Headerspalte RACHS_1 nicht vorhanden");
					bRC = false;
				}
				// Both checks run even after a failure, so every missing OPS and ICD column is
				// reported.
				if ( !checkRowsOPS(aColumns) )
				{
					bRC = false;
				}
				if ( !checkRowsICD(aColumns) )
				{
					bRC = false;
				}
			}
			return bRC;
		}

		/// <summary>
		/// Expects "OPS_01" to "OPS_50" in columns 30 to 79. For example, column 38 must read
		/// OPS_09.
		/// </summary>
		private bool checkRowsOPS(string[] aColumns)
		{
			bool bRC = true;
			for (int i=0;i<50;i++)
			{
				int iIndex = i+30;
				int index = i+1;
				if ( aColumns[iIndex].ToUpper() != "OPS_" + index.ToString().PadLeft(2,'0').ToUpper() )
				{
					oError.writeError("Headerspalte OPS_"+ index.ToString().PadLeft(2,'0') +" nicht vorhanden");
					bRC = false;
				}
			}
			return bRC;
		}

		/// <summary>
		/// Expects "ICD_01" to "ICD_50" in columns 80 to 129. For example, column 80 must read
		/// ICD_01.
		/// </summary>
		private bool checkRowsICD(string[] aColumns)
		{
			bool bRC = true;
			for (int i=0;i<50;i++)
			{
				int index = i+1;
				int iIndex = i+80;
				if ( aColumns[iIndex].ToUpper() != "ICD_" + index.ToString().PadLeft(2,'0').ToUpper() )
				{
					oError.writeError("Headerspalte ICD_"+ index.ToString().PadLeft(2,'0') +" nicht vorhanden");
					bRC = false;
				}
			}
			return bRC;
		}

		public void close()
		{
		}

		/// <summary>
		/// Groups operations by case number. The first operation of a case creates the case item,
		/// and later ones are only appended to it.
		/// </summary>
		private void addOpToFallList(clsOpItem oOpItem)
		{
			// The keys are strings, so the list orders them as text: case "10" sorts before case
			// "9".
			int iIndex = oSortedList.IndexOfKey(oOpItem.sFallnummer);
			if ( iIndex > -1 )
			{
				clsFallItem oFallItemTemp = (clsFallItem)oSortedList.GetByIndex(iIndex);
				oFallItemTemp.addItem(oOpItem);
				oSortedList.SetByIndex(iIndex,oFallItemTemp);
			}
			else
			{
				// Discharge reason "07" or "7" marks the operation as deceased. This is checked
				// only for the operation that creates the case.
				if ( oOpItem.sEntlassungsgrund=="07" || oOpItem.sEntlassungsgrund=="7" )
				{
					oOpItem.sVerstorben = "J";
				}
				// Postcode, sex, birth date and names of the case come from its first operation
				// only.
				clsFallItem oFallItemTemp = new clsFallItem();
				oFallItemTemp.sFallnummer = oOpItem.sFallnummer;
				oFallItemTemp.sPLZ = oOpItem.sPLZ;
				oFallItemTemp.sGeschlecht = oOpItem.sGeschlecht;
				
				oFallItemTemp.sGebDatum = oOpItem.sGebDatum;
				oFallItemTemp.sName = oOpItem.sName;
				oFallItemTemp.sVorname = oOpItem.sVorname;

				oFallItemTemp.addItem(oOpItem);
				oSortedList.Add(oOpItem.sFallnummer,oFallItemTemp);
			}
		}
		#region qims Getdata
		/// <summary>
		/// Builds a header string that names columns 0 to 135 of the line qims_setDataToString
		/// produces, then runs the query.
		/// </summary>
		private void qims_readData()
		{
			Header = "IK;Fallnummer;Relakey;Geschlecht;Plz;Entlassungsgrund;Ater_Jahre;Alter_Tage;OP_Datum;Notfall;Notfall_nach_Ptca;Anzahl_voroperationen;Chronische_Lungenerkrankung;";
			Header = Header + "Extrakardiale_Arteriopathie;Neurologische_Dysfunktion;fruehere_Herzoperation;Serum_Kreatinin;aktive_Endokarditis;KritischerPraeoperativerStatus;Instabile_Angina;LVEF_1;LVEF_2;Kürzlicher_Myokardinfarkt;Pulmonale_Hypertonie;Zusatzeingriffe_zur_Bypassoperation;Eingriff_an_der_thorakalen_Aorta;";
			Header = Header + "Post_Infarkt_VSD;Aristotle_Basic_Score;Aristotle_Comprehensive_Score;Risiko_Kategorie;";
			// The numbers here are unpadded (OPS_1), whereas the file header expects OPS_01. This
			// string is only stored, never checked.
			for (int i=1;i<51;i++)
			{
				Header = Header + "OPS_" +i.ToString() + ";";
			}
			for (int i=1;i<51;i++)
			{
				Header = Header + "ICD_" +i.ToString() + ";";
			}
			Header = Header + "OP_RELAKEY;Diabetes_Mellitus;Herzrhythmus;Euroscore;KCH_Score;HLM";

			qims_openconnection();

		}

		/// <summary>
		/// Runs the main query, converts each row into a line and feeds it through getOpItem and
		/// addOpToFallList. The return value is always true.
		/// </summary>
		private bool qims_openconnection()
		{
			string sSQL01 = qims_getSQL01();
			// An empty SQL string comes only from date type "7" when no open jobs were found, so
			// nothing is read.
			if ( sSQL01.Length < 1 )
			{
				return true;
			}
			int iCounter = 0;
			// The SQL is logged before it runs.
			oError.writeError(sSQL01);
			try
			{
				sPlzTyp = ConfigurationManager.AppSettings.Get("plzTyp");
				
				//bei JobMode muss die Connection schon aus gestellt werden
				if ( sDateTyp != "6" && sDateTyp != "7" && sOperateureTyp.Length <= 0 )
				{
					// The connection string is taken from the "qims_connection" app setting.
					sConnection = ConfigurationManager.AppSettings.Get("qims_connection");
					qimsConnection = new AdsConnection(sConnection);
					qimsConnection.Open();
				}
				// Uses whichever connection is in qimsConnection. The sub-queries run on the same
				// connection while this reader is open.
				AdsCommand cmdStamm = new AdsCommand ( sSQL01, qimsConnection );
				
				drQIMS = cmdStamm.ExecuteReader();

				while(drQIMS.Read()) 
				{
					// The counter is shown before it is incremented, so the first row displays
					// "0".
					oProgressbar.NextStep(iCounter.ToString());
					iCounter = iCounter + 1;

					qims_setDataToString();
					// eine Zeile, die nicht vollständig gelesen werden konnte, ist leer
					if ( sZeile.Length > 0 && checkRow(sZeile) )
					{
						// sZeile follows the EMAH layout, because qims_getSQL01 has set bEMAH to
						// true.
						clsOpItem oOpItem = getOpItem(sZeile);
						addOpToFallList(oOpItem);
					}
					
				}

				drQIMS.Close();
				cmdStamm.Dispose();

				//bei JobMode muss die Connection schon aus gestellt werden
				if ( sDateTyp != "6" && sDateTyp != "7" && sOperateureTyp.Length <= 0 )
				{
					// Only a connection opened here is closed; an injected one stays open for the
					// caller.
					qimsConnection.Close();
				}

			}
			catch( Exception e )
			{
				// Any exception ends the row loop. Cases already added stay in the list.
				oError.writeError(e.ToString());
			}
			return true;

		}

		#region qims SQLs
		/// <summary>
		/// Builds the main query: operation rows joined to base data on the first 18 key characters
		/// and to master data on the first 8. Returns "" when type "7" has no jobs.
		/// </summary>
		private string qims_getSQL01()
		{
			string sRC="SELECT ";
			sRC += "qs_stamm.relakey as qs_stamm_relakey, qs_stamm.geschlecht,qs_stamm.plzneu, qs_stamm.geb_datum,qs_stamm.name, qs_stamm.vorname, qs_stamm.pat_telfon, ";
			sRC += "qs_base.relakey as qs_base_relakey, qs_base.anf_datum, ifnull(qs_base.aufn_num2,0) as aufn_num2, ifnull(qs_base.ent_gr_kl,0) as ent_gr_kl, beglcopd,qs_base.A_PAVK_E, qs_base.BEGLCERVA,qs_base.A_AOANEU, ";
			sRC += "qs_base.A_SOART, qs_base.GEP_OP,ifnull(qs_base.HERZVOROP,0) as HERZVOROP, ifnull(qs_base.A_NEURE_R,0) as A_NEURE_R,qs_base.HVOP_KLJN,ifnull(qs_base.KREA_PRAE,0) as KREA_PRAE ,ifnull(qs_base.INFEKT,0) as INFEKT, ifnull(qs_base.INFEKT2,0) as INFEKT2, ";
			sRC += "ifnull(qs_base.INFEKT3,0) as INFEKT3,ifnull(qs_base.A_SCHOC_R,0) as A_SCHOC_R,ifnull(qs_base.A_REAN_R,0) as A_REAN_R,qs_base.A_PBEAT, qs_base.M_INOTROP,ifnull(qs_base.BG_HRHY_R,0) as BG_HRHY_R,qs_base.M_NITRATI, ";
			sRC += "ifnull(qs_base.LVEF,0) as LVEF ,ifnull(qs_base.A_INFA_R,0) as A_INFA_R ,qs_base.A_PUHYP, ifnull(qs_base.herzvoanz,0) as herzvoanz,ifnull(qs_base.NYHA_KORO,0) as NYHA_KORO,ifnull(qs_base.lvef,0)  , ifnull(qs_base.ventfunk,0) as ventfunk,ifnull(qs_base.BG_DIABET,0) as BG_DIABET, ifnull(qs_base.krea_mmol,0) as krea_mmol, ";
			sRC += "qs_op.relakey as qs_op_relakey, qs_op.op_datum, ifnull(qs_op.op_anf,0) as op_anf,ifnull( qs_op.dringlich,0) as dringlich, ifnull(qs_op.komp_Eing,0) as komp_Eing, ifnull(qs_op.hh_code,0) as hh_code,ifnull( qs_op.op__grupp,0) as op__grupp, qs_base.tg_kindop, qs_op.op_kindop, qs_op.thg_lstk ";

			sRC += "FROM QS_OP INNER JOIN QS_BASE ON QS_BASE.RELAKEY = LEFT(QS_OP.RELAKEY,18) INNER JOIN QS_STAMM ON QS_STAMM.RELAKEY = LEFT(QS_OP.RELAKEY,8) ";
			if ( sDateTyp == "1" )
			{
				// Type "1" filters by an explicit date range, with quotes in the values doubled.
				sRC = sRC + " WHERE qs_op.op_datum >= '"+qims_sqlText(sDateValue1) + "' AND qs_op.op_datum <= '" + qims_sqlText(sDateValue2) + "'";
			}
			else if ( sDateTyp == "2" )
			{
				// Type "2" filters by calendar year, keeping only the digits of the year value.
				sRC = sRC + " WHERE YEAR(qs_op.op_datum) =" + qims_sqlZahl(sDateValue1);
			}
			else if ( sDateTyp == "3" )
			{
				// Type "3" turns the year text into 01-01 to 12-31 of that year.
				sRC = sRC + " WHERE qs_op.op_datum >= '"+qims_sqlText(sDateValue1) + "-01-01' AND qs_op.op_datum <= '" + qims_sqlText(sDateValue1) + "-12-31'";
			}
			else if ( sDateTyp == "4" )
			{
				// Type "4" treats sDateValue1 as a day offset from now. "-7", for example, selects
				// operations from seven days ago onward, with the date written as MM/dd/yyyy.
				DateTime sDate = DateTime.Now.AddDays(Convert.ToDouble(sDateValue1));
				string sValue = "'" + sDate.Month.ToString().PadLeft(2,'0') + "/" + sDate.Day.ToString().PadLeft(2,'0') + "/" + sDate.Year.ToString() + "'";
				sRC = sRC + " WHERE qs_op.op_datum >=" + sValue;
			}
			else if ( sDateTyp == "5" )
			{
				DateTime sDate = DateTime.Today;
				// Type "5" runs from January 1 of the given year to the last day of the month
				// before the current one. In March, for example, it ends on the last day of
				// February.
				sDate = new DateTime(sDate.Year, sDate.Month, 1).AddDays(-1);

				sRC = sRC + " WHERE qs_op.op_datum >= '01/01/"+qims_sqlText(sDateValue1) + "' AND qs_op.op_datum <= '" + sDate.Month.ToString().PadLeft(2,'0') + "/" + sDate.Day.ToString().PadLeft(2,'0') + "/" + qims_sqlText(sDateValue1) + "'";
			}
			else if ( sDateTyp == "6" )
			{
				sRC += " WHERE qs_op.op_datum = CURDATE()";
			}
			else if ( sDateTyp == "7" )
			{
				// Type "7" restricts the rows to the 28-character operation keys of the open jobs.
				string sKodes = qims_getJobKodes();
				if ( sKodes.Length < 1 )
				{
					return "";
				}
				sRC = sRC + " WHERE left(qs_op.relakey,28) IN(" + sKodes + ") ";
			}

			// The operator and month filters start with "and", so they are added only for types
			// that already have a WHERE.
			if ( sDateTyp == "1" ||
				 sDateTyp == "2" ||
				 sDateTyp == "3" ||
				 sDateTyp == "5")
			{
				if ( sOperateureTyp == "1" )
				{
					sRC = sRC + " and qs_op.operateur = " + qims_sqlZahl(sOperateur);
				}
			}

			if ( sDateTyp == "1" ||
				 sDateTyp == "2" ||
				 sDateTyp == "3" ||
				 sDateTyp == "5")
			{
				if ( sOperateureTyp == "M" )
				{
					sRC = sRC + " and month(qs_op.op_datum) = " + qims_sqlZahl(sOperateur);
				}
			}

			// The query is split into two halves joined by UNION ALL. The first half takes rows
			// whose 28-character key equals H_LEI_REL, and the second takes all others, including
			// a null H_LEI_REL. Together they cover the matched rows once each, with the first
			// group listed first.
			string sSQL01 = sRC;
			sRC += " AND LEFT(QS_OP.RELAKEY,28) = QS_BASE.H_LEI_REL ";
			sSQL01 = sSQL01 + " AND (LEFT(QS_OP.RELAKEY,28) <> QS_BASE.H_LEI_REL OR QS_BASE.H_LEI_REL IS NULL) ";
			string sRC2 = sRC + " UNION ALL " + sSQL01;
			// Database lines always carry the EMAH column at 135, so getOpItem must use that
			// layout.
			bEMAH = true;
			return sRC2;

		}

		/// <summary>
		/// Doubles single quotes so a value such as O'Neil stays inside its SQL literal. null
		/// becomes "".
		/// </summary>
		private string qims_sqlText(string sValue)
		{
			if ( sValue == null )
			{
				return "";
			}
			return sValue.Replace("'", "''");
		}

		/// <summary>
		/// Keeps only the characters 0 to 9, so "12a3" gives "123". null or no digits give "",
		/// which leaves the comparison without a number.
		/// </summary>
		private string qims_sqlZahl(string sValue)
		{
			string sRC = "";
			if ( sValue != null )
			{
				foreach ( char c in sValue )
				{
					if ( c >= '0' && c <= '9' )
					{
						sRC = sRC + c;
					}
				}
			}
			return sRC;
		}

		/// <summary>
		/// Collects the keys of TR_TRAN jobs of type CALTHG with status NEW as a quoted,
		/// comma-separated list. It then blanks their status so that the next run does not read
		/// them again.
		/// </summary>
		private string qims_getJobKodes()
		{
			string sKodes = "";
			bool bKodesFound = false;
			try
			{
				
				// Uses the command injected by setAdsCommand, together with its connection.
				cmdTemp.CommandText = "SELECT RELAKEY FROM TR_TRAN WHERE TYP='CALTHG' AND STATUS = 'NEW'";

				drQIMS = cmdTemp.ExecuteReader();
				while(drQIMS.Read()) 
				{
					string sKode = drQIMS.GetValue(0).ToString();
					sKodes = sKodes + "'" + qims_sqlText(sKode) + "'," ;
					bKodesFound = true;
				}
				drQIMS.Close();

				if ( bKodesFound ) //Status der gelesenen Aufträge wieder auf Blank setzen
				{
					// The IN list is the collected keys without the trailing comma.
					cmdTemp.CommandText = "UPDATE TR_TRAN SET STATUS = '   ' WHERE TYP='CALTHG' AND STATUS = 'NEW' AND RELAKEY IN(" + sKodes.Substring(0,sKodes.Length-1) + ") ; // SELECT RELAKEY FROM TR_TRAN WHERE TYP='CALTHG' AND STATUS = 'NEW'";
					cmdTemp.ExecuteNonQuery();
				}

				if ( bKodesFound )
				{
					// "'a','b'," becomes "'a','b'", ready for the IN clause in qims_getSQL01.
					sKodes = sKodes.Substring(0,sKodes.Length-1);
				}

			}
			catch(Exception ex)
			{
				// On failure a message box is shown and "" is returned, so the main query is
				// skipped.
				MessageBox.Show(ex.ToString());
				sKodes = "";
			}
			return sKodes;
		}
		#endregion

		#region set data from  Query to String

		/// <summary>
		/// Writes the current main-query row as a line in file layout. Columns 0 to 29 hold the
		/// fixed fields, 30 to 79 the OPS codes and 80 to 129 the ICD codes. From 130 on come the
		/// operation key, diabetes, rhythm, two empty fields, the child flag, name, first name,
		/// birth date, hh_code, an empty field, group, an empty field and thg_lstk.
		/// </summary>
		private void qims_setDataToString()
		{
			sZeile = "IK;";
			// aufn_num2 becomes column 1, which addOpToFallList uses as the case key.
			sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("aufn_num2")).ToString() + ";";
			sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("qs_stamm_relakey")).ToString().Trim() + ";";
			sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("geschlecht")).ToString().Trim() + ";";
			sZeile = sZeile + qims_setDataToString_Plz();
			// The first five fields are outside this try. An exception there reaches
			// qims_openconnection's catch and stops the whole loop.
			try
			{
				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("ent_gr_kl")).ToString().Trim() + ";";
				sZeile = sZeile + qims_setDataToString_Alter();
				sZeile = sZeile + qims_setDataToString_OPDatum();
				sZeile = sZeile + qims_setDataToString_NotFallOP();
				sZeile = sZeile + qims_setDataToString_NotFallPTCA();
				sZeile = sZeile + qims_setDataToString_AnzahlVorOp();
				sZeile = sZeile + qims_setDataToString_Chronische_Lungenerkrankung();
				
				sZeile = sZeile + qims_setDataToString_Extrakardiale_Arteriopathie(); 
				sZeile = sZeile + qims_setDataToString_Neurologische_Dysfunktion(); 
				sZeile = sZeile + qims_setDataToString_fruehere_Herzoperation(); 
				sZeile = sZeile + qims_setDataToString_Serum_Kreatinin(); 
				sZeile = sZeile + qims_setDataToString_aktive_Endokarditis(); 
				sZeile = sZeile + qims_setDataToString_KritischerPraeoperativerStatus(); 
				sZeile = sZeile + qims_setDataToString_Instabile_Angina(); 
				sZeile = sZeile + qims_setDataToString_LVEF(); 
				sZeile = sZeile + qims_setDataToString_Kuerzlicher_Myokardinfarkt(); 
				sZeile = sZeile + qims_setDataToString_Pulmonale_Hypertonie(); 
				sZeile = sZeile + qims_setDataToString_Zusatzeingriffe_zur_Bypassoperation(); 
				sZeile = sZeile + qims_setDataToString_Eingriff_an_der_thorakalen_Aorta(); 
				sZeile = sZeile + qims_setDataToString_Post_Infarkt_VSD(); 
				// Columns 27 to 29, the Aristotle scores and RACHS_1, are filled with 0.
				sZeile = sZeile + "0;";
				sZeile = sZeile + "0;";
				sZeile = sZeile + "0;";

				sZeile = sZeile + qims_setDataToString_OPS(); 
				sZeile = sZeile + qims_setDataToString_ICD(); 

				// Column 130: the first 28 key characters, with spaces carried as '#' so that they
				// survive the split. getOpItem turns them back into spaces in sImportString.
				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("qs_op_relakey")).ToString().Substring(0,28).Replace(' ', '#') +";";

				sZeile = sZeile + qims_setDataToString_AufnahmeBefundDiabetes(); 
				sZeile = sZeile + qims_setDataToString_Herzrhythums_bei_Aufnahme(); 
				// Columns 133 and 134 stay empty.
				sZeile = sZeile + ";";
				sZeile = sZeile + ";";
				// Column 135, the EMAH value, is "J" if the operation flag is "J"; otherwise it is
				// the base record's value.
				if ( drQIMS.GetValue(drQIMS.GetOrdinal("OP_KINDOP")).ToString().Trim() == "J" )
				{
					sZeile = sZeile + "J" + ";";
				}
				else
				{
					sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("TG_KINDOP")).ToString().Trim() + ";";
				}

				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("name")).ToString().Trim() + ";";
				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("vorname")).ToString().Trim() + ";";
				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("geb_datum")).ToString().Trim() + ";";
				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("hh_code")).ToString().Trim() + ";";
				sZeile = sZeile + ";";
				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("op__grupp")).ToString().Trim() + ";";
				sZeile = sZeile + ";";
				// The closing ';' leaves one more, empty column after thg_lstk.
				sZeile = sZeile + drQIMS.GetValue(drQIMS.GetOrdinal("thg_lstk")).ToString().Trim() + ";";
			}
			catch(Exception ex)
			{
				oError.writeError(ex.ToString());
				// An empty line is skipped by the loop, so a row with a bad field is dropped while
				// the rest continue.
				sZeile = "";
			}
		}

		/// <summary>
		/// The phone number is passed along so that postcode type "2" can use it.
		/// </summary>
		private string qims_setDataToString_Plz()
		{
			string sPlz = drQIMS.GetValue(drQIMS.GetOrdinal("plzneu")).ToString().Trim();
			string sTelefon = drQIMS.GetValue(drQIMS.GetOrdinal("pat_telfon")).ToString().Trim();
			
			sPlz = setPlzToKode(sPlz,sTelefon);
			return sPlz + ";";
		}

		/// <summary>
		/// Rewrites a postcode according to sPlzTyp. With type "1" or "4", "99999" becomes
		/// "+99999". With type "2", a phone number starting with "+" replaces the postcode with its
		/// first six characters. With type "3" or "4", a four-character postcode gains a leading
		/// "+" ("1234" becomes "+1234"). All other values are returned unchanged.
		/// </summary>
		private string setPlzToKode(string sPlz, string sTelefon)
		{
			//sPlzTyp :	1. Normale Plzt
			//					D-99999 = +99999
			//			2. 
			//					D-Tele = Plz 
			//			3. 
			//					9999 = +9999
			//			4. Wie 1 + 3

			string sRC = sPlz;
			if ( (sPlzTyp == "1" || sPlzTyp == "4") && sPlz == "99999" )
			{
				sRC = "+99999";
			}
			else
			{
				if ( sPlzTyp == "2" )
				{
					if ( sTelefon.StartsWith("+") )
					{
						sRC = sTelefon.Substring(0,6);
					}

				}
				else
				{
					if ( sPlzTyp == "3" || sPlzTyp == "4" )
					{
						if ( sPlz.Length == 4 )
						{
							sRC = "+" + sPlz;
						}
					}
				}
			}
			return sRC;
		}

		/// <summary>
		/// Returns the "years;days;" fields; when either date is null it gives ";;".
		/// </summary>
		private string qims_setDataToString_Alter()
		{
			string sRC = ";;";
			string sGebDatum = drQIMS.GetValue(drQIMS.GetOrdinal("geb_datum")).ToString().Trim();
			string sOpDatum = drQIMS.GetValue(drQIMS.GetOrdinal("op_datum")).ToString().Trim();

			if ( !drQIMS.IsDBNull(drQIMS.GetOrdinal("geb_datum")) &&
				 !(drQIMS.IsDBNull(drQIMS.GetOrdinal("op_datum"))) )
			{	
				int iYear;
				DateTime dtGebDatum		= drQIMS.GetDateTime(drQIMS.GetOrdinal("geb_datum"));
				DateTime dtOPDatum		= drQIMS.GetDateTime(drQIMS.GetOrdinal("op_datum"));

				// The year difference is lowered by one if the birthday has not yet come in the
				// operation year. A birth on the 15th of June with an operation on the 10th of
				// June ten years later gives 9.
				iYear = dtOPDatum.Year - dtGebDatum.Year;
				if ( iYear > 1 )
				{
					if ( dtGebDatum.Month > dtOPDatum.Month )
					{
						iYear = iYear - 1;
					}
					else if ( dtGebDatum.Month == dtOPDatum.Month )
					{
						if ( dtGebDatum.Day > dtOPDatum.Day )
						{
							iYear = iYear - 1;
						}
					}

					sRC = iYear.ToString().Trim() + ";0;";
				}
				else
				{
					// Within about the first two years the exact day count is used instead: 200
					// days gives "0;200;", and 365 or more gives "1;0;".
					TimeSpan ts = dtOPDatum - dtGebDatum;
					int iDays = ts.Days;
					if ( iDays >= 365 )
					{
						sRC = "1;0;";
					}
					else
					{
						sRC = "0;"+iDays.ToString().Trim() + ";";
					}
				}
				
			}
			return sRC;
		}

		/// <summary>
		/// Writes the operation date and start time as yyyyMMddHHmm00, or an empty field when there
		/// is no date.
		/// </summary>
		private string qims_setDataToString_OPDatum()
		{
			string sOpDatum = "";
			if ( !drQIMS.IsDBNull(drQIMS.GetOrdinal("op_datum")) )
			{
				DateTime dtOPDatum = drQIMS.GetDateTime(drQIMS.GetOrdinal("op_datum"));
				sOpDatum = dtOPDatum.Year.ToString() + dtOPDatum.Month.ToString().PadLeft(2,'0') + dtOPDatum.Day.ToString().PadLeft(2,'0');

				// op_anf is split at the comma. A start value of "8,5" gives "08" followed by
				// "50", because the minutes are padded on the right.
				string[] aOpDatumTemp = drQIMS.GetValue(drQIMS.GetOrdinal("op_anf")).ToString().Split(',');

				sOpDatum = sOpDatum + aOpDatumTemp[0].PadLeft(2,'0') + aOpDatumTemp[1].PadRight(2,'0') + "00";
			}

			return sOpDatum + ";";
		}

		/// <summary>
		/// Urgency 3 or 4 counts as an emergency.
		/// </summary>
		private string qims_setDataToString_NotFallOP()
		{
			string sRC = "0";
			string sTemp = drQIMS.GetValue(drQIMS.GetOrdinal("dringlich")).ToString().Trim();
			if ( sTemp == "3" || sTemp == "4" )
			{
				sRC = "1";
			}

			return sRC + ";";
		}

		/// <summary>
		/// Like the emergency flag, but komp_eing 4 also sets it.
		/// </summary>
		private string qims_setDataToString_NotFallPTCA()
		{
			string sRC = "0";
			string sTempA = drQIMS.GetValue(drQIMS.GetOrdinal("dringlich")).ToString().Trim();
			string sTempB = drQIMS.GetValue(drQIMS.GetOrdinal("komp_eing")).ToString().Trim();
			
			if ( sTempA == "3" || sTempA == "4" || sTempB == "4" )
			{
				sRC = "1";
			}

			return sRC + ";";
		}


		/// <summary>
		/// Counts earlier heart operations in QS_OPVOR dated before the admission date, then takes
		/// the larger of that count and herzvoanz.
		/// </summary>
		private string qims_setDataToString_AnzahlVorOp()
		{
			string sRC = "";
			int iAnzahl = 0;
			int iAnzahlTemp = 0;
			if ( !drQIMS.IsDBNull(drQIMS.GetOrdinal("anf_datum")) )
			{
				sRC = drQIMS.GetDateTime(drQIMS.GetOrdinal("anf_datum")).ToString();

				string sSQL = "SELECT COUNT(*) AS ANZAHL FROM QS_OPVOR ";
				sSQL = sSQL + "WHERE RELAKEY ='" + qims_sqlText(drQIMS.GetString(drQIMS.GetOrdinal("qs_stamm_relakey"))) + "' ";
				// The slicing expects the date text to begin dd.MM.yyyy, which is rearranged into
				// MM/dd/yyyy for the SQL.
				sSQL = sSQL + "AND DATUM <'" + sRC.Substring(3,2) + "/" + sRC.Substring(0,2) + "/" + sRC.Substring(6,4) + "'";

				cmdTemp = new AdsCommand(sSQL,qimsConnection);

				// The COUNT result is cast straight to int.
				iAnzahl = (int)cmdTemp.ExecuteScalar();
				cmdTemp.Dispose();
			}	
			iAnzahlTemp = drQIMS.GetInt32(drQIMS.GetOrdinal("herzvoanz"));
			if ( iAnzahlTemp > iAnzahl )
			{
				iAnzahl = iAnzahlTemp;
			}

			return iAnzahl.ToString().Trim() + ";";
		}
		

		/// <summary>
		/// Value "2" in beglcopd sets the flag.
		/// </summary>
		private string qims_setDataToString_Chronische_Lungenerkrankung()
		{
			string sRC = "0";
			if ( drQIMS.GetString(drQIMS.GetOrdinal("beglcopd")).Trim() == "2" )
			{
				sRC = "1";
			}

			return sRC + ";";
		}
		
		/// <summary>
		/// Any of the four "J" flags sets the flag. Otherwise GEP_OP or HERZVOROP values 19, 29, 49
		/// or 90 to 94 set it.
		/// </summary>
		private string qims_setDataToString_Extrakardiale_Arteriopathie()
		{
			string sRC = "0";
			if ( drQIMS.GetString(drQIMS.GetOrdinal("a_pavk_e")) == "J" )
			{
				sRC = "1";
			}
			else if ( drQIMS.GetString(drQIMS.GetOrdinal("beglcerva")) == "J"  )
			{
				sRC = "1";
			}
			else if ( drQIMS.GetString(drQIMS.GetOrdinal("A_AOANEU")) == "J" )
			{
				sRC = "1";
			}
			else if ( drQIMS.GetString(drQIMS.GetOrdinal("A_SOART")) == "J" )
			{
				sRC = "1";
			}
			else 
			{
				//Falls alter Satz ?
				int iHvOp;

				// GEP_OP is compared here without trimming, unlike the bypass check below.
				string sOP_GRU = drQIMS.GetString(drQIMS.GetOrdinal("GEP_OP"));
				if ( sOP_GRU == "19" || 
					 sOP_GRU == "29" ||
					 sOP_GRU == "49" ||
					 sOP_GRU == "90" ||
					 sOP_GRU == "91" ||
					 sOP_GRU == "92" ||
					 sOP_GRU == "93" ||
					 sOP_GRU == "94" ) 
				{
					sRC = "1";
				}
				else
				{
					iHvOp = drQIMS.GetInt32(drQIMS.GetOrdinal("HERZVOROP"));
					if ( iHvOp==19 || iHvOp==29 || iHvOp==49 || iHvOp==90 ||
						iHvOp==91 || iHvOp==92 || iHvOp==93 || iHvOp==94)
					{
						sRC = "1";
					}
				}
			}

			return sRC + ";";
		}
		
		/// <summary>
		/// Values 2 to 8 count; 1 and 9 do not.
		/// </summary>
		private string qims_setDataToString_Neurologische_Dysfunktion()
		{
			string sRC = "0";
			int iNeurerRec = drQIMS.GetInt32(drQIMS.GetOrdinal("A_NEURE_R"));
			if ( iNeurerRec > 1 && iNeurerRec < 9 )
			{
				sRC = "1";
			}

			return sRC + ";";
		}
		
		/// <summary>
		/// Set by a positive herzvoanz, HVOP_KLJN "J", or HERZVOROP in the ranges 10–16, 19–29 or
		/// 40–41.
		/// </summary>
		private string qims_setDataToString_fruehere_Herzoperation()
		{
			string sRC = "0";
			if ( drQIMS.GetInt32(drQIMS.GetOrdinal("herzvoanz")) > 0 )
			{
				sRC = "1";
			}
			else if ( drQIMS.GetString(drQIMS.GetOrdinal("HVOP_KLJN")) == "J" )
			{
				sRC = "1";
			}
			else
			{
				int iRec = drQIMS.GetInt32(drQIMS.GetOrdinal("HERZVOROP"));
				if ( (iRec > 9  && iRec < 17) ||
					(iRec > 18 && iRec < 30) ||
					(iRec > 39 && iRec < 42) )
				{
					sRC = "1";
				}

			}
			return sRC + ";";
		}
		
		/// <summary>
		/// Set when KREA_PRAE is above 2.2 or KREA_MMOL is above 200.
		/// </summary>
		private string qims_setDataToString_Serum_Kreatinin()
		{
			string sRC = "0";
			if ( drQIMS.GetFloat(drQIMS.GetOrdinal("KREA_PRAE")) > 2.2 ||  drQIMS.GetInt32(drQIMS.GetOrdinal("KREA_MMOL")) > 200)
			{
				sRC = "1";
			}
			return sRC + ";";
		}
		
		/// <summary>
		/// Any of the three infection fields equal to 4 sets the flag.
		/// </summary>
		private string qims_setDataToString_aktive_Endokarditis()
		{
			string sRC = "0";
			if ( drQIMS.GetInt32(drQIMS.GetOrdinal("INFEKT")) == 4 ||
				drQIMS.GetInt32(drQIMS.GetOrdinal("INFEKT2")) == 4 ||
				drQIMS.GetInt32(drQIMS.GetOrdinal("INFEKT3")) == 4 )
			{
				sRC = "1";
			}
			return sRC + ";";
		}
		
		/// <summary>
		/// Shock 2, resuscitation 2, either "J" flag or rhythm 4 sets the flag.
		/// </summary>
		private string qims_setDataToString_KritischerPraeoperativerStatus()
		{
			string sRC = "0";
			if  ( drQIMS.GetInt32(drQIMS.GetOrdinal("A_SCHOC_R")) == 2 )
			{
				sRC = "1";
			}
			else if ( drQIMS.GetInt32(drQIMS.GetOrdinal("A_REAN_R")) == 2 )
			{
				sRC = "1";
			}
			else if  ( drQIMS.GetString(drQIMS.GetOrdinal("A_PBEAT")) == "J")
			{
				sRC = "1";
			}
			else if  ( drQIMS.GetString(drQIMS.GetOrdinal("M_INOTROP")) == "J")
			{
				sRC = "1";
			}
			else if  ( drQIMS.GetInt32(drQIMS.GetOrdinal("BG_HRHY_R")) == 4)
			{
				sRC = "1";
			}
			return sRC + ";";
		}
		
		/// <summary>
		/// Nitrate "J" or NYHA_KORO above 5 sets the flag.
		/// </summary>
		private string qims_setDataToString_Instabile_Angina()
		{
			string sRC = "0";
			if ( drQIMS.GetString(drQIMS.GetOrdinal("M_NITRATI")) == "J" ||
				drQIMS.GetInt32(drQIMS.GetOrdinal("NYHA_KORO")) > 5 )
			{
				sRC = "1";
			}


			return sRC + ";";
		}
		
		/// <summary>
		/// Returns two fields, reduced and poor function. VENTFUNK 3 or an LVEF of 30 to 50 sets
		/// the first; VENTFUNK 4 or an LVEF of 1 to 29 sets the second. If none of these apply, the
		/// QS_HK table is checked instead.
		/// </summary>
		private string qims_setDataToString_LVEF()
		{
			string sRC = "0";
			string sRC2= "0";
			int iJahr;

			if  ( drQIMS.GetInt32(drQIMS.GetOrdinal("VENTFUNK")) == 3 )
			{
				sRC = "1";
			}
			else if ( drQIMS.GetInt32(drQIMS.GetOrdinal("VENTFUNK")) == 4 )
			{
				sRC2 = "1";
			}
			else if  ( drQIMS.GetInt32(drQIMS.GetOrdinal("LVEF")) >= 30 && drQIMS.GetInt32(drQIMS.GetOrdinal("LVEF")) <= 50 )
			{
				sRC = "1";
			}
			else if  ( drQIMS.GetInt32(drQIMS.GetOrdinal("LVEF")) > 0  && drQIMS.GetInt32(drQIMS.GetOrdinal("LVEF")) < 30  )
			{
				sRC2 = "1";
			}
			else
			{
				// Wenn HK Datum jünger ist als das OPDatum -1Jahr 
				string sOpDatum = drQIMS.GetDateTime(drQIMS.GetOrdinal("op_datum")).ToString();
				// The year is taken from characters 6 to 9 of the date text, in the same
				// dd.MM.yyyy form as in the previous-operation count.
				iJahr = Convert.ToInt32(sOpDatum.Substring(6,4)) - 1;
				string sOpDatumMinusJahr = iJahr.ToString();

				string sSQL = "SELECT HK_DATUM, LVEF, VENTFUNK FROM QS_HK ";
				sSQL = sSQL + "WHERE RELAKEY ='" + qims_sqlText(drQIMS.GetString(drQIMS.GetOrdinal("qs_stamm_relakey"))) + "' ";
				// The window covers QS_HK records from one year before the operation date up to
				// and including that date.
				sSQL = sSQL + "AND HK_DATUM <='" + sOpDatum.Substring(3,2) + "/" + sOpDatum.Substring(0,2) + "/" + sOpDatum.Substring(6,4) + "' AND HK_DATUM > '" +  sOpDatum.Substring(3,2) + "/" + sOpDatum.Substring(0,2) + "/" + sOpDatumMinusJahr +"' " ;
				sSQL = sSQL + "ORDER BY HK_DATUM DESC";
				try
				{
					cmdTemp = new AdsCommand(sSQL,qimsConnection);
					drTemp = cmdTemp.ExecuteReader();

					// Only the newest record in the window is used, because the query sorts by
					// date descending.
					if(drTemp.Read()) 
					{
						if ( drTemp.GetInt32(drTemp.GetOrdinal("VENTFUNK")) == 3 )
						{
							sRC = "1";
						}
						else if ( drTemp.GetInt32(drTemp.GetOrdinal("VENTFUNK")) == 4 )
						{
							sRC2 = "1";
						}
						else if  ( drTemp.GetInt32(drTemp.GetOrdinal("LVEF")) >= 30 && drTemp.GetInt32(drTemp.GetOrdinal("LVEF")) <= 50 )
						{
							sRC = "1";
						}
						else if  ( drTemp.GetInt32(drTemp.GetOrdinal("LVEF")) > 0  && drTemp.GetInt32(drTemp.GetOrdinal("LVEF")) < 30  )
						{
							sRC2 = "1";
						}
					}
					drTemp.Close();
					drTemp.Dispose();
					cmdTemp.Dispose();
				}
				catch(Exception exTemp)
				{
					// On failure both flags keep the values they had.
					oError.writeError("Fehler bei HK ");
					oError.writeError(exTemp.ToString());
					oError.writeError(sSQL);
				}
			}

			return sRC + ";"+sRC2 + ";";
		}
		
		/// <summary>
		/// Infarct values 2 or 3 set the flag.
		/// </summary>
		private string qims_setDataToString_Kuerzlicher_Myokardinfarkt()
		{
			string sRC = "0";
			int iArec = drQIMS.GetInt32(drQIMS.GetOrdinal("A_INFA_R"));
			if ( iArec == 2 || iArec == 3 )
			{
				sRC = "1";
			}
			return sRC + ";";
		}
		
		private string qims_setDataToString_Pulmonale_Hypertonie()
		{
			string sRC = "0";
			if ( drQIMS.GetString(drQIMS.GetOrdinal("A_PUHYP")) == "J" )
			{
				sRC = "1";
			}
			return sRC + ";";
		}

		/// <summary>
		/// GEP_OP is trimmed and checked against a fixed list of values.
		/// </summary>
		private string qims_setDataToString_Zusatzeingriffe_zur_Bypassoperation()
		{
			string sRC = "0";
			string sTemp = drQIMS.GetString(drQIMS.GetOrdinal("GEP_OP")).Trim();

			if ( sTemp == "12" || sTemp == "13" || sTemp == "15" || 
				 sTemp == "20" || sTemp == "23" || sTemp == "29" || 
				 sTemp == "30" || sTemp == "38" || sTemp == "40" || 
				 sTemp == "41" || sTemp == "49" || sTemp == "50" || 
				 sTemp == "92" || sTemp == "95" || sTemp == "96" )
			{
				sRC = "1";
			}
			return sRC + ";";
		}
		
		private string qims_setDataToString_Eingriff_an_der_thorakalen_Aorta()
		{
			string sRC = "0";
			string sTemp = drQIMS.GetString(drQIMS.GetOrdinal("GEP_OP"));

			if ( sTemp == "92" )
			{
				sRC = "1";
			}

			return sRC + ";";
		}

		/// <summary>
		/// Set when QS_DGALL holds a type-10 diagnosis I23.8 for the first 18 characters of the
		/// key.
		/// </summary>
		private string qims_setDataToString_Post_Infarkt_VSD()
		{
			string sRC = "0";
			string sSQL = "SELECT COUNT(*) AS ANZAHL FROM QS_DGALL ";
			sSQL = sSQL + "WHERE LEFT(RELAKEY,18) ='" + qims_sqlText(drQIMS.GetString(drQIMS.GetOrdinal("qs_base_relakey"))) + "' ";
			sSQL = sSQL + "AND DGN_TYP ='10' AND DGN_ICD10='I23.8'";

			cmdTemp = new AdsCommand(sSQL,qimsConnection);
			if (  (int)cmdTemp.ExecuteScalar() > 0 )
			{
				sRC = "1";
			}
			cmdTemp.Dispose();

			return sRC + ";";
		}

		/// <summary>
		/// Produces exactly 50 ICD fields. Each diagnosis row adds its main code and, if present,
		/// its secondary code, up to 50 in total. The rest are empty fields, so 3 codes give 3
		/// values followed by 47 empty fields.
		/// </summary>
		private string qims_setDataToString_ICD()
		{
			string sRC = "";
			int iCounter = 0;
			string sSQL = "SELECT DGN_ICD10,SEK_KODE FROM QS_DGALL ";
			sSQL = sSQL + "WHERE RELAKEY ='" + qims_sqlText(drQIMS.GetString(drQIMS.GetOrdinal("qs_op_relakey")).Substring(0,28)) + "' ";
			try
			{
				cmdTemp = new AdsCommand(sSQL,qimsConnection);
				drTemp = cmdTemp.ExecuteReader();

				while(drTemp.Read()) 
				{
					string sTemp=drTemp.GetString(0).Trim();

					// The secondary code is looked at only when the main code is not empty.
					if ( sTemp.Length > 0 && iCounter < 50 )
					{
						iCounter = iCounter + 1;
						sRC = sRC + sTemp + ";";

						sTemp = drTemp.GetString(1).Trim();
						if ( sTemp.Length > 0 && iCounter < 50 )
						{
							iCounter = iCounter + 1;
							sRC = sRC + sTemp + ";";
						}
					}
				}
				for ( int i=iCounter; i<50; i++)
				{
					sRC = sRC + ";";
				}

				drTemp.Close();
				drTemp.Dispose();
				cmdTemp.Dispose();
			}
			catch(Exception exTemp)
			{
				oError.writeError("Fehler bei HK ");
				oError.writeError(exTemp.ToString());
				oError.writeError(sSQL);
			}
			// If the query fails, the result may have fewer than 50 fields, which shifts the later
			// columns.
			return sRC;
		}

		/// <summary>
		/// Produces exactly 50 OPS fields: the non-empty codes in the order read, padded with empty
		/// fields.
		/// </summary>
		private string qims_setDataToString_OPS()
		{
			string sRC = "";
			int iCounter = 0;
			string sSQL = "SELECT OPS_301 FROM QS_LEALL ";
			sSQL = sSQL + "WHERE RELAKEY ='" + qims_sqlText(drQIMS.GetString(drQIMS.GetOrdinal("qs_op_relakey")).Substring(0,28)) + "' ";
			try
			{
				cmdTemp = new AdsCommand(sSQL,qimsConnection);
				drTemp = cmdTemp.ExecuteReader();

				while(drTemp.Read()) 
				{
					string sTemp=drTemp.GetString(0).Trim();

					if ( sTemp.Length > 0 && iCounter < 50 )
					{
						iCounter = iCounter + 1;
						sRC = sRC + sTemp + ";";
					}
				}
				for ( int i=iCounter; i<50; i++)
				{
					sRC = sRC + ";";
				}

				drTemp.Close();
				drTemp.Dispose();
				cmdTemp.Dispose();
			}
			catch(Exception exTemp)
			{
				oError.writeError("Fehler bei OPS ");
				oError.writeError(exTemp.ToString());
				oError.writeError(sSQL);
			}
			return sRC;
		}

		
		/// <summary>
		/// Written as the raw number, without mapping.
		/// </summary>
		private string qims_setDataToString_AufnahmeBefundDiabetes()
		{
			return drQIMS.GetInt32(drQIMS.GetOrdinal("BG_DIABET")).ToString() + ";";
		}

		private string qims_setDataToString_Herzrhythums_bei_Aufnahme()
		{
			return drQIMS.GetInt32(drQIMS.GetOrdinal("BG_HRHY_R")).ToString() + ";";
		}

		/// <summary>
		/// Supplies the connection used for date types 6 and 7, or when an operator type is set. It
		/// must be called before getData.
		/// </summary>
		public void setAdsConnection(AdsConnection oTemp)
		{
			qimsConnection = oTemp;
		}

		/// <summary>
		/// Supplies the command that qims_getJobKodes needs for date type "7".
		/// </summary>
		public void setAdsCommand(AdsCommand oTemp)
		{
			cmdTemp = oTemp;
		}

		#endregion

		#endregion
	}
}

/*
 * Reads operation records from qs_op. For the current row it finds the procedures in qs_leall by
 * RELAKEY, then builds OPS code lists or checks them against a code string, and it also derives
 * the operation start and end times. init must run after Connection and oErrorFileAusgabe are set,
 * because it opens both child record sets on the same connection. Each lookup seeks the procedure
 * cursor and walks rows while RELAKEY matches, reusing the shared oSeekValue buffer. When a time
 * is missing, the value comes from the qs_tx1 record set. Close releases the children before the
 * base.
 */
using System;
using Tools;
using ADODB;

namespace QimsDataConnection
{
    public class dbOperationen : clsQimsAdoRecordSetClass
    {
        /// <summary>
        /// Procedure record set indexed by RELAKEY. Each lookup method moves its cursor, so its
        /// position after a call is not meaningful.
        /// </summary>
        dbProzeduren oDBProzeduren;
        /// <summary>
        /// Supplies the T1/T2 fallback times per RELAKEY when OP_ANF or OP_ENDE is empty or below
        /// 1.
        /// </summary>
        dbOperationenTimes oDBOperationenTimes;
        /// <summary>
        /// One-element key buffer shared by every seek in this class; each method overwrites it
        /// before seeking.
        /// </summary>
        private object[] oSeekValue;
		public dbOperationen():base()
		{
            sFileName = "qs_op";
            oSeekValue = new object[1];
        }
		
		/// <summary>
		/// Hides the base init. Both child sets get this Connection and RELAKEY as their index,
		/// which their MySeek calls rely on. Only the procedure set receives the error writer,
		/// which its getOpsKodes uses for logging.
		/// </summary>
		public void init()
        {
			base.init();
			oDBProzeduren = new dbProzeduren();
			oDBProzeduren.Connection = Connection;
			oDBProzeduren.init();
			oDBProzeduren.Index = "RELAKEY";
			oDBProzeduren.oErrorFileAusgabe = this.oErrorFileAusgabe;

            oDBOperationenTimes = new dbOperationenTimes();
            oDBOperationenTimes.Connection = Connection;
            oDBOperationenTimes.init();
            oDBOperationenTimes.Index = "RELAKEY";
		}
		
		/// <summary>
		/// Joins the codes of every procedure of this operation with ';'. Rows with SE_FP set to J
		/// are skipped, and so are rows whose VEXPORT is not J when bOnlyForTransferKodes is true.
		/// For example, procedures yielding 'A' and 'B;C' give 'A;B;C'.
		/// </summary>
		public string getOPSKodes(bool bOnlyForTransferKodes)
		{
			string sRelakey = (this.Fields["RELAKEY"].Value).ToString();
			oSeekValue[0] = sRelakey;
			string sOPSKodes = "";
			// alle Prazeduren zu Operation
			oDBProzeduren.MySeek(oSeekValue, SeekEnum.adSeekFirstEQ);
			
			// The seek lands on the first matching row. The loop stops at end of table or at the
			// first row with another RELAKEY, so it depends on the index keeping a RELAKEY's rows
			// together.
			while ((oDBProzeduren.EOF==false) && ((oDBProzeduren.Fields["Relakey"].Value).ToString() == sRelakey))
			{ // alle Procerduren bestätigen
                bool process = true;
                if (bOnlyForTransferKodes) //wenn nur die für den Export relevanten abgefragt werden sollen, schaue ob VEXPORT auf "J" steht
                    process = (oDBProzeduren.Fields["VEXPORT"].Value).ToString() == "J";

                if (process)
				{
					if ((oDBProzeduren.Fields["SE_FP"].Value).ToString() != "J")// keine Seitenweiße Abrechnug
					{
						string sOPS = oDBProzeduren.getOpsKodes();

						if (sOPS.Length  > 0)
						{
							sOPSKodes += sOPS + ";";
						}
					}
				}
				
				oDBProzeduren.MoveNext();
			}
			
			// Drops the separator added after the last code. An operation without codes returns an
			// empty string.
			if (sOPSKodes.EndsWith(";"))
			{
				sOPSKodes = sOPSKodes.Substring(0, sOPSKodes.Length - 1);
			}
			return sOPSKodes;
		}
		
		/// <summary>
		/// Returns true on the first procedure whose code is found in sKodes, and false once the
		/// RELAKEY rows run out. Procedures with SE_FP set to J count as having no code.
		/// </summary>
		public bool isOpsKode(string sKodes)
        {
			string sRelakey = (this.Fields["RELAKEY"].Value).ToString();
			oSeekValue[0] = sRelakey;
			// alle Prazeduren zu Operation
			oDBProzeduren.MySeek(oSeekValue, SeekEnum.adSeekFirstEQ);
			
			while  ((oDBProzeduren.EOF==false)
				&& ((oDBProzeduren.Fields["Relakey"].Value).ToString() == sRelakey)  // alle Procerduren bestätigen
				)
			{
          
				// Prozeduren mit Seitenweißer Abrechnung werden übersprungen
				string sOPSKode = ((oDBProzeduren.Fields["SE_FP"].Value).ToString() != "J") ? oDBProzeduren.getOpsKodes() : "";
          
				if(sOPSKode.Length > 0 )
				{
					// A ';' marks a second code from getOpsKodes. In that case only the part after
					// it is searched, e.g. '5-100;5-200' searches for '5-200' without a suffix.
					int iChar =sOPSKode.IndexOf(";");

					if (iChar  < 0)
                    {
// es ist kein Zweitkode vorhanden
						string sOPS1 = sOPSKode +";";
						// The appended ';' keeps a single code from matching a longer one that
						// starts with it: '5-10;' is not found in '5-100;'. So sKodes needs a ';'
						// after each code for single codes to match.
						if (sKodes.IndexOf(sOPS1) > -1)
                        {
							return true;
                        }

						}
                    else
                    {
			// es ist ein Zweitkode vorhanden
						string sOPS1 = sOPSKode.Substring(iChar+1);

						if (sKodes.IndexOf(sOPS1) > -1)
                        {
						    return true;
                        }

						}
					}
				oDBProzeduren.MoveNext();
				}
			
				return false;
		}
		
           
		 
		/// <summary>
		/// Walks the procedures the same way as isOpsKode, but searches sKodes for the raw LE_QC
		/// value with commas turned into dots and a ';' appended.
		/// </summary>
		public bool isQuadra(string sKodes)
        {
			string sRelakey = (this.Fields["RELAKEY"].Value).ToString();
			oSeekValue[0] = sRelakey;
			// alle Prazeduren zu Operation
			oDBProzeduren.MySeek(oSeekValue, SeekEnum.adSeekFirstEQ);
			
			while  ((oDBProzeduren.EOF==false)
				&& ((oDBProzeduren.Fields["Relakey"].Value).ToString() == sRelakey)  // alle Procerduren bestätigen
				)
			{
          
				string sQuadra = (oDBProzeduren.Fields["LE_QC"].Value).ToString().Replace(",",".")+";" ;
          
				// An empty LE_QC becomes just ';', so the length test needs at least two
				// characters of LE_QC. Rows with SE_FP set to J are skipped.
				if(sQuadra.Length > 2 && (oDBProzeduren.Fields["SE_FP"].Value).ToString() != "J")// keine Seitenweiße Abrechnug
				{
					if( sKodes.IndexOf(sQuadra) > -1)
					{
						return true;
					}
				}
				oDBProzeduren.MoveNext();
			}
			
				return false;
		}
		
		/// <summary>
		/// OP_ENDE holds hours and minutes as 'h,m' text. Together with OP_DATUM it is turned into
		/// a DateTime, and an empty OP_DATUM returns DateTime of zero ticks.
		/// </summary>
		public DateTime getOPEnde()
		{
			string sOpDatum = (this.Fields["OP_DATUM"].Value).ToString();
			string sOpEnde = (this.Fields["OP_ENDE"].Value).ToString();
			int iOpEndeStunden = 0 ;  
			int iOpEndeMinuten = 00 ;  
			int iPos;
			DateTime oDateTime = new DateTime(0);
			if (sOpDatum.Length > 0)
			{
                if(sOpEnde.Length == 0 || Convert.ToDouble(sOpEnde) < 1)
                {
                    sOpEnde = getOpTimeDeleted("OP_ENDE"); //wenn die normale OP-Ende-Zeit nicht gefüllt ist, schaue ob die alten ADS-Felder mit Zeiten vorhanden sind
                }

				// The part after the comma is read as whole minutes, so '14,3' gives 14:03 and
				// '14,30' gives 14:30. Without a comma, including the '0' fallback, the time stays
				// 00:00.
				iPos = sOpEnde.IndexOf(",");
				if (iPos > -1)
				{
					iOpEndeStunden = Convert.ToInt32(sOpEnde.Substring(0, iPos)) ;
					iOpEndeMinuten = Convert.ToInt32(sOpEnde.Substring(iPos+1)) ;

					// Hours above 23 are written to the error file and the console and replaced by
					// 23:59, because the DateTime constructor rejects them.
					if (iOpEndeStunden > 23)  //fehlerhafte Daten in der Quadra DB
					{
						oErrorFileAusgabe.writeError("OP-Zeit fehlerhaft Relakey: " + (this.Fields["RELAKEY"].Value).ToString() + "Uhrzeit : " + Convert.ToString(iOpEndeStunden)+ " - " + Convert.ToString(iOpEndeMinuten) + " geändert auf 23:59 Uhr"  );
						Console.WriteLine("OP-Zeit fehlerhaft Relakey: " + (this.Fields["RELAKEY"].Value).ToString() + "Uhrzeit : " + Convert.ToString(iOpEndeStunden)+ " - " + Convert.ToString(iOpEndeMinuten)  );
						iOpEndeStunden = 23;
						iOpEndeMinuten = 59;
					}
				}
				oDateTime = new DateTime(Convert.ToInt32(sOpDatum.Substring(6, 4)), Convert.ToInt32(sOpDatum.Substring(3, 2)), Convert.ToInt32(sOpDatum.Substring(0, 2)), iOpEndeStunden, iOpEndeMinuten, 0,0);
			}
			
			return oDateTime;
		}
		
		/// <summary>
		/// Gives the start as yyyyMMddHHmm text. For example, OP_DATUM 05.03.2021 and OP_ANF '8,5'
		/// give 202103050805. An empty OP_DATUM gives an empty string.
		/// </summary>
		public string getOPAnfangString()
		{
			string sDatetime = "";
			string sOpDatum = (this.Fields["OP_DATUM"].Value).ToString();
			string sOpAnfang = (this.Fields["OP_ANF"].Value).ToString();
			int iOpAnfangStunden = 0 ;  
			int iOpAnfangMinuten = 0 ;  

        int iPos;
			if (sOpDatum.Length > 0)
			{
                if (sOpAnfang.Length == 0 || Convert.ToDouble(sOpAnfang) < 1)
                {
                    sOpAnfang = getOpTimeDeleted("OP_ANF"); //wenn die normale OP-Anfangs-Zeit nicht gefüllt ist, schaue ob die alten ADS-Felder mit Zeiten vorhanden sind
                }
				iPos = sOpAnfang.IndexOf(",");
				if (iPos > -1)
                {
					iOpAnfangStunden = Convert.ToInt32(sOpAnfang.Substring(0, iPos)) ;
					iOpAnfangMinuten = Convert.ToInt32(sOpAnfang.Substring(iPos+1)) ;

					if (iOpAnfangStunden > 23)  //fehlerhafte Daten in der Quadra DB
					{
						oErrorFileAusgabe.writeError("OP-Zeit fehlerhaft Relakey: " + (this.Fields["RELAKEY"].Value).ToString() + "Uhrzeit : " + Convert.ToString(iOpAnfangStunden)+ " - " + Convert.ToString(iOpAnfangMinuten) + " geändert auf 23:59 Uhr"  );
						Console.WriteLine("OP - Zeit fehlerhaft Relakey: " + (this.Fields["RELAKEY"].Value).ToString() + "Uhrzeit : " + Convert.ToString(iOpAnfangStunden)+ " - " + Convert.ToString(iOpAnfangMinuten)  );
						iOpAnfangStunden = 23;
						iOpAnfangMinuten = 59;
					}
				}

				sDatetime = sOpDatum.Substring(6, 4) + sOpDatum.Substring(3, 2) + sOpDatum.Substring(0, 2) 
				+ iOpAnfangStunden.ToString().PadLeft(2, '0') + iOpAnfangMinuten.ToString().PadLeft(2, '0');

			}
			
			return sDatetime;
		}
		
		
		/// <summary>
		/// Same parsing, fallback and 23:59 clamping as getOPAnfangString, but it returns a
		/// DateTime and logs a bad hour only to the console.
		/// </summary>
		public DateTime getOPAnfang()
		{
			string sOpDatum = (this.Fields["OP_DATUM"].Value).ToString();
			string sOpAnfang = (this.Fields["OP_ANF"].Value).ToString();
			int iOpAnfangStunden = 0 ;  
			int iOpAnfangMinuten = 0 ;  
			int iPos;
			DateTime oDateTime = new DateTime(0);
			if (sOpDatum.Length > 0)
			{
                if (sOpAnfang.Length == 0 || Convert.ToDouble(sOpAnfang) < 1)
                {
                    sOpAnfang = getOpTimeDeleted("OP_ANF"); //wenn die normale OP-Anfangs-Zeit nicht gefüllt ist, schaue ob die alten ADS-Felder mit Zeiten vorhanden sind
                }
				iPos = sOpAnfang.IndexOf(",");
				if (iPos > -1)
				{
					iOpAnfangStunden = Convert.ToInt32(sOpAnfang.Substring(0, iPos)) ;
					iOpAnfangMinuten = Convert.ToInt32(sOpAnfang.Substring(iPos+1)) ;

					if (iOpAnfangStunden > 23)  //fehlerhafte Daten in der Quadra DB
					{
						Console.WriteLine("OP - Zeit fehlerhaft Relakey: " + (this.Fields["RELAKEY"].Value).ToString() + "Uhrzeit : " + Convert.ToString(iOpAnfangStunden) + " - " + Convert.ToString(iOpAnfangMinuten));
						iOpAnfangStunden = 23;
						iOpAnfangMinuten = 59;
					}
				}
				oDateTime = new DateTime(Convert.ToInt32(sOpDatum.Substring(6, 4)), Convert.ToInt32(sOpDatum.Substring(3, 2)), Convert.ToInt32(sOpDatum.Substring(0, 2)), iOpAnfangStunden, iOpAnfangMinuten, 0,0);
			}
        
			return oDateTime;
		}

        /// <summary>
        /// Seeks qs_tx1 by the current RELAKEY and returns T1 for OP_ANF or T2 for OP_ENDE. It
        /// returns '0' when no row matches or sField is any other name, which the callers turn into
        /// 00:00.
        /// </summary>
        private String getOpTimeDeleted(String sField) //wenn die normalen Quadra-Time-Fields nicht funktionieren, weil sie null sind, dann holen wir uns bei historischen Fällen die ADS-Time-Fields
        {
            String sTime = "0";
            oSeekValue[0] = (this.Fields["RELAKEY"].Value).ToString();
            if (oDBOperationenTimes.MySeek(oSeekValue, SeekEnum.adSeekFirstEQ))
            {
                switch (sField)
                {
                    case "OP_ANF":
                        sTime = (oDBOperationenTimes.Fields["T1"].Value).ToString();
                        break;
                    case "OP_ENDE":
                        sTime = (oDBOperationenTimes.Fields["T2"].Value).ToString();
                        break;
                }
            }
            
            return sTime;
        }
        
		/// <summary>
		/// Hides the base Close. It requires init to have run, since it first closes the two child
		/// sets that init opened.
		/// </summary>
		public void Close()
		{
			oDBProzeduren.Close();
			oDBProzeduren = null;
            oDBOperationenTimes.Close();
            oDBOperationenTimes = null;
			base.Close();
		}
		
	}
}

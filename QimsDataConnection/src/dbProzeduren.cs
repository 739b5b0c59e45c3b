/*
 * Reads procedure records from qs_leall and yields their OPS codes: OPS_301 when it is filled,
 * otherwise a mapping looked up in qs_quops by the LE_QC code and the OPS_VER version. init opens
 * the mapping set on the same Connection with the QUADRA index, and it must run before either code
 * method. oErrorFileAusgabe must be set for the logging in getOpsKodes. Close releases the mapping
 * set before the base.
 */
using System;
using Tools;

namespace QimsDataConnection
{
    public class dbProzeduren: clsQimsAdoRecordSetClass
    {
		dbQuadraOps odbQuadraOps;
		/// <summary>
		/// Two-part key of code and then version, in the order the QUADRA index of the mapping set
		/// expects.
		/// </summary>
		object[] oSeekValue;
		public dbProzeduren():base()
		{
			oSeekValue = new object[2];
			 sFileName =  "qs_leall";
		}
		public void init()
        {
			base.init();
			odbQuadraOps = new dbQuadraOps();
			odbQuadraOps.Connection = Connection;
			odbQuadraOps.init();
			odbQuadraOps.Index = "QUADRA";
			
		}
		
		protected string getOpsKode()
        {
			string OpsCode = "";
			return OpsCode;
		}
		
		/// <summary>
		/// Returns OPS_301 trimmed, or else 'OPS_1;OPS_2' from the mapping. OPS_2 is added only
		/// when it is non-empty, so OPS_1 'A' with OPS_2 'B' gives 'A;B', and an empty OPS_1 with
		/// 'B' gives ';B'. An unmapped code or an empty OPS_1 is logged to the error file.
		/// </summary>
		public string getOpsKodes()
        {
			string sOPSKodes = (this.Fields["OPS_301"].Value).ToString().TrimEnd();
			  if (sOPSKodes.Length == 0)
              {
				
				string sQC = (this.Fields["LE_QC"].Value).ToString().TrimEnd().Replace(",", ".");
				string sQCVer = (this.Fields["OPS_VER"].Value).ToString().TrimEnd();
				
				// The code is cut to six characters before the seek, e.g. '12.345.6' becomes
				// '12.345'.
				if(sQC.Length > 5)
				{
					sQC = sQC.Substring(0,6);
				}
				
				// A missing version falls back to 24 so the two-part seek still has a value.
				if (sQCVer.Length < 1 )
				{
					sQCVer = "24";
				}
				
				oSeekValue[0] = sQC;
				oSeekValue[1] = sQCVer;
				
				if(odbQuadraOps.MySeek(oSeekValue, ADODB.SeekEnum.adSeekFirstEQ) == true)
					{
						string sOPS =  (odbQuadraOps.Fields["OPS_1"].Value).ToString();
                        if (sOPS.Length > 0)
                        {
                            sOPSKodes += sOPS;
                        }
                        else
                        {
                            this.oErrorFileAusgabe.writeError("Relakey: " + (this.Fields["RELAKEY"].Value).ToString()
                                     + " Kode: " + oSeekValue[0].ToString() + " Version: " + sQCVer + " ist nicht gemappt in der Datei qs_quops.dbf");
                            Console.WriteLine(oSeekValue[0].ToString() + " ist nicht gemappt in der Datei qs_quops.dbf");
                        }
						
						sOPS =  (odbQuadraOps.Fields["OPS_2"].Value).ToString();
                        if (sOPS.Length > 0)
                        {
                            sOPSKodes  = sOPSKodes + ";" + sOPS;
                        }
                }
					else
					{
						this.oErrorFileAusgabe.writeError("Relakey: " + (this.Fields["RELAKEY"].Value).ToString()
                                     + " Kode: " + oSeekValue[0].ToString() + " Version: " + sQCVer + " ist nicht gemappt in der Datei qs_quops.dbf" );
			            Console.WriteLine("mappping quadra -> ops");
						Console.WriteLine("Quadra- >" + oSeekValue[0].ToString());
						Console.WriteLine("Version - >" +  oSeekValue[1].ToString());
					}
					
			}
			
			return sOPSKodes;
		}

		/// <summary>
		/// Always returns two slots. If OPS_301 is filled, slot 0 holds it and slot 1 stays null.
		/// Otherwise the slots hold the mapped OPS_1 and OPS_2, or empty strings when there is no
		/// mapping, with no logging.
		/// </summary>
		public string[] getOPSKodesAsStringArray()
        {
            
            
			string sOPSKodes = (this.Fields["OPS_301"].Value).ToString().TrimEnd();
			string [] aOPSKodes;
			string sQC ,sQCVer;
			
			if(sOPSKodes.Length == 0)
			{
				
				sQC = (this.Fields["LE_QC"].Value).ToString().TrimEnd().Replace(",", ".");
				sQCVer = (this.Fields["OPS_VER"].Value).ToString().TrimEnd();
				
				if(sQC.Length > 5)
				{
					sQC = sQC.Substring(0,6);
				}
				
				if (sQCVer.Length < 1 )
				{
					sQCVer = "24";
				}
				
				oSeekValue[0] = sQC;
				oSeekValue[1] = sQCVer;
				aOPSKodes = new string[2];
				aOPSKodes[0] = "";
				aOPSKodes[1] = "";
				if(odbQuadraOps.MySeek(oSeekValue, ADODB.SeekEnum.adSeekFirstEQ) == true)
					{
						sOPSKodes =  (odbQuadraOps.Fields["OPS_1"].Value).ToString();
						if (sOPSKodes.Length > 0)
						{
							aOPSKodes[0] = sOPSKodes;
						}
						
						sOPSKodes = (odbQuadraOps.Fields["OPS_2"].Value).ToString();
						if (sOPSKodes.Length > 0)
                        {
                            aOPSKodes[1] = sOPSKodes;
                        }
				}
					
			}
			else
			{
				aOPSKodes = new string[2]; 
				aOPSKodes[0] = sOPSKodes;
			
			}
			
			
			return aOPSKodes;
		}

        /// <summary>
        /// Hides the base Close. It requires init to have run, because it first closes the mapping
        /// set.
        /// </summary>
        public void Close()
        {
        

            odbQuadraOps.Close();
            odbQuadraOps = null;
            base.Close();
        }
    }


}

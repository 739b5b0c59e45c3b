/*
 * Reads operations from a QIMS database within a date range and groups them by case into a
 * SortedList of clsFallItem, each holding clsOpItem entries. getData opens the connection through
 * clsQimsDataAdapter and opens the operation, procedure, patient and case recordsets. It then
 * walks the operations in OP_DATUM, OP_ANF order, seeks the patient by the first 8 characters of
 * each Relakey and the case by the first 18, and adds the operation to its case. Patient data,
 * case data and the count of earlier operations are read when a case first appears, and later
 * operations of that case copy them from the stored case. Callers set the public fields, call
 * getData once, then call close.
 */
using nsFunktionen;
using System;

using Tools;
using QimsDataConnection;
using System.Collections;
using System.Windows.Forms;

namespace ThgReport
{
	public class __clsGetQimsData
	{
		/// <summary>
		/// Passed unchanged to getOPSKodes for every operation.
		/// </summary>
		public  bool bOnlyTransferKodes;
		public clsErrorFileAusgabe oError; 
		public string sDatabasePfad;
		/// <summary>
		/// Inclusive bounds of the OP_DATUM filter; only the date part is used, formatted
		/// yyyy-mm-dd in openRecordSets.
		/// </summary>
		public DateTime	dtStart;
		public DateTime	dtEnd;
		public clsProgressbar oProgressbar;

		public  __clsGetQimsData()
		{
			// closeConnection sets this adapter to null, so one instance serves a single getData
			// and close cycle.
			oQimsDataAdapter = new clsQimsDataAdapter();
			oSeekValue = new object[ 1 ];
			oSortedList	= new SortedList();
		}

		public void close()
		{
			// oDBOperationen is set only by openRecordSets, which runs only after a successful
			// connection; without this check closeRecordSets would reach unset recordsets.
			if( oDBOperationen != null )
			{	// --- nur nach geöffneter Verbindung
				closeRecordSets();
			}
			closeConnection();
		}

		public SortedList getData()
		{
			// On a failed connection no recordsets are opened and the empty list is returned.
			if( openConnection() )
			{
				openRecordSets();
				getDataOp();
			}
			return oSortedList;
		}

        /// <summary>
        /// One-element key array reused by every MySeek; its value is overwritten before each call.
        /// </summary>
        private object[] oSeekValue;
        /// <summary>
        /// Cases keyed by the trimmed first 18 characters of the Relakey, with clsFallItem values.
        /// </summary>
        private SortedList oSortedList;
		private clsQimsDataAdapter oQimsDataAdapter;
		private dbOperationen oDBOperationen;
		private dbProzeduren oDBProzeduren;
		private dbPatienten oDBPatienten;
		private dbBase oDBBase;
		private dbOperationenVoraufenthalte oDBOperationenVoraufenthalte;

		private void getDataOp()
		{
			long	lAnzahlOP = 0;
			oProgressbar.InitProgressBar(50,"Datenermittlung");
			while( ! oDBOperationen.EOF )
			{
				lAnzahlOP++;
				oProgressbar.NextStep(lAnzahlOP.ToString());
				// The Relakey needs at least 18 characters: the first 8 are sought in the EB_NR
				// index of the patients and the first 18 in the EBFA_NR index of the cases.
				string sProzedurRelakey = oDBOperationen.Fields[ "Relakey" ].Value.ToString();
				
				this.oSeekValue[ 0 ]	= sProzedurRelakey.Substring(0,8);
				if( oDBPatienten.MySeek( oSeekValue, ADODB.SeekEnum.adSeekFirstEQ) )
				{
					this.oSeekValue[ 0 ]	= sProzedurRelakey.Substring(0,18);
					// Both seeks must succeed before an item is built, because getFallItem and
					// getOpItem read the current rows of oDBPatienten and oDBBase.
					if( oDBBase.MySeek( oSeekValue, ADODB.SeekEnum.adSeekFirstEQ) )
					{
						string sOpsKodes = oDBOperationen.getOPSKodes(bOnlyTransferKodes);
						addOpToFallList( sProzedurRelakey, sOpsKodes );
						
					}
					else
					{
						oError.writeError( "Falldaten(QS_BASE) zum Relakey: " +
							sProzedurRelakey.Substring(0,18) + " konnten nicht gefunden werden!" );					
					}
				}
				else
				{
                    oError.writeError("Patient nicht gefunden, Relakey : " + sProzedurRelakey.Substring(0, 18));
                }
				// MoveNext runs on every path, so a missing patient or case is only logged and the
				// loop goes on.
				oDBOperationen.MoveNext();	
			}
			Console.WriteLine("Anzahl OP: " + lAnzahlOP.ToString());
		}

		private void addOpToFallList( string sOPRelakey, string sOpsKodes )
		{	// --- Operation in die Fallliste einfügen
            clsOpItem oOpItem = this.getOpItem( sOpsKodes );
			int iIndexFall = oSortedList.IndexOfKey( sOPRelakey.Substring(0,18).Trim() );
			if( iIndexFall > -1 )
			{	// --- Fall bereits in der Fallliste
                // Known case: person data and the count of earlier operations are copied from the
                // stored case instead of read again.
                clsFallItem oFallItem = ( clsFallItem ) oSortedList.GetByIndex( iIndexFall );
				oOpItem.sName						= oFallItem.sName;
				oOpItem.sVorname					= oFallItem.sVorname;
				oOpItem.sFallnummer					= oFallItem.sFallnummer;
				oOpItem.sPLZ						= oFallItem.sPLZ;
				oOpItem.sGebDatum					= oFallItem.sGebDatum;
				oOpItem.sGeschlecht					= oFallItem.sGeschlecht;
                oOpItem.iAnzahlVorOp                = oFallItem.iAnzahlOperationen;
                oFallItem.addItem( oOpItem );
				oSortedList.SetByIndex( iIndexFall, oFallItem );
			}
			else
			{	// --- neuer Fall
				// First operation of a case: the case is built from the current patient and case
				// rows, which also runs the query for earlier operations.
				clsFallItem oFallItem		= getFallItem( sOPRelakey.Substring(0, 18) );
				oOpItem.sVerstorben         = oFallItem.sVerstorben;
				oOpItem.sName				= oFallItem.sName;
				oOpItem.sVorname			= oFallItem.sVorname;
				oOpItem.sFallnummer			= oFallItem.sFallnummer;
				oOpItem.sPLZ				= oFallItem.sPLZ;
				oOpItem.sGebDatum			= oFallItem.sGebDatum;
				oOpItem.sGeschlecht			= oFallItem.sGeschlecht;
                oOpItem.iAnzahlVorOp        = oFallItem.iAnzahlOperationen;
                oFallItem.addItem( oOpItem );
				oSortedList.Add( sOPRelakey.Substring(0,18).Trim(), oFallItem );
			}
		}

		private clsFallItem getFallItem( string sRelakey )
		{
			clsFallItem oFallItem	= new clsFallItem(); 
			oFallItem.sFallnummer	= sRelakey.Substring(0,18).Trim();
			oFallItem.sName			= oDBPatienten.Fields[ "Name" ].Value.ToString();
			oFallItem.sVorname		= oDBPatienten.Fields[ "Vorname" ].Value.ToString();
			oFallItem.sPLZ			= oDBPatienten.Fields[ "PLZNEU" ].Value.ToString();
			oFallItem.sGebDatum		= oDBPatienten.Fields[ "Geb_Datum" ].Value.ToString();
			oFallItem.sGeschlecht	= oDBPatienten.Fields[ "Geschlecht" ].Value.ToString();
            oFallItem.sVerstorben   = "N";
            // The case is marked J only when a trimmed S_DATUM of the patient or case row has more
            // than 7 characters and the case row carries one of the listed ENTL_ART, ENT_GR_KL or
            // S_LETTYP values; otherwise it stays N.
            if( oDBPatienten.Fields[ "S_DATUM" ].Value.ToString().Trim().Length > 7 || oDBBase.Fields[ "S_DATUM" ].Value.ToString().Trim().Length > 7)
            {
                if( oDBBase.Fields[ "ENTL_ART" ].Value.ToString() == "8" || oDBBase.Fields[ "ENTL_ART" ].Value.ToString() == "9" ||
                    oDBBase.Fields[ "ENT_GR_KL" ].Value.ToString() == "7" || oDBBase.Fields[ "S_LETTYP" ].Value.ToString() == "2")
                    oFallItem.sVerstorben = "J";
            }
			string sEntlassungsDatum	= oDBBase.Fields[ "ANF_DATUM" ].Value.ToString();
			// ANF_DATUM is read as dd.mm.yyyy and rewritten to yyyy-mm-dd; values with fewer than
			// 10 characters skip the query and leave iAnzahlOperationen at its default.
			if( sEntlassungsDatum.Length > 9 )
			{	// --- Datum vorhanden, jetzt Anzahl der Voroperationen ermitteln
				sRelakey						= sRelakey.Substring( 0, 8 );
				string sOPDatum					= sEntlassungsDatum.Substring( 6, 4 ) + "-" + sEntlassungsDatum.Substring( 3, 2 ) + "-" + sEntlassungsDatum.Substring( 0, 2 );
				oFallItem.iAnzahlOperationen	= getAnzahlVoroperationen( sRelakey, sOPDatum );
			}
			return oFallItem;
		}

		private clsOpItem getOpItem( string sOpsKodes )
		{
			clsOpItem oOpItem       = new clsOpItem();
			oOpItem.sOpsKodes		= sOpsKodes;
			oOpItem.sOPDateTime		= oDBOperationen.getOPAnfangString();
			oOpItem.sOPGruppeValue	= oDBOperationen.Fields[ "OP__GRUPP" ].Value.ToString();
			oOpItem.sOxygenator		= oDBOperationen.Fields[ "OXYGENATOR" ].Value.ToString();
			string sGeburt       	= oDBPatienten.Fields[ "Geb_Datum" ].Value.ToString();
			string sOPDatum    		= oDBOperationen.Fields[ "OP_DATUM" ].Value.ToString();
			// Dringlich 3 or 4 sets sNotfall; only then is Komp_Eing 4 checked for
			// sNotfallNachPTCA.
			if( oDBOperationen.Fields[ "Dringlich" ].Value.ToString() == "3" || oDBOperationen.Fields[ "Dringlich" ].Value.ToString() == "4" )
			{
				oOpItem.sNotfall			= "J";
				if( oDBOperationen.Fields[ "Komp_Eing" ].Value.ToString() == "4" )
				{
					oOpItem.sNotfallNachPTCA = "J";		
				}
			}
			// The age is computed only when both dates have at least 10 characters in dd.mm.yyyy
			// form.
			if( sGeburt.Length > 9 && sOPDatum.Length > 9 )
			{
				DateTime dtOPDatum		= new DateTime( System.Convert.ToInt32( sOPDatum.Substring( 6, 4 ) ),
					System.Convert.ToInt32( sOPDatum.Substring( 3, 2 ) ),
					System.Convert.ToInt32( sOPDatum.Substring( 0, 2 ) ), 0, 0, 0, 0 );
				DateTime dtGeburt		= new DateTime( System.Convert.ToInt32( sGeburt.Substring( 6, 4 ) ),
					System.Convert.ToInt32( sGeburt.Substring( 3, 2 ) ),
					System.Convert.ToInt32( sGeburt.Substring( 0, 2 ) ), 0, 0, 0, 0 );
				TimeSpan oLebensjahre	= new TimeSpan( dtOPDatum.Ticks - dtGeburt.Ticks );
				// Whole years as elapsed days divided by 365, rounded down: 3653 days give 10.008,
				// so 10.
				oOpItem.lAlter			= System.Convert.ToInt64( Math.Floor( oLebensjahre.TotalDays / 365 ) );
			}
			return oOpItem;
		}

		private int getAnzahlVoroperationen( string sRelakey, string sAufnahme )
		{
			int iAnzahlVoroperationen									= 0;
			oDBOperationenVoraufenthalte.Connection						= oQimsDataAdapter.oAdoDbConnection;
			// Counts QS_OPVOR rows of the same patient (first 8 Relakey characters) with OP_DATUM
			// before the given date; single quotes are doubled so the values stay literals, and
			// the textual comparison follows date order only for yyyy-mm-dd strings.
			oDBOperationenVoraufenthalte.sFileName						= "QS_OPVOR WHERE LEFT(RELAKEY,8) = " +
				"'" + sRelakey.Replace( "'", "''" ) + "' AND OP_DATUM < '" + sAufnahme.Replace( "'", "''" ) + "'";
			// The same recordset object is reused for each new case: filter set, init, read to
			// EOF, Close.
			oDBOperationenVoraufenthalte.init();
			while( ! oDBOperationenVoraufenthalte.EOF )
			{
				iAnzahlVoroperationen++;
				oDBOperationenVoraufenthalte.MoveNext();
			}
			oDBOperationenVoraufenthalte.Close();
			return iAnzahlVoroperationen;
		}

		private bool openConnection()
		{
			bool bConnectionOk = false;
			oQimsDataAdapter.sDatabasePfad = sDatabasePfad;
			if( oQimsDataAdapter.openAdoDbConnection() )
			{
				bConnectionOk = true;
			}
			return bConnectionOk;
		}

		private void closeConnection()
		{
			oQimsDataAdapter.closeAdoDbConnection();
			// With the adapter set to null, getData cannot run again on this instance.
			oQimsDataAdapter = null;
		}

		private void openRecordSets()
		{
			// PadLeft keeps month and day at two digits, so month 3 becomes 03 and the textual
			// comparison with OP_DATUM follows date order.
			string	sDatumVon = dtStart.Year.ToString() + "-" + dtStart.Month.ToString().PadLeft(2,'0') + "-" + dtStart.Day.ToString().PadLeft(2,'0');
			string	sDatE = dtEnd.Year.ToString() + "-" + dtEnd.Month.ToString().PadLeft(2,'0') + "-" + dtEnd.Day.ToString().PadLeft(2,'0');
			string	sDatW = "QS_OP WHERE OP_DATUM >= '" + sDatumVon + "' AND OP_DATUM <= '" + sDatE + "' ORDER BY OP_DATUM, OP_ANF";
			
			oDBOperationen                      = new dbOperationen();
			oDBOperationen.sFileName			= sDatW;
			oDBOperationen.oErrorFileAusgabe	= this.oError;
			oDBOperationen.Connection			= oQimsDataAdapter.oAdoDbConnection;
			oDBOperationen.init();
			// Each Index is set after init; MySeek in getDataOp searches by these index names.
			oDBOperationen.Index                = "OP_DATUM";
			
			oDBProzeduren						= new dbProzeduren();
			oDBProzeduren.Connection			= oQimsDataAdapter.oAdoDbConnection;
			oDBProzeduren.oErrorFileAusgabe		= oError;
			oDBProzeduren.init();
			oDBProzeduren.Index					= "RELAKEY";

			oDBPatienten                        = new dbPatienten();
			oDBPatienten.Connection				= oQimsDataAdapter.oAdoDbConnection;
			oDBPatienten.init();
			oDBPatienten.Index					= "EB_NR";

			oDBBase								= new dbBase();
			oDBBase.Connection					= oQimsDataAdapter.oAdoDbConnection;
			oDBBase.init();
			oDBBase.Index						= "EBFA_NR";
			
			oDBOperationenVoraufenthalte		= new dbOperationenVoraufenthalte();
			// Only the connection is set here; getAnzahlVoroperationen sets the filter and calls
			// init per case.
			oDBOperationenVoraufenthalte.Connection	= oQimsDataAdapter.oAdoDbConnection;
		}

		private void closeRecordSets()
		{
			oDBOperationen.Close();
			oDBOperationen                      = null;
			// This recordset is closed after each query in getAnzahlVoroperationen, so it is only
			// dropped here.
			oDBOperationenVoraufenthalte		= null;
			oDBProzeduren.Close();
			oDBProzeduren                       = null;
			oDBPatienten.Close();
			oDBPatienten                        = null;
			oDBBase.Close();
			oDBBase                             = null;
		}
	}
}

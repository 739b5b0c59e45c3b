/*
 * Loads three lists of export fields from an Access database in the program's startup folder into
 * public sorted lists keyed by each row's trimmed Name: oResultList_Herz, oResultList_Gefaesse and
 * oResultList_Thorax. start opens one Jet connection, runs the three readers one after another and
 * closes the connection in a finally block, so the connection is released even when a reader
 * throws. The readers share the single recordset field oDBSpezifikationen, and the Herz setter
 * methods read whatever row that field is positioned on, so they only work when called from inside
 * readList_Herz's loop. The caller has to assign oProgressbar and oError before start, because the
 * constructor only creates the three empty lists.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using ADODB;
using Tools;

namespace ThgReport
{
	public class clsThgReportAuswertung_ReadExportfields
	{
		/// <summary>
		/// Shared by every reader and the Herz setter methods; each reader replaces it at its start
		/// and sets it to null after closing, so two readers must never run at the same time.
		/// </summary>
		private MyAdoRecordSetClass		oDBSpezifikationen;
		private ConnectionClass oConnection;
		/// <summary>
		/// SortedList.Add throws ArgumentException on a duplicate key, so two rows with the same
		/// trimmed Name in one table stop that reader and the readers after it.
		/// </summary>
		public  SortedList	oResultList_Herz;
        public SortedList oResultList_Gefaesse;
        public SortedList oResultList_Thorax;

		public  clsErrorFileAusgabe		oError;
		public clsProgressbar			oProgressbar;		

		public clsThgReportAuswertung_ReadExportfields()
		{
			oResultList_Herz	= new SortedList();
			oResultList_Gefaesse = new SortedList();
			oResultList_Thorax = new SortedList();

		}

		public void start()
		{	
			oProgressbar.setTextInfoLeftTop("Erstelle Liste der Exportfelder ");
			oProgressbar.InitProgressBar(10, "Index");

			openConnection();
			try
			{
				readLists();
			}
			finally
			{
				closeConnection();
			}
		}

        private void readLists()
        {
            // Each reader restarts its own counter at 1, so the progress text counts rows per
            // table, not across all three.
            readList_Herz();
            readList_Gefaesse();
            readList_Thorax();
        }

        // Liste der "Gefaesse-Exportitems" aus der Wissensbasis einlesen
        private void readList_Gefaesse()
        {
            long lCounter = 0;

            oDBSpezifikationen = new MyAdoRecordSetClass();
            oDBSpezifikationen.Open("[Gefaesse_Exportfields]", oConnection, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.CommandTypeEnum.adCmdTable);

            // Exportfelder einlesen
            oDBSpezifikationen.MyMoveFirst();
            while (oDBSpezifikationen.EOF == false)
            {
                lCounter++;
                oProgressbar.NextStep(lCounter.ToString());

                string sItemName = oDBSpezifikationen.Fields["Name"].Value.ToString().Trim();

                // Exportfelder der Fälle:
                clsExportItem_Gefaesse oNewItem = new clsExportItem_Gefaesse();

                oNewItem.sName = sItemName;
                oNewItem.sBeschreibung = oDBSpezifikationen.Fields["Beschreibung"].Value.ToString().Trim();
                // ExcelSheet goes through its string form into Convert.ToInt64, so an empty or
                // non-numeric value throws FormatException and ends the read.
                oNewItem.lExcelSheetNr = Convert.ToInt64(oDBSpezifikationen.Fields["ExcelSheet"].Value.ToString());
                oNewItem.sZelle = oDBSpezifikationen.Fields["Zelle_Normal"].Value.ToString().Trim();

                oResultList_Gefaesse.Add(sItemName, oNewItem);

                oDBSpezifikationen.MoveNext();
            }
            oDBSpezifikationen.Close();
            oDBSpezifikationen = null;
        }

        // Liste der "Thorax-Exportitems" aus der Wissensbasis einlesen
        private void readList_Thorax()
        {
            long lCounter = 0;

            oDBSpezifikationen = new MyAdoRecordSetClass();
            oDBSpezifikationen.Open("Thorax_Exportfields", oConnection, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.CommandTypeEnum.adCmdTable);

            // Exportfelder einlesen
            oDBSpezifikationen.MyMoveFirst();
            while (oDBSpezifikationen.EOF == false)
            {
                lCounter++;
                oProgressbar.NextStep(lCounter.ToString());

                string sItemName = oDBSpezifikationen.Fields["Name"].Value.ToString().Trim();

                // Exportfelder der Fälle:
                clsExportItem_NORMAL oNewItem = new clsExportItem_NORMAL();

                // Every Thorax item gets iErgebnissWorksheet fixed to 21; the Herz NORMAL items,
                // built from the same class, do not have this field set here.
                oNewItem.iErgebnissWorksheet = 21;
                oNewItem.sName = sItemName;
                oNewItem.sBeschreibung = oDBSpezifikationen.Fields["Beschreibung"].Value.ToString().Trim();
                oNewItem.lExcelSheetNr = Convert.ToInt64(oDBSpezifikationen.Fields["ExcelSheet"].Value.ToString());
                oNewItem.sZelle_Normal = oDBSpezifikationen.Fields["Zelle_Normal"].Value.ToString().Trim();

                oResultList_Thorax.Add(sItemName, oNewItem);

                oDBSpezifikationen.MoveNext();
            }
            oDBSpezifikationen.Close();
            oDBSpezifikationen = null;
        }

		// Liste der "Herzchirugie-Exportitems" aus der Wissensbasis einlesen
		private void readList_Herz()
		{
			long lCounter = 0;

			oDBSpezifikationen = new MyAdoRecordSetClass();
			oDBSpezifikationen.Open("[Herzchirurgie_Exportfields]", oConnection, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.CommandTypeEnum.adCmdTable);

			// Exportfelder einlesen
			oDBSpezifikationen.MyMoveFirst();
			while (oDBSpezifikationen.EOF == false)
			{
				lCounter++;
				oProgressbar.NextStep(lCounter.ToString());

				string sItemName = oDBSpezifikationen.Fields["Name"].Value.ToString().Trim();
				// The trimmed Klassentyp must match one of the four cases exactly, including case;
				// a row with any other value gets no list entry and raises no error, but it still
				// advances the progress counter.
				string sKlassentyp = oDBSpezifikationen.Fields["Klassentyp"].Value.ToString().Trim();

				switch(sKlassentyp)
				{
					// Exportfelder der Fälle:
					case "NORMAL_VERSTORBEN":
						// The setter methods read the row's remaining columns from
						// oDBSpezifikationen, so they must run before MoveNext moves the cursor.
						setListeExportItems_NORMAL_VERSTORBEN(sItemName);
						break;
					case "NORMAL":
						setListeExportItems_NORMAL(sItemName);
						break;
					case "KONGENITAL_1":
						setListeExportItems_KONGENITAL_1(sItemName);
						break;
					case "NICHT_ZUGEORDNET":
						setListeExportItems_NICHT_ZUGEORDNET(sItemName);
						break;
				}
				
				oDBSpezifikationen.MoveNext();
			}
			oDBSpezifikationen.Close();
			oDBSpezifikationen = null;
		}

		/// <summary>
		/// Only the name is stored, so the other columns of a NICHT_ZUGEORDNET row are never read
		/// and an empty ExcelSheet causes no conversion error here.
		/// </summary>
		private void setListeExportItems_NICHT_ZUGEORDNET(string sName)
		{
			clsExportItem_NICHT_ZUGEORDNET oNewItem = new clsExportItem_NICHT_ZUGEORDNET();

			oNewItem.sName = sName;

			oResultList_Herz.Add(sName, oNewItem);
		}

		private void setListeExportItems_NORMAL_VERSTORBEN(string sName)
		{
			clsExportItem_NORMAL_VERSTORBEN oNewItem = new clsExportItem_NORMAL_VERSTORBEN();

			oNewItem.sName				= sName;
			oNewItem.sBeschreibung		= oDBSpezifikationen.Fields["Beschreibung"].Value.ToString().Trim();
			oNewItem.lExcelSheetNr		= Convert.ToInt64(oDBSpezifikationen.Fields["ExcelSheet"].Value.ToString());
			oNewItem.sZelle_Normal		= oDBSpezifikationen.Fields["Zelle_Normal"].Value.ToString().Trim();
			// NORMAL_VERSTORBEN is the only type that also reads the Zelle_Verstorben column.
			oNewItem.sZelle_Verstorben	= oDBSpezifikationen.Fields["Zelle_Verstorben"].Value.ToString().Trim();

			oResultList_Herz.Add(sName, oNewItem);
		}

		private void setListeExportItems_NORMAL(string sName)
		{
			clsExportItem_NORMAL oNewItem = new clsExportItem_NORMAL();

			oNewItem.sName				= sName;
			oNewItem.sBeschreibung		= oDBSpezifikationen.Fields["Beschreibung"].Value.ToString().Trim();
			oNewItem.lExcelSheetNr		= Convert.ToInt64(oDBSpezifikationen.Fields["ExcelSheet"].Value.ToString());
			oNewItem.sZelle_Normal		= oDBSpezifikationen.Fields["Zelle_Normal"].Value.ToString().Trim();

			oResultList_Herz.Add(sName, oNewItem);
		}

		private void setListeExportItems_KONGENITAL_1(string sName)
		{
			clsExportItem_KONGENITAL_1 oNewItem = new clsExportItem_KONGENITAL_1();

			oNewItem.sName				= sName;
			oNewItem.sBeschreibung		= oDBSpezifikationen.Fields["Beschreibung"].Value.ToString().Trim();
			oNewItem.lExcelSheetNr		= Convert.ToInt64(oDBSpezifikationen.Fields["ExcelSheet"].Value.ToString());
			// For KONGENITAL_1 items the Zelle_Normal column is stored as sZeile_Start.
			oNewItem.sZeile_Start		= oDBSpezifikationen.Fields["Zelle_Normal"].Value.ToString().Trim();

			oResultList_Herz.Add(sName, oNewItem);
		}

		/// <summary>
		/// Opens a Jet 4.0 OLE DB connection to ThgReportSpezifikation.mdb with empty user and
		/// password; any exception is written to oError and the method returns false instead of
		/// rethrowing.
		/// </summary>
		private bool openConnection()
		{
			bool bReturn = false;
			try
			{
				oConnection = new ConnectionClass();
				oConnection.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + @"\ThgReportSpezifikation.mdb", "", "", (int)ADODB.ConnectOptionEnum.adConnectUnspecified);
				bReturn = true;
			}			
			catch(Exception e)
			{
                oError.writeError(e.ToString());
            }
			return bReturn;
		}

		private void closeConnection()
		{
			try
			{
				// If Close throws, the error is logged and oConnection keeps its reference,
				// because the null assignment is skipped.
				oConnection.Close();
				oConnection = null;
			}
			catch(Exception e)
			{
                oError.writeError(e.ToString());
            }
		}
	}
}

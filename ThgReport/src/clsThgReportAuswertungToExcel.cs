/*
 * Export der drei Ergebnislisten: rechnet jedes Item aus, schreibt die Anzahlen und die Listen der
 * Operationen in ThgReportResult.xlsx und dieselben Werte in ThgReportResult.txt daneben.
 */
using System;
using System.Collections;
using System.IO;
using Tools;

namespace ThgReport
{
	public class clsThgReportAuswertungToExcel
	{
		public string sHeader;
		public string sWriteDateToQIMS;
		public string sExportPfad;
		public clsProgressbar oProgressbar;
		public clsErrorFileAusgabe oError;
		public SortedList oResultList_Herz;
		public SortedList oResultList_Gefaesse;
		public SortedList oResultList_Thorax;

		private int iTyp;

		public clsThgReportAuswertungToExcel(int _iTyp)
		{
			iTyp = _iTyp;
		}

		/// <summary>
		/// Gibt false zurück, wenn der Export scheitert; der Fehler steht dann in oError.
		/// </summary>
		public bool start()
		{
			clsCSharpToExcel.clsCSharpToExcel oExcel = new clsCSharpToExcel.clsCSharpToExcel();
			StreamWriter oStreamWriter = null;
			try
			{
				oProgressbar.setTextInfoLeftTop("Export nach Excel");
				oProgressbar.InitProgressBar(10, "Item");
				oExcel.createWorkbook();
				oStreamWriter = new StreamWriter(sExportPfad + "\\ThgReportResult.txt", false, System.Text.Encoding.Default);

				// Jede Ergebnisliste schreibt ihre Operationen fortlaufend auf ihr eigenes Blatt.
				foreach (SortedList oListe in new SortedList[] { oResultList_Herz, oResultList_Gefaesse, oResultList_Thorax })
				{
					long lPosition = 1;
					for (int i = 0; i < oListe.Count; i++)
					{
						oProgressbar.NextStep(i.ToString());
						clsExportItem oExportItem = (clsExportItem)oListe.GetByIndex(i);
						oExportItem.calculateValues();
						oExportItem.writeValuesToExcel(oExcel);
						oExportItem.writeOperationenListeToExcel(oExcel, ref lPosition);
						oExportItem.writeValuesToFile(oStreamWriter);
						oExportItem.writeOperationenListeToFile(oStreamWriter);
					}
				}
				oExcel.saveWorkbook(sExportPfad + "\\ThgReportResult.xlsx");
				return true;
			}
			catch (Exception eFehler)
			{
				oError.writeError("Fehler beim Export an Excel: " + eFehler.ToString());
				return false;
			}
			finally
			{
				if (oStreamWriter != null)
				{
					oStreamWriter.Close();
				}
				oExcel.close();
			}
		}

		public void close()
		{
		}
	}
}

/*
 * Stand-in für die Excel-Automation clsCSharpToExcel, die es hier nicht gibt: schreibt die
 * Arbeitsmappe mit ClosedXML. Blätter werden wie in Excel ab 1 gezählt; ein Blatt, das eine
 * Nummer nennt und die Mappe nicht hat, wird angelegt.
 */
using System;
using ClosedXML.Excel;

namespace clsCSharpToExcel
{
	public class clsCSharpToExcel
	{
		private XLWorkbook oWorkbook;

		public void createWorkbook()
		{
			oWorkbook = new XLWorkbook();
		}

		private IXLWorksheet getWorksheet(int iWorksheet)
		{
			while (oWorkbook.Worksheets.Count < iWorksheet)
			{
				oWorkbook.Worksheets.Add("Tabelle" + (oWorkbook.Worksheets.Count + 1));
			}
			return oWorkbook.Worksheet(iWorksheet);
		}

		/// <summary>
		/// Schreibt eine Anzahl als Zahl in die Zelle.
		/// </summary>
		public void writeValue(int iWorksheet, string sZelle, string sWert)
		{
			getWorksheet(iWorksheet).Cell(sZelle).Value = Convert.ToDouble(sWert);
		}

		/// <summary>
		/// Schreibt den Text, wie er ist; führende Nullen bleiben erhalten.
		/// </summary>
		public void writeValue0(int iWorksheet, string sZelle, string sWert)
		{
			getWorksheet(iWorksheet).Cell(sZelle).Value = sWert;
		}

		public void saveWorkbook(string sDateiname)
		{
			getWorksheet(1);
			oWorkbook.SaveAs(sDateiname);
		}

		public void close()
		{
			if (oWorkbook != null)
			{
				oWorkbook.Dispose();
				oWorkbook = null;
			}
		}
	}
}

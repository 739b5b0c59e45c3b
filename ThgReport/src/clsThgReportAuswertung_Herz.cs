/*
 * Weist die Herzoperationen den Exportitems der Herzchirurgie zu: jede Operation kommt in die
 * Liste des Items, das ihr sItemNameForExport nennt, und in die der weiteren Items 2 bis 5.
 * Eine Herzoperation, deren Item keine Exportzeile hat, kommt zu NICHT_ZUGEORDNET.
 */
using System.Collections;
using Tools;

namespace ThgReport
{
	public class clsThgReportAuswertung_Herz
	{
		public SortedList oDataList;
		public SortedList oListeExportItems;
		public clsProgressbar oProgressbar;
		public clsErrorFileAusgabe oError;

		public clsThgReportAuswertung_Herz()
		{
		}

		public void start()
		{
			oProgressbar.setTextInfoLeftTop("Operationen der Exportliste zuweisen");
			oProgressbar.InitProgressBar(10, "Herzchirurgie");

			for (int iFall = 0; iFall < oDataList.Count; iFall++)
			{
				oProgressbar.NextStep(iFall.ToString());
				clsFallItem oFallItem = (clsFallItem)oDataList.GetByIndex(iFall);
				for (int iOp = 0; iOp < oFallItem.oOperationen.Count; iOp++)
				{
					clsOpItem oOpItem = (clsOpItem)oFallItem.oOperationen.GetByIndex(iOp);
					// Operationen ohne Herz-Item (nur Gefäß- oder Thoraxchirurgie) zählen hier nicht.
					if (oOpItem.sItemNameForExport.Length > 0)
					{
						if (!addOpToList(oOpItem.sItemNameForExport, oOpItem))
						{
							oError.writeError("Kein Exportitem für Item " + oOpItem.sItemNameForExport + " [Fallnummer:" + oOpItem.sFallnummer + "] " + oOpItem.sName + ", " + oOpItem.sVorname);
							addOpToList("NICHT_ZUGEORDNET", oOpItem);
						}
						addOpToList(oOpItem.sItemNameForExport2, oOpItem);
						addOpToList(oOpItem.sItemNameForExport3, oOpItem);
						addOpToList(oOpItem.sItemNameForExport4, oOpItem);
						addOpToList(oOpItem.sItemNameForExport5, oOpItem);
					}
				}
			}
		}

		private bool addOpToList(string sItem, clsOpItem oOpItem)
		{
			int iPos = oListeExportItems.IndexOfKey(sItem);
			if (sItem.Length == 0 || iPos < 0)
			{
				return false;
			}
			clsExportItem oExportItem = (clsExportItem)oListeExportItems.GetByIndex(iPos);
			oExportItem.aOpItemListe.Add(oOpItem);
			return true;
		}

		public void close()
		{
		}
	}
}

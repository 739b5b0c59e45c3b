/*
 * Assigns each operation of every case in oSL_Faelle to at most one Thorax export item in
 * oSL_Result. It does this by testing is_Thorax against one fixed chain of keys and taking the
 * first match. addOpToList appends the operation to that item's aOpItemListe and writes the key
 * into the operation's sItemNameForExport_Thorax. oSL_Faelle, oSL_Result and oProgressbar must be
 * set before start, and every key in the chain must exist in oSL_Result.
 */
using System.Collections;
using Tools;

namespace ThgReport
{
	public class clsThgReportAuswertung_SetItems_Thorax
	{
		// Liste aller Fälle
		public SortedList oSL_Faelle;
		public SortedList oSL_Result;
		public clsProgressbar oProgressbar;	

		public clsThgReportAuswertung_SetItems_Thorax()
		{
		}

		public void start()
		{
			clsOpItem oOpItem;
			clsFallItem oFallItem;
			long lCounter = 0;

			int iFallAnz = oSL_Faelle.Count;
			for(int iFall=0; iFall<iFallAnz; iFall++)
			{						
				oFallItem = (clsFallItem)oSL_Faelle.GetByIndex(iFall);

				lCounter++;
				// Progress steps once per case, whatever number of operations the case has.
				oProgressbar.NextStep(lCounter.ToString());

				for(int iOp=0; iOp<oFallItem.oOperationen.Count; iOp++)
				{
					oOpItem = (clsOpItem)oFallItem.oOperationen.GetByIndex(iOp);					

					// Fälle filtern:
					if(oOpItem.is_Thorax("9.1"))
					{
						addOpToList("9.1", oOpItem);
					}
					else if(oOpItem.is_Thorax("5.1"))
					{
						addOpToList("5.1", oOpItem);
					}
					else if(oOpItem.is_Thorax("5.2"))
					{
						addOpToList("5.2", oOpItem);
					}
					else if(oOpItem.is_Thorax("4.1"))
					{
						addOpToList("4.1", oOpItem);
					}
					else if(oOpItem.is_Thorax("4.2"))
					{
						addOpToList("4.2", oOpItem);
					}
					else if(oOpItem.is_Thorax("1.1"))
					{
						addOpToList("1.1", oOpItem);
					}
					else if(oOpItem.is_Thorax("2.1"))
					{
						addOpToList("2.1", oOpItem);
					}
					else if(oOpItem.is_Thorax("2.2"))
					{
						addOpToList("2.2", oOpItem);
					}
					else if(oOpItem.is_Thorax("3.1"))
					{
						addOpToList("3.1", oOpItem);
					}
					else if(oOpItem.is_Thorax("3.2"))
					{
						addOpToList("3.2", oOpItem);
					}
                    else if (oOpItem.is_Thorax("6.1"))
                    {
                        addOpToList("6.1", oOpItem);
                    }
                    else if (oOpItem.is_Thorax("22.1"))
                    {
                        addOpToList("22.1", oOpItem);
                    }
                    else if (oOpItem.is_Thorax("7.1"))
                    {
                        addOpToList("7.1", oOpItem);
                    }
                    else if (oOpItem.is_Thorax("7.2"))
                    {
                        addOpToList("7.2", oOpItem);
                    }
                    else if (oOpItem.is_Thorax("8.1"))
                    {
                        addOpToList("8.1", oOpItem);
                    }
                    else if (oOpItem.is_Thorax("8.2"))
                    {
                        addOpToList("8.2", oOpItem);
                    }
                    else if (oOpItem.is_Thorax("1.2"))
                    {
                        addOpToList("1.2", oOpItem);
                    }
					else if(oOpItem.is_Thorax("16.1"))
					{
						addOpToList("16.1", oOpItem);
					}
					else if(oOpItem.is_Thorax("16.2"))
					{
						addOpToList("16.2", oOpItem);
					}
					else if(oOpItem.is_Thorax("17.2"))
					{
						addOpToList("17.2", oOpItem);
					}
					else if (oOpItem.is_Thorax("15.1"))
                    {
                        addOpToList("15.1", oOpItem);
                    }
					else if (oOpItem.is_Thorax("15.2"))
					{
						addOpToList("15.2", oOpItem);
					}	
					else if (oOpItem.is_Thorax("10.1"))
					{
						addOpToList("10.1", oOpItem);
					}
					else if (oOpItem.is_Thorax("14.1"))
					{
						addOpToList("14.1", oOpItem);
					}
					else if (oOpItem.is_Thorax("14.2"))
					{
						addOpToList("14.2", oOpItem);
					}
					else if (oOpItem.is_Thorax("12.1"))
					{
						addOpToList("12.1", oOpItem);
					}
					else if (oOpItem.is_Thorax("12.2"))
					{
						addOpToList("12.2", oOpItem);
					}
                    else if (oOpItem.is_Thorax("23.1"))
                    {
                        addOpToList("23.1", oOpItem);
                    }
					else if (oOpItem.is_Thorax("18.1"))
					{
						addOpToList("18.1", oOpItem);
					}
					else if (oOpItem.is_Thorax("18.2"))
					{
						addOpToList("18.2", oOpItem);
					}
					else if (oOpItem.is_Thorax("11.1"))
					{
						addOpToList("11.1", oOpItem);
					}
					else if (oOpItem.is_Thorax("20.2"))
					{
						addOpToList("20.2", oOpItem);
					}
					else if (oOpItem.is_Thorax("19.2"))
					{
						addOpToList("19.2", oOpItem);
					}
					else if (oOpItem.is_Thorax("13.1"))
					{
						addOpToList("13.1", oOpItem);
					}
					else if (oOpItem.is_Thorax("21.1"))
					{
						addOpToList("21.1", oOpItem);
					}
					else if (oOpItem.is_Thorax("13.2"))
					{
						addOpToList("13.2", oOpItem);
					}
				}
			}
		}

		/// <summary>
		/// A key missing from oSL_Result makes IndexOfKey return -1, and GetByIndex then throws
		/// ArgumentOutOfRangeException. Because the chain picks at most one key, this runs at most
		/// once per operation, and the Thorax key set on the operation is never overwritten.
		/// </summary>
		private void addOpToList(string sItem, clsOpItem oOpItem)
		{
            int iPos = oSL_Result.IndexOfKey(sItem);

			oOpItem.sItemNameForExport_Thorax = sItem;
			clsExportItem oExportItem = (clsExportItem)oSL_Result.GetByIndex(iPos);
			oExportItem.aOpItemListe.Add(oOpItem);
			oSL_Result.SetByIndex(iPos, oExportItem);
		}
	}
}

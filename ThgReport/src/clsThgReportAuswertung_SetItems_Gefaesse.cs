/*
 * Sorts the operations of every case in oSL_Faelle into export items of oSL_Result, which are
 * keyed by strings such as "17.1", by asking each operation's is_Gefaesse about those keys. start
 * walks the cases in sorted order and passes every operation through four group methods. Each
 * group tests its keys in a fixed order and stops at the first match, so one operation joins at
 * most one item per group and at most four items overall. addOpToList appends the operation to the
 * matching item's aOpItemListe and records the key on the operation. oSL_Faelle, oSL_Result and
 * oProgressbar must be set before start, and every key a group can pick must exist in oSL_Result.
 */
using System.Collections;
using Tools;

namespace ThgReport
{
    public class clsThgReportAuswertung_SetItems_Gefaesse
    {
        // Liste aller Fälle
        public SortedList oSL_Faelle;
        /// <summary>
        /// Export items keyed by the names the group methods pass to addOpToList; each value is
        /// cast to clsExportItem there, so it must be of that type.
        /// </summary>
        public SortedList oSL_Result;
        public clsProgressbar oProgressbar;

        public clsThgReportAuswertung_SetItems_Gefaesse()
        {
        }

        public void start()
        {
            clsOpItem oOpItem;
            clsFallItem oFallItem;
            long lCounter = 0;

            // Progress advances once per case, not once per operation; three cases with 5, 0 and 2
            // operations give the steps "1", "2" and "3".
            int iFallAnz = oSL_Faelle.Count;
            for (int iFall = 0; iFall < iFallAnz; iFall++)
            {
                oFallItem = (clsFallItem)oSL_Faelle.GetByIndex(iFall);

                lCounter++;
                oProgressbar.NextStep(lCounter.ToString());

                for (int iOp = 0; iOp < oFallItem.oOperationen.Count; iOp++)
                {
                    oOpItem = (clsOpItem)oFallItem.oOperationen.GetByIndex(iOp);

                    // The four groups run independently. An operation matching "17.1" and "32.1"
                    // is added to both items, and afterwards its sItemNameForExport_Gefaess reads
                    // "32.1", because each addOpToList call overwrites the key an earlier group
                    // set.
                    setOpToGroup_1(oOpItem);
                    setOpToGroup_2(oOpItem);
                    setOpToGroup_3(oOpItem);
                    setOpToGroup_4(oOpItem);
                }
            }
        }

        /// <summary>
        /// Keys are tested in the order written, not in numeric order, and the first match returns.
        /// An operation matching both "2.1" and "1.1" is therefore listed only under "2.1".
        /// </summary>
        private void setOpToGroup_1(clsOpItem oOpItem)
        {
            // existierendes Aortenersatzung" Fälle filtern
            if (oOpItem.is_Gefaesse("17.1"))
            {
                addOpToList("17.1", oOpItem);
                return;
            }

            // existierendes "Coarctationen" Fälle filtern
            if (oOpItem.is_Gefaesse("7.1"))
            {
                addOpToList("7.1", oOpItem);
                return;
            }

            // "HLS Unterbindungen" Fälle filtern
            if (oOpItem.is_Gefaesse("3.1"))
            {
                addOpToList("3.1", oOpItem);
                return;
            }

            // "PDA Versch.OPs" Fälle filtern
            if (oOpItem.is_Gefaesse("4.1"))
            {
                addOpToList("4.1", oOpItem);
                return;
            }

            // "PDA-Ligatur"Fälle filtern
            if (oOpItem.is_Gefaesse("2.1"))
            {
                addOpToList("2.1", oOpItem);
                return;
            }

            // existierendes PDA-Ligatur bei PDA versch.OPs
            if (oOpItem.is_Gefaesse("5.1") && oOpItem.is_Gefaesse("1.1"))
            {
                addOpToList("5.1", oOpItem);
                return;
            }
            // PDA erstmaliger Verschluß Fälle filtern
            if (oOpItem.is_Gefaesse("1.1"))
            {
                addOpToList("1.1", oOpItem);
                return;
            }

            // Gefässresektion Fälle filtern
            if (oOpItem.is_Gefaesse("6.1"))
            {
                addOpToList("6.1", oOpItem);
                return;
            }

            // AAA mit Gefässersatz (13.1) + Verschluss-Fistel (16.1)-Fälle filtern
            if (oOpItem.is_Gefaesse("13.1") && oOpItem.is_Gefaesse("16.1"))
            {
                addOpToList("15.1", oOpItem);
                return;
            }

            // AAA mit Gefässegatz Fälle filtern
            if (oOpItem.is_Gefaesse("13.1"))
            {
                addOpToList("13.1", oOpItem);
                return;
            }
            // AAA mit Implant Fälle filtern
            if (oOpItem.is_Gefaesse("14.1"))
            {
                addOpToList("14.1", oOpItem);
                return;
            }
            // TAA mit Verschluss-Fistel Fälle filtern
            if (oOpItem.is_Gefaesse("16.1"))
            {
                addOpToList("16.1", oOpItem);
                return;
            }

            // ASA-Aneurysma mit Ersatz Fälle filtern
            if (oOpItem.is_Gefaesse("8.1") && oOpItem.lAlter > 17)
            {
                addOpToList("8.1", oOpItem);
                return;
            }

            // ASA-Aneurysma mit Implant Fälle filtern
            if (oOpItem.is_Gefaesse("9.1") && oOpItem.lAlter > 17)
            {
                addOpToList("9.1", oOpItem);
                return;
            }
            // AKD mit Verschluss-Fistel (12.1)-Fälle filtern
            if (oOpItem.is_Gefaesse("10.1") && oOpItem.is_Gefaesse("12.1"))
            {
                addOpToList("11.1", oOpItem);
                return;
            }

            // AKD plastische Rekonstruktion Fälle filtern
            if (oOpItem.is_Gefaesse("10.1"))
            {
                addOpToList("10.1", oOpItem);
                return;
            }
            // AKD mit Verschluß-Fistel Fälle filtern
            if (oOpItem.is_Gefaesse("12.1"))
            {
                addOpToList("12.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("18.1"))
            {
                addOpToList("18.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("19.1"))
            {
                addOpToList("19.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("20.1"))
            {
                addOpToList("20.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("21.1"))
            {
                addOpToList("21.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("22.1"))
            {
                addOpToList("22.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("23.1"))
            {
                addOpToList("23.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("24.1"))
            {
                addOpToList("24.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("25.1"))
            {
                addOpToList("25.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("26.1"))
            {
                addOpToList("26.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("27.1"))
            {
                addOpToList("27.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("28.1"))
            {
                addOpToList("28.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("29.1"))
            {
                addOpToList("29.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("30.1"))
            {
                addOpToList("30.1", oOpItem);
                return;
            }

            // Fälle filtern:
            if (oOpItem.is_Gefaesse("31.1"))
            {
                addOpToList("31.1", oOpItem);
                return;
            }
        }

        /// <summary>
        /// Group 2 covers "32.1" to "62.1" and picks at most one of them, whatever group 1 chose
        /// for the same operation.
        /// </summary>
        private void setOpToGroup_2(clsOpItem oOpItem)
        {
            if (oOpItem.is_Gefaesse("32.1"))
            {
                addOpToList("32.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("33.1"))
            {
                addOpToList("33.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("34.1"))
            {
                addOpToList("34.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("35.1"))
            {
                addOpToList("35.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("36.1"))
            {
                addOpToList("36.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("37.1"))
            {
                addOpToList("37.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("38.1"))
            {
                addOpToList("38.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("39.1"))
            {
                addOpToList("39.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("40.1"))
            {
                addOpToList("40.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("41.1"))
            {
                addOpToList("41.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("42.1"))
            {
                addOpToList("42.1", oOpItem);
                return;
            }
            // Item "43.1" needs both "43.11" and "43.12"; an operation with only one of them does
            // not match here and goes on to "44.1".
            if (oOpItem.is_Gefaesse("43.11") && oOpItem.is_Gefaesse("43.12"))
            {
                addOpToList("43.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("44.1"))
            {
                addOpToList("44.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("45.1"))
            {
                addOpToList("45.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("46.1"))
            {
                addOpToList("46.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("47.1"))
            {
                addOpToList("47.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("48.1"))
            {
                addOpToList("48.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("49.1"))
            {
                addOpToList("49.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("50.1"))
            {
                addOpToList("50.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("51.1"))
            {
                addOpToList("51.1", oOpItem);
                return;
            }
            // Like "43.1", item "52.1" needs both "52.11" and "52.12".
            if (oOpItem.is_Gefaesse("52.11") && oOpItem.is_Gefaesse("52.12"))
            {
                addOpToList("52.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("53.1"))
            {
                addOpToList("53.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("54.1"))
            {
                addOpToList("54.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("55.1"))
            {
                addOpToList("55.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("56.1"))
            {
                addOpToList("56.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("57.1"))
            {
                addOpToList("57.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("58.1"))
            {
                addOpToList("58.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("59.1"))
            {
                addOpToList("59.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("60.1"))
            {
                addOpToList("60.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("61.1"))
            {
                addOpToList("61.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("62.1"))
            {
                addOpToList("62.1", oOpItem);
                return;
            }
        }

        /// <summary>
        /// Group 3 covers "63.1" to "68.1", with the first match winning.
        /// </summary>
        private void setOpToGroup_3(clsOpItem oOpItem)
        {
            if (oOpItem.is_Gefaesse("63.1"))
            {
                addOpToList("63.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("64.1"))
            {
                addOpToList("64.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("65.1"))
            {
                addOpToList("65.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("66.1"))
            {
                addOpToList("66.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("67.1"))
            {
                addOpToList("67.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("68.1"))
            {
                addOpToList("68.1", oOpItem);
                return;
            }
        }

        /// <summary>
        /// Group 4 covers "69.1" to "78.1"; an operation that matches no key in any of the four
        /// groups is added nowhere.
        /// </summary>
        private void setOpToGroup_4(clsOpItem oOpItem)
        {
            if (oOpItem.is_Gefaesse("69.1"))
            {
                addOpToList("69.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("70.1"))
            {
                addOpToList("70.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("71.1"))
            {
                addOpToList("71.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("72.1"))
            {
                addOpToList("72.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("73.1"))
            {
                addOpToList("73.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("74.1"))
            {
                addOpToList("74.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("75.1"))
            {
                addOpToList("75.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("76.1"))
            {
                addOpToList("76.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("77.1"))
            {
                addOpToList("77.1", oOpItem);
                return;
            }
            if (oOpItem.is_Gefaesse("78.1"))
            {
                addOpToList("78.1", oOpItem);
                return;
            }
        }

        /// <summary>
        /// IndexOfKey returns -1 for a key missing from oSL_Result, and GetByIndex then throws
        /// ArgumentOutOfRangeException, which ends start. One operation object can appear in up to
        /// four items' aOpItemListe, one per group.
        /// </summary>
        private void addOpToList(string sItem, clsOpItem oOpItem)
        {
            int iPos = oSL_Result.IndexOfKey(sItem);

            oOpItem.sItemNameForExport_Gefaess = sItem;
            clsExportItem oExportItem = (clsExportItem)oSL_Result.GetByIndex(iPos);
            oExportItem.aOpItemListe.Add(oOpItem);
            // Stores the item back at the position it was read from, so the key order of
            // oSL_Result stays the same.
            oSL_Result.SetByIndex(iPos, oExportItem);
        }
    }
}

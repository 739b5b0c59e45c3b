/*
 * Counts lists of operation records and exports both the counts and one row per operation, either
 * to a text stream or to Excel worksheets through clsCSharpToExcel. The abstract base holds the
 * item name, description, target sheet number and the ArrayList aOpItemListe of clsOpItem entries,
 * which nothing in these classes fills; each subclass decides how those entries are counted.
 * calculateValues has to run before the writeValues methods, because those only print the counter
 * fields it fills. Row output goes through two shared helpers: writeResultToListe fills columns A
 * to T of worksheet iErgebnissWorksheet, and writeResultToListeFile writes one semicolon-separated
 * line per entry.
 */
using System;
using System.Collections;
using System.IO;
using clsCSharpToExcel;
using nsFunktionen;
using Microsoft.Win32;

namespace ThgReport
{
    /// <summary>
    /// Base for all export items; subclasses differ only in which counters they keep and which
    /// cells or lines they write them to.
    /// </summary>
    public abstract class clsExportItem
    {
        public String sName;
        public String sBeschreibung;

        /// <summary>
        /// Every method casts each entry to clsOpItem, so an entry of any other type throws
        /// InvalidCastException when the list is walked.
        /// </summary>
        public ArrayList aOpItemListe;

        /// <summary>
        /// Sheet index for the count cells. It goes through Convert.ToInt32 before use, which
        /// throws OverflowException for values outside the int range.
        /// </summary>
        public long lExcelSheetNr;
        /// <summary>
        /// Worksheet that receives the per-operation rows: 17 unless a subclass changes it, as
        /// clsExportItem_Gefaesse does with 19.
        /// </summary>
        public int iErgebnissWorksheet = 17;
        /// <summary>
        /// Must run before writeValuesToExcel and writeValuesToFile, which only output the counter
        /// fields this method fills.
        /// </summary>
        public abstract void calculateValues();
        public abstract void writeValuesToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel);
        /// <summary>
        /// lPosition is the last row already used; the implementations increment it before each
        /// row, so the caller gets back the last row written.
        /// </summary>
        public abstract void writeOperationenListeToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel, ref long lPosition);
        public abstract void writeValuesToFile(StreamWriter oStreamWriter);
        public abstract void writeOperationenListeToFile(StreamWriter oStreamWriter);
        /// <summary>
        /// Writes one entry as a text line; sGeschlecht, the death flag and the export names that
        /// the Excel row shows are left out here.
        /// </summary>
        protected void writeResultToListeFile(StreamWriter oStreamWriter, clsOpItem oOpItem)
        {
            // Seven fields, each followed by a semicolon, including a trailing one. The comma only
            // joins sName and sVorname inside the first field and is not a separator. The date
            // goes through Funktionen.transformDateTimeStringToAussgabe before output.
            String sResult = oOpItem.sName + ", " +
                             oOpItem.sVorname + ";" +
                             oOpItem.sFallnummer + ";" +
                             Funktionen.transformDateTimeStringToAussgabe(oOpItem.sOPDateTime) + ";" +
                             oOpItem.sPLZ + ";" +
                             oOpItem.lAlter.ToString() + ";" +
                             oOpItem.sOPGruppeValue + ";" +
                             oOpItem.sOpsKodes + ";";
            oStreamWriter.WriteLine(sResult);
        }
        /// <summary>
        /// Rows are only written for entries with a non-blank sItemNameForExport; otherwise nothing
        /// is written, whatever itemName holds.
        /// </summary>
        protected virtual void writeResultToListe(clsCSharpToExcel.clsCSharpToExcel oExcel, clsOpItem oOpItem, long lPosition, string itemName)
        {
            if (oOpItem.sItemNameForExport.Trim().Length > 0)
            {
                // Column A gets the caller's itemName left-padded with zeros to seven characters,
                // so "42" becomes "0000042" and longer values stay unchanged. Each cell address
                // joins a column letter and lPosition, so lPosition 5 fills A5 through T5.
                oExcel.writeValue0(iErgebnissWorksheet, "A" + lPosition.ToString(), itemName.PadLeft(7, '0'));
                oExcel.writeValue0(iErgebnissWorksheet, "B" + lPosition.ToString(), oOpItem.sName + ", " + oOpItem.sVorname);
                oExcel.writeValue0(iErgebnissWorksheet, "C" + lPosition.ToString(), oOpItem.sFallnummer);
                oExcel.writeValue0(iErgebnissWorksheet, "D" + lPosition.ToString(), Funktionen.transformDateTimeStringToAussgabe(oOpItem.sOPDateTime));
                oExcel.writeValue0(iErgebnissWorksheet, "E" + lPosition.ToString(), oOpItem.sGeschlecht);
                oExcel.writeValue0(iErgebnissWorksheet, "F" + lPosition.ToString(), oOpItem.sPLZ);
                oExcel.writeValue0(iErgebnissWorksheet, "G" + lPosition.ToString(), oOpItem.lAlter.ToString());
                oExcel.writeValue0(iErgebnissWorksheet, "H" + lPosition.ToString(), oOpItem.sAlter_bei_Op_in_Tagen);
                oExcel.writeValue0(iErgebnissWorksheet, "I" + lPosition.ToString(), oOpItem.sVerstorben);
                // Column J turns the bIsHlm flag into "J" or "N".
                if (oOpItem.bIsHlm)
                {
                    oExcel.writeValue0(iErgebnissWorksheet, "J" + lPosition.ToString(), "J");
                }
                else
                {
                    oExcel.writeValue0(iErgebnissWorksheet, "J" + lPosition.ToString(), "N");
                }
                oExcel.writeValue0(iErgebnissWorksheet, "K" + lPosition.ToString(), oOpItem.sOpsKodes);
                // Columns L and M join a code and its text with a hyphen.
                oExcel.writeValue0(iErgebnissWorksheet, "L" + lPosition.ToString(), oOpItem.sOPGruppeValue + "-" + oOpItem.sOPGruppeText);
                oExcel.writeValue0(iErgebnissWorksheet, "M" + lPosition.ToString(), oOpItem.sHamburgKode + "-" + oOpItem.sHamburgText);
                // Columns N to T repeat the seven export names, each zero-padded to seven
                // characters in the same way as column A.
                oExcel.writeValue0(iErgebnissWorksheet, "N" + lPosition.ToString(), oOpItem.sItemNameForExport.PadLeft(7, '0'));
                oExcel.writeValue0(iErgebnissWorksheet, "O" + lPosition.ToString(), oOpItem.sItemNameForExport2.PadLeft(7, '0'));
                oExcel.writeValue0(iErgebnissWorksheet, "P" + lPosition.ToString(), oOpItem.sItemNameForExport3.PadLeft(7, '0'));
                oExcel.writeValue0(iErgebnissWorksheet, "Q" + lPosition.ToString(), oOpItem.sItemNameForExport4.PadLeft(7, '0'));
                oExcel.writeValue0(iErgebnissWorksheet, "R" + lPosition.ToString(), oOpItem.sItemNameForExport5.PadLeft(7, '0'));
                oExcel.writeValue0(iErgebnissWorksheet, "S" + lPosition.ToString(), oOpItem.sItemNameForExport_Thorax.PadLeft(7, '0'));
                oExcel.writeValue0(iErgebnissWorksheet, "T" + lPosition.ToString(), oOpItem.sItemNameForExport_Gefaess.PadLeft(7, '0'));
            }
        }

        /// <summary>
        /// Creates the list up front so that subclasses can append to it and iterate over it
        /// without null checks.
        /// </summary>
        public clsExportItem()
        {
            aOpItemListe = new ArrayList();
        }
    }

    /// <summary>
    /// Keeps one total in lAnzahl and shows it only in the text output.
    /// </summary>
    public class clsExportItem_NICHT_ZUGEORDNET : clsExportItem
    {
        public long lAnzahl;

        /// <summary>
        /// Writes nothing to Excel, so this class's count reaches only the text file.
        /// </summary>
        public override void writeValuesToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel)
        {

        }
        public override void writeValuesToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " Anzahl: " + lAnzahl.ToString());
        }
        /// <summary>
        /// The header carries the count in brackets, followed by every entry with no filter.
        /// </summary>
        public override void writeOperationenListeToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " " + sBeschreibung +"[" + lAnzahl.ToString() + "]");
            clsOpItem temp;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                writeResultToListeFile(oStreamWriter, temp);
            }
        }
        /// <summary>
        /// Adds one to lAnzahl for each list entry, so after one call on a new object it equals
        /// aOpItemListe.Count.
        /// </summary>
        public override void calculateValues()
        {
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                lAnzahl++;

            }
        }

        /// <summary>
        /// Only entries with a non-blank sItemNameForExport get a row. lPosition is advanced first,
        /// so a start value of 3 with two such entries writes rows 4 and 5 and returns 5.
        /// </summary>
        public override void writeOperationenListeToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel, ref long lPosition)
        {
            clsOpItem temp = null;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                if (temp.sItemNameForExport.Trim().Length > 0)
                {
                    lPosition = lPosition + 1;
                    writeResultToListe(oExcel, temp, lPosition, temp.sItemNameForExport);
                }
            }
        }
    }
    /// <summary>
    /// Kongenitale OPs
    /// </summary>
    public class clsExportItem_KONGENITAL_1 : clsExportItem
    {
        /// <summary>
        /// Row number as text; writeValuesToExcel appends it to the column letters C to N.
        /// </summary>
        public String sZeile_Start;

        /// <summary>
        /// Counters 1 to 6 are for entries with bIsHlm set and 7 to 12 for those without. Within
        /// each group the pairs run older than 17, 1 to 17, then under 1, and the second counter of
        /// each pair only counts entries whose sVerstorben is "J".
        /// </summary>
        public long lAnzahl_1 = 0;
        public long lAnzahl_2 = 0;
        public long lAnzahl_3 = 0;
        public long lAnzahl_4 = 0;
        public long lAnzahl_5 = 0;
        public long lAnzahl_6 = 0;

        public long lAnzahl_7 = 0;
        public long lAnzahl_8 = 0;
        public long lAnzahl_9 = 0;
        public long lAnzahl_10 = 0;
        public long lAnzahl_11 = 0;
        public long lAnzahl_12 = 0;

        /// <summary>
        /// Writes the twelve counters in their numbered order, one line each, labelled by age band,
        /// HLM and death status.
        /// </summary>
        public override void writeValuesToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " Älter 17 mit HLM Anzahl: " + lAnzahl_1.ToString());
            oStreamWriter.WriteLine("Item: " + sName + "  Älter 17 mit HLM verstorben: " + lAnzahl_2.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " 1 - 17 mit HLM: " + lAnzahl_3.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " 1 - 17 mit HLM verstorben: " + lAnzahl_4.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " unter 1 mit HLM: " + lAnzahl_5.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " unter 1 mit HLM verstorben: " + lAnzahl_6.ToString());

            oStreamWriter.WriteLine("Item: " + sName + " Älter 17 ohne HLM: " + lAnzahl_7.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " Älter 17 ohne HLM verstorben: " + lAnzahl_8.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " 1 - 17 ohne HLM: " + lAnzahl_9.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " 1 - 17 ohne HLM verstorben: " + lAnzahl_10.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " unter 1 ohne HLM: " + lAnzahl_11.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " unter 1 ohne HLM verstorben: " + lAnzahl_12.ToString());
        }
        public override void writeOperationenListeToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " " + sBeschreibung);
            clsOpItem temp;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                writeResultToListeFile(oStreamWriter, temp);
            }
        }
        public override void writeOperationenListeToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel, ref long lPosition)
        {
            clsOpItem temp = null;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                if (temp.sItemNameForExport.Trim().Length > 0)
                {
                    lPosition = lPosition + 1;
                    writeResultToListe(oExcel, temp, lPosition, temp.sItemNameForExport);
                }
            }
        }
        public override void writeValuesToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel)
        {
            // With sZeile_Start "12", the twelve counters land in C12 through N12 in their
            // numbered order.
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "C" + sZeile_Start, lAnzahl_1.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "D" + sZeile_Start, lAnzahl_2.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "E" + sZeile_Start, lAnzahl_3.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "F" + sZeile_Start, lAnzahl_4.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "G" + sZeile_Start, lAnzahl_5.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "H" + sZeile_Start, lAnzahl_6.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "I" + sZeile_Start, lAnzahl_7.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "J" + sZeile_Start, lAnzahl_8.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "K" + sZeile_Start, lAnzahl_9.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "L" + sZeile_Start, lAnzahl_10.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "M" + sZeile_Start, lAnzahl_11.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), "N" + sZeile_Start, lAnzahl_12.ToString());
        }
        /// <summary>
        /// Each entry goes into exactly one age-by-bIsHlm counter and, if sVerstorben is "J", also
        /// into the paired death counter.
        /// </summary>
        public override void calculateValues()
        {
            clsOpItem temp;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                // lAlter 18 or more lands here; exactly 17 falls through to the 1 to 17 branch.
                if (temp.lAlter > 17)
                {
                    if (temp.bIsHlm)
                    {
                        lAnzahl_1++;
                        // The comparison is exact and case-sensitive, so "j" or "J " is not
                        // counted as deceased.
                        if (temp.sVerstorben == "J")
                        {
                            lAnzahl_2++;
                        }
                    }
                    else
                    {
                        if (temp.sVerstorben == "J")
                        {
                            lAnzahl_8++;
                        }
                        lAnzahl_7++;
                    }
                }
                else if (temp.lAlter > 0)
                {
                    if (temp.bIsHlm)
                    {
                        if (temp.sVerstorben == "J")
                        {
                            lAnzahl_4++;
                        }

                        lAnzahl_3++;
                    }
                    else
                    {
                        if (temp.sVerstorben == "J")
                        {
                            lAnzahl_10++;
                        }
                        lAnzahl_9++;
                    }
                }
                else
                {
                    if (temp.bIsHlm)
                    {
                        if (temp.sVerstorben == "J")
                        {
                            lAnzahl_6++;
                        }
                        lAnzahl_5++;
                    }
                    else
                    {
                        if (temp.sVerstorben == "J")
                        {
                            lAnzahl_12++;
                        }
                        lAnzahl_11++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts all entries and, separately, the entries with sVerstorben "J", writing each count to
    /// its own configured cell.
    /// </summary>
    public class clsExportItem_NORMAL_VERSTORBEN : clsExportItem
    {
        /// <summary>
        /// Full cell addresses, passed to writeValue unchanged.
        /// </summary>
        public String sZelle_Normal;
        public String sZelle_Verstorben;

        public long lAnzahlNormal = 0;
        public long lAnzahlVerstorben = 0;
        public override void writeValuesToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " Anzahl: " + lAnzahlNormal.ToString());
            oStreamWriter.WriteLine("Item: " + sName + " verstorben Anzahl: " + lAnzahlVerstorben.ToString());
        }
        /// <summary>
        /// Lists all entries under the total header, then lists the entries with sVerstorben "J"
        /// again under a second header, so those entries appear twice in the file.
        /// </summary>
        public override void writeOperationenListeToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " " + sBeschreibung + "[" + lAnzahlNormal.ToString() + "]");
            clsOpItem temp;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                writeResultToListeFile(oStreamWriter, temp);
            }
            oStreamWriter.WriteLine("Item: " + sName + " " + sBeschreibung + " verstorbene [" + lAnzahlVerstorben.ToString() + "]");
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                if (temp.sVerstorben == "J")
                {
                    writeResultToListeFile(oStreamWriter, temp);
                }
            }
        }
        public override void writeValuesToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel)
        {
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), sZelle_Normal, lAnzahlNormal.ToString());
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), sZelle_Verstorben, lAnzahlVerstorben.ToString());
        }
        public override void writeOperationenListeToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel, ref long lPosition)
        {
            clsOpItem temp = null;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                // Besides a non-blank export name, an entry needs lmehrfachZaehlen set to get a
                // row; the flag is cleared right after the check passes.
                if (temp.sItemNameForExport.Trim().Length > 0 && temp.lmehrfachZaehlen == true)
                {
                    temp.lmehrfachZaehlen = false;
                    lPosition = lPosition + 1;
                    writeResultToListe(oExcel, temp, lPosition, temp.sItemNameForExport);
                }
            }
        }
        /// <summary>
        /// Every entry raises lAnzahlNormal; lAnzahlVerstorben only rises for entries whose
        /// sVerstorben is exactly "J".
        /// </summary>
        public override void calculateValues()
        {
            clsOpItem temp;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                lAnzahlNormal++;
                if (temp.sVerstorben == "J")
                {
                    lAnzahlVerstorben++;
                }
            }
        }
    }

    /// <summary>
    /// Keeps a single total and writes it to the cell named in sZelle_Normal.
    /// </summary>
    public class clsExportItem_NORMAL : clsExportItem
    {
        public String sZelle_Normal;

        public long lAnzahlNormal = 0;
        public override void writeValuesToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " Anzahl: " + lAnzahlNormal.ToString());
        }
        public override void writeOperationenListeToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " " + sBeschreibung + "[" + lAnzahlNormal.ToString() + "]");
            clsOpItem temp;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                writeResultToListeFile(oStreamWriter, temp);
            }
        }
        public override void writeValuesToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel)
        {
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), sZelle_Normal, lAnzahlNormal.ToString());
        }
        public override void writeOperationenListeToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel, ref long lPosition)
        {
            clsOpItem temp = null;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                if (temp.sItemNameForExport.Trim().Length > 0)
                {
                    lPosition = lPosition + 1;
                    writeResultToListe(oExcel, temp, lPosition, temp.sItemNameForExport);
                }
            }
        }
        /// <summary>
        /// Adds one per entry, so on a new object lAnzahlNormal ends up equal to
        /// aOpItemListe.Count.
        /// </summary>
        public override void calculateValues()
        {
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                lAnzahlNormal++;
            }
        }
    }
    /// <summary>
    /// Works like clsExportItem_NORMAL, but writes its rows to worksheet 19 and puts
    /// sItemNameForExport_Gefaess into column A.
    /// </summary>
    public class clsExportItem_Gefaesse : clsExportItem
    {
        public long lAnzahl;
        public string sZelle;
        public clsExportItem_Gefaesse()
        {
            iErgebnissWorksheet = 19;
        }
        public override void writeOperationenListeToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel, ref long lPosition)
        {
            clsOpItem temp = null;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                // The row filter still checks sItemNameForExport, both here and inside
                // writeResultToListe, while column A receives sItemNameForExport_Gefaess.
                if (temp.sItemNameForExport.Trim().Length > 0)
                {
                    lPosition = lPosition + 1;
                    writeResultToListe(oExcel, temp, lPosition, temp.sItemNameForExport_Gefaess);
                }
            }
        }
        public override void writeValuesToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " Anzahl: " + lAnzahl.ToString());
        }
        public override void writeOperationenListeToFile(StreamWriter oStreamWriter)
        {
            oStreamWriter.WriteLine("Item: " + sName + " " + sBeschreibung + "[" + lAnzahl.ToString() + "]");
            clsOpItem temp;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                temp = (clsOpItem)aOpItemListe[i];
                writeResultToListeFile(oStreamWriter, temp);
            }
        }
        public override void writeValuesToExcel(clsCSharpToExcel.clsCSharpToExcel oExcel)
        {
            oExcel.writeValue(Convert.ToInt32(lExcelSheetNr), sZelle, lAnzahl.ToString());
        }

        public override void calculateValues()
        {
            // Resets the counter first, so a repeated call still yields aOpItemListe.Count rather
            // than a running sum.
            lAnzahl = 0;
            for (int i = 0; i < aOpItemListe.Count; i++)
            {
                lAnzahl++;
            }
        }
    }
}

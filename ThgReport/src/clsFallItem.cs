/*
 * Holds a case's patient data together with its operations, which are kept in a SortedList ordered
 * by operation time text.
 */
using System;
using System.Collections;


namespace ThgReport
{
	public class clsFallItem
	{
        public SortedList oOperationen;
        
        public String sFallnummer;
        public String sName;
        public String sVorname;
        public String sVerstorben;
        public String sGebDatum;
        public String sPLZ;
        public String sGeschlecht;

        public int iAnzahlOperationen;
        public int iAnzahlVorOp;

		public clsFallItem()
		{
            oOperationen = new SortedList();
            this.iAnzahlOperationen = 0;
		}

        public void addItem(clsOpItem oTemp)
        {
            this.iAnzahlOperationen++;

            // The running counter makes every key unique, so operations with equal sOPDateTime
            // don't make Add throw. Keys sort as strings.
            this.oOperationen.Add(oTemp.sOPDateTime + "-" + this.iAnzahlOperationen.ToString(),oTemp);
        }
	}
}

/*
 * Record set over the qs_base table. Its getIABP method combines a date text field and an hour
 * field of the current row into a DateTime.
 */
using System;
using Tools;


namespace QimsDataConnection
{
    public class dbBase : clsQimsAdoRecordSetClass
    {
        public dbBase()
        {
            sFileName = "qs_base";
        }

        public DateTime getIABP()
        {
            string sDatum = (this.Fields["AS_DEV_DAT"].Value).ToString();
            string sZeit = (this.Fields["AS_DEV_ST"].Value).ToString();
            int iZeit = 0;

            DateTime oDateTime = new DateTime(0);
            if (sDatum.Length > 0)
            {
                if (sZeit.Length > 0)
                {
                    iZeit = Convert.ToInt32(sZeit);
                }

                // An hour above 23 is logged with the case number and then clamped to 23, because
                // the DateTime constructor rejects it.
                if (iZeit > 23)  //fehlerhafte Daten in der Quadra DB
                {
                    Console.WriteLine("Fehlerhafte IABP Uhrzeit Fallnummer " + (this.Fields["AUFN_NUM2"].Value).ToString() + " Uhrzeit: " + iZeit.ToString());
                    iZeit = 23;
                }
                // The date is read by position: day from characters 0-1, month from 3-4, year from
                // 6-9. For example, 05.03.2021 with hour 7 gives 2021-03-05 07:00. An empty date
                // returns DateTime of zero ticks.
                oDateTime = new DateTime(Convert.ToInt32(sDatum.Substring(6, 4)), Convert.ToInt32(sDatum.Substring(3, 2)), Convert.ToInt32(sDatum.Substring(0, 2)), iZeit, 0, 0, 0);
            }

            return oDateTime;
            
        }
    }
}

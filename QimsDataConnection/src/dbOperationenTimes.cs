/*
 * Record set over the qs_tx1 table, read by RELAKEY for fallback operation times.
 */
using Tools;

namespace QimsDataConnection
{
    public class dbOperationenTimes : clsQimsAdoRecordSetClass
    {
        public dbOperationenTimes()
        {
            sFileName = "qs_tx1";
        }
    }
}

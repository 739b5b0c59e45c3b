/*
 * Record set over the qs_opvor table; it adds nothing beyond the table name.
 */
using Tools;

namespace QimsDataConnection
{
    public class dbOperationenVoraufenthalte : clsQimsAdoRecordSetClass
    {
        public dbOperationenVoraufenthalte()
		{
            sFileName = "qs_opvor";
        }
    }
}

/*
 * Record set over the qs_stamm table; it adds nothing beyond the table name.
 */
using Tools;

namespace QimsDataConnection
{
    public class dbPatienten :clsQimsAdoRecordSetClass
    {
        public dbPatienten()
        {
            sFileName = "qs_stamm";
        }
	}
}

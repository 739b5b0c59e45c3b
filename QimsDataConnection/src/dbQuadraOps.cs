/*
 * Record set over the qs_quops table, sought by code and version to map codes to OPS.
 */
using Tools;

namespace QimsDataConnection
{
	public class dbQuadraOps :clsQimsAdoRecordSetClass
	{
        public  dbQuadraOps()
        {
            sFileName = "qs_quops";
		}
		
	}
}

/*
 * Base class for the table record sets. A subclass sets sFileName, the caller assigns Connection,
 * and init then opens that table read-only with a keyset cursor as a table command.
 */
using Tools;
using System.Data.OleDb;
using ADODB;

namespace QimsDataConnection
{
    public class clsQimsAdoRecordSetClass : MyAdoRecordSetClass
    {
        public clsErrorFileAusgabe oErrorFileAusgabe;
        public string sFileName;
        public ConnectionClass Connection;
        public clsQimsAdoRecordSetClass()
        {

        }
        public void init()
        {
            // Quadra Datenbank

            this.Open(sFileName, Connection, CursorTypeEnum.adOpenKeyset,
               LockTypeEnum.adLockReadOnly, (int)CommandTypeEnum.adCmdTable);
        }
       
    }
}

/*
 * Builds one Advantage OLE DB connection string from sDatabasePfad and uses it to open either an
 * OleDb or an ADODB connection, reporting success as a bool. sDatabasePfad must be set before
 * either open call. Each close method calls Close on its connection field and sets it to null, so
 * it needs an earlier open.
 */
using System;
using System.Data.OleDb;
using ADODB;

namespace QimsDataConnection
{
    public class clsQimsDataAdapter
    {
        public OleDbConnection oOleDbConnection;

        public ConnectionClass oAdoDbConnection;

        public string sDatabasePfad;

        public clsQimsDataAdapter()
        {

        }

        public bool openOleDbConnection()
        {
            bool bOpened = false;

            try
            {
                
                    oOleDbConnection = new OleDbConnection(getOleDbConnectionString());
               
                oOleDbConnection.Open();
                bOpened = true;
            }
            catch (OleDbException ex)
            {
                // Failures are only written to the console; the caller learns of them through the
                // false return.
                Console.WriteLine(ex.ToString());
            }

            return bOpened;
        }

        public bool openAdoDbConnection()
        {
            bool bOpened = false;

            try
            {
                oAdoDbConnection = new ConnectionClass();
                oAdoDbConnection.Open(getOleDbConnectionString(), "", "", (int)ConnectOptionEnum.adConnectUnspecified);
                bOpened = true;
            }
            catch (Exception ex)
            {
                // This path catches every exception type, not just OleDbException, so any failure
                // ends in a false return.
                Console.WriteLine(ex.ToString());
            }

            return bOpened;
        }

        public void closeOleDbConnectoin()
        {
            oOleDbConnection.Close();
            oOleDbConnection = null;
        }

        public void closeAdoDbConnection()
        {
            oAdoDbConnection.Close();
            oAdoDbConnection = null;
        }

        /// <summary>
        /// Adds the provider settings one key at a time; only the last pair has no trailing
        /// semicolon.
        /// </summary>
        private String getOleDbConnectionString()
        {
            String sConnectionString ="";

            sConnectionString += "Provider=Advantage OLE DB Provider;";
            sConnectionString += @"Data Source=" + sDatabasePfad + ";";
            sConnectionString += "TableType=ADS_CDX;";
            sConnectionString += "ServerType=ADS_REMOTE_SERVER|ADS_LOCAL_SERVER;";
            sConnectionString+="LockMode=ADS_COMPATIBLE_LOCKING;";
            sConnectionString+="CharType=ADS_OEM;";
            sConnectionString += "TrimTrailingSpaces=TRUE";

            return sConnectionString;
        }

    }
}

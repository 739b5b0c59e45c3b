/*
 * Looks up the Bundesland for a PLZ in the PLZBLKR table of ThgReportSpezifikation.mdb, which sits
 * next to the executable, using an indexed Seek. openConnection must succeed before getBundesland
 * is called. oError must be assigned first, because both connection methods log their failures
 * through it.
 */
using ADODB;
using System;
using System.Windows.Forms;
using Tools;

namespace ThgReport
{
	/// <summary>
	/// Summary description for clsPlzToBundesland.
	/// </summary>
	public class clsPlzToBundesland
  {
    private MyAdoRecordSetClass oRSPlz;
    private ConnectionClass oConnection;
    private object[] oSeekObject = new Object[1];
    //==================================================================
    //==================================================================
    public clsPlzToBundesland()
    {
    }
    //==================================================================
    // Bundesland zur Plz ermitteln
    //==================================================================
    public string getBundesland(string sPlz)
    {
      string sBundesland="";
      // A value containing '+' skips the lookup and returns the literal "Ausland".
      if( sPlz.IndexOf("+") > -1)
      {
        Console.WriteLine("Ausland: " + sPlz);
        return "Ausland";
      }
      oSeekObject[0] = sPlz;
      // Seek moves to the first row whose PLZ index key equals sPlz. If nothing matches, the
      // recordset is at EOF and an empty string is returned.
      oRSPlz.Seek( oSeekObject, ADODB.SeekEnum.adSeekFirstEQ);
      if(!oRSPlz.EOF)
      {
        sBundesland = oRSPlz.Fields["Land"].Value.ToString();
      }
      return sBundesland;
    }
    //===========================
    public bool openConnection()
    {
      bool lRet = false;
      try
      {
        oConnection = new ConnectionClass(); 
        oConnection.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+Application.StartupPath + "\\ThgReportSpezifikation.mdb","", "",(int)ConnectOptionEnum.adConnectUnspecified);
        oRSPlz = new MyAdoRecordSetClass();    
        oRSPlz.Open("PLZBLKR" , oConnection , ADODB.CursorTypeEnum.adOpenDynamic , ADODB.LockTypeEnum.adLockBatchOptimistic , (int)ADODB.CommandTypeEnum.adCmdTableDirect );
        // ADO's Seek needs both an Index and a table opened with adCmdTableDirect, which is why
        // both are set here.
        oRSPlz.Index="PLZ";
        lRet = true;
      }
      catch(Exception e1 )
      {
        //" öffne Datenbank 
        oError.writeError(e1.ToString()); 
      }
      return lRet;
    }
    public void closeConnection()
    {
      try
      {
        oConnection.Close();
        oConnection = null;
      }
      catch (Exception e5)
      {
        oError.writeError(e5.ToString());
      }
    }
    //===========================  
    public void close()
    {

    }
    public clsErrorFileAusgabe oError;
  }
}

/*
 * Runs the item assignment over all cases. It loads the specification once, then passes every
 * operation of every clsFallItem in oSortedList through setSpezifikationsitemsToSortedList, which
 * fills that operation's hit lists. oSortedList, oProgressbar and oError must be set before start
 * is called, and the same list instance is returned.
 */
using System.Collections;
using Tools;


namespace ThgReport
{
  public class clsThgReportAuswertung
  {
    public SortedList oSortedList;

    //==============================
    public clsThgReportAuswertung()
    {
    }
    //==============================
    public SortedList start()
    {
      //Spezifikationsdaten öffnen
      openSpezifikationItemKodes();
      //------------------------------ Item bei jeder Operation ermitteln
      oProgressbar.setTextInfoLeftTop("Zuweisen der Items zu den Operationen");
      oProgressbar.InitProgressBar(50,"Fall");
      for (int i = 0; i < oSortedList.Count; i ++ )
      {
        oProgressbar.NextStep(i.ToString());

        clsFallItem oFallItem;
        oFallItem = (clsFallItem)oSortedList.GetByIndex(i);
        int iCount=oFallItem.oOperationen.Count;
        for (int j = 0; j < iCount; j ++ )
        {
          clsOpItem oOpItem=(clsOpItem)oFallItem.oOperationen.GetByIndex(j);
          // The called method never reassigns its ref argument, so SetByIndex puts the same
          // operation object back, with its hit lists already filled in place.
          oSpezifikationItemKodes.setSpezifikationsitemsToSortedList(ref oOpItem);
          oFallItem.oOperationen.SetByIndex(j, oOpItem);
        }
        oSortedList.SetByIndex(i, oFallItem);
      }
      //----------------------------
      return oSortedList;
    }
    //========================
    private clsSpezifikationItemKodes oSpezifikationItemKodes;
    private void openSpezifikationItemKodes()
    {
      // Each call creates a new instance, which reads all five spec tables from the database
      // again.
      oSpezifikationItemKodes = new clsSpezifikationItemKodes();
      oSpezifikationItemKodes.oError=this.oError;
      oSpezifikationItemKodes.oProgressbar=this.oProgressbar;
      oSpezifikationItemKodes.setData();
    }
    //===========================
    public void close()
    {

    }
    public clsProgressbar oProgressbar;
    public clsErrorFileAusgabe oError;

  }
}

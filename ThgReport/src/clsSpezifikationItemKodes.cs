/*
 * Loads five item specifications (Herzchirurgie, Gefaesse, Thorax, AHF_J, AHF_N) from the spec
 * database into sorted lists that map item names to code lists. It then matches each operation's
 * code string against them and records per-item hit counts in the operation's matching list.
 * setData must run once, with oError and oProgressbar already assigned, before
 * setSpezifikationsitemsToSortedList is called for each operation. oSpezifikationsItem is scratch
 * state shared by the loading and matching loops, so the two must not run at the same time on one
 * instance.
 */
using ADODB;
using System;
using System.Collections;
using System.Windows.Forms;
using Tools;


namespace ThgReport
{
	/// <summary>
	/// Summary description for clsSpezifikationItemKodes.
	/// </summary>
  public class clsSpezifikationItemKodes
  {
    private ConnectionClass oConnection;

    private MyAdoRecordSetClass oDBItems;
    private MyAdoRecordSetClass oDBKodes;
    private SortedList oItemlistHerzchirurgie;
    private SortedList oItemlistGefaesse;
    private SortedList oItemlistThorax;
    private SortedList oItemlistAHF_J;
    private SortedList oItemlistAHF_N;
    //==============================================
    public clsSpezifikationItemKodes()
    {
    }

    public void setData()
    {
      oProgressbar.setTextInfoLeftTop("Einlesen der Spezifikation");
      oProgressbar.InitProgressBar(10,"Item");
      oItemlistHerzchirurgie = new SortedList();
      oItemlistGefaesse = new SortedList();
      oItemlistThorax = new SortedList();
      oItemlistAHF_J = new SortedList();
      oItemlistAHF_N = new SortedList();
      oDBItems = new MyAdoRecordSetClass();
      oDBKodes = new MyAdoRecordSetClass();
      openConnection();
      // The lists are built inside try, so the finally still closes the connection when a table
      // read throws.
      try
      {
        buildSortedList("Herzchirurgie");
        buildSortedList("Gefaesse");
        buildSortedList("Thorax");
        buildSortedList("AHF_J");
        buildSortedList("AHF_N");
      }
      finally
      {
        closeConnection();
      }
    }
    //===========================
    private bool openConnection()
    {
      bool lRet = false;
      try
      {
        oConnection = new ConnectionClass(); 
        oConnection.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+Application.StartupPath + "\\ThgReportSpezifikation.mdb","", "",(int)ConnectOptionEnum.adConnectUnspecified);
        lRet = true;
      }
      catch(Exception e1 )
      {
        //" öffne Datenbank 
        oError.writeError(e1.ToString()); 
      }
      return lRet;

    }
    private void closeConnection()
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
    private clsSpezifikationsItem oSpezifikationsItem;
    private void buildSortedList(string sStatistikName)
    {
      string sItemName;
      string sKode1;
      string sKode2;
      long lCounter = 0;
      //---------------------------------
      oDBItems = new  MyAdoRecordSetClass();
      // Reads every row of the table named <statistic>_Items; each Name becomes one spec item.
      oDBItems.Open(sStatistikName + "_Items",oConnection,CursorTypeEnum.adOpenKeyset,LockTypeEnum.adLockReadOnly,(int)CommandTypeEnum.adCmdTable);
      oDBItems.MyMoveFirst();
      while( !oDBItems.EOF)
      {
        //Aus Items: Name
        sItemName = oDBItems.Fields["Name"].Value.ToString();
        oSpezifikationsItem = new clsSpezifikationsItem();
        oSpezifikationsItem.sName = sItemName;
        lCounter++;
        oProgressbar.NextStep(lCounter.ToString());
        //--------------------------
        oDBKodes = new  MyAdoRecordSetClass();
        // With adCmdTable, ADO wraps the source in a SELECT * FROM query, so the appended where
        // clause limits the codes to this item. Doubling single quotes keeps a name that contains
        // a quote inside the string literal.
        oDBKodes.Open(sStatistikName + "_Kodes where Name = '" + sItemName.Replace("'", "''") + "'",oConnection,CursorTypeEnum.adOpenKeyset,LockTypeEnum.adLockReadOnly,(int)CommandTypeEnum.adCmdTable);
        oDBKodes.MyMoveFirst();
        while( !oDBKodes.EOF)
        {
          //Aus Kodes: Kode1  Kode2
          sKode1 = oDBKodes.Fields["Kode1"].Value.ToString().Trim();
          // Rows with an empty Kode1 are dropped. A non-empty Kode2 is joined as Kode1#Kode2,
          // which setItemToOp splits back into a pair whose codes must both occur.
          if(sKode1.Length >0)
          {
            sKode2 = oDBKodes.Fields["Kode2"].Value.ToString().Trim();
            if(sKode2.Length >0)
            {
              sKode1 = sKode1 + "#" + sKode2;
            }
            this.oSpezifikationsItem.aKodesListe.Add(sKode1);//Kode1#Kode2
          }
          oDBKodes.MoveNext();
        }//while
        // SortedList.Add throws ArgumentException if two rows of the items table share a Name,
        // which aborts setData.
        if(sStatistikName=="Herzchirurgie")
        {
          oItemlistHerzchirurgie.Add(sItemName,this.oSpezifikationsItem);
        }
        else if(sStatistikName=="Gefaesse")
        {
          oItemlistGefaesse.Add(sItemName,this.oSpezifikationsItem);
        }
        else if(sStatistikName=="Thorax")
        {
          oItemlistThorax.Add(sItemName,this.oSpezifikationsItem);
        }
        else if(sStatistikName=="AHF_J")
        {
          oItemlistAHF_J.Add(sItemName,this.oSpezifikationsItem);
        }
        else if(sStatistikName=="AHF_N")
        {
          oItemlistAHF_N.Add(sItemName,this.oSpezifikationsItem);
        }
        oDBKodes.Close();
        oDBItems.MoveNext();
      }//while
      oDBItems.Close();
      oDBItems = null;
      oDBKodes = null;
    }
    //==============================================
    //==============================================
    public void setSpezifikationsitemsToSortedList(ref clsOpItem oOpItem)
    {
      // Order matters: the generic Herz pass must run before setItemToOpHerz01, which increases
      // keys that the generic pass may have added. In the reverse order, the generic Add would
      // find the key taken and only write a console line.
      setItemToOp(oItemlistHerzchirurgie, ref oOpItem,"Herz");
      setItemToOpHerz01(ref oOpItem);
      setItemToOp(oItemlistGefaesse, ref oOpItem,"Gefaesse");
      setItemToOp(oItemlistThorax, ref oOpItem,"Thorax");
      setItemToOp(oItemlistAHF_J, ref oOpItem,"AHF_J");
      setItemToOp(oItemlistAHF_N, ref oOpItem,"AHF_N");

    }
    //=========================
    private void setItemToOp(SortedList oList, ref clsOpItem oOpItem,string sTyp)
    {
      int count= oList.Count;
      int iCount;
      // Wrapping the string in semicolons lets the first and last codes also match as whole tokens
      // ;code;, so 5-986 does not match inside 5-986.1. A null sOpsKodes becomes ";;" and yields
      // no hits.
      string sOpsKodes=";" + oOpItem.sOpsKodes + ";";
      for (int i = 0; i < count; i ++ ) // alle Items holen
      {
        iCount =0;
        oSpezifikationsItem = (clsSpezifikationsItem)oList.GetByIndex(i);
        for (int j = 0; j < oSpezifikationsItem.aKodesListe.Count; j ++ ) //Kodes aus dem Item holen [ Kode1#Kode2]
        {
          //Aufsplitten 2 OP Ziffern
          string[] sKode= oSpezifikationsItem.aKodesListe[j].ToString().Split('#');
          // Only the spec code is upper-cased. The search itself is case-sensitive, so operation
          // codes are matched exactly as stored.
          string sKode1 = sKode[0].ToUpper();
          if(sOpsKodes.IndexOf(";" + sKode1 + ";") >-1)
          {
            //gibt es auch "Kode2"
            if(sKode.Length>1)
            {
              //dann in der op Code2 suchen
              string sKode2 = sKode[1].ToUpper();
              if(sOpsKodes.IndexOf(";" + sKode2 + ";") >-1)
              {
                // For a pair, only Kode1's occurrences are counted; Kode2 only has to occur at
                // least once. Example: the codes ;A;A;B; with the pair A#B add 2.
                iCount = iCount + getAnzahlTreffer(sKode1,sOpsKodes);
              }
            }
            else
            {
              //dann in der op gefundenen Item erhöhen
              iCount = iCount + getAnzahlTreffer(sKode1,sOpsKodes);
            }
          }// Kode1 in der Operation enthalten
        }//for append OP-Item to SortedList
        // Hits from all of an item's codes are summed, and an item with zero hits is not stored.
        // If the name is already in the operation's list, the earlier count is kept and only a
        // console line is written.
        if(iCount > 0)
        {
          if(sTyp=="Herz")
          {
            if(oOpItem.oItemTrefferHerzchirurgie.IndexOfKey(oSpezifikationsItem.sName) == -1)
            {
              oOpItem.oItemTrefferHerzchirurgie.Add(oSpezifikationsItem.sName, iCount);
            }
            else
            {
              Console.WriteLine("herzchirurgie-xxx" +oOpItem.sName );
            }
          }
          else if(sTyp=="Gefaesse")
          {
            if(oOpItem.oItemTrefferGefaesse.IndexOfKey(oSpezifikationsItem.sName) == -1)
            {
              oOpItem.oItemTrefferGefaesse.Add(oSpezifikationsItem.sName, iCount);
            }
            else
            {
              Console.WriteLine("Gefaesse-xxx" +oOpItem.sName );
            }
          }
          else if(sTyp=="Thorax")
          {
            if(oOpItem.oItemTrefferThorax.IndexOfKey(oSpezifikationsItem.sName) == -1)
            {
              oOpItem.oItemTrefferThorax.Add(oSpezifikationsItem.sName, iCount);
            }
            else
            {
              Console.WriteLine("Thorax-xxx" +oOpItem.sName );
            }
          }
          else if(sTyp=="AHF_J")
          {
            if(oOpItem.oItemTrefferAHF_J.IndexOfKey(oSpezifikationsItem.sName) == -1)
            {
              oOpItem.oItemTrefferAHF_J.Add(oSpezifikationsItem.sName, iCount);
            }
            else
            {
              Console.WriteLine("AHF_J-xxx" +oOpItem.sName );
            }
          }
          else if(sTyp=="AHF_N")
          {
            if(oOpItem.oItemTrefferAHF_N.IndexOfKey(oSpezifikationsItem.sName) == -1)
            {
              oOpItem.oItemTrefferAHF_N.Add(oSpezifikationsItem.sName, iCount);
            }
            else
            {
              Console.WriteLine("AHF_N-xxx" +oOpItem.sName );
            }
          }
        }
      }//for   alle Items holen
    }
    //=========================
    private void setItemToOpHerz01(ref clsOpItem oOpItem)
    {
      // When code 5-363.4 occurs, its count is added to a pair of Herzchirurgie keys chosen by
      // which other code occurs. 5-986 takes precedence over 5-987, and if neither occurs the .11
      // pair is used.
      string sOpsKodes=";" + oOpItem.sOpsKodes + ";";

      string sItemName="";
      string sItemName2="";
      int iAnzErbo = getAnzahlTreffer("5-363.4",sOpsKodes);
      int iAnzTx = getAnzahlTreffer("5-986",sOpsKodes);
      int iAnzTxMitSchrit = getAnzahlTreffer("5-987",sOpsKodes);
      if(iAnzErbo>0)
      {
        if(iAnzTx>0)
        {
          sItemName = "36.12";
          sItemName2 = "31.12";
        }
        else if(iAnzTxMitSchrit>0)
        {
          sItemName = "36.13";
          sItemName2 = "31.13";
        }
        else
        {
          sItemName = "36.11";
          sItemName2 = "31.11";
        }
				// Existing entries are increased instead of added again. Example: ;5-363.4;5-987;
				// gives iAnzErbo 1, iAnzTx 0 and iAnzTxMitSchrit 1, so 36.13 and 31.13 each gain
				// 1, which the bypass totals in clsOpItem then weight.
				int index = oOpItem.oItemTrefferHerzchirurgie.IndexOfKey(sItemName);
				if (index > -1)
				{
					int icount = Convert.ToInt32(oOpItem.oItemTrefferHerzchirurgie.GetByIndex(index)) + iAnzErbo;
					oOpItem.oItemTrefferHerzchirurgie.SetByIndex(index, icount);  //andere Item in der SortedList erhöhen
				}
				else
				{
					oOpItem.oItemTrefferHerzchirurgie.Add(sItemName, iAnzErbo);
				}
				index = oOpItem.oItemTrefferHerzchirurgie.IndexOfKey(sItemName2);
				if (index > -1)
				{
					int icount = Convert.ToInt32(oOpItem.oItemTrefferHerzchirurgie.GetByIndex(index)) + iAnzErbo;
					oOpItem.oItemTrefferHerzchirurgie.SetByIndex(index, icount);  //andere Item in der SortedList erhöhen
				}
				else
				{
					oOpItem.oItemTrefferHerzchirurgie.Add(sItemName2, iAnzErbo);
				}
      }
    }


		//=========================
		private int getAnzahlTreffer(string sKode, string sOPKodes)
    {
      // Counts occurrences of ;sKode; in a string already wrapped in semicolons. After a hit, i
      // jumps to iPos plus the code length, and the loop's i++ lands on the closing semicolon.
      // That way adjacent repeats sharing a delimiter are still found: ;A;A; with A gives 2. The
      // loop stops at the first miss.
      int ianz = 0;
      int iLen=sOPKodes.Length;
      for(int i=0; i < iLen; i++)
      {
        int iPos= sOPKodes.IndexOf(";" + sKode + ";", i);
        if(iPos >-1)
        {
          i= iPos + sKode.Length;
          ianz = ianz +1;
        }
        else
        {
          break;
        }
      }
      return ianz;
    }
    //===========================  
    public void close()
    {

    }
    /// <summary>
    /// Must be assigned before setData, because both connection methods log their errors through
    /// it.
    /// </summary>
    public clsErrorFileAusgabe oError;
    /// <summary>
    /// Must be assigned before setData, which uses it without a null check.
    /// </summary>
    public Tools.clsProgressbar oProgressbar;

  }
}

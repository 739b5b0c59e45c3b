/*
 * Holds one operation's data as strings, plus five sorted lists that map spec item names to hit
 * counts, one per statistic (Herzchirurgie, Gefaesse, Thorax, AHF_J, AHF_N).
 * clsSpezifikationItemKodes fills the lists. The is_ methods test whether a key is present, and
 * the two setAnzahlBypass methods walk the Herzchirurgie list to derive weighted totals. Those
 * totals only mean something after that list has been filled. The constructor creates all five
 * lists and sets the flag defaults.
 */
using System;
using System.Collections;

namespace ThgReport
{
	/// <summary>
	/// Summary description for clsOpItem.
	/// </summary>
  public class clsOpItem
  {
    public string sFallnummer;
    public string sIK;
    public string sGeschlecht;
    public string sPLZ;
    public string sEntlassungsgrund;
    public string sAlter_bei_Op_in_Jahren;
    public string sAlter_bei_Op_in_Tagen;
    public string sOPDateTime;
    public string sNotfall;
    public string sNotfallNachPTCA ;

    public string sAnzahlVorOp;
    public int iAnzahlVorOp;
    public string sChronische_Lungenerkrankung;
    public string sExtrakardiale_Arteriopathie;
    public string sNeurologische_Dysfunktion;
    public string sFrühere_Herzoperation;
    public string sSerum_Kreatinin;
    public string sAktive_Endokarditis;
    public string sKritischer_praeoperativer_Status;
    public string sInstabile_Angina;
    public string sLV_Dysfunktion_eingeschraenkt;
    public string sLV_Dysfunktion_schlecht;
    public string sKuerzlicher_Myokardinfarkt;
    public string sPulmonale_Hypertonie;
    public string sZusatzeingriffe_zur_Bypassoperation;
    public string sEingriff_an_der_thorakalen_Aorta;
    public string sPost_Infarkt_VSD;
    public string sAristotle_BasicScore;
    public string sAristotle_ComprehensiveScore;
    public string sRACHS_1;
    public string sOPID;
    public string sAufnahmebefundDiabetes;
    public string sAufnahmeRhythmus;
    public string sLogEuroscore;
    public string sKCHScore;
    public string sImportString;
    public string sName;
    public string sVorname;
    public string sGebDatum;
    public string sHamburgKode;
    public string sHamburgText;
    public string sOPGruppeValue;
    public string sOPGruppeText;
    public string sBundesland;
    public string sItemNameForExport;
    public string sItemNameForExport2;
    public string sItemNameForExport3;
    public string sItemNameForExport4;
    public string sItemNameForExport5;
    public string sItemNameForExport_Thorax;
    public string sItemNameForExport_Gefaess;
    //===========================
    public clsOpItem()
    {
      sIK="";
      bIsHlm = false;
      sItemNameForExport="";
      sItemNameForExport2 = "";
      sItemNameForExport3 = "";
      sItemNameForExport4 = "";
      sItemNameForExport5 = "";
      sItemNameForExport_Gefaess = "";
      sItemNameForExport_Thorax = "";
      sVerstorben = "N";                                  
      sNotfall = "N";                                  
      sNotfallNachPTCA = "N";                                  
      lmehrfachZaehlen=true;
      // Keys are item names and values are boxed int hit counts, which the bypass methods read
      // back through Convert.ToInt64.
      this.oItemTrefferHerzchirurgie = new SortedList();
      this.oItemTrefferGefaesse      = new SortedList();
      this.oItemTrefferThorax        = new SortedList();
      this.oItemTrefferAHF_J        = new SortedList();
      this.oItemTrefferAHF_N        = new SortedList();
    }
    //============================
    public SortedList oItemTrefferHerzchirurgie;
    public SortedList oItemTrefferGefaesse;
    public SortedList oItemTrefferThorax;
    public SortedList oItemTrefferAHF_J;
    public SortedList oItemTrefferAHF_N;
    /// <summary>
    /// Set to true only by setAnzahlBypass_Komplett. Only the constructor resets it to false, so
    /// once set it stays true.
    /// </summary>
    public bool bIsHlm;
    /// <summary>
    /// Both totals stay zero until setAnzahlBypass_Komplett or setAnzahlBypass_Arteriell is called.
    /// </summary>
    public long lAnzahlBypassKomplett;
    public long lAnzahlBypassArteriell;
    public string sVerstorben;
    public long lAlter;
    /// <summary>
    /// Codes separated by semicolons. The matcher wraps the string in semicolons so each code is
    /// found only as a whole token.
    /// </summary>
    public string sOpsKodes;
    public string sIcdKodes;
    public string sOldTHG_LSTK;
    public string sOxygenator;
    public string sEMAH = "";
    public bool lmehrfachZaehlen=true; 
    //========================= überprüft die Hashtabelle der Item ob das aktuelle Item schon angelegt wurde
    public bool is_Herz(string sItemName)
    {
      bool lFound=false;
      if(oItemTrefferHerzchirurgie.IndexOfKey(sItemName) >-1)
      {
        lFound=true;
      }
      return lFound;
    }
    public bool is_Gefaesse(string sItemName)
    {
      bool lFound=false;
      if(oItemTrefferGefaesse.IndexOfKey(sItemName) >-1)
      {
        lFound=true;
      }
      return lFound;
    }
    public bool is_Thorax(string sItemName)
    {
      bool lFound=false;
      if(oItemTrefferThorax.IndexOfKey(sItemName) >-1)
      {
        lFound=true;
      }
      return lFound;
    }
    //========================== AHF_J
    public bool is_AHF_J(string sItemName)
    {
      bool lFound=false;
      if(oItemTrefferAHF_J.IndexOfKey(sItemName) >-1)
      {
        lFound=true;
      }
      return lFound;
    }
    //========================== AHF_N
    public bool is_AHF_N(string sItemName)
    {
      bool lFound=false;
      if(oItemTrefferAHF_N.IndexOfKey(sItemName) >-1)
      {
        lFound=true;
      }
      return lFound;
    }


    //==========================  eine Anzahl Arteriell
    public void setAnzahlBypass_Arteriell()
    {
      // The total is reset at the start, so repeated calls recompute it rather than accumulate.
      lAnzahlBypassArteriell=0;
      string sKey;
      long lTreffer;
      for(int i=0;i< oItemTrefferHerzchirurgie.Count;i++)
      {
        sKey  = oItemTrefferHerzchirurgie.GetKey(i).ToString();
        // Keys are weighted by the number before the dot: 36.x adds the hit count once, 37.x
        // twice, and so on up to 40.x five times. Example: {36.11→2, 38.12→1} gives 2·1 + 1·3 = 5.
        // Keys outside these twenty are ignored.
        if(sKey=="36.11" ||  sKey=="36.12" ||  sKey=="36.13" || sKey=="36.21" )
        {
          // Values are stored as boxed int, so a direct cast to long would throw; Convert.ToInt64
          // converts them instead.
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassArteriell = lAnzahlBypassArteriell + lTreffer;
        }
        if(sKey=="37.11" ||  sKey=="37.12" ||  sKey=="37.13"  || sKey=="37.21")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassArteriell = lAnzahlBypassArteriell + (lTreffer*2);
        }
        if(sKey=="38.11" ||  sKey=="38.12" ||  sKey=="38.13" || sKey=="38.21" )
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassArteriell = lAnzahlBypassArteriell + (lTreffer*3);
        }
        if(sKey=="39.21" ||  sKey=="39.11" ||  sKey=="39.12" ||  sKey=="39.13")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassArteriell = lAnzahlBypassArteriell + (lTreffer*4);
        }
        if(sKey=="40.21" || sKey=="40.11" ||  sKey=="40.12" ||  sKey=="40.13")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassArteriell = lAnzahlBypassArteriell + (lTreffer*5);
        }
      }
    }
    //==========================  eine Anzahl Komplett
    public void setAnzahlBypass_Komplett()
    {
      // Uses the same weighting as setAnzahlBypass_Arteriell, applied to the 31.x–35.x keys.
      // Example: {31.21→1, 33.11→2} gives 1 + 2·3 = 7 and also sets bIsHlm because 31.21 is
      // present.
      lAnzahlBypassKomplett=0;
      string sKey;
      long lTreffer;
      for(int i=0;i< oItemTrefferHerzchirurgie.Count;i++)
      {
        sKey  = oItemTrefferHerzchirurgie.GetKey(i).ToString();
        if(sKey=="31.11" ||  sKey=="31.12" ||  sKey=="31.13" || sKey=="31.21")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassKomplett = lAnzahlBypassKomplett + lTreffer;
        }
        if(sKey=="32.11" ||  sKey=="32.12" ||  sKey=="32.13" || sKey=="32.21")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassKomplett = lAnzahlBypassKomplett + (lTreffer*2);
        }
        if(sKey=="33.11" ||  sKey=="33.12" ||  sKey=="33.13" || sKey=="33.21")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassKomplett = lAnzahlBypassKomplett + (lTreffer*3);
        }
        if(sKey=="34.21" ||  sKey=="34.11" ||  sKey=="34.12" ||  sKey=="34.13")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassKomplett = lAnzahlBypassKomplett + (lTreffer*4);
        }
        if(sKey=="35.21" || sKey=="35.11" ||  sKey=="35.12" ||  sKey=="35.13")
        {
          lTreffer=Convert.ToInt64(oItemTrefferHerzchirurgie.GetByIndex(i));
          lAnzahlBypassKomplett = lAnzahlBypassKomplett + (lTreffer*5);
        }
        // This check is independent of the weighting branches. The presence of 103.1 or any x.21
        // key from 31 to 35 sets the flag, whatever its count. Nothing here clears the flag, so a
        // later call with fewer keys leaves it true.
        if(sKey=="103.1" || sKey=="31.21" ||  sKey=="32.21" ||  sKey=="33.21" || sKey=="34.21" ||  sKey=="35.21" )
        {
          this.bIsHlm=true;
        }
      }
    }
  }
}

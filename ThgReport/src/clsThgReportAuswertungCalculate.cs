/*
 * Assigns each operation of each case a specification item name by running it through a fixed,
 * ordered chain of category tests. start walks every case in oFallListe, loads each operation into
 * the shared field oOpItem, calls calculateOpItem_Herzchirurgie, writes the item back and drops
 * operations that end up named "999". calculateOpItem_Herzchirurgie calls the setOpItemTo...
 * methods in a set order until one returns true; each of them reads and writes oOpItem and reports
 * success by whether sItemNameForExport is non-empty. Flags set by earlier steps, above all
 * bIsHlm, change what later steps choose, so the order of the calls carries meaning and must be
 * kept when adding a category.
 */
using Tools;
using System;
using System.Collections;




namespace ThgReport
{
	/// <summary>
	/// The caller fills the public fields before calling start; the constructor sets nothing, so a
	/// null oFallListe or oProgressbar makes start throw a NullReferenceException on first use.
	/// </summary>
	public class clsThgReportAuswertungCalculate
	{
		/// <summary>
		/// start reads values by index and casts them to clsFallItem; keys are never read or
		/// changed here, so the order the caller built is kept and only the values are rewritten.
		/// </summary>
		public SortedList oFallListe;       // Eine Sortierte Liste mit clsFallItem items
		public clsErrorFileAusgabe oError;
		/// <summary>
		/// start gives it one status text, one initialisation and one NextStep call per case, in
		/// that order.
		/// </summary>
		public clsProgressbar oProgressbar;
		/// <summary>
		/// The operation being classified; start loads it before each calculateOpItem_Herzchirurgie
		/// call, and every setOpItemTo... method works on it instead of taking a parameter, so
		/// those methods only make sense inside that loop and one instance cannot classify two
		/// operations at once.
		/// </summary>
		private clsOpItem oOpItem;
		/// <summary>
		/// Set from is_Herz("105") at the start of each classification and recomputed the same way
		/// just before the valve step; only setOpItemToAortenchirurgie and
		/// setOpItemToKlappenchirurgie read it, to choose between the .1 and the .2 form of a name.
		/// </summary>
		private bool bIsMinimalinvasiv;

		/// <summary>
		/// Does no setup; oFallListe and oProgressbar must be assigned by the caller afterwards,
		/// before start runs.
		/// </summary>
		public clsThgReportAuswertungCalculate()
		{
            
        }


		/// <summary>
		/// Classifies every operation of every case in place and returns the same SortedList object
		/// held in oFallListe. Cases keep their keys and positions; only the operation lists inside
		/// them shrink when an operation is named "999". An empty case list just initialises the
		/// progress bar and returns the list unchanged.
		/// </summary>
		public SortedList start()
		{
            // Counter for the progress text; it runs one ahead of j, so the first case is shown as
            // 1 and the last as oFallListe.Count.
            long i = 0;
            // Set once before the loop, so the text stays the same while the steps advance.
            oProgressbar.setTextInfoLeftTop("Setze Operation zu passendem Spezifikationsitem");
            oProgressbar.InitProgressBar(50, "Fall");
            for (int j = 0; j < oFallListe.Count; j++)
            {

                i++;
                // Called before the case is processed, so the display shows the case being worked
                // on rather than the last one finished.
                oProgressbar.NextStep(i.ToString());
                // GetByIndex returns object; the cast throws InvalidCastException if the list
                // holds anything other than clsFallItem.
                clsFallItem oFallItem = (clsFallItem)oFallListe.GetByIndex(j);
                // The bound is read again on each pass because RemoveAt below shortens the list
                // while the loop runs; a case with no operations is passed over and only written
                // back.
                for (int k = 0; k < oFallItem.oOperationen.Count; k++)
                {
                    // Loaded into the shared field so that calculateOpItem_Herzchirurgie and every
                    // step it calls can reach the operation without parameters.
                    oOpItem = (clsOpItem)oFallItem.oOperationen.GetByIndex(k);
                    calculateOpItem_Herzchirurgie();
                    // The classified item goes back into its slot before the removal test, so the
                    // list holds the updated version whether the operation stays or is removed
                    // next.
                    oFallItem.oOperationen.SetByIndex(k, oOpItem);
                    
                    // The chain in calculateOpItem_Herzchirurgie always leaves a non-empty name,
                    // so this comparison alone decides whether an operation survives; within this
                    // class the name "999" is only assigned by setOpItemTo999.
                    if (oOpItem.sItemNameForExport == "999")
                    {
                        // Wenn das Item  = 999 ist, also kein Herz-OP-Item, soll es aus der Liste gelöscht werden.
                        oFallItem.oOperationen.RemoveAt(k);
                        // Steps the index back so the operation that slid into position k after
                        // RemoveAt is examined next; without it the operation following each
                        // removed one would be skipped. Example: with three operations where the
                        // first ends as "999", index 0 is removed, k becomes -1, the loop's k++
                        // brings it back to 0 and the former second operation is classified.
                        k--;
                    }
                }
                // Writes the case back at index j, keeping its key; its operation list was already
                // changed through oFallItem.
                oFallListe.SetByIndex(j, oFallItem);
            }
            // The returned list is the same object as the field, so a caller holding either
            // reference sees the same changes.
            return oFallListe;
		}

		/// <summary>
		/// Runs the category steps in a fixed order and stops at the first that returns true. Every
		/// step reports true when sItemNameForExport is non-empty afterwards, and
		/// setOpItemToTransplantation does so even when the name was already set on entry, so every
		/// later step starts with an empty name. The last step, setOpItemToextrakardialeEingriffe,
		/// assigns a name in each of its branches, so every operation leaves this method with a
		/// non-empty sItemNameForExport.
		/// </summary>
		private void calculateOpItem_Herzchirurgie()
		{
			// Shared across all steps below; once it is true, each following if is passed over and
			// the name chosen so far is final.
			bool blnFound = false;

			// Computed before any step runs because setOpItemToAortenchirurgie, which comes before
			// the point where it is recomputed, reads it.
			bIsMinimalinvasiv = oOpItem.is_Herz("105");

            // Setze für HLM-OPs das HLM-Flag
            // ---------------------------------
            if (oOpItem.is_Herz("103.1"))
			{
				// The flag is raised here but not cleared, so an item that already has bIsHlm true
				// keeps it; later steps read bIsHlm to choose between a .1 and a .2 name, and
				// several of them set it themselves, so a step's choice depends on what ran before
				// it.
				oOpItem.bIsHlm = true;
			}
		

			// -------------------------------------------
			// Setzte die Spec_Ziffer 
			// -------------------------------------------


			// Transplantation - Herz (51-504)
			// -------------------------------
			if (!blnFound) blnFound = setOpItemToTransplantation();


			// EM/MAH - Assist-Device
			// -----------------------
			if (!blnFound) blnFound = setOpItemToEigentlicheAssistDevice();


			// Klappenchirurgie - Kathetergestützt (30a;30aa,30ab,30c,30d,30e,30f,30g)
			// -----------------------------------------------------------------------
			if (!blnFound) blnFound = setOpItemToKlappenchirurgie_Kathetergestuetzt();


			
			// Placed before the aortic, coronary and valve steps, so an operation with 53aa.1 is
			// named by setOpItemToOPSonstigeFirst even when codes those steps would match are also
			// present.
			if (!blnFound) blnFound = setOpItemToOPSonstigeFirst();
	
			
			// Aortenchirurgie - (27,41,42a-e,44,45,46,47)
			// -------------------------------------------
			if (!blnFound) blnFound = setOpItemToAortenchirurgie();

			
			// Koronarchirurgie - (30aa,30ab,30c,30d,30e)
			// -------------------------------------------
			if (!blnFound) blnFound = setOpItemToKoronarchirurgie();



			// Klappenchirurgie - (22,24,24a,25,26,28,29,30)
			// ------------------------------------------------
			if (!blnFound)
			{
				// Recomputed from the same is_Herz("105") test just before
				// setOpItemToKlappenchirurgie, which reads it for every one of its .1/.2 choices.
				bIsMinimalinvasiv = false;
				if (oOpItem.is_Herz("105")) bIsMinimalinvasiv = true;
				
				blnFound = setOpItemToKlappenchirurgie();
			}
			

			// Kongenitale Herzchirurgie - (76-98b)
			// ------------------------------------
			if (!blnFound) blnFound = setOpItemToKongenital();

			// Arrhythmiechirurgie - (311-318,321-328,330)
			// ----------------------------------------------
			if (!blnFound) blnFound = setOpItemToArrhythmiechirurgie();

			// Sonstige OPs
			// ----------------------------------------------

			if (!blnFound) blnFound = setOpItemToSonstigeOp();



			// TMR Myokardrevitalisation - 53.13 bzw. 53.23
			// ----------------------------------------------
			if (!blnFound) blnFound = setOpItemToTMR();

			// E.A. Thoracica OME - (49.1)
			// ------------------------------------
			if (!blnFound) blnFound = setOpItemToEAthoracica(); //49;


			// Follows setOpItemToEAthoracica; an item reaching any step after
			// setOpItemToKongenital has lAlter of at least 18 and sEMAH other than "J", because
			// setOpItemToKongenital names every other item.
			if (!blnFound) blnFound = setOpItemToEAabdominalis(); //48;

			// ETA - ECLS,  ECLS
			// ------------------------------------
			if (!blnFound) blnFound = setOpItemToETA(); //200;


			// Assist device
			// ------------------------------------
			if (!blnFound) blnFound = setOpItemToAssisteDevice(); //54, 60a,60b;60c, 58a, 58.1, 59.1, 60.1;


			// Schrittmacher-/Defi -Operationen (64-71,61-63,67-75)
			// ------------------------------------
			if (!blnFound) blnFound = setOpItemToSchrittmacherDefi();

			// Organentnahme (72, 73, 74, 99.11, 99.12, 99.13)
			// -------------------------------------
			if (!blnFound) blnFound = setOpItemToOrganentnahme();

			// 2. Thoraxverschluss 104.1
			// -------------------------------------
			if (!blnFound) blnFound = setOpItemToSekThoraxverschluss();

			// Rethorakotomie 99.1
			// -------------------------------------
			if (!blnFound) blnFound = setOpItemToRethorakotomie();

			// Punktionstracheotomie 100.2
			// -------------------------------------
			if (!blnFound) blnFound = setOpItemToPunktionstracheotomie();

			// Handles 101.2 after setOpItemToPunktionstracheotomie has handled 100.2, so an item
			// with both codes gets "100.2".
			if (!blnFound) blnFound = setOpItemTochirurgischeTracheotomie();
			
			// Comes after every category step, so "999" is only chosen when nothing above matched;
			// start then removes the operation from its case.
			if (!blnFound) blnFound = setOpItemTo999();

			// Last step; it assigns a name in every branch, so the chain never ends without one.
			if (!blnFound) blnFound = setOpItemToextrakardialeEingriffe();

            
		}

		/// <summary>
		/// Only items with lAlter above 17 can be named here. The tests run in the order 51.1,
		/// 50.1, 52.1 together with 103.1, then 52.2, so an item carrying several of these gets the
		/// first; every name except "52.2" also raises bIsHlm. Example: an item with 52.1 but
		/// without 103.1 falls through to the 52.2 test and, lacking that too, is not named.
		/// Because the result comes from the length of sItemNameForExport, an item that arrives
		/// already named returns true here even when no test matches.
		/// </summary>
		private bool setOpItemToTransplantation()
		{
			bool blnFound = false;

            // Items with lAlter of 17 or less skip every test and are only reported as found if
            // they already carried a name.
            if (oOpItem.lAlter > 17)
            {
                if (oOpItem.is_Herz("51.1"))
                {
                    oOpItem.sItemNameForExport = "51.1";
                    oOpItem.bIsHlm = true;
                }
                else if (oOpItem.is_Herz("50.1"))
                {
                    oOpItem.sItemNameForExport = "50.1";
                    oOpItem.bIsHlm = true;
                }
                else if (oOpItem.is_Herz("52.1") && oOpItem.is_Herz("103.1"))
                {
                    oOpItem.sItemNameForExport = "52.1";
                    oOpItem.bIsHlm = true;
                }
                else if (oOpItem.is_Herz("52.2"))
                {
                    oOpItem.sItemNameForExport = "52.2";
                }
            }
            // Decides the result from the field rather than from the branches, which is what lets
            // this first step stop the chain for a pre-named item.
            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

            return blnFound;
		}

		/// <summary>
		/// Handles 57.1, 56.1 and 55.1, tested in that order. For lAlter above 17 with sEMAH empty
		/// or "N" the code's own name is kept when bIsHlm is set and its .1 becomes .2 otherwise,
		/// e.g. 56.1 without bIsHlm gives "56.2". Any other sEMAH, or lAlter of 17 or less, maps
		/// all three to "98cb.1", so such an item is counted as found here and does not reach the
		/// later steps.
		/// </summary>
		private bool setOpItemToEigentlicheAssistDevice()
		{
			bool blnFound = false;

            // wenn EMAH = J Vorhanden ist, handelt es sich an dieser Stelle nicht um ein EMAH-Assist-Device- ->
            // es soll an einer späteren Stelle in das KIS/ERKA/ILW
            if (oOpItem.lAlter > 17)
            {
                // A null sEMAH or any value other than "" and "N", such as "J", fails this test
                // and goes to the else branch below.
                if (oOpItem.sEMAH == "" || oOpItem.sEMAH == "N")
                {
                    // bIsHlm at this point comes from the 103.1 test in
                    // calculateOpItem_Herzchirurgie or from the item itself, since
                    // setOpItemToTransplantation only sets it when it also names the item.
                    if (oOpItem.bIsHlm)
                    {
                        // wenn HLM-OP
                        if (oOpItem.is_Herz("57.1"))
                        {
                            oOpItem.sItemNameForExport = "57.1";
                        }
                        else if (oOpItem.is_Herz("56.1"))
                        {
                            oOpItem.sItemNameForExport = "56.1";
                        }
                        else if (oOpItem.is_Herz("55.1"))
                        {
                            oOpItem.sItemNameForExport = "55.1";
                        }
                    }
                    else
                    {
                        // Same code order as the branch above; only the suffix of the exported
                        // name changes.
                        if (oOpItem.is_Herz("57.1"))
                        {
                            oOpItem.sItemNameForExport = "57.2";
                        }
                        else if (oOpItem.is_Herz("56.1"))
                        {
                            oOpItem.sItemNameForExport = "56.2";
                        }
                        else if (oOpItem.is_Herz("55.1"))
                        {
                            oOpItem.sItemNameForExport = "55.2";
                        }
                    }
                }
                else
                {
                    // muss man vergeben, da nachfolgend geprüft wird, ob "OP-Sonstige" vorhanden
                    if (oOpItem.is_Herz("57.1") || oOpItem.is_Herz("56.1") || oOpItem.is_Herz("55.1"))
                    {
                        oOpItem.sItemNameForExport = "98cb.1";
                    }
                }
            }
            else
            {
                // muss man vergeben, da nachfolgend geprüft wird, ob "OP-Sonstige" vorhanden
                if (oOpItem.is_Herz("57.1") || oOpItem.is_Herz("56.1") || oOpItem.is_Herz("55.1"))
                {
                    oOpItem.sItemNameForExport = "98cb.1";
                }
            }
            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

            return blnFound;
		}

		/// <summary>
		/// Only 53aa.1 is handled. For lAlter above 17 with sEMAH empty or "N" it becomes "53aa.1"
		/// with 103.1, raising bIsHlm, or "53aa.2" without; every other item with 53aa.1 becomes
		/// "98.1". An item without 53aa.1 is never named here.
		/// </summary>
		private bool setOpItemToOPSonstigeFirst()
		{
			bool blnFound = false;

            if (oOpItem.is_Herz("53aa.1"))
            {
                // The age and sEMAH test sits inside the code test, so it only matters for items
                // that carry 53aa.1.
                if (oOpItem.lAlter > 17 && (oOpItem.sEMAH == "" || oOpItem.sEMAH == "N"))
                {
                    if (oOpItem.is_Herz("103.1"))
                    {
                        oOpItem.sItemNameForExport = "53aa.1";
                        oOpItem.bIsHlm = true;
                    }
                    else
                    {
                        oOpItem.sItemNameForExport = "53aa.2";
                    }
                }
                else
                {
                    // muss man vergeben, da nachfolgend geprüft wird, ob "OP-Sonstige" vorhanden
                    oOpItem.sItemNameForExport = "98.1";
                    // Raised without a 103.1 test, unlike the adult branch above, so every item
                    // named "98.1" here leaves with bIsHlm true.
                    oOpItem.bIsHlm = true;
                }
            }
            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

			return blnFound;
		}

		/// <summary>
		/// Tests 27.1, 44.1, 42a.1 to 42e.1 and then 41.1, 45.2, 46.2 and 47.2 in that order, so
		/// the first present code decides the name. 27.1 is the only code whose .1/.2 form follows
		/// bIsMinimalinvasiv, and it leaves bIsHlm as it was; 45.2, 46.2 and 47.2 become .1 with
		/// 103.1 and .2 without, setting bIsHlm to match. A name found here is then replaced for
		/// lAlter below 18 or sEMAH "J".
		/// </summary>
		private bool setOpItemToAortenchirurgie()
		{
			bool blnFound = false;

            if (oOpItem.is_Herz("27.1"))
            {
                // bIsMinimalinvasiv was set from is_Herz("105") at the top of
                // calculateOpItem_Herzchirurgie; no step before this one changes it.
                if (bIsMinimalinvasiv)
                {
                    oOpItem.sItemNameForExport = "27.2";
                }
                else
                {
                    oOpItem.sItemNameForExport = "27.1";
                }
            }
            else if (oOpItem.is_Herz("44.1"))
            {
                oOpItem.sItemNameForExport = "44.1";
                oOpItem.bIsHlm = true;
            }
            else if (oOpItem.is_Herz("42a.1"))
            {
                oOpItem.sItemNameForExport = "42a.1";
                oOpItem.bIsHlm = true;
            }
            else if (oOpItem.is_Herz("42b.1"))
            {
                oOpItem.sItemNameForExport = "42b.1";
                oOpItem.bIsHlm = true;
            }
            else if (oOpItem.is_Herz("42c.1"))
            {
                oOpItem.sItemNameForExport = "42c.1";
                oOpItem.bIsHlm = true;
            }
            else if (oOpItem.is_Herz("42d.1"))
            {
                oOpItem.sItemNameForExport = "42d.1";
                oOpItem.bIsHlm = true;
            }
            else if (oOpItem.is_Herz("42e.1"))
            {
                oOpItem.sItemNameForExport = "42e.1";
                oOpItem.bIsHlm = true;
            }
            else
            {
                // The 41.1, 45.2, 46.2 and 47.2 tests are only reached when none of 27.1, 44.1 or
                // 42a.1 to 42e.1 is present.
                if (oOpItem.is_Herz("41.1"))
                {
                    // 41.1 together with 1.1, 2.1 or 3.1 is named "43.1" instead of "41.1"; both
                    // raise bIsHlm.
                    if (oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1"))
                    {
                        oOpItem.sItemNameForExport = "43.1";
                        oOpItem.bIsHlm = true;

                    }
                    else
                    {
                        oOpItem.sItemNameForExport = "41.1";
                        oOpItem.bIsHlm = true;
                    }
                }
                else if (oOpItem.is_Herz("45.2"))
                {
                    if (oOpItem.is_Herz("103.1"))
                    {
                        oOpItem.sItemNameForExport = "45.1";
                        oOpItem.bIsHlm = true;
                    }
                    else
                    {
                        oOpItem.sItemNameForExport = "45.2";
                        // bIsHlm is cleared here, so an item that came in with it set leaves
                        // without it and later readers see false; the same holds for the 46.2 and
                        // 47.2 branches below.
                        oOpItem.bIsHlm = false;
                    }
                }
                else if (oOpItem.is_Herz("46.2"))
                {
                    if (oOpItem.is_Herz("103.1"))
                    {
                        oOpItem.sItemNameForExport = "46.1";
                        oOpItem.bIsHlm = true;
                    }
                    else
                    {
                        oOpItem.sItemNameForExport = "46.2";
                        oOpItem.bIsHlm = false;
                    }

                }
                else if (oOpItem.is_Herz("47.2"))
                {
                    if (oOpItem.is_Herz("103.1"))
                    {
                        oOpItem.sItemNameForExport = "47.1";
                        oOpItem.bIsHlm = true;
                    }
                    else
                    {
                        oOpItem.sItemNameForExport = "47.2";
                        oOpItem.bIsHlm = false;
                    }

                }
            }
            // sItemNameForExport is empty when this step is reached in the chain, so a non-empty
            // value here always comes from this method. Example: an item with lAlter 15 and 44.1
            // is first named "44.1" and then renamed "98.1", while bIsHlm stays true.
            if (oOpItem.sItemNameForExport.Length > 0)
            {
                // eigentlich ist hier ein else wenn ein andere Item vergeben wurde.
                // da nachfolgend aber geprüft wird, ob "OP-Sonstige" vorhanden, soll das Flag auf true gesetzt werden.
                if (oOpItem.lAlter < 18 || oOpItem.sEMAH == "J")
                {
                    // This tests the code, not the chosen name: an item with both 27.1 and 47.2 is
                    // first named "27.1" and then renamed "98h.1".
                    if (oOpItem.is_Herz("47.2"))
                    {
                        oOpItem.sItemNameForExport = "98h.1";
                    }
                    else
                    {
                        oOpItem.sItemNameForExport = "98.1";
                    }
                    blnFound = true;
                }
                else
                {
                    blnFound = true;
                }
            }
			return blnFound;

		}

        // Koronarchirurgie - (30aa,30ab,30c,30d,30e)
		// ------------------------------------------
		private bool setOpItemToKoronarchirurgie()
		{
			// Only items with lAlter above 17, sEMAH empty or "N" and at least one complete bypass
			// get a bypass-based name, built by setOpItemToKoronarchirurgieItem from the prefix
			// "3" and a suffix chosen here. With bIsHlm the suffix follows the catheter-valve,
			// valve, 32.3, 107.1, TMR and graft codes; without it a shorter list is used.
			// setOpItemToKlappenchirurgie_Kathetergestuetzt also calls this method with a name
			// already set, and this method may overwrite that name.
			bool blnFound = false;
            if (oOpItem.lAlter > 17)
            {
                if (oOpItem.sEMAH == "" || oOpItem.sEMAH == "N")
                {

                    // Höchste Ziffer Kathetergestützter Korondareingriff vergeben


                    oOpItem.setAnzahlBypass_Komplett();
                    // Both counts must be filled before setOpItemToKoronarchirurgieItem reads
                    // lAnzahlBypassKomplett and lAnzahlBypassArteriell, and before the test just
                    // below.
                    oOpItem.setAnzahlBypass_Arteriell();

                    // With no complete bypass no name is built here; a name passed in by the
                    // caller then stays, subject only to the 53.13 rule at the end.
                    if (oOpItem.lAnzahlBypassKomplett > 0)
                    {

                        // If bIsHlm is set but none of the listed codes is present, no name is
                        // built even with bypasses counted, and the method returns false unless
                        // the caller had set one.
                        if (oOpItem.bIsHlm)
                        {
                            // 30aa,30ab,30c,30d,30e

                            if (oOpItem.is_Herz("30aa.1") || oOpItem.is_Herz("30ab.1"))
                            {
                                // A 30aa.1 or 30ab.1 code combined with 30c.1 or 30d.1 gives
                                // ".32", the first group alone ".30", and the second alone ".31"
                                // below. Example: 3 complete bypasses with 30aa.1 and 30d.1 give
                                // "33.32".
                                if (oOpItem.is_Herz("30c.1") || oOpItem.is_Herz("30d.1"))
                                {
                                    setOpItemToKoronarchirurgieItem("3", ".32");
                                }
                                else
                                {
                                    setOpItemToKoronarchirurgieItem("3", ".30");
                                }
                            }
                            else if (oOpItem.is_Herz("30c.1") || oOpItem.is_Herz("30d.1"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".31");
                            }
                            else if (oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1"))
                            {
                                // Within the 1.1/2.1/3.1 group, a further 5.1, 6.1 or 7.1 gives
                                // ".7", 8.1 gives ".8", and neither gives ".4"; the 5.1 to 8.1
                                // codes without that group give ".5" or ".6" below.
                                if (oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1"))
                                {
                                    setOpItemToKoronarchirurgieItem("3", ".7");
                                }
                                else if (oOpItem.is_Herz("8.1"))
                                {
                                    setOpItemToKoronarchirurgieItem("3", ".8");
                                }
                                else
                                {
                                    setOpItemToKoronarchirurgieItem("3", ".4");
                                }
                            }
                            else if (oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".5");
                            }
                            else if (oOpItem.is_Herz("8.1"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".6");
                            }
                            else if (oOpItem.is_Herz("32.3"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".3");
                            }
                            else if (oOpItem.is_Herz("107.1"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".9");
                            }
                            else if (oOpItem.is_Herz("53.13"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".24");
                            }
                            else if (oOpItem.is_Herz("33.13") || oOpItem.is_Herz("32.13") || oOpItem.is_Herz("31.13"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".23");
                            }
                            else if (oOpItem.is_Herz("35.21") || oOpItem.is_Herz("35.11") || oOpItem.is_Herz("34.21") || oOpItem.is_Herz("34.11") || oOpItem.is_Herz("33.21") || oOpItem.is_Herz("33.11") || oOpItem.is_Herz("32.21") || oOpItem.is_Herz("32.11") || oOpItem.is_Herz("31.21") || oOpItem.is_Herz("31.11"))
                            {
                                // The branches are checked top to bottom, so an item carrying both
                                // 33.13 and 33.11 takes ".23" from the branch above rather than
                                // ".21".
                                setOpItemToKoronarchirurgieItem("3", ".21");
                            }
                            else if (oOpItem.is_Herz("33.12") || oOpItem.is_Herz("32.12") || oOpItem.is_Herz("31.12"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".22");
                            }
                        }
                        else
                        {
                            // offpump
                            if (oOpItem.is_Herz("30aa.1") || oOpItem.is_Herz("30ab.1"))
                            {
                                if (oOpItem.is_Herz("30c.1") || oOpItem.is_Herz("30d.1"))
                                {
                                    setOpItemToKoronarchirurgieItem("3", ".18");
                                }
                                else
                                {
                                    setOpItemToKoronarchirurgieItem("3", ".16");
                                }
                            }
                            else if (oOpItem.is_Herz("30c.1") || oOpItem.is_Herz("30d.1"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".17");
                            }
                            // TMR mit Koronarbypass wurde bei HLM abgefangen. bei offpump  gilt der normale TMR-Satz
                            else if (oOpItem.is_Herz("107.1"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".15");
                            }
                            else if (oOpItem.is_Herz("53.23"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".14");
                            }
                            else if (oOpItem.is_Herz("33.13") || oOpItem.is_Herz("32.13") || oOpItem.is_Herz("31.13") || oOpItem.is_Herz("34.13") || oOpItem.is_Herz("35.13") || oOpItem.is_Herz("39.13") || oOpItem.is_Herz("40.13"))
                            {
                                // The off-pump graft lists cover the 31 to 35, 39 and 40 families
                                // for each of the .11, .12 and .13 endings, giving ".11", ".12" or
                                // ".13".
                                setOpItemToKoronarchirurgieItem("3", ".13");
                            }
                            else if (oOpItem.is_Herz("31.11") || oOpItem.is_Herz("32.11") || oOpItem.is_Herz("33.11") || oOpItem.is_Herz("34.11") || oOpItem.is_Herz("35.11") || oOpItem.is_Herz("39.11") || oOpItem.is_Herz("40.11"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".11");
                            }
                            else if (oOpItem.is_Herz("31.12") || oOpItem.is_Herz("32.12") || oOpItem.is_Herz("33.12") || oOpItem.is_Herz("34.12") || oOpItem.is_Herz("35.12") || oOpItem.is_Herz("39.12") || oOpItem.is_Herz("40.12"))
                            {
                                setOpItemToKoronarchirurgieItem("3", ".12");
                            }
                        }

                    }
                }
            }
            // wenn ein TMR dabei ist, ist dieser standardmaßig an erster Stelle zu kodieren.
            if (oOpItem.is_Herz("53.13"))
            {
                // This runs whatever lAlter, sEMAH or the bypass count, so an item with 53.13
                // always leaves this method named "53.13" when bIsHlm is set or "53.23" otherwise,
                // replacing a bypass name or a catheter-valve name passed in by the caller.
                if (oOpItem.bIsHlm)
                {
                    oOpItem.sItemNameForExport = "53.13";
                }
                else
                {
                    oOpItem.sItemNameForExport = "53.23";
                }

            }


            // True also when the name came from the caller rather than from this method.
            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
			return blnFound;
		}

		/// <summary>
		/// Builds sItemNameForExport from sAnfang, the bypass count capped at 5, and sEnde. When
		/// every complete bypass is arterial it also builds sItemNameForExport2 with the count
		/// raised by 5, carrying into the prefix; when any arterial bypass exists it builds
		/// sItemNameForExport3 by adding 35 to the second character of the first name. This method
		/// does not clear sItemNameForExport2 or sItemNameForExport3, so values already on the item
		/// stay when their condition is false.
		/// </summary>
		private void  setOpItemToKoronarchirurgieItem(string sAnfang, string sEnde)
		{
			// A count of 0 would leave intBypass at 0, but the only caller in this class checks
			// lAnzahlBypassKomplett > 0 first.
			int intBypass = 0;


			// Maps 1, 2, 3 and 4 to themselves and any count of 5 or more to 5; e.g. 7 bypasses
			// with "3" and ".21" give "35.21".
			if (oOpItem.lAnzahlBypassKomplett > 4)
			{
				intBypass = 5;
			}
			else if (oOpItem.lAnzahlBypassKomplett > 3)
			{
				intBypass = 4;
			}
			else if (oOpItem.lAnzahlBypassKomplett > 2)
			{
				intBypass = 3;
			}
			else if (oOpItem.lAnzahlBypassKomplett > 1)
			{
				intBypass = 2;
			}
			else if (oOpItem.lAnzahlBypassKomplett > 0)
			{
				intBypass = 1;
			}
			// intBypass is a single digit from 1 to 5 here, so with a one-character sAnfang the
			// name always has the count as its second character.
			oOpItem.sItemNameForExport = sAnfang + intBypass.ToString() + sEnde;

			// Example: 2 complete and 2 arterial bypasses with ".30" give "32.30" first, then 2 +
			// 5 = 7, so sItemNameForExport2 is "37.30".
			if (oOpItem.lAnzahlBypassKomplett == oOpItem.lAnzahlBypassArteriell && oOpItem.lAnzahlBypassArteriell > 0)
			{
				intBypass += 5;
				// Only a count of 5 reaches 10: the prefix "3" becomes "4" and the digit 0, so 6
				// all-arterial bypasses with ".30" give "35.30" and "40.30". Convert.ToInt32
				// throws FormatException if sAnfang is not a number.
				if (intBypass > 9)
				{
					sAnfang = Convert.ToString(Convert.ToInt32(sAnfang) + 1);
					intBypass -= 10;
				}
				// sAnfang may have been raised above, but that only affects this second name;
				// sItemNameForExport keeps the original prefix.
				oOpItem.sItemNameForExport2 = sAnfang + intBypass.ToString() + sEnde;
			}
            // Anzahl der Arteriellen Bypass in Item sItemNameForExport3 speichern
            if (oOpItem.lAnzahlBypassArteriell > 0)
            {
                string sBypassArterielleVerwendung = "";
                // Reads the bypass digit as the second character of the name; this relies on a
                // one-character prefix, which every call in this class provides with "3".
                sBypassArterielleVerwendung = oOpItem.sItemNameForExport.Substring(1, 1);
                // Example: "32.30" gives digit 2, plus 35 is 37, and the name is rebuilt as "3" +
                // "37" + ".30" = "337.30"; with 5 or more bypasses "35.21" becomes "340.21".
                sBypassArterielleVerwendung = Convert.ToString(Convert.ToInt32(sBypassArterielleVerwendung) + 35);
                oOpItem.sItemNameForExport3 = oOpItem.sItemNameForExport.Substring(0, 1) +
                                            sBypassArterielleVerwendung +
                                            oOpItem.sItemNameForExport.Substring(2);
                
            }
        }

		// Klappenchirurgie - Kathetergestützt (30a;30aa,30ab,30c,30d,30e,30f,30g)
		// -----------------------------------------------------------------------
		private bool setOpItemToKlappenchirurgie_Kathetergestuetzt()
		{
			// For lAlter above 17 and sEMAH empty or "N", picks the first matching catheter-valve
			// code, using .1 when bIsHlm is set and .2 otherwise. A 30aa.1 or 30ab.1 code together
			// with 30c.1 or 30d.1 becomes "30e", and 30a.1, 30f.1 and 30g.1 are tested before the
			// single 30aa, 30ab, 30c and 30d codes. Names from the 30aa to 30e group are then
			// handed to setOpItemToKoronarchirurgie, which can replace them with a bypass or TMR
			// name. Outside the age test nothing is named and false is returned, leaving the item
			// to later steps.
			bool blnFound = false;

            // The found test further down sits inside this condition, so an item with lAlter of 17
            // or less returns false here without being named.
            if (oOpItem.lAlter > 17)
            {
                if (oOpItem.sEMAH == "" || oOpItem.sEMAH == "N")
                {
                    // bIsHlm is read here as left by the 103.1 test and the two earlier steps;
                    // this step never changes it.
                    if (oOpItem.is_Herz("30a.1") && oOpItem.bIsHlm)
                    {
                        oOpItem.sItemNameForExport = "30a.1";
                    }
                    else if (oOpItem.is_Herz("30a.1"))
                    {
                        oOpItem.sItemNameForExport = "30a.2";
                    }
                    else if ((oOpItem.is_Herz("30aa.1") || oOpItem.is_Herz("30ab.1")) && (oOpItem.is_Herz("30c.1") || oOpItem.is_Herz("30d.1")) && oOpItem.bIsHlm)
                    {
                        oOpItem.sItemNameForExport = "30e.1";
                    }
                    else if ((oOpItem.is_Herz("30aa.1") || oOpItem.is_Herz("30ab.1")) && (oOpItem.is_Herz("30c.1") || oOpItem.is_Herz("30d.1")))
                    {
                        oOpItem.sItemNameForExport = "30e.2";
                    }
                    else if (oOpItem.is_Herz("30f.1") && oOpItem.bIsHlm)
                    {
                        oOpItem.sItemNameForExport = "30f.1";
                    }
                    else if (oOpItem.is_Herz("30f.1"))
                    {
                        oOpItem.sItemNameForExport = "30f.2";
                    }
                    else if (oOpItem.is_Herz("30g.1") && oOpItem.bIsHlm)
                    {
                        oOpItem.sItemNameForExport = "30g.1";
                    }
                    else if (oOpItem.is_Herz("30g.1"))
                    {
                        oOpItem.sItemNameForExport = "30g.2";
                    }
                    else if (oOpItem.is_Herz("30aa.1") && oOpItem.bIsHlm && (!oOpItem.is_Herz("106") || !oOpItem.is_Herz("1.1") && !oOpItem.is_Herz("2.1")))
                    {
                        // 106 Valve in valve nur mit Klappen für einseitigen Klappenersatz 
                        oOpItem.sItemNameForExport = "30aa.1";
                    }
                    else if (oOpItem.is_Herz("30aa.1") && (!oOpItem.is_Herz("106") || !oOpItem.is_Herz("1.1") && !oOpItem.is_Herz("2.1")))
                    {
                        // 106 Valve in valve nur mit Klappen für einseitigen Klappenersatz 
                        oOpItem.sItemNameForExport = "30aa.2";
                    }
                    else if (oOpItem.is_Herz("30ab.1") && oOpItem.bIsHlm && (!oOpItem.is_Herz("106") || !oOpItem.is_Herz("1.1") && !oOpItem.is_Herz("2.1")))
                    {
                        // 106 Valve in valve nur mit Klappen für einseitigen Klappenersatz 
                        oOpItem.sItemNameForExport = "30ab.1";

                    }
                    else if (oOpItem.is_Herz("30ab.1") && (!oOpItem.is_Herz("106") || !oOpItem.is_Herz("1.1") && !oOpItem.is_Herz("2.1")))
                    {
                        // 106 Valve in valve nur mit Klappen für einseitigen Klappenersatz 
                        oOpItem.sItemNameForExport = "30ab.2";

                    }
                    else if (oOpItem.is_Herz("30c.1") && oOpItem.bIsHlm)
                    {
                        oOpItem.sItemNameForExport = "30c.1";
                    }
                    else if (oOpItem.is_Herz("30c.1"))
                    {
                        oOpItem.sItemNameForExport = "30c.2";
                    }
                    else if (oOpItem.is_Herz("30d.1") && oOpItem.bIsHlm)
                    {
                        oOpItem.sItemNameForExport = "30d.1";
                    }
                    else if (oOpItem.is_Herz("30d.1"))
                    {
                        oOpItem.sItemNameForExport = "30d.2";
                    }
                }
                if (oOpItem.sItemNameForExport.Length > 0)
                {

                    // setOpItemToKoronarchirurgie kann Herzkatheterstützte Klappenoperationen überschreiben
                    // Wenn der Wert vorher gesetzt ist, soll das durch die Koranichirurgie veränderndes Ergebnis nicht überschrieben werden
                    // 30aa.1;30aa.2;30ab.1;30ab.2;30c.1;30c.2;30d.1;30d.2;30e.1;30e.2

                    string sItemNameForExport1 = oOpItem.sItemNameForExport;
                    if (sItemNameForExport1 == "30aa.1" ||
                        sItemNameForExport1 == "30aa.2" ||
                        sItemNameForExport1 == "30ab.1" ||
                        sItemNameForExport1 == "30ab.2" ||
                        sItemNameForExport1 == "30c.1" ||
                        sItemNameForExport1 == "30c.2" ||
                        sItemNameForExport1 == "30d.1" ||
                        sItemNameForExport1 == "30d.2" ||
                        sItemNameForExport1 == "30e.1" ||
                        sItemNameForExport1 == "30e.2")
                    {
                        // setOpItemToKoronarchirurgie repeats its own age and sEMAH test, which
                        // holds here, and may overwrite the name. Example: 30aa.1 with bIsHlm and
                        // 2 complete bypasses becomes "32.30" instead of "30aa.1".
                        setOpItemToKoronarchirurgie();

                        if (oOpItem.sItemNameForExport.Length < 1)
                        {
                            oOpItem.sItemNameForExport = sItemNameForExport1;
                        }

                    }

                    // Reported as found whatever the coronary step did, since a name was already
                    // set before it ran.
                    blnFound = true;
                }
            }

			return blnFound;

		}

		// Klappenchirurgie - (22,24,24a,25,26,28,29,30)
		// --------------------------------------------
		private bool setOpItemToKlappenchirurgie()
		{
			// Runs only for lAlter above 17 with sEMAH empty or "N". Combination branches come
			// first, so an item with codes from several groups gets the combined name, and a
			// single code is named only when no combination matched; every name has a .1 and a .2
			// form chosen by bIsMinimalinvasiv. Example: 2.1 with 6.1 and bIsMinimalinvasiv false
			// gives "17.1"; adding 14.1 gives "28.1", because that branch is tested first.
			bool blnFound = false;


            if (oOpItem.lAlter > 17)
            {
                if (oOpItem.sEMAH == "" || oOpItem.sEMAH == "N")
                {
                    // 30.1 is tested before all combinations and wins over them; 108.1 at the end
                    // also gives "30.1" or "30.2", but only when nothing else matched.
                    if (oOpItem.is_Herz("30.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "30.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "30.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1") || oOpItem.is_Herz("4.1")) &&
                        (oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1") || oOpItem.is_Herz("8.1")) &&
                        (oOpItem.is_Herz("13.1") || oOpItem.is_Herz("14.1") || oOpItem.is_Herz("15.1") || oOpItem.is_Herz("16.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "28.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "28.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1") || oOpItem.is_Herz("4.1")) &&
                        (oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1") || oOpItem.is_Herz("8.1")) &&
                        (oOpItem.is_Herz("9.1") || oOpItem.is_Herz("10.1") || oOpItem.is_Herz("11.1") || oOpItem.is_Herz("12.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "29.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "29.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1")) &&
                        (oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "17.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "17.1";
                        }
                    }

                    else if ((oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1")) &&
                        (oOpItem.is_Herz("8.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "18.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "18.1";
                        }

                    }
                    else if ((oOpItem.is_Herz("4.1")) &&
                        (oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "19.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "19.1";
                        }

                    }
                    else if (oOpItem.is_Herz("4.1") && oOpItem.is_Herz("8.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "20.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "20.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1")) &&
                        (oOpItem.is_Herz("16.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "21.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "21.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("5.1") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("7.1")) &&
                        (oOpItem.is_Herz("13.1") || oOpItem.is_Herz("14.1") || oOpItem.is_Herz("15.1")) ||
                        (oOpItem.is_Herz("8.1")) &&
                        (oOpItem.is_Herz("13.1") || oOpItem.is_Herz("14.1") || oOpItem.is_Herz("15.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "22a.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "22a.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("8.1")) &&
                        (oOpItem.is_Herz("16.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "22.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "22.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1")) &&
                        (oOpItem.is_Herz("13.1") || oOpItem.is_Herz("14.1") || oOpItem.is_Herz("15.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "23a.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "23a.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1")) &&
                        (oOpItem.is_Herz("16.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "23.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "23.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("4.1")) &&
                        (oOpItem.is_Herz("16.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "24.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "24.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("13.1") || oOpItem.is_Herz("14.1") || oOpItem.is_Herz("15.1") || oOpItem.is_Herz("16.1")) &&
                        (oOpItem.is_Herz("9.1") || oOpItem.is_Herz("10.1") || oOpItem.is_Herz("11.1") || oOpItem.is_Herz("12.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "25.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "25.1";
                        }
                    }
                    else if ((oOpItem.is_Herz("1.1") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("3.1") || oOpItem.is_Herz("4.1")) &&
                        (oOpItem.is_Herz("9.1") || oOpItem.is_Herz("10.1") || oOpItem.is_Herz("11.1") || oOpItem.is_Herz("12.1")))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "26.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "26.1";
                        }
                    }
                    else if (oOpItem.is_Herz("1.1"))
                    {
                        // The single-code branches from here on map each code to its own name,
                        // with .2 when bIsMinimalinvasiv is set; 2a.1 sits between 2.1 and 3.1 in
                        // this order.
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "1.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "1.1";
                        }
                    }
                    else if (oOpItem.is_Herz("2.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "2.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "2.1";
                        }
                    }
                    else if (oOpItem.is_Herz("2a.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "2a.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "2a.1";
                        }
                    }
                    else if (oOpItem.is_Herz("3.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "3.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "3.1";
                        }
                    }
                    else if (oOpItem.is_Herz("4.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "4.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "4.1";
                        }
                    }
                    else if (oOpItem.is_Herz("5.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "5.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "5.1";
                        }
                    }
                    else if (oOpItem.is_Herz("6.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "6.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "6.1";
                        }
                    }
                    else if (oOpItem.is_Herz("7.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "7.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "7.1";
                        }
                    }
                    else if (oOpItem.is_Herz("8.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "8.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "8.1";
                        }
                    }
                    else if (oOpItem.is_Herz("9.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "9.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "9.1";
                        }
                    }
                    else if (oOpItem.is_Herz("10.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "10.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "10.1";
                        }
                    }
                    else if (oOpItem.is_Herz("11.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "11.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "11.1";
                        }
                    }
                    else if (oOpItem.is_Herz("12.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "12.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "12.1";
                        }
                    }
                    else if (oOpItem.is_Herz("13.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "13.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "13.1";
                        }
                    }
                    else if (oOpItem.is_Herz("14.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "14.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "14.1";
                        }
                    }
                    else if (oOpItem.is_Herz("15.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "15.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "15.1";
                        }
                    }
                    else if (oOpItem.is_Herz("16.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "16.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "16.1";
                        }
                    }
                    else if (oOpItem.is_Herz("108.1"))
                    {
                        if (bIsMinimalinvasiv)
                        {
                            oOpItem.sItemNameForExport = "30.2";
                        }
                        else
                        {
                            oOpItem.sItemNameForExport = "30.1";
                        }
                    }
                }
                // Inside the age test, so an item with lAlter of 17 or less returns false here and
                // continues to setOpItemToKongenital.
                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }


			return blnFound;
		}




		// KongenitaleHerzchirurgie - (76-98b)
		// ------------------------------------
		private bool setOpItemToKongenital()
		{
			// Names every item with lAlter below 18 or sEMAH "J": specific codes are tried first,
			// then a group of replacement names, and finally "98h.1". For other items only the
			// code branches before that group can match, and 93.1, 92.1 and 94.1 additionally
			// require lAlter below 18. An item still unnamed after this step therefore has lAlter
			// of at least 18 and sEMAH other than "J".
			bool blnFound = false;

            // Raises bIsHlm for 103.1 again; no branch in this method reads it, but later steps
            // do.
            if (oOpItem.is_Herz("103.1"))
            {
                oOpItem.bIsHlm = true;

            }
            // The first three branches carry their own age test, so an adult with 93.1 falls
            // through to the following codes.
            if (oOpItem.is_Herz("93.1") && oOpItem.lAlter < 18)
            {
                oOpItem.sItemNameForExport = "93.1";

            }
            else if (oOpItem.is_Herz("92.1") && oOpItem.lAlter < 18)
            {
                oOpItem.sItemNameForExport = "92.1";

            }
            else if (oOpItem.is_Herz("94.1") && oOpItem.lAlter < 18)
            {
                oOpItem.sItemNameForExport = "94.1";

            }
            else if (oOpItem.is_Herz("84.1"))
            {
                oOpItem.sItemNameForExport = "84.1";

            }
            else if (oOpItem.is_Herz("82.1"))
            {
                oOpItem.sItemNameForExport = "82.1";

            }
            else if (oOpItem.is_Herz("80.1") && oOpItem.is_Herz("77.1"))
            {
                // 80.1 together with 77.1 is named "81.1"; 80.1 alone and 77.1 alone are handled
                // by their own branches further down.
                oOpItem.sItemNameForExport = "81.1";

            }
            else if (oOpItem.is_Herz("79.1"))
            {
                oOpItem.sItemNameForExport = "79.1";

            }
            else if (oOpItem.is_Herz("87.1"))
            {
                oOpItem.sItemNameForExport = "87.1";

            }
            else if (oOpItem.is_Herz("80.1"))
            {
                oOpItem.sItemNameForExport = "80.1";

            }
            else if (oOpItem.is_Herz("76.1"))
            {
                oOpItem.sItemNameForExport = "76.1";

            }
            else if (oOpItem.is_Herz("83.1"))
            {
                oOpItem.sItemNameForExport = "83.1";

            }
            else if (oOpItem.is_Herz("78.1"))
            {
                oOpItem.sItemNameForExport = "78.1";

            }
            else if (oOpItem.is_Herz("97.1"))
            {
                oOpItem.sItemNameForExport = "97.1";

            }
            else if (oOpItem.is_Herz("88.1") || oOpItem.is_Herz("5.1") || oOpItem.is_Herz("5.2") || oOpItem.is_Herz("6.1") || oOpItem.is_Herz("6.2") || oOpItem.is_Herz("7.1") || oOpItem.is_Herz("7.2") ||
                oOpItem.is_Herz("8.1") || oOpItem.is_Herz("8.2"))
            {
                //88,
                oOpItem.sItemNameForExport = "88.1";


            }
            else if (oOpItem.is_Herz("86.1") || oOpItem.is_Herz("1.1") || oOpItem.is_Herz("1.2") || oOpItem.is_Herz("2.1") || oOpItem.is_Herz("2.2") || oOpItem.is_Herz("3.1") || oOpItem.is_Herz("3.2") ||
                oOpItem.is_Herz("4.1") || oOpItem.is_Herz("4.2"))
            {
                // 22, 24, 24a, 29
                oOpItem.sItemNameForExport = "86.1";


            }
            else if (oOpItem.is_Herz("98a.1"))
            {
                oOpItem.sItemNameForExport = "98a.1";

            }
            else if (oOpItem.is_Herz("89.1") || oOpItem.is_Herz("13.1") || oOpItem.is_Herz("13.2") || oOpItem.is_Herz("14.1") || oOpItem.is_Herz("14.2") || oOpItem.is_Herz("15.1") || oOpItem.is_Herz("15.2") ||
                oOpItem.is_Herz("16.1") || oOpItem.is_Herz("16.2"))
            {
                // 25
                oOpItem.sItemNameForExport = "89.1";


            }
            else if (oOpItem.is_Herz("95.1"))
            {
                oOpItem.sItemNameForExport = "95.1";

            }
            else if (oOpItem.is_Herz("85.1") || oOpItem.is_Herz("9.1") || oOpItem.is_Herz("9.2") || oOpItem.is_Herz("10.1") || oOpItem.is_Herz("10.2") || oOpItem.is_Herz("11.1") ||
                oOpItem.is_Herz("11.2") || oOpItem.is_Herz("12.1") || oOpItem.is_Herz("12.2"))
            {
                //26
                oOpItem.sItemNameForExport = "85.1";


            }
            else if (oOpItem.is_Herz("98b.1"))
            {
                oOpItem.sItemNameForExport = "98b.1";

            }
            else if (oOpItem.is_Herz("98k.1"))
            {
                oOpItem.sItemNameForExport = "98k.1";

            }
            else if (oOpItem.is_Herz("77.1"))
            {
                oOpItem.sItemNameForExport = "77.1";

            }
            else if (oOpItem.is_Herz("91.1"))
            {
                oOpItem.sItemNameForExport = "91.1";

            }
            else if (oOpItem.is_Herz("90.1"))
            {
                oOpItem.sItemNameForExport = "90.1";

            }
            else if (oOpItem.is_Herz("75.1"))
            {
                oOpItem.sItemNameForExport = "75.1";

            }
            else if (oOpItem.is_Herz("96.1"))
            {
                oOpItem.sItemNameForExport = "96.1";

            }
            else if (oOpItem.is_Herz("98.1"))
            {
                oOpItem.sItemNameForExport = "98.1";

            }
            // Vorher muss geprüft werden ob auf andere Ziffern gecodet worden ist.
            // Da dann der zweite Teil des Bedingung nicht mehr erfüllt ist.
            else if (oOpItem.lAlter < 18 || oOpItem.sEMAH == "J")
            {

                // Herzunterstützungssysteme
                if (oOpItem.is_Herz("54.1"))
                {
                    // From here on the name depends on device, pacing, closure and tracheotomy
                    // codes; 60a.1, 60b.1 and 60c.1 share "98cd.1", and 58.1 and 58a.1 share
                    // "98cc.1".
                    oOpItem.sItemNameForExport = "98ca.1";

                }
                else if (oOpItem.is_Herz("55.1") || oOpItem.is_Herz("56.1") || oOpItem.is_Herz("57.1"))
                {
                    oOpItem.sItemNameForExport = "98cb.1";

                }
                else if (oOpItem.is_Herz("60a.1"))
                {
                    oOpItem.sItemNameForExport = "98cd.1";

                }
                else if (oOpItem.is_Herz("60b.1"))
                {
                    oOpItem.sItemNameForExport = "98cd.1";

                }
                else if (oOpItem.is_Herz("60c.1"))
                {
                    oOpItem.sItemNameForExport = "98cd.1";

                }
                else if (oOpItem.is_Herz("58.1") || oOpItem.is_Herz("58a.1"))
                {
                    oOpItem.sItemNameForExport = "98cc.1";
                }
                else if (oOpItem.is_Herz("60.1"))
                {
                    oOpItem.sItemNameForExport = "98ce.1";

                }
                else if (oOpItem.is_Herz("61.10") || oOpItem.is_Herz("61.11") || oOpItem.is_Herz("61.12") || oOpItem.is_Herz("61.13") || oOpItem.is_Herz("62.10") ||
                    oOpItem.is_Herz("62.11") || oOpItem.is_Herz("62.12") || oOpItem.is_Herz("62.13") || oOpItem.is_Herz("63.10") || oOpItem.is_Herz("63.11") ||
                    oOpItem.is_Herz("63.12") || oOpItem.is_Herz("63.13") || oOpItem.is_Herz("64.11") || oOpItem.is_Herz("64.12") || oOpItem.is_Herz("64.13") ||
                    oOpItem.is_Herz("65.11") || oOpItem.is_Herz("65.12") || oOpItem.is_Herz("65.13") || oOpItem.is_Herz("66.10") || oOpItem.is_Herz("66.11") ||
                    oOpItem.is_Herz("66.12") || oOpItem.is_Herz("66.13") || oOpItem.is_Herz("67.1") || oOpItem.is_Herz("68.1") || oOpItem.is_Herz("69.1") ||
                    oOpItem.is_Herz("70.1") || oOpItem.is_Herz("71.1"))
                {
                    // Schrittmacher-/Defi-Operationen (64-71,61-63,67-75)
                    // ------------------------------------
                    oOpItem.sItemNameForExport = "98d.1";

                }
                else if (oOpItem.is_Herz("104.1"))
                {
                    // 2. Thoraxverschluss
                    // -------------------
                    oOpItem.sItemNameForExport = "98e.1";

                }
                else if (oOpItem.is_Herz("99.1"))
                {
                    // Rethorakotomie
                    // ------------------
                    oOpItem.sItemNameForExport = "98f.1";

                }

                else if (oOpItem.is_Herz("59.1"))
                {
                    oOpItem.sItemNameForExport = "98i.1";

                }
                else if (oOpItem.is_Herz("100.2") || oOpItem.is_Herz("101.2"))
                {
                    // 2. Tracheotomie
                    // ------------------
                    oOpItem.sItemNameForExport = "98g.1";

                }
                else if (oOpItem.is_Herz("200.1") || oOpItem.is_Herz("311.1") ||
                    oOpItem.is_Herz("312.1") || oOpItem.is_Herz("313.1") || oOpItem.is_Herz("314.1") || oOpItem.is_Herz("315.1") || oOpItem.is_Herz("316.1") || oOpItem.is_Herz("317.1") ||
                    oOpItem.is_Herz("318.1") || oOpItem.is_Herz("321.1") || oOpItem.is_Herz("322.1") || oOpItem.is_Herz("323.1") || oOpItem.is_Herz("324.1") || oOpItem.is_Herz("325.1") ||
                    oOpItem.is_Herz("326.1") || oOpItem.is_Herz("327.1") || oOpItem.is_Herz("328.1") || oOpItem.is_Herz("330.1") || oOpItem.is_Herz("53.11") || oOpItem.is_Herz("53.21"))
                {

                    // 200.1, the arrhythmia codes 311.1 to 330.1 and 53.11 or 53.21 all become
                    // "98.1"; anything not listed in this group falls to "98h.1" below.
                    oOpItem.sItemNameForExport = "98.1";

                }
                else
                {
                    oOpItem.sItemNameForExport = "98h.1";

                }

            }
            // Always true for items that entered the age and sEMAH group, since its last else
            // assigns "98h.1".
            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

			return blnFound;
		}

		private bool setOpItemToSonstigeOp() // aus dem setOpItemToKlappenchirurgie
		{
			// Handles 53.21, 53b.1, 53a.1, 53c.1 and 53.11 in that order, with no sEMAH test. For
			// lAlter above 17 the code's own name is used, otherwise "98.1"; 53.21 keeps its name
			// only without bIsHlm and is renamed "53.11" with it. Every branch raises bIsHlm
			// except 53.21 without bIsHlm and the adult 53c.1 case without 103.1.
			bool blnFound = false;

            // (53.21);(53.23);(53.24);(53.11) 53.21 auch den EMAHs zugeorden
            if (oOpItem.is_Herz("53.21") && !oOpItem.bIsHlm)
            {

                if (oOpItem.lAlter > 17)
                {
                    oOpItem.sItemNameForExport = "53.21";
                }
                else
                {
                    oOpItem.sItemNameForExport = "98.1";
                }
            }
            else if (oOpItem.is_Herz("53b.1"))
            {
                if (oOpItem.lAlter > 17)
                {
                    oOpItem.sItemNameForExport = "53b.1";
                    oOpItem.bIsHlm = true;
                }
                else
                {
                    oOpItem.sItemNameForExport = "98.1";
                    oOpItem.bIsHlm = true;
                }
            }
            else if (oOpItem.is_Herz("53a.1"))
            {
                if (oOpItem.lAlter > 17)
                {
                    oOpItem.sItemNameForExport = "53a.1";
                    oOpItem.bIsHlm = true;
                }
                else
                {
                    oOpItem.sItemNameForExport = "98.1";
                    oOpItem.bIsHlm = true;
                }
            }
            else if (oOpItem.is_Herz("53c.1") && oOpItem.is_Herz("103.1"))
            {
                if (oOpItem.lAlter > 17)
                {
                    oOpItem.sItemNameForExport = "53c.1";
                    oOpItem.bIsHlm = true;
                }
                else
                {
                    oOpItem.sItemNameForExport = "98.1";
                    oOpItem.bIsHlm = true;
                }
            }
            else if (oOpItem.is_Herz("53c.1"))
            {
                if (oOpItem.lAlter > 17)
                {
                    oOpItem.sItemNameForExport = "53c.2";
                }
                else
                {
                    oOpItem.sItemNameForExport = "98.1";
                    oOpItem.bIsHlm = true;
                }
            }
            else if (oOpItem.is_Herz("53.21") && oOpItem.bIsHlm || oOpItem.is_Herz("53.11"))
            {
                if (oOpItem.lAlter > 17)
                {
                    oOpItem.sItemNameForExport = "53.11";
                    oOpItem.bIsHlm = true;
                }
                else
                {
                    oOpItem.sItemNameForExport = "98.1";
                    oOpItem.bIsHlm = true;
                }
            }
            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

			return blnFound;
		}

		// Arrhythmiechirurgie - (311-318,321-328,330)
		// ----------------------------------------------
		private bool setOpItemToArrhythmiechirurgie()
		{
			// Turns a 311.2 to 330.2 code into its .1 name when bIsHlm is set and keeps the .2
			// name otherwise, testing from 311.2 upwards so the lowest code present wins. Example:
			// 315.2 and 322.2 with bIsHlm give "315.1".
			bool blnFound = false;

            // Because && binds tighter than ||, the test passes for lAlter above 17 with empty
            // sEMAH, and for sEMAH "J" or "N" at any lAlter; a null or other sEMAH makes the
            // method return false. The same test recurs in most of the steps below.
            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                // wird in der Ziffern im Spezifikationskatalog unterscheidet sich Ziffern mit HLM und ohne.
                // Bei sonstiger unterscheidet sich lediglich der Wert.
                // Wert 1 ist vorhanden, wenn HLM
                // Wert 2 ist vorhanden, wenn gleichzeitig minimalinvasive

                if (oOpItem.bIsHlm)
                {
                    if (oOpItem.is_Herz("311.2"))
                    {
                        oOpItem.sItemNameForExport = "311.1";
                    }
                    else if (oOpItem.is_Herz("312.2"))
                    {
                        oOpItem.sItemNameForExport = "312.1";
                    }
                    else if (oOpItem.is_Herz("313.2"))
                    {
                        oOpItem.sItemNameForExport = "313.1";
                    }
                    else if (oOpItem.is_Herz("314.2"))
                    {
                        oOpItem.sItemNameForExport = "314.1";
                    }
                    else if (oOpItem.is_Herz("315.2"))
                    {
                        oOpItem.sItemNameForExport = "315.1";
                    }
                    else if (oOpItem.is_Herz("316.2"))
                    {
                        oOpItem.sItemNameForExport = "316.1";
                    }
                    else if (oOpItem.is_Herz("317.2"))
                    {
                        oOpItem.sItemNameForExport = "317.1";
                    }
                    else if (oOpItem.is_Herz("318.2"))
                    {
                        oOpItem.sItemNameForExport = "318.1";
                    }
                    else if (oOpItem.is_Herz("321.2"))
                    {
                        oOpItem.sItemNameForExport = "321.1";
                    }
                    else if (oOpItem.is_Herz("322.2"))
                    {
                        oOpItem.sItemNameForExport = "322.1";
                    }
                    else if (oOpItem.is_Herz("323.2"))
                    {
                        oOpItem.sItemNameForExport = "323.1";
                    }
                    else if (oOpItem.is_Herz("324.2"))
                    {
                        oOpItem.sItemNameForExport = "324.1";
                    }
                    else if (oOpItem.is_Herz("325.2"))
                    {
                        oOpItem.sItemNameForExport = "325.1";
                    }
                    else if (oOpItem.is_Herz("326.2"))
                    {
                        oOpItem.sItemNameForExport = "326.1";
                    }
                    else if (oOpItem.is_Herz("327.2"))
                    {
                        oOpItem.sItemNameForExport = "327.1";
                    }
                    else if (oOpItem.is_Herz("328.2"))
                    {
                        oOpItem.sItemNameForExport = "328.1";
                    }
                    else if (oOpItem.is_Herz("330.2"))
                    {
                        oOpItem.sItemNameForExport = "330.1";
                    }
                }
                else
                {
                    // mit Minimalinvasiv und ohne HLM
                    if (oOpItem.is_Herz("311.2"))
                    {
                        oOpItem.sItemNameForExport = "311.2";
                    }
                    else if (oOpItem.is_Herz("312.2"))
                    {
                        oOpItem.sItemNameForExport = "312.2";
                    }
                    else if (oOpItem.is_Herz("313.2"))
                    {
                        oOpItem.sItemNameForExport = "313.2";
                    }
                    else if (oOpItem.is_Herz("314.2"))
                    {
                        oOpItem.sItemNameForExport = "314.2";
                    }
                    else if (oOpItem.is_Herz("315.2"))
                    {
                        oOpItem.sItemNameForExport = "315.2";
                    }
                    else if (oOpItem.is_Herz("316.2"))
                    {
                        oOpItem.sItemNameForExport = "316.2";
                    }
                    else if (oOpItem.is_Herz("317.2"))
                    {
                        oOpItem.sItemNameForExport = "317.2";
                    }
                    else if (oOpItem.is_Herz("318.2"))
                    {
                        oOpItem.sItemNameForExport = "318.2";
                    }
                    else if (oOpItem.is_Herz("321.2"))
                    {
                        oOpItem.sItemNameForExport = "321.2";
                    }
                    else if (oOpItem.is_Herz("322.2"))
                    {
                        oOpItem.sItemNameForExport = "322.2";
                    }
                    else if (oOpItem.is_Herz("323.2"))
                    {
                        oOpItem.sItemNameForExport = "323.2";
                    }
                    else if (oOpItem.is_Herz("324.2"))
                    {
                        oOpItem.sItemNameForExport = "324.2";
                    }
                    else if (oOpItem.is_Herz("325.2"))
                    {
                        oOpItem.sItemNameForExport = "325.2";
                    }
                    else if (oOpItem.is_Herz("326.2"))
                    {
                        oOpItem.sItemNameForExport = "326.2";
                    }
                    else if (oOpItem.is_Herz("327.2"))
                    {
                        oOpItem.sItemNameForExport = "327.2";
                    }
                    else if (oOpItem.is_Herz("328.2"))
                    {
                        oOpItem.sItemNameForExport = "328.2";
                    }
                    else if (oOpItem.is_Herz("330.2"))
                    {
                        oOpItem.sItemNameForExport = "330.2";
                    }
                }
                // Inside the condition, so an item failing it returns false without the name being
                // read.
                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;

		}

		// TMR Myokardrevitalisation - 53.13 bzw. 53.23
		// ----------------------------------------------
		private bool setOpItemToTMR()
		{
			// 53.13 is named only when bIsHlm is set; 53.23 is named whatever bIsHlm is. An item
			// with 53.13 but neither bIsHlm nor 53.23 is not found here. There is no age or sEMAH
			// test.
			bool blnFound = false;


            if (oOpItem.is_Herz("53.13") && oOpItem.bIsHlm)
            {
                oOpItem.sItemNameForExport = "53.13";
                oOpItem.bIsHlm = true;
            }
            else if (oOpItem.is_Herz("53.23"))
            {
                oOpItem.sItemNameForExport = "53.23";
            }
            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

			return blnFound;

		}


		// E.A. Thoracica OME - (49.1)
		// ------------------------------------
		private bool setOpItemToEAthoracica()
		{

			// Uses the shared age and sEMAH test; 49.1 is named only with bIsHlm set, while 49.2
			// is named on its own. An item with 49.1 but without bIsHlm is left for the following
			// steps.
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.is_Herz("49.1") && oOpItem.bIsHlm)
                {
                    oOpItem.sItemNameForExport = "49.1";
                    oOpItem.bIsHlm = true;
                }
                else if (oOpItem.is_Herz("49.2"))
                {
                    oOpItem.sItemNameForExport = "49.2";
                }

                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;
		}	

		private bool setOpItemToEAabdominalis() 
		{
            // Works like setOpItemToEAthoracica for 48.1 and 48.2, but when the age and sEMAH test
            // fails an item with 48.1 is named "98h.1" here instead of being passed on.
            bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.is_Herz("48.1") && oOpItem.bIsHlm)
                {
                    oOpItem.sItemNameForExport = "48.1";
                    oOpItem.bIsHlm = true;
                }
                else if (oOpItem.is_Herz("48.2"))
                {
                    oOpItem.sItemNameForExport = "48.2";
                }


                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }
            else
            {
                // Only 48.1 is caught in this branch; an item with only 48.2 that fails the test
                // returns false.
                if(oOpItem.is_Herz("48.1"))
                {
                    oOpItem.sItemNameForExport = "98h.1";
                    blnFound = true;
                }
            }

			return blnFound;
		}	

		// ETA - ECLS,  ECLS
		// ------------------------------------
		private bool setOpItemToETA()
		{
			// Uses the shared age and sEMAH test; 200.1 becomes "200.1" with bIsHlm set and
			// "200.2" without.
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.is_Herz("200.1") && oOpItem.bIsHlm)
                {
                    oOpItem.sItemNameForExport = "200.1";
                    oOpItem.bIsHlm = true;
                }
                else if (oOpItem.is_Herz("200.1"))
                {
                    oOpItem.sItemNameForExport = "200.2";
                }
                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;
		}	


		// Assist device
		// ------------------------------------
		private bool setOpItemToAssisteDevice()
		{
			// Uses the shared age and sEMAH test. The codes are tried in the order 54.1, 60a.1,
			// 60b.1, 60c.1, 58a.1, 58.1, 59.1, 60.1 and named with .1 when bIsHlm is set and .2
			// otherwise; 58a.1 comes before 58.1, so an item with both gets a "58a" name.
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.bIsHlm)
                {
                    oOpItem.bIsHlm = true;
                    if (oOpItem.is_Herz("54.1"))
                    {
                        oOpItem.sItemNameForExport = "54.1";
                    }
                    else if (oOpItem.is_Herz("60a.1"))
                    {
                        oOpItem.sItemNameForExport = "60a.1";
                    }
                    else if (oOpItem.is_Herz("60b.1"))
                    {
                        oOpItem.sItemNameForExport = "60b.1";
                    }
                    else if (oOpItem.is_Herz("60c.1"))
                    {
                        oOpItem.sItemNameForExport = "60c.1";
                    }
                    else if (oOpItem.is_Herz("58a.1"))
                    {
                        oOpItem.sItemNameForExport = "58a.1";
                    }
                    else if (oOpItem.is_Herz("58.1"))
                    {
                        oOpItem.sItemNameForExport = "58.1";
                    }
                    else if (oOpItem.is_Herz("59.1"))
                    {
                        oOpItem.sItemNameForExport = "59.1";

                    }
                    else if (oOpItem.is_Herz("60.1"))
                    {
                        oOpItem.sItemNameForExport = "60.1";
                    }
                }
                else
                {
                    // Wenn keine HLM und auch keine Herzkatheteruntersützung

                    if (oOpItem.is_Herz("54.1"))
                    {
                        oOpItem.sItemNameForExport = "54.2";
                    }
                    else if (oOpItem.is_Herz("60a.1"))
                    {
                        oOpItem.sItemNameForExport = "60a.2";
                    }
                    else if (oOpItem.is_Herz("60b.1"))
                    {
                        oOpItem.sItemNameForExport = "60b.2";
                    }
                    else if (oOpItem.is_Herz("60c.1"))
                    {
                        oOpItem.sItemNameForExport = "60c.2";
                    }
                    else if (oOpItem.is_Herz("58a.1"))
                    {
                        oOpItem.sItemNameForExport = "58a.2";
                    }
                    else if (oOpItem.is_Herz("58.1"))
                    {
                        oOpItem.sItemNameForExport = "58.2";
                    }
                    else if (oOpItem.is_Herz("59.1"))
                    {
                        oOpItem.sItemNameForExport = "59.2";
                    }
                    else if (oOpItem.is_Herz("60.1"))
                    {
                        oOpItem.sItemNameForExport = "60.2";
                    }
                    
                }
                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }



			return blnFound;
		}	



		// Schrittmacher-/Defi-Operationen (64-71,61-63,67-75)
		// ------------------------------------
		private bool setOpItemToSchrittmacherDefi()
		{
			// With bIsHlm set, the code is exported as it is; without it, the first digit after
			// the point changes from 1 to 2, e.g. 64.13 gives "64.23" and 67.1 gives "67.2". Codes
			// ending in 3 are tried before those ending in 2, 1 and 0, so an item with 61.11 and
			// 64.13 gets the 64.13 name.
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                // Wenn HLM

                if (oOpItem.bIsHlm)
                {
                    oOpItem.bIsHlm = true;

                    // Within each ending the families are tried as 64, 65, 66, 61, 62, 63; the .10
                    // ending has no 64 or 65 code.
                    if (oOpItem.is_Herz("64.13"))
                    {
                        oOpItem.sItemNameForExport = "64.13";

                    }
                    else if (oOpItem.is_Herz("65.13"))
                    {
                        oOpItem.sItemNameForExport = "65.13";

                    }
                    else if (oOpItem.is_Herz("66.13"))
                    {
                        oOpItem.sItemNameForExport = "66.13";

                    }
                    else if (oOpItem.is_Herz("61.13"))
                    {
                        oOpItem.sItemNameForExport = "61.13";

                    }
                    else if (oOpItem.is_Herz("62.13"))
                    {
                        oOpItem.sItemNameForExport = "62.13";

                    }
                    else if (oOpItem.is_Herz("63.13"))
                    {
                        oOpItem.sItemNameForExport = "63.13";

                    }
                    else if (oOpItem.is_Herz("64.12"))
                    {
                        oOpItem.sItemNameForExport = "64.12";

                    }
                    else if (oOpItem.is_Herz("65.12"))
                    {
                        oOpItem.sItemNameForExport = "65.12";

                    }
                    else if (oOpItem.is_Herz("66.12"))
                    {
                        oOpItem.sItemNameForExport = "66.12";

                    }
                    else if (oOpItem.is_Herz("61.12"))
                    {
                        oOpItem.sItemNameForExport = "61.12";

                    }
                    else if (oOpItem.is_Herz("62.12"))
                    {
                        oOpItem.sItemNameForExport = "62.12";

                    }
                    else if (oOpItem.is_Herz("63.12"))
                    {
                        oOpItem.sItemNameForExport = "63.12";

                    }
                    else if (oOpItem.is_Herz("64.11"))
                    {
                        oOpItem.sItemNameForExport = "64.11";

                    }
                    else if (oOpItem.is_Herz("65.11"))
                    {
                        oOpItem.sItemNameForExport = "65.11";

                    }
                    else if (oOpItem.is_Herz("66.11"))
                    {
                        oOpItem.sItemNameForExport = "66.11";

                    }
                    else if (oOpItem.is_Herz("61.11"))
                    {
                        oOpItem.sItemNameForExport = "61.11";

                    }
                    else if (oOpItem.is_Herz("62.11"))
                    {
                        oOpItem.sItemNameForExport = "62.11";

                    }
                    else if (oOpItem.is_Herz("63.11"))
                    {
                        oOpItem.sItemNameForExport = "63.11";

                    }
                    else if (oOpItem.is_Herz("66.10"))
                    {
                        oOpItem.sItemNameForExport = "66.10";

                    }
                    else if (oOpItem.is_Herz("61.10"))
                    {
                        oOpItem.sItemNameForExport = "61.10";

                    }
                    else if (oOpItem.is_Herz("62.10"))
                    {
                        oOpItem.sItemNameForExport = "62.10";

                    }
                    else if (oOpItem.is_Herz("63.10"))
                    {
                        oOpItem.sItemNameForExport = "63.10";

                    }
                    else if (oOpItem.is_Herz("67.1"))
                    {
                        oOpItem.sItemNameForExport = "67.1";

                    }
                    else if (oOpItem.is_Herz("68.1"))
                    {
                        oOpItem.sItemNameForExport = "68.1";

                    }
                    else if (oOpItem.is_Herz("69.1"))
                    {
                        oOpItem.sItemNameForExport = "69.1";

                    }
                    else if (oOpItem.is_Herz("70.1"))
                    {
                        oOpItem.sItemNameForExport = "70.1";

                    }
                    else if (oOpItem.is_Herz("71.1"))
                    {
                        oOpItem.sItemNameForExport = "71.1";

                    }

                }
                else
                {
                    // wenn kein HLM


                    if (oOpItem.is_Herz("64.13"))
                    {
                        oOpItem.sItemNameForExport = "64.23";

                    }
                    else if (oOpItem.is_Herz("65.13"))
                    {
                        oOpItem.sItemNameForExport = "65.23";

                    }
                    else if (oOpItem.is_Herz("66.13"))
                    {
                        oOpItem.sItemNameForExport = "66.23";

                    }
                    else if (oOpItem.is_Herz("61.13"))
                    {
                        oOpItem.sItemNameForExport = "61.23";

                    }
                    else if (oOpItem.is_Herz("62.13"))
                    {
                        oOpItem.sItemNameForExport = "62.23";

                    }
                    else if (oOpItem.is_Herz("63.13"))
                    {
                        oOpItem.sItemNameForExport = "63.23";

                    }
                    else if (oOpItem.is_Herz("64.12"))
                    {
                        oOpItem.sItemNameForExport = "64.22";

                    }
                    else if (oOpItem.is_Herz("65.12"))
                    {
                        oOpItem.sItemNameForExport = "65.22";

                    }
                    else if (oOpItem.is_Herz("66.12"))
                    {
                        oOpItem.sItemNameForExport = "66.22";

                    }
                    else if (oOpItem.is_Herz("61.12"))
                    {
                        oOpItem.sItemNameForExport = "61.22";

                    }
                    else if (oOpItem.is_Herz("62.12"))
                    {
                        oOpItem.sItemNameForExport = "62.22";

                    }
                    else if (oOpItem.is_Herz("63.12"))
                    {
                        oOpItem.sItemNameForExport = "63.22";

                    }
                    else if (oOpItem.is_Herz("64.11"))
                    {
                        oOpItem.sItemNameForExport = "64.21";

                    }
                    else if (oOpItem.is_Herz("65.11"))
                    {
                        oOpItem.sItemNameForExport = "65.21";

                    }
                    else if (oOpItem.is_Herz("66.11"))
                    {
                        oOpItem.sItemNameForExport = "66.21";

                    }
                    else if (oOpItem.is_Herz("61.11"))
                    {
                        oOpItem.sItemNameForExport = "61.21";

                    }
                    else if (oOpItem.is_Herz("62.11"))
                    {
                        oOpItem.sItemNameForExport = "62.21";

                    }
                    else if (oOpItem.is_Herz("63.11"))
                    {
                        oOpItem.sItemNameForExport = "63.21";

                    }
                    else if (oOpItem.is_Herz("61.10"))
                    {
                        oOpItem.sItemNameForExport = "61.20";

                    }
                    else if (oOpItem.is_Herz("62.10"))
                    {
                        oOpItem.sItemNameForExport = "62.20";

                    }
                    else if (oOpItem.is_Herz("63.10"))
                    {
                        oOpItem.sItemNameForExport = "63.20";

                    }
                    else if (oOpItem.is_Herz("66.10"))
                    {
                        oOpItem.sItemNameForExport = "66.20";

                    }
                    else if (oOpItem.is_Herz("67.1"))
                    {
                        oOpItem.sItemNameForExport = "67.2";

                    }
                    else if (oOpItem.is_Herz("68.1"))
                    {
                        oOpItem.sItemNameForExport = "68.2";

                    }
                    else if (oOpItem.is_Herz("69.1"))
                    {
                        oOpItem.sItemNameForExport = "69.2";

                    }
                    else if (oOpItem.is_Herz("70.1"))
                    {
                        oOpItem.sItemNameForExport = "70.2";

                    }
                    else if (oOpItem.is_Herz("71.1"))
                    {
                        oOpItem.sItemNameForExport = "71.2";

                    }
                }
                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;
		}

		// Organentnahmeen
		// (72, 73, 74,)
		// ------------------------------------
		private bool setOpItemToOrganentnahme()
		{
			// No age, sEMAH or bIsHlm test; 73.1 wins over 72.1, which wins over 74.1.
			bool blnFound = false;

            if (oOpItem.is_Herz("73.1"))
            {
                oOpItem.sItemNameForExport = "73.1";

            }
            else if (oOpItem.is_Herz("72.1"))
            {
                oOpItem.sItemNameForExport = "72.1";

            }
            else if (oOpItem.is_Herz("74.1"))
            {
                oOpItem.sItemNameForExport = "74.1";

            }

            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

            
			return blnFound;
		}


		// 2. Thoraxverschluss 104.1
		// -------------------------------------
		private bool setOpItemToSekThoraxverschluss()
		{
			// Uses the shared age and sEMAH test; 104.1 becomes "104.1" with bIsHlm set and
			// "104.2" without.
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.is_Herz("104.1") && oOpItem.bIsHlm)
                {
                    oOpItem.bIsHlm = true;
                    oOpItem.sItemNameForExport = "104.1";
                }
                else if (oOpItem.is_Herz("104.1"))
                {
                    oOpItem.sItemNameForExport = "104.2";
                }

                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;
		}

		// Rethorakotomie 99.1
		// -------------------------------------
		private bool setOpItemToRethorakotomie()
		{
			// Uses the shared age and sEMAH test; 99.1 becomes "99.1" with bIsHlm set and "99.2"
			// without.
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.is_Herz("99.1") && oOpItem.bIsHlm)
                {
                    oOpItem.bIsHlm = true;
                    oOpItem.sItemNameForExport = "99.1";
                }
                else if (oOpItem.is_Herz("99.1"))
                {
                    oOpItem.sItemNameForExport = "99.2";
                }

                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;
		}


		// Punktionstracheotomie 100.2
		// -------------------------------------
		private bool setOpItemToPunktionstracheotomie()
		{
			// Uses the shared age and sEMAH test and names 100.2 as it is, with no bIsHlm variant.
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.is_Herz("100.2"))
                {
                    oOpItem.sItemNameForExport = "100.2";
                }

                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;
		}

		/// <summary>
		/// Same pattern as setOpItemToPunktionstracheotomie, for 101.2.
		/// </summary>
		private bool setOpItemTochirurgischeTracheotomie()
		{
			bool blnFound = false;

            if (oOpItem.lAlter > 17 && oOpItem.sEMAH == "" || (oOpItem.sEMAH == "J" || oOpItem.sEMAH == "N"))
            {
                if (oOpItem.is_Herz("101.2"))
                {
                    oOpItem.sItemNameForExport = "101.2";
                }

                if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;
            }

			return blnFound;
		}

		/// <summary>
		/// Final fallback. lAlter above 17 gives "102.1" with bIsHlm set, or "102.2" plus an
		/// additional name from setOpItemToextrakardialeEingriffe_Zusatz without it; any other
		/// lAlter gives "98h.1". Every branch assigns a name, so the method always returns true.
		/// </summary>
		private bool setOpItemToextrakardialeEingriffe()
		{
			bool blnFound = false;

            if (oOpItem.lAlter > 17)
            {
                // Wenn Hlm dabei ist immer Hlm-Fall, auch wenn geschriebe EMAH
                // da kostenliste und groupe erste Ziffer geschrieben wird. Dann steht nachher irgendwo Spezailabteilung.
                if (oOpItem.bIsHlm)
                {
                    oOpItem.sItemNameForExport = "102.1";
                    oOpItem.bIsHlm = true;
                }
                else
                {
                    oOpItem.sItemNameForExport = "102.2";
                    // Only the non-HLM adult branch fills sItemNameForExport4; items named "102.1"
                    // or "98h.1" keep whatever value that field already had.
                    setOpItemToextrakardialeEingriffe_Zusatz();
                }
            }
            else
            {
                if (oOpItem.bIsHlm)
                {
                    oOpItem.bIsHlm = true;
                }
                oOpItem.sItemNameForExport = "98h.1";
            }

            if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

			return blnFound;
		}

		/// <summary>
		/// Fills sItemNameForExport4 from the first OPS pattern found in sOpsKodes, in the listed
		/// order; when none matches nothing is written. IndexOf finds a pattern anywhere in the
		/// string, so a pattern also matches longer codes that start with it, e.g. "5-370.0" inside
		/// "5-370.01", and "5-380." matches every code that starts with it.
		/// </summary>
		private void setOpItemToextrakardialeEingriffe_Zusatz()
		{
            // die Prüfung soll der Reihenfolge entsprechen. Üblicherweise sind auch die OPS-Codes in der Auswertung in der Reihenfolge.

            if (oOpItem.sOpsKodes.IndexOf("5-381.02") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.001";
            }
            else if (oOpItem.sOpsKodes.IndexOf("8-852.30") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.002";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-380.") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.003";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-378.07") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.004";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-377.8") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.005";
            }
            else if (oOpItem.sOpsKodes.IndexOf("8-839.3") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.006";
            }
            else if (oOpItem.sOpsKodes.IndexOf("8-839.0") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.007";
            }
            else if (oOpItem.sOpsKodes.IndexOf("8-839.44") > -1)
            {
                // "8-839.44" and "8-839.42" are tested after "8-839.0" and "8-839.3", so an item
                // holding both "8-839.3" and "8-839.44" gets "ZE.006".
                oOpItem.sItemNameForExport4 = "ZE.008";
            }
            else if (oOpItem.sOpsKodes.IndexOf("8-839.42") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.009";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-370.0") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.010";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-372.4") > -1 || oOpItem.sOpsKodes.IndexOf("5-372.5") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.011";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-372.3") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.012";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-370.1") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.013";
            }
            else if (oOpItem.sOpsKodes.IndexOf("8-144.0") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.014";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-344.2") > -1 || oOpItem.sOpsKodes.IndexOf("5-344.11") > -1 || oOpItem.sOpsKodes.IndexOf("5-344.12") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.015";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-340.0") > -1 || oOpItem.sOpsKodes.IndexOf("5-340.0") > -1 || oOpItem.sOpsKodes.IndexOf("5-349.1") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.016";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-546.3") > -1 && (oOpItem.sOpsKodes.IndexOf("5-896.1B") > -1 || oOpItem.sOpsKodes.IndexOf("5-896.2B") > -1 || oOpItem.sOpsKodes.IndexOf("5-986.2X") > -1 || oOpItem.sOpsKodes.IndexOf("5-896.XB") > -1))
            {
                // Tested before the "ZE.017" branch, which also accepts 5-546.3 alone: 5-546.3
                // together with one of the four listed 5-896 or 5-986 codes gives "ZE.019", and
                // 5-546.3 without them gives "ZE.017".
                oOpItem.sItemNameForExport4 = "ZE.019";
            }
            else if (oOpItem.sOpsKodes.IndexOf("5-343.3") > -1 || oOpItem.sOpsKodes.IndexOf("5-343.6") > -1 || oOpItem.sOpsKodes.IndexOf("5-546.3") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.017";
            }
            else if (oOpItem.sOpsKodes.IndexOf("1-632.0") > -1 || oOpItem.sOpsKodes.IndexOf("5-431.20") > -1)
            {
                oOpItem.sItemNameForExport4 = "ZE.018";
            }
		}





		/// <summary>
		/// Names "999" only when is_Herz("999") holds; start later removes operations with that
		/// name. Otherwise it returns false, passing the item to the final step.
		/// </summary>
		private bool setOpItemTo999()
		{
			bool blnFound = false;

			if (oOpItem.is_Herz("999"))
			{
				oOpItem.sItemNameForExport = "999";
			}
			if (oOpItem.sItemNameForExport.Length > 0) blnFound = true;

			return blnFound;
		}

		/// <summary>
		/// Does nothing; it releases no resources and leaves oFallListe as it is.
		/// </summary>
		public void close()
		{
          
		}
	}
}

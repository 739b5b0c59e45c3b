// Tests des Dateimodus: ein Lauf von ThgReport.exe über eine kleine Falldatei, die der Test
// selbst schreibt, und die Regeln, auf denen er ruht (Kopfprüfung und Spalten in clsGetData, OPS-Kodes
// in clsSpezifikationItemKodes, Herz-Items in clsThgReportAuswertungCalculate, die drei Zuweisungen).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ADODB;
using ClosedXML.Excel;
using Tools;
using Xunit;

namespace ThgReport.Tests
{
	public class DateiModusTests
	{
		/// <summary>
		/// Binding flags for the private instance fields and methods that these tests reach by
		/// reflection. A renamed member shows up only at run time, as a null field or method, and
		/// never as a build error.
		/// </summary>
		private const BindingFlags PRIVAT = BindingFlags.NonPublic | BindingFlags.Instance;

		// Je Operation: Fallnummer|PLZ|Entlassungsgrund|Alter in Jahren|OP-Datum|OPS-Kodes (mit Komma)|Name
		private static readonly string[] aFaelle = {
			"F1|10115|01|65|20240105080000|5-361.03|Meier",
			"F1|10115|01|65|20240110080000|5-381.02|Meier",
			"F2|01067|07|70|20240201090000|5-351.02|Schulz",
			"F3|99998|01|50|20240301100000|5-324.31|Wolf",
			"F4|80331|7|10|20240401100000|5-351.02|Kind" };

		/// <summary>
		/// Builds the 137-column header. IK sits at index 0 and RACHS_1 at 29, OPS_01 to OPS_50
		/// take 30 to 79, ICD_01 to ICD_50 take 80 to 129, and OP_ID to Vorname take 130 to 136.
		/// zeile relies on exactly these positions.
		/// </summary>
		private static string kopf()
		{
			string sKopf = "IK;Fallnummer;Patientennummer;Geschlecht;PLZ;Entlassungsgrund;Alter_bei_OP_in_Jahren;Alter_bei_OP_in_Tagen;OP_Datum;" +
				"Notfall_OP;Notfall_nach_PTCA;Anzahl_Voroperationen;Chronische_Lungenerkrankung;Extrakardiale_Arteriopathie;Neurologische_Dysfunktion;" +
				"frühere_Herzoperation;Serum_Kreatinin;Aktive_Endokarditis;Kritischer_praeoperativer_Status;Instabile_Angina;LV_Dysfunktion_eingeschraenkt;" +
				"LV_Dysfunktion_schlecht;Kuerzlicher_Myokardinfarkt;Pulmonale_Hypertonie;Zusatzeingriffe_zur_Bypassoperation;Eingriff_an_der_thorakalen_Aorta;" +
				"Post_Infarkt_VSD;Aristotle_BasicScore;Aristotle_ComprehensiveScore;RACHS_1";
			for (int i = 1; i < 51; i++) sKopf += ";OPS_" + i.ToString("00");
			for (int i = 1; i < 51; i++) sKopf += ";ICD_" + i.ToString("00");
			return sKopf + ";OP_ID;Diabetes;Rhythmus;Euroscore;KCH_Score;Name;Vorname";
		}

		/// <summary>
		/// Turns one pipe-separated entry into a 137-column semicolon line. For
		/// "F1|10115|01|65|20240105080000|5-361.03|Meier" it sets Fallnummer F1, Patientennummer
		/// PF1, PLZ 10115, Entlassungsgrund 01 and age 65. It puts the date at index 8, 5-361.03 at
		/// index 30, OP_ID F1-20240105080000 at 130 and Meier at 135.
		/// </summary>
		private static string zeile(string sOperation)
		{
			string[] aWerte = sOperation.Split('|');
			// Every column starts empty, so the risk, ICD and score columns stay blank, and so
			// does the age in days at index 7.
			string[] aSpalten = Enumerable.Repeat("", 137).ToArray();
			aSpalten[0] = "260100023";
			aSpalten[1] = aWerte[0];
			aSpalten[2] = "P" + aWerte[0];
			aSpalten[3] = "W";
			// PLZ, Entlassungsgrund and age in years go into indexes 4 to 6 in one copy.
			Array.Copy(aWerte, 1, aSpalten, 4, 3);
			aSpalten[8] = aWerte[4];
			string[] aOps = aWerte[5].Split(',');
			// Each comma-separated kode gets its own OPS column from index 30 on. A space after
			// the comma is kept, as with F5 in Falldatei_SpaltenAlterUndVerstorben.
			Array.Copy(aOps, 0, aSpalten, 30, aOps.Length);
			aSpalten[130] = aWerte[0] + "-" + aWerte[4];
			aSpalten[135] = aWerte[6];
			aSpalten[136] = "Vorname";
			return string.Join(";", aSpalten);
		}

		/// <summary>Schreibt die Falldatei faelle.txt in einen leeren Ordner und gibt ihren Pfad zurück.</summary>
		private static string schreibeDatei(string sOrdner, string sKopf, params string[] aOperationen)
		{
			// Each call empties the named folder first, so output and Fehler.txt left by an
			// earlier call with the same name cannot satisfy an assertion.
			sOrdner = Path.Combine(Path.GetTempPath(), "ThgReportDatei", sOrdner);
			if (Directory.Exists(sOrdner)) Directory.Delete(sOrdner, true);
			Directory.CreateDirectory(sOrdner);
			string sDatei = Path.Combine(sOrdner, "faelle.txt");
			// The header comes first, then one line per operation in the given order, in the
			// system's default encoding.
			File.WriteAllLines(sDatei, new[] { sKopf }.Concat(aOperationen.Select(zeile)), System.Text.Encoding.Default);
			return sDatei;
		}

		/// <summary>
		/// Opens Fehler.txt in the given folder; the caller closes it before reading the file back.
		/// </summary>
		private static clsErrorFileAusgabe fehlerDatei(string sOrdner)
		{
			clsErrorFileAusgabe oError = new clsErrorFileAusgabe();
			oError.open(sOrdner, "Fehler.txt");
			return oError;
		}

		/// <summary>
		/// Reads the case file with clsGetData alone, without the specification or any export. It
		/// returns the cases keyed by Fallnummer, together with the text of Fehler.txt.
		/// </summary>
		private static SortedList lesen(string sDatei, out string sFehler)
		{
			string sOrdner = Path.GetDirectoryName(sDatei);
			clsGetData oGetData = new clsGetData { sFileName = sDatei, oError = fehlerDatei(sOrdner) };
			SortedList oFaelle = oGetData.getData();
			// The error file is closed before its text is read back below.
			oGetData.oError.close();
			sFehler = File.ReadAllText(Path.Combine(sOrdner, "Fehler.txt"));
			return oFaelle;
		}

		// setData und ReadExportfields öffnen die Spezifikation unter Application.StartupPath, im Test
		// dem Ordner des Testhosts; daher die Verbindung zur Datei neben ThgReport.exe hier setzen.
		private static ConnectionClass spezifikationOeffnen()
		{
			ConnectionClass oConnection = new ConnectionClass();
			oConnection.Open("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(Programm.sOrdner, "ThgReportSpezifikation.mdb"), "", "", -1);
			return oConnection;
		}

		/// <summary>
		/// Builds the kode lookup without the program's startup. The private connection is set by
		/// reflection, and each of the five item lists gets an empty SortedList before
		/// buildSortedList fills it from the specification.
		/// </summary>
		private static clsSpezifikationItemKodes spezifikation()
		{
			clsSpezifikationItemKodes oKodes = new clsSpezifikationItemKodes { oProgressbar = new clsProgressbar() };
			Type oTyp = typeof(clsSpezifikationItemKodes);
			oTyp.GetField("oConnection", PRIVAT).SetValue(oKodes, spezifikationOeffnen());
			foreach (string sListe in new[] { "Herzchirurgie", "Gefaesse", "Thorax", "AHF_J", "AHF_N" })
			{
				oTyp.GetField("oItemlist" + sListe, PRIVAT).SetValue(oKodes, new SortedList());
				oTyp.GetMethod("buildSortedList", PRIVAT).Invoke(oKodes, new object[] { sListe });
			}
			return oKodes;
		}

		private static clsOpItem operation(long lAlter, string sOpsKodes)
		{
			return new clsOpItem { lAlter = lAlter, sOpsKodes = sOpsKodes, sFallnummer = sOpsKodes };
		}

		/// <summary>
		/// Wraps each operation in its own case keyed "F0", "F1" and so on. SortedList orders these
		/// keys as strings, so "F10" would sort before "F2"; the tests pass at most nine
		/// operations.
		/// </summary>
		private static SortedList fallListe(params clsOpItem[] aOperationen)
		{
			SortedList oFaelle = new SortedList();
			for (int i = 0; i < aOperationen.Length; i++)
			{
				clsFallItem oFall = new clsFallItem();
				oFall.addItem(aOperationen[i]);
				oFaelle.Add("F" + i, oFall);
			}
			return oFaelle;
		}

		/// <summary>
		/// A full program run in file mode. The path follows "X~" in the first argument, and the
		/// results are written next to the case file.
		/// </summary>
		[Fact]
		public void Dateilauf_SchreibtListeMappeUndFehler()
		{
			string sDatei = schreibeDatei("Lauf", kopf(), aFaelle);
			string sOrdner = Path.GetDirectoryName(sDatei);
			// Programm.starten kills the process if it still runs after 60 seconds.
			Programm.starten(60, null, "X~" + sDatei, "1", "", "", "N");

			string[] aListe = File.ReadAllLines(Path.Combine(sOrdner, "ThgListe.txt"));
			Assert.StartsWith("THG_KODE1;THG_KODE2;THG_KODE3;THG_KODEGEFAESS;THG_KODETHORAX;IK;Fallnummer;", aListe[0]);
			// Only the first seven columns are compared: three Herz categories, Gefäße, Thorax, IK
			// and Fallnummer. F1's 5-381.02 gives 102.2 with Gefäße 32.1. F3's 5-324.31 gives
			// 102.2 with Thorax 3.1.
			Assert.Equal(new[] { "31.21;;;;;260100023;F1", "102.2;;;32.1;;260100023;F1", "1.1;;;;;260100023;F2", "102.2;;;;3.1;260100023;F3", "86.1;;;;;260100023;F4" },
				aListe.Skip(1).Select(s => string.Join(";", s.Split(';').Take(7))));
			// F3's PLZ 99998 cannot be assigned, so Fehler.txt holds exactly one line. In it,
			// 20240301100000 is printed as 01.03.2024 10:00:00.
			Assert.Equal(new[] { "PLZ: 99998 konnte nicht zugewiesen werden Patient: [Fallnummer:F3] Wolf, Vorname OP Datum: 01.03.2024 10:00:00" },
				File.ReadAllLines(Path.Combine(sOrdner, "Fehler.txt")));
			Assert.Contains("Item: 31.21 Anzahl: 1", File.ReadAllText(Path.Combine(sOrdner, "ThgReportResult.txt")));
			using (XLWorkbook oMappe = new XLWorkbook(Path.Combine(sOrdner, "ThgReportResult.xlsx")))
			{
				Func<int, string, string> zelle = (iBlatt, sZelle) => oMappe.Worksheet(iBlatt).Cell(sZelle).GetString();
				// 1.1 einmal, verstorben; 102.2 zweimal; 31.21; 86.1 (1-17 Jahre ohne HLM); ZE.001; Gefäße 32.1; Thorax 3.1
				Assert.Equal(new[] { "1", "1", "2", "1", "1", "1", "1", "1" }, new[] { zelle(1, "C3"), zelle(1, "D3"), zelle(1, "C198"), zelle(2, "C78"),
					zelle(5, "K14"), zelle(6, "C6"), zelle(7, "C34"), zelle(8, "C7") });
				// Sheet 17 lists F2, the case with Entlassungsgrund 07, as "Name, Vorname", with
				// its PLZ keeping the leading zero.
				Assert.Equal("Schulz, Vorname", zelle(17, "B2"));
				Assert.Equal("01067", zelle(17, "F2"));
				// Item names on sheets 19 and 21 are zero-padded to seven characters: 32.1 becomes
				// 00032.1, and 3.1 becomes 00003.1.
				Assert.Equal(new[] { "00032.1", "Meier, Vorname" }, new[] { zelle(19, "A2"), zelle(19, "B2") });
				Assert.Equal(new[] { "Wolf, Vorname", "00003.1" }, new[] { zelle(21, "B2"), zelle(21, "S2") });
			}

			// Mit N als 7. Argument: ThgListe.txt, aber keine Mappe.
			sDatei = schreibeDatei("OhneExcel", kopf(), aFaelle);
			Programm.starten(60, null, "X~" + sDatei, "1", "", "", "N", "", "N");
			// Six lines: the header plus one line per operation of aFaelle.
			Assert.Equal(6, File.ReadAllLines(Path.Combine(Path.GetDirectoryName(sDatei), "ThgListe.txt")).Length);
			Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(sDatei), "ThgReportResult.xlsx")));
		}

		/// <summary>
		/// Drives the window itself: btStart_Click is invoked by reflection on a shown
		/// frmThgReport, with the path typed into tbPfad.
		/// </summary>
		[Fact]
		public void Fenster_StartWertetDieEingetippteDateiAus()
		{
			// Im Test ist Application.StartupPath der Ordner des Testhosts: die Spezifikation dorthin, wie neben ThgReport.exe.
			string sSpezifikation = Path.Combine(Application.StartupPath, "ThgReportSpezifikation.mdb");
			// Overwrites any earlier copy; the finally block removes it again.
			File.Copy(Path.Combine(Programm.sOrdner, "ThgReportSpezifikation.mdb"), sSpezifikation, true);
			frmThgReport oFenster = new frmThgReport("", "", "", "", "", "", "");
			Type oTyp = typeof(frmThgReport);
			// The window's export path, with backslashes turned into slashes for the Path calls
			// below. It is deleted first so the check for an untouched folder can fail.
			string sErgebnisse = ((string)oTyp.GetField("sExportPath", PRIVAT).GetValue(oFenster)).Replace('\\', '/');
			if (Directory.Exists(sErgebnisse)) Directory.Delete(sErgebnisse, true);
			TextBox tbPfad = (TextBox)oTyp.GetField("tbPfad", PRIVAT).GetValue(oFenster);
			Action start = () => oTyp.GetMethod("btStart_Click", PRIVAT).Invoke(oFenster, new object[] { oFenster, EventArgs.Empty });
			try
			{
				oFenster.Show();
				// Eine Datei, die es nicht gibt: die Meldung (schließt der Timer), nichts wird geschrieben.
				string sMeldung = null;
				Timer oTimer = new Timer { Interval = 300 };
				// The message box blocks btStart_Click. Its modal loop lets this timer tick, and
				// the tick records the title of the first modal form and closes it, so start()
				// returns.
				oTimer.Tick += (o, e) => { foreach (Form f in Application.OpenForms) if (f.Modal) { sMeldung = f.Text; f.Close(); break; } };
				oTimer.Start();
				tbPfad.Text = Path.Combine(Path.GetTempPath(), "ThgReportDatei", "fehlt.txt");
				start();
				oTimer.Stop();
				Assert.Equal("DGTHG - Leistungsstatistik", sMeldung);
				Assert.False(Directory.Exists(sErgebnisse));

				// The same five operations as in the file run, now through the window. The first
				// column must match that run.
				tbPfad.Text = schreibeDatei("Fenster", kopf(), aFaelle);
				start();
				Assert.Equal(new[] { "31.21", "102.2", "1.1", "102.2", "86.1" }, File.ReadAllLines(Path.Combine(sErgebnisse, "ThgListe.txt")).Skip(1).Select(s => s.Split(';')[0]));
				Assert.True(File.Exists(Path.Combine(sErgebnisse, "ThgReportResult.xlsx")));
			}
			finally
			{
				// Runs even when an assertion fails, so the specification copy and the result
				// folder do not leak into later tests.
				oFenster.Close();
				File.Delete(sSpezifikation);
				if (Directory.Exists(sErgebnisse)) Directory.Delete(sErgebnisse, true);
			}
		}

		[Fact]
		public void Kopf_FehlendeSpalteGibtFehlerUndKeineFaelle()
		{
			// Renaming PLZ keeps 137 columns, so only the name check can reject this header.
			string sDatei = schreibeDatei("Kopf", kopf().Replace(";PLZ;", ";Postleitzahl;"), aFaelle);
			Programm.starten(60, null, "X~" + sDatei, "1", "", "", "N");
			string sOrdner = Path.GetDirectoryName(sDatei);
			// The BOM and the line breaks are trimmed, so the message is compared alone.
			Assert.Equal("Headerspalte PLZ nicht vorhanden", File.ReadAllText(Path.Combine(sOrdner, "Fehler.txt")).Trim('\uFEFF', '\r', '\n'));
			Assert.False(File.Exists(Path.Combine(sOrdner, "ThgListe.txt")));

			string sFehler;
			// One renamed OPS column is enough for an empty result and a message naming OPS_07.
			Assert.Empty(lesen(schreibeDatei("Kopf", kopf().Replace(";OPS_07;", ";OPS7;"), aFaelle), out sFehler));
			Assert.Contains("Headerspalte OPS_07 nicht vorhanden", sFehler);
			// A three-column header yields no cases either; its message is not checked.
			Assert.Empty(lesen(schreibeDatei("Kopf", "IK;Fallnummer;PLZ", aFaelle), out sFehler));
		}

		[Fact]
		public void Falldatei_SpaltenAlterUndVerstorben()
		{
			string sFehler;
			// F5 adds a second kode after a comma, to test splitting, trimming and case.
			SortedList oFaelle = lesen(schreibeDatei("Spalten", kopf(), aFaelle.Concat(new[] { "F5|20095|01|40|20240501100000|5-361.03, 5-896.1b|Lang" }).ToArray()), out sFehler);
			// One case per Fallnummer; F1's two operations sit in the same case, in file order.
			Assert.Equal(new[] { "F1", "F2", "F3", "F4", "F5" }, oFaelle.Keys.Cast<string>());
			clsFallItem oFall = (clsFallItem)oFaelle["F1"];
			Assert.Equal(new[] { "5-361.03", "5-381.02" }, oFall.oOperationen.Values.Cast<clsOpItem>().Select(o => o.sOpsKodes));
			clsOpItem oOp = (clsOpItem)((clsFallItem)oFaelle["F2"]).oOperationen.GetByIndex(0);
			Assert.Equal(new object[] { "01067", 70L, "J", "Schulz", "Vorname", "F2-20240201090000" }, new object[] { oOp.sPLZ, oOp.lAlter, oOp.sVerstorben, oOp.sName, oOp.sVorname, oOp.sOPID });
			// The import string has 135 fields, not the 137 columns written.
			Assert.Equal(135, oOp.sImportString.Split(';').Length);
			// Entlassungsgrund 7 without a leading zero also counts as deceased, while F1's 01
			// does not.
			Assert.Equal("J", ((clsOpItem)((clsFallItem)oFaelle["F4"]).oOperationen.GetByIndex(0)).sVerstorben);
			Assert.Equal("N", ((clsOpItem)oFall.oOperationen.GetByIndex(0)).sVerstorben);
			// The two columns 5-361.03 and " 5-896.1b" come back trimmed, upper-cased and joined
			// by a semicolon.
			Assert.Equal("5-361.03;5-896.1B", ((clsOpItem)((clsFallItem)oFaelle["F5"]).oOperationen.GetByIndex(0)).sOpsKodes);

			// Ein Kopf mit AHF hat in Spalte 135 die EMAH-Angabe, der Name folgt eine Spalte später.
			oFaelle = lesen(schreibeDatei("Spalten", kopf().Replace(";Name;", ";AHF;"), aFaelle[2]), out sFehler);
			oOp = (clsOpItem)((clsFallItem)oFaelle["F2"]).oOperationen.GetByIndex(0);
			// The row still has Schulz at 135 and Vorname at 136. Under the AHF header, sEMAH
			// therefore takes Schulz and the name takes Vorname.
			Assert.Equal(new[] { "Schulz", "Vorname" }, new[] { oOp.sEMAH, oOp.sName });
		}

		[Fact]
		public void OpsKodes_GanzeKodesZaehlenUndKode2()
		{
			clsSpezifikationItemKodes oKodes = spezifikation();
			SortedList oHerz = (SortedList)typeof(clsSpezifikationItemKodes).GetField("oItemlistHerzchirurgie", PRIVAT).GetValue(oKodes);
			clsSpezifikationsItem oMitKode2 = new clsSpezifikationsItem { sName = "T.1" };
			// A '#' joins kodes that must all occur. T.1 is hit for "5-351.02;5-361.03" but not in
			// the first call, which lacks 5-351.02.
			oMitKode2.aKodesListe.Add("5-351.02#5-361.03");
			oHerz.Add("T.1", oMitKode2);

			// setSpezifikationsitemsToSortedList takes its argument by ref, so the lambda first
			// copies it into a local.
			Func<string, clsOpItem> zuordnen = sOps => { clsOpItem o = operation(65, sOps); oKodes.setSpezifikationsitemsToSortedList(ref o); return o; };
			clsOpItem oOp = zuordnen("5-361.03;5-381.02;5-324.31;5-361.03");
			// 5-361.03 appears twice and counts twice. 5-381.02 and 5-324.31 add no Herz item;
			// they add only 32.1 under Gefäße and 3.1 under Thorax.
			Assert.Equal(2, oOp.oItemTrefferHerzchirurgie["31.21"]);
			Assert.Equal(new object[] { "31.21" }, oOp.oItemTrefferHerzchirurgie.Keys.Cast<object>());
			Assert.Equal(new object[] { "32.1" }, oOp.oItemTrefferGefaesse.Keys.Cast<object>());
			Assert.Equal(new object[] { "3.1" }, oOp.oItemTrefferThorax.Keys.Cast<object>());
			// Only whole kodes match: a shorter prefix, a longer kode and a kode cut before the
			// dot all miss.
			Assert.Empty(zuordnen("5-361.0;5-361.031;5-381").oItemTrefferHerzchirurgie);
			Assert.Equal(new object[] { "1.1", "31.21", "T.1" }, zuordnen("5-351.02;5-361.03").oItemTrefferHerzchirurgie.Keys.Cast<object>());
			Assert.Equal(new object[] { "31.11", "36.11" }, zuordnen("5-363.4").oItemTrefferHerzchirurgie.Keys.Cast<object>());
			// Adding 5-986 to 5-363.4 turns 31.11 and 36.11 into 31.12 and 36.12.
			Assert.Equal(new object[] { "31.12", "36.12" }, zuordnen("5-363.4;5-986").oItemTrefferHerzchirurgie.Keys.Cast<object>());
		}

		[Fact]
		public void HerzItems_NachKodesUndAlter()
		{
			clsSpezifikationItemKodes oKodes = spezifikation();
			clsOpItem[] aOps = { operation(65, "5-361.03"), operation(65, "5-361.03;5-351.02"), operation(65, "5-351.02"), operation(10, "5-351.02"),
				operation(65, "5-381.02"), operation(10, "5-381.02"), operation(65, "5-351.02"), operation(65, "5-546.3;5-896.1B"), operation(65, "") };
			aOps[6].sEMAH = "J";
			foreach (clsOpItem oOp in aOps)
			{
				// A foreach variable cannot be passed by ref, hence the copy. The array keeps its
				// own objects, which the assertions below read.
				clsOpItem o = oOp;
				oKodes.setSpezifikationsitemsToSortedList(ref o);
			}
			// Aortenchirurgie, minimalinvasiv (Item 105)
			aOps[8].oItemTrefferHerzchirurgie.Add("27.1", 1);
			// This operation has no kodes, so these two hand-set hits alone decide its item.
			aOps[8].oItemTrefferHerzchirurgie.Add("105", 1);
			clsThgReportAuswertungCalculate oCalculate = new clsThgReportAuswertungCalculate { oProgressbar = new clsProgressbar(), oFallListe = fallListe(aOps) };
			oCalculate.start();
			// Traced pairs: 5-351.02 gives 1.1 at age 65 and 86.1 at age 10, and 86.1 at 65 with
			// sEMAH J. 5-381.02 gives 102.2 at 65 and 98h.1 at 10. 5-361.03 with 5-351.02 gives
			// 31.4, and 27.1 with 105 gives 27.2.
			Assert.Equal(new[] { "31.21", "31.4", "1.1", "86.1", "102.2", "98h.1", "86.1", "102.2", "27.2" }, aOps.Select(o => o.sItemNameForExport));
			Assert.Equal("ZE.001", aOps[4].sItemNameForExport4);
			Assert.Equal("ZE.019", aOps[7].sItemNameForExport4);
			// At age 10, 5-381.02 gets no second item, while at 65 it gets ZE.001.
			Assert.Equal("", aOps[5].sItemNameForExport4);
		}

		[Fact]
		public void Zuweisung_GefaesseThoraxHerzUndExportfehler()
		{
			clsThgReportAuswertung_ReadExportfields oExport = new clsThgReportAuswertung_ReadExportfields { oProgressbar = new clsProgressbar() };
			typeof(clsThgReportAuswertung_ReadExportfields).GetField("oConnection", PRIVAT).SetValue(oExport, spezifikationOeffnen());
			// readLists fills the result lists from the specification; the three assignment runs
			// below add their operations to these same lists.
			typeof(clsThgReportAuswertung_ReadExportfields).GetMethod("readLists", PRIVAT).Invoke(oExport, null);
			Func<SortedList, string, int> anzahl = (oListe, sItem) => ((clsExportItem)oListe[sItem]).aOpItemListe.Count;

			// Gefäße: je Gruppe das erste Item (17.1 vor 7.1), 32.1 aus Gruppe 2 zusätzlich und als Kennung.
			clsOpItem oGefaess = operation(65, "");
			foreach (string sItem in new[] { "7.1", "17.1", "32.1" }) oGefaess.oItemTrefferGefaesse.Add(sItem, 1);
			// Thorax: nur das erste Item der Reihenfolge (9.1 vor 3.1).
			clsOpItem oThorax = operation(65, "");
			foreach (string sItem in new[] { "3.1", "9.1" }) oThorax.oItemTrefferThorax.Add(sItem, 1);
			// 52.11 mit 52.12 zählt unter 52.1
			clsOpItem oGefaess52 = operation(65, "");
			foreach (string sItem in new[] { "52.11", "52.12" }) oGefaess52.oItemTrefferGefaesse.Add(sItem, 1);
			SortedList oFaelle = fallListe(oGefaess, oThorax, oGefaess52);
			new clsThgReportAuswertung_SetItems_Gefaesse { oProgressbar = new clsProgressbar(), oSL_Faelle = oFaelle, oSL_Result = oExport.oResultList_Gefaesse }.start();
			new clsThgReportAuswertung_SetItems_Thorax { oProgressbar = new clsProgressbar(), oSL_Faelle = oFaelle, oSL_Result = oExport.oResultList_Thorax }.start();
			// 7.1 gets nothing because 17.1 comes first. 52.11 and 52.12 together count once,
			// under 52.1.
			Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { anzahl(oExport.oResultList_Gefaesse, "17.1"), anzahl(oExport.oResultList_Gefaesse, "7.1"), anzahl(oExport.oResultList_Gefaesse, "32.1"), anzahl(oExport.oResultList_Gefaesse, "52.1") });
			// 32.1 becomes oGefaess's Gefäß marker even though 17.1 is counted. The Thorax run
			// leaves oGefaess without a Thorax item.
			Assert.Equal(new[] { "32.1", "", "9.1" }, new[] { oGefaess.sItemNameForExport_Gefaess, oGefaess.sItemNameForExport_Thorax, oThorax.sItemNameForExport_Thorax });
			Assert.Equal(new[] { 1, 0 }, new[] { anzahl(oExport.oResultList_Thorax, "9.1"), anzahl(oExport.oResultList_Thorax, "3.1") });

			// Herz: Haupt-Item und weitere Items; ein Item ohne Exportzeile kommt zu NICHT_ZUGEORDNET.
			string sOrdner = Path.GetDirectoryName(schreibeDatei("Zuweisung", ""));
			clsErrorFileAusgabe oError = fehlerDatei(sOrdner);
			clsOpItem[] aOps = { operation(65, ""), operation(65, ""), operation(65, "") };
			aOps[0].sItemNameForExport = "102.2";
			aOps[0].sItemNameForExport4 = "ZE.001";
			aOps[1].sItemNameForExport = "77.7";
			new clsThgReportAuswertung_Herz { oProgressbar = new clsProgressbar(), oError = oError, oDataList = fallListe(aOps), oListeExportItems = oExport.oResultList_Herz }.start();
			// aOps[0] counts under both 102.2 and ZE.001, and aOps[1] under NICHT_ZUGEORDNET. The
			// total of three shows that aOps[2], with no item, lands in no list.
			Assert.Equal(new[] { 1, 1, 1 }, new[] { "102.2", "ZE.001", "NICHT_ZUGEORDNET" }.Select(s => anzahl(oExport.oResultList_Herz, s)));
			Assert.Equal(3, oExport.oResultList_Herz.Values.Cast<clsExportItem>().Sum(o => o.aOpItemListe.Count));

			// Export in einen Ordner, den es nicht gibt: false, der Fehler steht in Fehler.txt.
			clsThgReportAuswertungToExcel oExcel = new clsThgReportAuswertungToExcel(1) { oProgressbar = new clsProgressbar(), oError = oError,
				sExportPfad = Path.Combine(sOrdner, "fehlt"), oResultList_Herz = oExport.oResultList_Herz, oResultList_Gefaesse = oExport.oResultList_Gefaesse, oResultList_Thorax = oExport.oResultList_Thorax };
			// The same oError collects both the Herz message and the export failure, so both
			// appear in one Fehler.txt once it is closed.
			Assert.False(oExcel.start());
			oError.close();
			string sFehler = File.ReadAllText(Path.Combine(sOrdner, "Fehler.txt"));
			Assert.Contains("Kein Exportitem für Item 77.7", sFehler);
			Assert.Contains("Fehler beim Export an Excel", sFehler);
		}
	}
}

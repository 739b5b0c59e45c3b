// Tests der Bibliotheken, wie ein Aufrufer sie nutzt: Fehlersammler clsErrorData, QIMS-Record-Sets
// (QimsDataConnection über __clsGetQimsData), clsFunctions, MyAdoRecordSetClass, Steuerelemente und Dialoge.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QimsDataConnection;
using Tools;
using Xunit;

namespace ThgReport.Tests
{
	/// <summary>
	/// Each test builds its own SQLite or ini file under the temp folder and checks results as
	/// joined strings, so one assertion covers a whole result.
	/// </summary>
	public class BibliothekenTests
	{
		// Legt eine SQLite-Datei aus einer SQL-Datei des Projekts an, dazu weitere Anweisungen des Tests.
		private static string datenbank(string sDatei, string sSqlDatei, string sSql)
		{
			// All tests of this class share this folder; fehlerDatei writes QimsFehler.txt into it
			// as well.
			string sOrdner = Path.Combine(Path.GetTempPath(), "BibliothekenTests");
			Directory.CreateDirectory(sOrdner);
			string sPfad = Path.Combine(sOrdner, sDatei);
			// Removes a file left by an earlier run, so the script starts on an empty database;
			// File.Delete does not throw when the file is missing.
			File.Delete(sPfad);
			// The project SQL file is read relative to Programm.sWurzel and the test's statements
			// are appended after it, so they can insert into tables the file creates; with
			// sSqlDatei null only sSql runs.
			Programm.abfragen(sPfad, (sSqlDatei == null ? "" : File.ReadAllText(Path.Combine(Programm.sWurzel, sSqlDatei))) + sSql);
			return sPfad;
		}

		private static string abfragen(string sPfad, string sSql)
		{
			// Each row gets a trailing ";" and the rows are concatenated, e.g. rows "a" and "b"
			// give "a;b;".
			return string.Concat(Programm.abfragen(sPfad, sSql).Select(s => s + ";"));
		}

		[Fact]
		public void FehlerSammlerSchreibtZeilenUndZusammenfassung()
		{
			string sPfad = datenbank("Fehler.mdb", "Tools/data_error.sql", "");
			clsErrorData oFehler = new clsErrorData();
			// vor open(): nichts wird geschrieben, nichts geworfen, gezählt wird trotzdem
			oFehler.WriteError("5001", "1", "1", "F", "", "", "0", "x");
			oFehler.close();
			oFehler = new clsErrorData();
			// The later query reads sPfad, so the collector must reach Fehler.mdb from the folder
			// with a trailing "/" and the name without extension.
			oFehler.sDatabasePath = Path.GetDirectoryName(sPfad) + "/";
			oFehler.sDatabaseName = "Fehler";
			oFehler.open();
			oFehler.WriteError("1008", "260100106", "4711", "PLZ", "", "leer", "3", "fall.csv");
			oFehler.WriteError("1008", "260100106", "4712", "PLZ", "", "leer", "4", "fall.csv");
			oFehler.WriteError("1999", "260100106", "4711", "Fallnummer", "4711", "", "5", "fall.csv");
			oFehler.WriteError("1999", "260100106", "4711", "Fallnummer", "4711", "", "6", "fall.csv");
			// "0001" is a code with leading zeros; the stored row below shows it as 1.
			oFehler.WriteError("0001", "260100106", "4713", "Name", "?", "", "7", "fall.csv");
			// "77x" is no number; its row below is stored under code 9999 instead.
			oFehler.WriteError("77x", "260100106", "4714", "Feld", "w", "", "8", "ops.csv");
			oFehler.WriteError("6000", "260100106", "4715", "Feld", "w", "", "9", "ops.csv");
			string s = oFehler.getErrorAsString();
			oFehler.close();

			string n = Environment.NewLine;
			// Each summary line starts with a count left-aligned in a column of 10 characters.
			// Both 1008 calls count as 2, and both 1999 calls likewise. 6000 and 9999 have no
			// description text. A detail line for code 1999 follows with IK and case number.
			Assert.Equal("1         Nicht lesbare Sonderzeichen in Datenzeile" + n
				+ "2         fall.csv: PLZ leer" + n
				+ "2         fall.csv: Mehrfach vorkommende Fallnummern, diese werden nicht importiert" + n
				+ "1         keine Fehlerbeschreibung hinterlegt!" + n
				+ "1         keine Fehlerbeschreibung hinterlegt!" + n
				+ "1         fall.csv: mehrfach vorkommende Fallnummern (diese Fälle wurden nicht importiert!" + n
				+ "          IK: 260100106 Fallnummer: 4711" + n, s);
			// Rows come back in call order by ID. Under 9999 the case number and field are empty,
			// but the line and file are kept.
			Assert.Equal("1008|4711|PLZ|3|fall.csv;1008|4712|PLZ|4|fall.csv;1999|4711|Fallnummer|5|fall.csv;1999|4711|Fallnummer|6|fall.csv;"
				+ "1|4713|Name|7|fall.csv;9999|||8|ops.csv;6000|4715|Feld|9|ops.csv;",
				abfragen(sPfad, "SELECT ErrorKode, [KH-internes-Kennzeichen], ImportFeld, Zeile, File FROM data_error ORDER BY ID"));
			// The Hinweis text of the 9999 row names the FormatException and holds the original
			// arguments between '#' marks.
			Assert.Contains("FormatException", abfragen(sPfad, "SELECT Hinweis FROM data_error WHERE ErrorKode = 9999"));
			Assert.Contains("#4714##Feld##w#", abfragen(sPfad, "SELECT Hinweis FROM data_error WHERE ErrorKode = 9999"));
		}

		private static string qimsDatenbank(string sSql)
		{
			// The QIMS tables and base rows come from qims.sql; sSql adds rows for one test.
			return datenbank("qims.db", "stubs/Advantage.Data.Provider/qims.sql", sSql);
		}

		private static clsErrorFileAusgabe fehlerDatei()
		{
			clsErrorFileAusgabe oDatei = new clsErrorFileAusgabe();
			oDatei.open(Path.Combine(Path.GetTempPath(), "BibliothekenTests"), "QimsFehler.txt");
			return oDatei;
		}

		[Fact]
		public void QimsDatenFaelleMitOpsKodesUndAnfang()
		{
			// getData needs the database path, date range, progress bar and error output set
			// first; only cases inside 2025-01-01 to 2026-12-31 appear below.
			__clsGetQimsData oQims = new __clsGetQimsData();
			oQims.sDatabasePfad = qimsDatenbank("");
			oQims.dtStart = new DateTime(2025, 1, 1);
			oQims.dtEnd = new DateTime(2026, 12, 31);
			oQims.oProgressbar = new clsProgressbar();
			oQims.oError = fehlerDatei();
			SortedList oFaelle = oQims.getData();
			oQims.close();
			oQims.oError.close();

			string s = "";
			foreach (DictionaryEntry oFall in oFaelle)
			{
				clsFallItem oFallItem = (clsFallItem)oFall.Value;
				// One line per case: key, trimmed name, deceased flag, then each operation as
				// key=OPS codes/earlier operations/age.
				s += oFall.Key + " " + oFallItem.sName.Trim() + " " + oFallItem.sVerstorben + ":";
				foreach (DictionaryEntry oOp in oFallItem.oOperationen)
				{
					s += " " + oOp.Key + "=" + ((clsOpItem)oOp.Value).sOpsKodes + "/" + ((clsOpItem)oOp.Value).iAnzahlVorOp + "/" + ((clsOpItem)oOp.Value).lAlter;
				}
				s += "\n";
			}
			// Case keys are 18 digits. An operation key is a start time yyyyMMddHHmm plus a
			// suffix, e.g. 202511050800-1 for 2025-11-05 08:00. Schmidt's second operation is -2
			// with one earlier operation. Weber's two codes are joined by ";".
			Assert.Equal("000010012025000005 Müller N: 202511050800-1=5-351.02/0/75\n"
				+ "000010012026000001 Müller N: 202602120830-2=5-361.03/1/75\n"
				+ "000010022026000002 Schmidt J: 202605200915-1=5-351.02/0/63 202605221400-2=5-381.02/1/63\n"
				+ "000010032026000003 Weber N: 202609031000-1=5-381.02;5-361.03/0/78\n"
				+ "000010042026000004 Fischer N: 202612140745-1=5-324.31/0/55\n", s);
		}

		[Fact]
		public void QimsRecordSetsZeitenIabpUndFehlerwege()
		{
			clsQimsDataAdapter oAdapter = new clsQimsDataAdapter();
			oAdapter.sDatabasePfad = "/gibt/es/nicht.db";
			// A missing file makes openAdoDbConnection return false rather than throw.
			Assert.False(oAdapter.openAdoDbConnection());

			// eine Operation ohne OP-Anfang (alte Zeit aus qs_tx1), mit fehlerhaftem Ende und ungemapptem Quadra-Kode
			oAdapter.sDatabasePfad = qimsDatenbank(
				"INSERT INTO qs_op (RELAKEY, OP_DATUM, OP_ANF, OP_ENDE) VALUES ('0000100420260000040000000002', '2026-12-20', '0,00', '25,10');"
				+ "INSERT INTO qs_tx1 (RELAKEY, T1, T2) VALUES ('0000100420260000040000000002', '6,15', '9,00');"
				+ "INSERT INTO qs_leall (RELAKEY, OPS_301, LE_QC, OPS_VER) VALUES ('0000100420260000040000000002', '', '99,99', '2026');"
				// eine ohne OP-Zeiten, ihre erste Prozedur mit Seitenweißer Abrechnung
				+ "INSERT INTO qs_op (RELAKEY, OP_DATUM, OP_ANF, OP_ENDE) VALUES ('0000100420260000040000000003', '2026-12-21', NULL, NULL);"
				+ "INSERT INTO qs_tx1 (RELAKEY, T1, T2) VALUES ('0000100420260000040000000003', '7,05', '8,10');"
				+ "INSERT INTO qs_leall (RELAKEY, OPS_301, LE_QC, OPS_VER, SE_FP) VALUES ('0000100420260000040000000003', '5-000.00', '', '2026', 'J'),"
				+ " ('0000100420260000040000000003', '5-351.02', '35,10', '2026', 'N');");
			Assert.True(oAdapter.openAdoDbConnection());
			clsErrorFileAusgabe oDatei = fehlerDatei();
			dbOperationen oOp = new dbOperationen();
			oOp.Connection = oAdapter.oAdoDbConnection;
			oOp.oErrorFileAusgabe = oDatei;
			oOp.init();
			oOp.Index = "OP_DATUM";
			// In OP_DATUM order the first record is the 2025-11-05 operation from qims.sql, 08:00
			// to 10:30.
			Assert.Equal(new DateTime(2025, 11, 5, 8, 0, 0), oOp.getOPAnfang());
			Assert.Equal(new DateTime(2025, 11, 5, 10, 30, 0), oOp.getOPEnde());
			while (oOp.Fields["RELAKEY"].Value.ToString() != "0000100420260000040000000002")
			{
				oOp.MoveNext();
			}
			// OP_ANF '0,00' counts as missing, so the start comes from T1 '6,15' of qs_tx1, i.e.
			// 06:15, written as yyyyMMddHHmm.
			Assert.Equal("202612200615", oOp.getOPAnfangString());
			Assert.Equal(new DateTime(2026, 12, 20, 6, 15, 0), oOp.getOPAnfang());
			// OP_ENDE '25,10' is no valid time; the end becomes 23:59 of the same day and the
			// error file gets the line checked below.
			Assert.Equal(new DateTime(2026, 12, 20, 23, 59, 0), oOp.getOPEnde());
			// An empty OPS_301 gives an empty code string.
			Assert.Equal("", oOp.getOPSKodes(false));
			oOp.MoveNext();
			// With OP_ANF and OP_ENDE both NULL, start and end come from T1 '7,05' and T2 '8,10'.
			Assert.Equal(new DateTime(2026, 12, 21, 7, 5, 0), oOp.getOPAnfang());
			Assert.Equal(new DateTime(2026, 12, 21, 8, 10, 0), oOp.getOPEnde());
			Assert.True(oOp.isOpsKode("5-351.02;"));
			// LE_QC '35,10' is matched as "35.10;", comma turned to dot. The error line for
			// '99,99' also shows 99.99.
			Assert.True(oOp.isQuadra("35.10;"));

			dbBase oBase = new dbBase();
			oBase.Connection = oAdapter.oAdoDbConnection;
			oBase.init();
			oBase.Index = "EBFA_NR";
			Assert.True(oBase.MySeek(new object[] { "000010022026000002" }, ADODB.SeekEnum.adSeekFirstEQ));
			// Schmidt's case has an IABP time of 2026-05-20 14:00.
			Assert.Equal(new DateTime(2026, 5, 20, 14, 0, 0), oBase.getIABP());
			Assert.True(oBase.MySeek(new object[] { "000010012026000001" }, ADODB.SeekEnum.adSeekFirstEQ));
			// A case without IABP yields DateTime with zero ticks.
			Assert.Equal(new DateTime(0), oBase.getIABP());
			// Recordsets close before the connection, and the error file closes before it is read
			// below.
			oOp.Close();
			oBase.Close();
			oAdapter.closeAdoDbConnection();
			oDatei.close();

			string sFehler = File.ReadAllText(Path.Combine(Path.GetTempPath(), "BibliothekenTests", "QimsFehler.txt"));
			// Relakey and "Uhrzeit" run together without a space in the expected text.
			Assert.Contains("OP-Zeit fehlerhaft Relakey: 0000100420260000040000000002Uhrzeit : 25 - 10 geändert auf 23:59 Uhr", sFehler);
			Assert.Contains("Kode: 99.99 Version: 2026 ist nicht gemappt in der Datei qs_quops.dbf", sFehler);
		}

		[Fact]
		public void MyAdoRecordSetHilfen()
		{
			// 'O''Brien' stores a single quote. The NULLs in text, integer, real and date columns
			// test the SQL rendering below.
			string sPfad = datenbank("rs.db", null, "CREATE TABLE t (ID INTEGER, Name TEXT, Zahl INTEGER, Betrag REAL, Datum DATETIME);"
				+ "INSERT INTO t VALUES (2, 'O''Brien', NULL, 1.5, '2026-05-20 14:00:00'), (1, NULL, 42, NULL, NULL); CREATE INDEX t_ID ON t (ID);");
			ADODB.ConnectionClass oCon = new ADODB.ConnectionClass();
			oCon.Open("Data Source=" + sPfad, "", "", -1);
			MyAdoRecordSetClass oRs = new MyAdoRecordSetClass();
			oRs.Open("t", oCon, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockReadOnly, 2);
			// IsField compares names case-sensitively: "name" is not found.
			Assert.True(oRs.IsField("Name"));
			Assert.False(oRs.IsField("name"));
			// The first row in file order (ID 2) is current after Open. Numbers are bare, text and
			// date are quoted with ' doubled, and NULL is written as null.
			Assert.Equal("2,'O''Brien',null,1.5,'2026-05-20 14:00:00'", oRs.GetValuesAsSqlString());
			Assert.True(oRs.IsDBNull("Zahl"));
			Assert.False(oRs.IsDBNull("Name"));
			oRs.Index = "ID";
			Assert.True(oRs.MySeek(new object[] { 1 }, ADODB.SeekEnum.adSeekFirstEQ));
			// A NULL text column gives '', while NULL number, real and date give null.
			Assert.Equal("1,'',42,null,null", oRs.GetValuesAsSqlString());
			Assert.False(oRs.MySeek(new object[] { 3 }, ADODB.SeekEnum.adSeekFirstEQ));
			// A failed seek leaves the recordset at EOF.
			Assert.True(oRs.EOF);

			MyAdoRecordSetClass oLeer = new MyAdoRecordSetClass();
			// A WHERE clause appended to the table name yields an empty recordset.
			oLeer.Open("t WHERE ID = 0", oCon, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockReadOnly, 2);
			oLeer.Index = "ID";
			// On an empty recordset MyMoveFirst and MySeek return false instead of throwing.
			Assert.False(oLeer.MyMoveFirst());
			Assert.False(oLeer.MySeek(new object[] { 2 }, ADODB.SeekEnum.adSeekFirstEQ));
			oCon.Close();
		}

		[Fact]
		public void IniDateien()
		{
			string sIni = Path.Combine(Path.GetTempPath(), "BibliothekenTests.ini");
			// The ini has a comment, a block comment after a value, a value holding "=", a
			// repeated key, an indented ";" line and a second section.
			File.WriteAllText(sIni, "; Kommentar\n[Import]\nPfad=/daten/ /* alt */\na=b=c\nPfad=zweiter\n  ;Eingerueckt=1\n[Export]\nZiel=x\n", System.Text.Encoding.Default);
			// The section is found though written "[import]" against "[Import]".
			SortedList sl = clsFunctions.getIniSection(sIni, "[import]");
			Assert.Equal(3, sl.Count);
			Assert.Equal("/daten/", sl["Pfad"]);
			Assert.Equal("b", sl["a"]);
			Assert.Equal("1", sl[";Eingerueckt"]);
			// A missing file gives an empty list, not an exception.
			Assert.Empty(clsFunctions.getIniSection(sIni + ".fehlt", "[Import]"));
			// The section is given without brackets and the key "PFAD" matches Pfad regardless of
			// case.
			Assert.Equal("/daten/", clsFunctions.getIniString(sIni, "import", "PFAD", "-"));
			Assert.Equal("x", clsFunctions.getIniString(sIni, "Export", "Ziel", "-"));
			// A key of another section is not found, so the default comes back.
			Assert.Equal("-", clsFunctions.getIniString(sIni, "Export", "a", "-"));
			Assert.Equal("-", clsFunctions.getIniString(sIni + ".fehlt", "Export", "Ziel", "-"));
			// gelesen bleibt die Datei nicht offen und lässt sich gleich neu schreiben
			File.WriteAllText(sIni, "[Import]\nPfad=neu\n");
			Assert.Equal("neu", clsFunctions.getIniString(sIni, "Import", "Pfad", "-"));
		}

		[Fact]
		public void ZahlenDatumUndTexte()
		{
			// yyyyMMdd or yyyyMMddHHmmss becomes dd.MM.yyyy HH:mm:ss; characters after the seconds
			// ("99") are ignored.
			Assert.Equal("18.12.2026 00:00:00", clsFunctions.getDateTimeInsertString("20261218"));
			Assert.Equal("18.12.2026 14:05:30", clsFunctions.getDateTimeInsertString("2026121814053099"));
			// Seven digits or month 13 give an empty string.
			Assert.Equal("", clsFunctions.getDateTimeInsertString("2026121"));
			Assert.Equal("", clsFunctions.getDateTimeInsertString("20261318"));

			Assert.Equal("0", clsFunctions.getDoubleAsStringRound(0.000000000001, 2, true, false, false));
			Assert.Equal("1,23", clsFunctions.getDoubleAsStringRound(1.234, 2, false, false, false));
			Assert.Equal("1,05", clsFunctions.getDoubleAsStringRound(1.046, 2, false, false, false));
			// 1.006 and 1.095 round up to 1,01 and 1,10, and 2.996 to 3,00; -2.5 with 0 digits
			// gives -3.
			Assert.Equal("1,01", clsFunctions.getDoubleAsStringRound(1.006, 2, false, false, false));
			Assert.Equal("1,10", clsFunctions.getDoubleAsStringRound(1.095, 2, false, false, false));
			Assert.Equal("3,00", clsFunctions.getDoubleAsStringRound(2.996, 2, false, false, false));
			Assert.Equal("-3", clsFunctions.getDoubleAsStringRound(-2.5, 0, false, false, false));
			// A whole number keeps its two decimals only with the third argument true.
			Assert.Equal("5,00", clsFunctions.getDoubleAsStringRound(5, 2, true, false, false));
			Assert.Equal("5", clsFunctions.getDoubleAsStringRound(5, 2, false, false, false));
			// -0,25 shows its minus only with the fourth argument true; +0,25 shows its plus with
			// the fifth.
			Assert.Equal("0,25", clsFunctions.getDoubleAsStringRound(-0.25, 2, false, false, false));
			Assert.Equal("-0,25", clsFunctions.getDoubleAsStringRound(-0.25, 2, false, true, false));
			Assert.Equal("+0,25", clsFunctions.getDoubleAsStringRound(0.25, 2, false, false, true));

			// Thousands are grouped with "." and " €" is appended; 999.5 at 0 digits rounds to
			// 1.000 €.
			Assert.Equal("1.234.567,89 €", clsFunctions.getDoubleAsEuroString(1234567.891, 2, false, false, false));
			Assert.Equal("1.000 €", clsFunctions.getDoubleAsEuroString(999.5, 0, false, false, false));
			Assert.Equal("999,00 €", clsFunctions.getDoubleAsEuroString(999, 2, true, false, false));
			Assert.Equal("-123,50 €", clsFunctions.getDoubleAsEuroString(-123.5, 2, false, false, false));

			Assert.True(clsFunctions.getJ2Bool("J", false));
			// Only uppercase "J" is true: "N" gives false despite the default true, and null
			// returns the default.
			Assert.False(clsFunctions.getJ2Bool("N", true));
			Assert.False(clsFunctions.getJ2Bool("j", false));
			Assert.True(clsFunctions.getJ2Bool(null, true));

			Assert.Equal("Januar", clsFunctions.getMonthText(1));
			// Past January a span from Januar is returned; 13 gives an empty string.
			Assert.Equal("Januar-März", clsFunctions.getMonthText(3));
			Assert.Equal("", clsFunctions.getMonthText(13));
		}

		private class Seite : MyTabPage
		{
			/// <summary>
			/// Counts TabPageSelect calls, so the test sees when a page is selected.
			/// </summary>
			public int iAufrufe;
			public override void TabPageSelect() { iAufrufe++; }
		}

		[Fact]
		public void SteuerelementeUndDialoge()
		{
			clsDataWindow oFenster = new clsDataWindow();
			ToolBar oToolBar = (ToolBar)oFenster.Controls["_ToolBar"];
			// The window's toolbar, found by the name "_ToolBar", holds exactly one image.
			Assert.Single(oToolBar.ImageList.Images);

			MyTabControl oTabs = new MyTabControl();
			Seite oSeite1 = new Seite(), oSeite2 = new Seite();
			oTabs.TabPages.Add(oSeite1);
			oTabs.TabPages.Add(oSeite2);
			MyComboBoxArray oCombo = new MyComboBoxArray();
			oFenster.Controls.AddRange(new Control[] { oTabs, oCombo });
			oCombo.DataSource = new[] { new clsComboBoxArray("Hamburg", "HH"), new clsComboBoxArray("Bayern", "BY") };
			oFenster.Show();
			oTabs.SelectedIndex = 1;
			// Selecting the second tab calls TabPageSelect of that page once.
			Assert.Equal(1, oSeite2.iAufrufe);
			oCombo.SelectedIndex = 1;
			// The first constructor argument is shown as Text and the second is the SelectedValue.
			Assert.Equal("Bayern", oCombo.Text);
			Assert.Equal("BY", oCombo.SelectedValue);

			// MyTextBox: "5" wird abgewiesen (die Meldung schließt der Timer)
			MyTextBox oText = new MyTextBox();
			oText.Text = "5";
			System.ComponentModel.CancelEventArgs oArgs = new System.ComponentModel.CancelEventArgs();
			Timer oTimer = new Timer { Interval = 300 };
			oTimer.Tick += (o, e) => { foreach (Form f in Application.OpenForms) if (f.Modal) { f.Close(); break; } };
			oTimer.Start();
			// The handler is private, so it is called by reflection. The modal message for "5"
			// must be closed by the timer, or Invoke would not return.
			typeof(MyTextBox).GetMethod("_Validating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oText, new object[] { oText, oArgs });
			Assert.True(oArgs.Cancel);
			oText.Text = "4";
			// Cancel is reset because the same CancelEventArgs is reused; "4" is accepted.
			oArgs.Cancel = false;
			typeof(MyTextBox).GetMethod("_Validating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oText, new object[] { oText, oArgs });
			Assert.False(oArgs.Cancel);
			oTimer.Stop();

			frmFind oFind = new frmFind();
			// The handler fills the field and clicks OK, so ShowDialog returns without user input.
			oFind.Shown += (o, e) => { oFind.tbFind.Text = "4711"; ((Button)oFind.Controls["btOK"]).PerformClick(); };
			Assert.Equal(DialogResult.OK, oFind.ShowDialog());
			Assert.Equal("4711", oFind.tbFind.Text);

			clsDebugInfo oDebug = new clsDebugInfo();
			oDebug.addInfo("eins ");
			oDebug.addInfo("zwei");
			int iFenster = 0;
			foreach (Form f in Application.OpenForms) if (f is frmDebugInfo) iFenster++;
			// Two addInfo calls share one frmDebugInfo window.
			Assert.Equal(1, iFenster);
			// The private field frmInfo is read anew on each call, since closing the window leads
			// to a new instance.
			Func<frmDebugInfo> info = () => (frmDebugInfo)typeof(clsDebugInfo).GetField("frmInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oDebug);
			// Texts are appended without a separator, hence the space inside "eins ".
			Assert.Equal("eins zwei", info().Controls["rtInfo"].Text);
			info().Close();
			// nach dem Schließen zeigt die nächste Meldung ein neues Fenster
			oDebug.addInfo("drei");
			Assert.Equal("drei", info().Controls["rtInfo"].Text);
			info().Close();
			oFenster.Close();
		}
	}
}

// Tests des QIMS-Modus: Läufe über Advantage-Stand-in und Beispieldatenbank (qims.sql, je Test
// frisch in einem eigenen Ordner angelegt, der zugleich exportpfad ist) und die Regeln von clsGetData.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Advantage.Data.Provider;
using Tools;
using Xunit;

namespace ThgReport.Tests
{
	/// <summary>
	/// Each test builds its own database folder, so no test sees another test's write-backs or
	/// consumed orders.
	/// </summary>
	public class QimsTests
	{
		/// <summary>Legt den Ordner mit qims.db aus stubs/Advantage.Data.Provider/qims.sql an.</summary>
		private static string datenbank(string sName)
		{
			// A leftover folder is removed first, so qims.sql always starts from its own rows.
			string sOrdner = Path.Combine(Path.GetTempPath(), "ThgQims_" + sName);
			if (Directory.Exists(sOrdner))
			{
				Directory.Delete(sOrdner, true);
			}
			Directory.CreateDirectory(sOrdner);
			ausfuehren(sOrdner, File.ReadAllText(Path.Combine(Programm.sWurzel, "stubs/Advantage.Data.Provider/qims.sql")));
			return sOrdner;
		}

		/// <summary>Führt SQL auf der qims.db des Ordners aus; gibt die Zeilen als "a|b|..." zurück.</summary>
		private static List<string> ausfuehren(string sOrdner, string sSql)
		{
			return Programm.abfragen(sOrdner + "/qims.db", sSql);
		}

		/// <summary>
		/// exportpfad is the database folder, so ThgListe.txt and the workbook land beside qims.db.
		/// sTrigger becomes save_thg_trigger.
		/// </summary>
		private static Dictionary<string, string> einstellungen(string sOrdner, string sTrigger)
		{
			return new Dictionary<string, string> { { "exportpfad", sOrdner }, { "save_thg_trigger", sTrigger },
				{ "qims_connection", "Data Source=" + sOrdner + "/qims.db;ServerType=ADS_LOCAL_SERVER" } };
		}

		/// <summary>Datenzeilen von ThgListe.txt: Kategorie 1, Fallnummer, OP-Datum.</summary>
		private static List<string> liste(string sOrdner)
		{
			// Keeps columns 0, 6 and 13 of each data line, cutting the last to its first eight
			// characters, the date part.
			return File.ReadAllLines(Path.Combine(sOrdner, "ThgListe.txt")).Skip(1)
				.Select(s => s.Split(';')).Select(a => a[0] + ";" + a[6] + ";" + a[13].Substring(0, 8)).ToList();
		}

		/// <summary>
		/// Looks the name up on the object's runtime type; it must match a private instance member
		/// exactly.
		/// </summary>
		private static object feld(object oObjekt, string sName)
		{
			return oObjekt.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oObjekt);
		}

		private static object aufrufen(object oObjekt, string sName, params object[] aWerte)
		{
			return oObjekt.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oObjekt, aWerte);
		}

		[Fact]
		public void QimsLaufMitDatumstyp()
		{
			string sOrdner = datenbank("Jahr");
			// Year 2026 picks the five 2026 operations of the sample data, two of them from case
			// 26000002. The operation of 2025-11-05 stays out.
			Programm.starten(60, einstellungen(sOrdner, "N"), "J", "2", "2026", "", "N");

			Assert.Equal(new[] { "31.21;26000001;20260212", "1.1;26000002;20260520", "102.2;26000002;20260522",
				"102.2;26000003;20260903", "102.2;26000004;20261214" }, liste(sOrdner));
			Assert.True(File.Exists(Path.Combine(sOrdner, "ThgReportResult.xlsx")));
		}

		[Fact]
		public void OperateurUndMonatslaeufeSchreibenUnterordner()
		{
			string sOrdner = datenbank("Operateur");
			// "X:12#34" splits the run into subfolders 12 and 34, one per operator. Together they
			// hold the same five operations as the year run.
			Programm.starten(60, einstellungen(sOrdner, "N"), "J", "2", "2026", "", "N", "X:12#34", "N");
			Assert.Equal(new[] { "31.21;26000001;20260212", "102.2;26000002;20260522", "102.2;26000004;20261214" }, liste(Path.Combine(sOrdner, "12")));
			Assert.Equal(new[] { "1.1;26000002;20260520", "102.2;26000003;20260903" }, liste(Path.Combine(sOrdner, "34")));

			// Twelve monthly runs, hence the longer timeout.
			Programm.starten(120, einstellungen(sOrdner, "N"), "J", "2", "2026", "", "N", "M");
			Assert.Equal(new[] { "1.1;26000002;20260520", "102.2;26000002;20260522" }, liste(Path.Combine(sOrdner, "Monat_05")));
			Assert.True(File.Exists(Path.Combine(sOrdner, "Monat_05", "ThgReportResult.xlsx")));
			// A folder is made for every month, although the sample has operations in only four
			// months.
			Assert.Equal(12, Directory.GetDirectories(sOrdner, "Monat_*").Length);
		}

		[Fact]
		public void RueckschreibenMitTrigger()
		{
			string sOrdner = datenbank("Rueckschreiben");
			Programm.starten(60, einstellungen(sOrdner, "J"), "J", "2", "2026", "", "J");

			// The first row gets no category. The two operations listed as 102.2 in the year run
			// carry ZE.001 in THG_LSTK here, with 32.1 in THG_LSTGEF. 26000004 keeps 102.2, with
			// Thorax 3.1.
			Assert.Equal(new[] { "0000100120250000050000000001|||||", "0000100120260000010000000001|31.21||||",
				"0000100220260000020000000001|1.1||||", "0000100220260000020000000002|ZE.001||||32.1",
				"0000100320260000030000000001|ZE.001||||32.1", "0000100420260000040000000001|102.2|||3.1|" },
				ausfuehren(sOrdner, "SELECT RELAKEY, THG_LSTK, THG_LSTK2, THG_LSTK3, THG_LSTTHO, THG_LSTGEF FROM qs_op ORDER BY RELAKEY"));
			// After the first run, hl7_tran holds 15 entries, each with event NEW and an empty
			// EXPORT.
			Assert.Equal(new[] { "15|15" }, ausfuehren(sOrdner, "SELECT COUNT(*), SUM(TR_EVENT = 'NEW' AND TRIM(EXPORT) = '') FROM hl7_tran"));

			// Zweiter Lauf: nur wo die neue Hauptkategorie von THG_LSTK abweicht (ZE.001 gegen 102.2), EDIT.
			Programm.starten(60, einstellungen(sOrdner, "J"), "J", "2", "2026", "", "J");
			Assert.Equal(new[] { "0000100220260000020000000002|3", "0000100320260000030000000001|3" },
				ausfuehren(sOrdner, "SELECT RELAKEY, COUNT(*) FROM hl7_tran WHERE TR_EVENT = 'EDIT' GROUP BY RELAKEY"));
		}

		[Fact]
		public void TkLaufNimmtAuftraegeAusTrTran()
		{
			string sOrdner = datenbank("TK");
			// Ein zweiter Auftrag, eingestellt nach dem ersten Durchgang, kommt mit einem Timer-Durchgang.
			Thread oAuftrag = new Thread(() =>
			{
				Thread.Sleep(6000);
				ausfuehren(sOrdner, "INSERT INTO tr_tran VALUES ('0000100420260000040000000001', 'CALTHG', 'NEW')");
			});
			oAuftrag.Start();
			Programm.starten(12, einstellungen(sOrdner, "N"), "J", "TK", "", "", "J");
			oAuftrag.Join();

			// After processing, both orders remain in tr_tran with an empty third column.
			Assert.Equal(new[] { "0000100320260000030000000001|CALTHG|", "0000100420260000040000000001|CALTHG|" }, ausfuehren(sOrdner, "SELECT * FROM tr_tran"));
			// ThgListe.txt holds only the last pass: the order inserted by the thread.
			Assert.Equal(new[] { "102.2;26000004;20261214" }, liste(sOrdner));
			Assert.Equal(new[] { "ZE.001", "102.2" }, ausfuehren(sOrdner, "SELECT THG_LSTK FROM qs_op WHERE RELAKEY IN ('0000100320260000030000000001', '0000100420260000040000000001') ORDER BY RELAKEY"));
		}

		[Fact]
		public void TkLaufOhneAuftragLaedtNichtsUndSagtEs()
		{
			string sOrdner = datenbank("TKleer");
			ausfuehren(sOrdner, "DELETE FROM tr_tran");
			// The window is never started. The connection, command, error file and export path are
			// set by reflection instead.
			frmThgReport oForm = new frmThgReport("J", "TK", "", "", "N", "", "");
			AdsConnection oCon = new AdsConnection("Data Source=" + sOrdner + "/qims.db");
			oCon.Open();
			AdsCommand oCmd = new AdsCommand();
			oCmd.Connection = oCon;
			clsErrorFileAusgabe oError = new clsErrorFileAusgabe();
			oError.open(sOrdner, "Fehler.txt");
			foreach (KeyValuePair<string, object> oWert in new Dictionary<string, object> { { "qimsConnection", oCon }, { "cmdTemp", oCmd },
				{ "lIsConnectionOpen", true }, { "oError", oError }, { "sExportPath", sOrdner } })
			{
				typeof(frmThgReport).GetField(oWert.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(oForm, oWert.Value);
			}
			// Der erste Durchgang des Timers nach _1 (Exportpfad, Fehlerdatei) und vor dem Stellen des Timers.
			aufrufen(oForm, "startThgReport_2");
			aufrufen(oForm, "startThgReport_4", 2);

			Assert.Empty((SortedList)feld(oForm, "oDataList"));
			Assert.False(File.Exists(Path.Combine(sOrdner, "ThgListe.txt")));
			// The failure is reported only on the progress label.
			Assert.StartsWith("Fehler beim Einlesen der Daten", ((Label)feld(feld(oForm, "oProgressbar"), "TextInfoLeftTop")).Text);

			// Ein Timer-Durchgang, der scheitert (ohne Spezifikation neben dem Testhost), lässt den nächsten zu.
			ausfuehren(sOrdner, "INSERT INTO tr_tran VALUES ('0000100420260000040000000001', 'CALTHG', 'NEW')");
			File.Delete(Path.Combine(Application.StartupPath, "ThgReportSpezifikation.mdb"));
			// Reflection wraps the exception thrown inside runThgReportOnTimerOP.
			Assert.Throws<TargetInvocationException>(() => aufrufen(oForm, "runThgReportOnTimerOP"));
			// lIsWorking is false again after the failure, so a later tick is not blocked.
			Assert.False((bool)feld(oForm, "lIsWorking"));
			oError.close();
			oCon.Close();
		}

		[Fact]
		public void TkZeilenMitLeerenFeldern()
		{
			string sOrdner = datenbank("Leer");
			// Aufträge: Fischer ohne Geburts- und OP-Datum (LVEF 40), Müller ohne OP-Datum (LVEF 55: die
			// Herzkatheter-Suche nach dem OP-Datum scheitert), dazu Weber aus qims.sql
			ausfuehren(sOrdner, "INSERT INTO tr_tran VALUES ('0000100420260000040000000001', 'CALTHG', 'NEW'), ('0000100120260000010000000001', 'CALTHG', 'NEW');"
				+ "UPDATE qs_stamm SET GEB_DATUM = NULL WHERE RELAKEY = '00001004';"
				+ "UPDATE qs_op SET OP_DATUM = NULL WHERE RELAKEY IN ('0000100420260000040000000001', '0000100120260000010000000001');"
				+ "UPDATE qs_base SET LVEF = 40 WHERE RELAKEY = '000010042026000004'");
			AdsConnection oCon = new AdsConnection("Data Source=" + sOrdner + "/qims.db");
			oCon.Open();
			AdsCommand oCmd = new AdsCommand();
			oCmd.Connection = oCon;
			// Type 7 reads its operations from the orders in tr_tran.
			clsGetData oGetData = new clsGetData { sGetDataFromQIMS = "J", sDateTyp = "7", oProgressbar = new clsProgressbar(), oError = new clsErrorFileAusgabe() };
			oGetData.oError.open(sOrdner, "Fehler.txt");
			oGetData.setAdsConnection(oCon);
			oGetData.setAdsCommand(oCmd);
			SortedList oFaelle = oGetData.getData();
			oGetData.oError.close();
			oCon.Close();

			// Müllers Zeile fällt weg, die anderen bleiben; ohne Datum bleiben die Spalten an ihrem Platz.
			Assert.Equal(new[] { "26000003", "26000004" }, oFaelle.Keys.Cast<string>());
			string[] aSpalten = ((clsOpItem)((clsFallItem)oFaelle["26000004"]).oOperationen.GetByIndex(0)).sImportString.Split(';');
			// Age in years, age in days and OP date stay empty at indexes 6 to 8 instead of
			// shifting. OP_ID at 130 holds the RELAKEY.
			Assert.Equal(new[] { "", "", "", "0000100420260000040000000001" }, new[] { aSpalten[6], aSpalten[7], aSpalten[8], aSpalten[130] });
		}

		[Fact]
		public void RisikospaltenAusQimsFeldern()
		{
			string sOrdner = datenbank("Risiko");
			// Sets risk fields on operations of cases 26000001 and 26000004 and adds diagnosis
			// I23.8 to 26000004. The row for 26000004 then shows 1 in most of the 18 risk columns.
			ausfuehren(sOrdner, "UPDATE qs_op SET KOMP_EING = 4 WHERE RELAKEY = '0000100120260000010000000001';" +
				"UPDATE qs_op SET DRINGLICH = 4 WHERE RELAKEY = '0000100420260000040000000001';" +
				"UPDATE qs_base SET GEP_OP = '92', A_NEURE_R = 3, HVOP_KLJN = 'J', KREA_MMOL = 250, INFEKT3 = 4, M_INOTROP = 'J', NYHA_KORO = 6," +
				" VENTFUNK = 4, A_INFA_R = 3, A_PUHYP = 'J', BG_DIABET = 2 WHERE RELAKEY = '000010042026000004';" +
				"INSERT INTO qs_dgall VALUES ('0000100420260000040000000001', '10', 'I23.8', '')");
			AdsConnection oCon = new AdsConnection("Data Source=" + sOrdner + "/qims.db");
			oCon.Open();
			// Operator type 1 with 12 limits the data to that operator's three operations, as in
			// the operator run.
			clsGetData oGetData = new clsGetData { sGetDataFromQIMS = "J", sDateTyp = "2", sDateValue1 = "2026", sOperateureTyp = "1",
				sOperateur = "12", oProgressbar = new clsProgressbar(), oError = new clsErrorFileAusgabe() };
			oGetData.oError.open(sOrdner, "Fehler.txt");
			oGetData.setAdsConnection(oCon);
			List<string> oZeilen = new List<string>();
			foreach (clsFallItem oFall in oGetData.getData().Values)
			{
				foreach (clsOpItem oOp in oFall.oOperationen.Values)
				{
					// Spalten: Fallnummer, Entlassungsgrund, Alter, Notfall bis Post-Infarkt-VSD, Diabetes; verstorben
					string[] aSpalten = oOp.sImportString.Split(';');
					// Joining 18 fields from index 9 covers Notfall_OP through Post_Infarkt_VSD;
					// index 131 is Diabetes.
					oZeilen.Add(aSpalten[1] + ":" + aSpalten[5] + ";" + aSpalten[6] + ";" + string.Join(";", aSpalten, 9, 18) + ";" + aSpalten[131] + ":" + oOp.sVerstorben);
				}
			}
			oGetData.oError.close();
			oCon.Close();

			// Case 26000002, with Entlassungsgrund 7, is the only one marked deceased.
			Assert.Equal(new[] {
				"26000001:1;75;0;1;1;1;0;0;1;0;0;0;0;0;0;1;0;0;0;0;2:N",
				"26000002:7;63;0;0;0;0;0;0;0;1;0;0;0;1;0;0;0;1;0;0;1:J",
				"26000004:1;55;1;1;0;1;1;1;1;1;1;1;1;0;1;1;1;1;1;1;2:N" }, oZeilen);
		}

		[Fact]
		public void SqlJeDatumstyp()
		{
			string sOrdner = datenbank("Sql");
			AdsConnection oCon = new AdsConnection("Data Source=" + sOrdner + "/qims.db");
			oCon.Open();
			AdsCommand oCmd = new AdsCommand();
			oCmd.Connection = oCon;
			// Builds only the SQL of clsGetData for each date type and counts the rows it returns.
			// An empty SQL string gives -1.
			Func<string, string, string, string, string, int> anzahl = (sTyp, sWert1, sWert2, sOpTyp, sOperateur) =>
			{
				clsGetData oGetData = new clsGetData { sDateTyp = sTyp, sDateValue1 = sWert1, sDateValue2 = sWert2, sOperateureTyp = sOpTyp, sOperateur = sOperateur };
				oGetData.setAdsCommand(oCmd);
				string sSql = (string)aufrufen(oGetData, "qims_getSQL01");
				if (sSql.Length == 0)
				{
					return -1;
				}
				int iAnzahl = 0;
				using (AdsDataReader oReader = new AdsCommand(sSql, oCon).ExecuteReader())
				{
					while (oReader.Read())
					{
						iAnzahl++;
					}
				}
				return iAnzahl;
			};
			// OP-Daten der Beispiele: 2025-11-05; 2026: 02-12, 05-20, 05-22, 09-03, 12-14
			DateTime dtVormonat = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddDays(-1);
			// Only month*100+day is compared. With today in mid June the cutoff is 531, so 212,
			// 520 and 522 count: three.
			int iTyp5 = new[] { 212, 520, 522, 903, 1214 }.Count(i => i <= dtVormonat.Month * 100 + dtVormonat.Day);
			// Days from today to 2026-09-02. Two sample dates, 09-03 and 12-14, lie after that
			// day, and type 4 expects two rows.
			string sTage = (new DateTime(2026, 9, 2) - DateTime.Today).Days.ToString();

			// Type 1 accepts both month/day/year and ISO dates. The first half of 2026 holds 212,
			// 520 and 522.
			Assert.Equal(3, anzahl("1", "01/01/2026", "06/30/2026", "", ""));
			Assert.Equal(1, anzahl("1", "2025-01-01", "2025-12-31", "", ""));
			Assert.Equal(5, anzahl("2", "2026", "", "", ""));
			Assert.Equal(1, anzahl("3", "2025", "", "", ""));
			Assert.Equal(2, anzahl("4", sTage, "", "", ""));
			Assert.Equal(iTyp5, anzahl("5", "2026", "", "", ""));
			Assert.Equal(3, anzahl("2", "2026", "", "1", "12"));
			// With M and 5, the two May operations, 05-20 and 05-22, match.
			Assert.Equal(2, anzahl("3", "2026", "", "M", "5"));
			// Zahlen werden auf Ziffern gekürzt
			Assert.Equal(5, anzahl("2", "20'26", "", "", ""));
			// Typ 7: die Aufträge aus TR_TRAN, danach ist keiner mehr offen
			Assert.Equal(1, anzahl("7", "", "", "", ""));
			// The first type 7 call consumes the one open order, so the second builds no SQL.
			Assert.Equal(-1, anzahl("7", "", "", "", ""));
			// An operation dated today, in local time, is the single match for type 6.
			ausfuehren(sOrdner, "INSERT INTO qs_op (RELAKEY, OP_DATUM) VALUES ('0000100420260000040000000002', date('now', 'localtime'))");
			Assert.Equal(1, anzahl("6", "", "", "", ""));
			oCon.Close();
		}

		[Fact]
		public void PlzNachPlzTyp()
		{
			clsGetData oGetData = new clsGetData();
			// setPlzToKode reads sPlzTyp from the same object, so each call sets the type first.
			Func<string, string, string, string> plz = (sTyp, sPlz, sTelefon) =>
			{
				oGetData.sPlzTyp = sTyp;
				return (string)aufrufen(oGetData, "setPlzToKode", sPlz, sTelefon);
			};
			// Type 1 prefixes 99999 with a plus and leaves 1234 alone.
			Assert.Equal("+99999", plz("1", "99999", ""));
			Assert.Equal("1234", plz("1", "1234", ""));
			// Type 2 takes a phone number starting with a plus up to its space; otherwise the PLZ
			// stays.
			Assert.Equal("+43662", plz("2", "20095", "+43662 123"));
			Assert.Equal("20095", plz("2", "20095", "040 123"));
			// Type 3 prefixes 1234 but not 99999; type 4 prefixes both.
			Assert.Equal("+1234", plz("3", "1234", ""));
			Assert.Equal("99999", plz("3", "99999", ""));
			Assert.Equal("+99999", plz("4", "99999", ""));
			Assert.Equal("+1234", plz("4", "1234", ""));
		}
	}
}

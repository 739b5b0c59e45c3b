// Testhilfe: startet ThgReport.exe wie ein Benutzer (mono, deutsche Umgebung) mit eigener
// ThgReport.exe.config; die Tests laufen nacheinander, weil sie sich diese Datei teilen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThgReport.Tests
{
	public static class Programm
	{
		// CodeBase statt Location: xunit lädt die Testassembly aus einer Schattenkopie ohne ThgReport.exe.
		public static readonly string sOrdner = Path.GetDirectoryName(new System.Uri(typeof(Programm).Assembly.CodeBase).LocalPath);

		// Wurzel der Arbeitskopie
		public static readonly string sWurzel = Path.GetFullPath(Path.Combine(sOrdner, "../../../../.."));

		/// <summary>Führt SQL auf der SQLite-Datei aus (fehlt sie, wird sie angelegt); gibt die Zeilen als "a|b|..." zurück.</summary>
		public static List<string> abfragen(string sPfad, string sSql)
		{
			List<string> oZeilen = new List<string>();
			using (SqliteConnection oCon = new SqliteConnection("Data Source=" + sPfad))
			{
				oCon.Open();
				using (SqliteDataReader oReader = new SqliteCommand(sSql, oCon).ExecuteReader())
				{
					while (oReader.Read())
					{
						oZeilen.Add(string.Join("|", Enumerable.Range(0, oReader.FieldCount).Select(i => Convert.ToString(oReader.GetValue(i)).Trim())));
					}
				}
			}
			return oZeilen;
		}

		/// <summary>
		/// Schreibt die Einstellungen (fehlende mit den Werten aus App.config, appShow N) und startet
		/// das Programm; läuft es nach iSekunden noch (Timer), wird es beendet. Gibt die Ausgabe zurück.
		/// </summary>
		public static string starten(int iSekunden, IDictionary<string, string> oEinstellungen, params string[] aArgumente)
		{
			Dictionary<string, string> oWerte = new Dictionary<string, string> {
				{ "appShow", "N" }, { "exportpfad", Path.Combine(Path.GetTempPath(), "ThgReport") }, { "Debug", "N" },
				{ "save_thg_trigger", "N" }, { "qims_connection", "" }, { "plzTyp", "1" } };
			foreach (KeyValuePair<string, string> oWert in oEinstellungen ?? new Dictionary<string, string>())
			{
				oWerte[oWert.Key] = oWert.Value;
			}
			string sConfig = "<?xml version=\"1.0\"?><configuration><appSettings>";
			foreach (KeyValuePair<string, string> oWert in oWerte)
			{
				sConfig += "<add key=\"" + oWert.Key + "\" value=\"" + oWert.Value + "\" />";
			}
			File.WriteAllText(Path.Combine(sOrdner, "ThgReport.exe.config"), sConfig + "</appSettings></configuration>");

			ProcessStartInfo oStart = new ProcessStartInfo("mono", "ThgReport.exe");
			foreach (string sArgument in aArgumente)
			{
				oStart.Arguments += " \"" + sArgument + "\"";
			}
			oStart.WorkingDirectory = sOrdner;
			oStart.UseShellExecute = false;
			oStart.RedirectStandardOutput = true;
			oStart.EnvironmentVariables["LANG"] = "de_DE.UTF-8";
			oStart.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process oProzess = Process.Start(oStart))
			{
				System.Threading.Tasks.Task<string> oAusgabe = oProzess.StandardOutput.ReadToEndAsync();
				if (!oProzess.WaitForExit(iSekunden * 1000))
				{
					oProzess.Kill();
				}
				oProzess.WaitForExit();
				return oAusgabe.Result;
			}
		}
	}
}

/*
 * Stand-in für AdsCommand des Advantage .NET Data Providers: führt den SQL-Text über
 * Mono.Data.Sqlite aus. "?"-Parameter werden in ihrer Reihenfolge gebunden. Vorher wird der Text
 * in das übersetzt, was SQLite versteht (clsAdsSql). COUNT kommt wie bei ADS als int zurück.
 * Nur die Member, die das Programm aufruft, und was DbCommand verlangt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Advantage.Data.Provider
{
	public class AdsCommand : DbCommand
	{
		private readonly SqliteCommand oSqlite = new SqliteCommand();
		private AdsConnection oConnection;
		private string sCommandText = "";

		public AdsCommand()
		{
		}

		public AdsCommand(string sql, AdsConnection con)
		{
			sCommandText = sql;
			oConnection = con;
		}

		public override string CommandText
		{
			get { return sCommandText; }
			set { sCommandText = value; }
		}

		public new AdsConnection Connection
		{
			get { return oConnection; }
			set { oConnection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return oConnection; }
			set { oConnection = (AdsConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection { get { return oSqlite.Parameters; } }
		protected override DbParameter CreateDbParameter() { return oSqlite.CreateParameter(); }

		public new AdsDataReader ExecuteReader()
		{
			return new AdsDataReader(vorbereiten().ExecuteReader());
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader();
		}

		/// <summary>Gibt die Zahl der eingefügten, geänderten oder gelöschten Zeilen zurück.</summary>
		public override int ExecuteNonQuery()
		{
			return vorbereiten().ExecuteNonQuery();
		}

		/// <summary>SQLite liefert ganze Zahlen (COUNT) als long, ADS als int.</summary>
		public override object ExecuteScalar()
		{
			object oWert = vorbereiten().ExecuteScalar();
			if (oWert is long && (long)oWert >= int.MinValue && (long)oWert <= int.MaxValue)
			{
				return (int)(long)oWert;
			}
			return oWert;
		}

		private SqliteCommand vorbereiten()
		{
			oSqlite.Connection = oConnection.oSqlite;
			oSqlite.CommandText = clsAdsSql.uebersetzen(sCommandText);
			return oSqlite;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				oSqlite.Dispose();
			}
			base.Dispose(disposing);
		}

		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get { return CommandType.Text; } set { } }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public override bool DesignTimeVisible { get; set; }
		protected override DbTransaction DbTransaction { get { return null; } set { } }
		public override void Cancel() { }
		public override void Prepare() { }
	}

	/// <summary>
	/// Übersetzt das ADS-SQL des Programms für SQLite: "//"-Kommentare fallen weg, Datumsliterale
	/// 'MM/TT/JJJJ' werden zu 'JJJJ-MM-TT' (so stehen Datumswerte in der Datenbank),
	/// LEFT(x,n) wird substr(x,1,n), YEAR(x) und MONTH(x) die Zahl aus dem Datum, CURDATE() das
	/// heutige Datum. Text in Hochkommas bleibt unberührt.
	/// </summary>
	internal static class clsAdsSql
	{
		internal static string uebersetzen(string sSql)
		{
			sSql = kommentareEntfernen(sSql ?? "");
			sSql = Regex.Replace(sSql, @"'(\d{1,2})/(\d{1,2})/(\d{4})'",
				m => "'" + m.Groups[3].Value + "-" + m.Groups[1].Value.PadLeft(2, '0') + "-" + m.Groups[2].Value.PadLeft(2, '0') + "'");
			sSql = funktionErsetzen(sSql, "LEFT", a => "substr(" + a[0] + ", 1, " + a[1] + ")");
			sSql = funktionErsetzen(sSql, "YEAR", a => "CAST(strftime('%Y', " + a[0] + ") AS INTEGER)");
			sSql = funktionErsetzen(sSql, "MONTH", a => "CAST(strftime('%m', " + a[0] + ") AS INTEGER)");
			sSql = funktionErsetzen(sSql, "CURDATE", a => "date('now', 'localtime')");
			return sSql;
		}

		/// <summary>Position hinter dem Textliteral, das bei iPos mit ' beginnt.</summary>
		private static int literalEnde(string sSql, int iPos)
		{
			iPos++;
			while (iPos < sSql.Length)
			{
				if (sSql[iPos] == '\'')
				{
					if (iPos + 1 < sSql.Length && sSql[iPos + 1] == '\'')
					{
						iPos += 2;
						continue;
					}
					return iPos + 1;
				}
				iPos++;
			}
			return iPos;
		}

		private static string kommentareEntfernen(string sSql)
		{
			StringBuilder sbErgebnis = new StringBuilder();
			int iPos = 0;
			while (iPos < sSql.Length)
			{
				if (sSql[iPos] == '\'')
				{
					int iEnde = literalEnde(sSql, iPos);
					sbErgebnis.Append(sSql, iPos, iEnde - iPos);
					iPos = iEnde;
				}
				else if (sSql[iPos] == '/' && iPos + 1 < sSql.Length && sSql[iPos + 1] == '/')
				{
					while (iPos < sSql.Length && sSql[iPos] != '\n')
					{
						iPos++;
					}
				}
				else
				{
					sbErgebnis.Append(sSql[iPos]);
					iPos++;
				}
			}
			return sbErgebnis.ToString();
		}

		/// <summary>Ersetzt jeden Aufruf sName(...) außerhalb von Text durch oErsatz(Argumente).</summary>
		private static string funktionErsetzen(string sSql, string sName, Func<List<string>, string> oErsatz)
		{
			int iPos = 0;
			while (iPos < sSql.Length)
			{
				if (sSql[iPos] == '\'')
				{
					iPos = literalEnde(sSql, iPos);
					continue;
				}
				bool bAnfang = iPos == 0 || !(char.IsLetterOrDigit(sSql[iPos - 1]) || sSql[iPos - 1] == '_' || sSql[iPos - 1] == '.');
				if (bAnfang && string.Compare(sSql, iPos, sName, 0, sName.Length, StringComparison.OrdinalIgnoreCase) == 0)
				{
					int iKlammer = iPos + sName.Length;
					while (iKlammer < sSql.Length && char.IsWhiteSpace(sSql[iKlammer]))
					{
						iKlammer++;
					}
					if (iKlammer < sSql.Length && sSql[iKlammer] == '(')
					{
						List<string> aArgumente = new List<string>();
						int iTiefe = 0;
						int iArgument = iKlammer + 1;
						int iEnde = iKlammer + 1;
						while (iEnde < sSql.Length)
						{
							char c = sSql[iEnde];
							if (c == '\'')
							{
								iEnde = literalEnde(sSql, iEnde);
								continue;
							}
							if (c == '(')
							{
								iTiefe++;
							}
							else if (c == ')' && iTiefe > 0)
							{
								iTiefe--;
							}
							else if ((c == ')' || c == ',') && iTiefe == 0)
							{
								aArgumente.Add(sSql.Substring(iArgument, iEnde - iArgument).Trim());
								iArgument = iEnde + 1;
								if (c == ')')
								{
									break;
								}
							}
							iEnde++;
						}
						string sErsatz = oErsatz(aArgumente);
						sSql = sSql.Substring(0, iPos) + sErsatz + sSql.Substring(Math.Min(iEnde + 1, sSql.Length));
						// Weiter am Anfang des Ersatzes, damit verschachtelte Aufrufe mit übersetzt werden.
						iPos++;
						continue;
					}
				}
				iPos++;
			}
			return sSql;
		}
	}
}

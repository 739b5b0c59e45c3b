/*
 * Stand-in für ADO (ADODB) mit den OLE-DB-Providern Jet, Advantage und SQL Server, die es hier nicht
 * gibt. Nur die Member, die das Programm aufruft; die Daten liegen in einer SQLite-Datei, die der
 * Eintrag "Data Source" der Verbindungszeichenfolge nennt (Backslashes werden als "/" gelesen).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace ADODB
{
	public enum CursorTypeEnum { adOpenUnspecified = -1, adOpenForwardOnly = 0, adOpenKeyset = 1, adOpenDynamic = 2, adOpenStatic = 3 }
	public enum LockTypeEnum { adLockUnspecified = -1, adLockReadOnly = 1, adLockPessimistic = 2, adLockOptimistic = 3, adLockBatchOptimistic = 4 }
	public enum CommandTypeEnum { adCmdUnspecified = -1, adCmdText = 1, adCmdTable = 2, adCmdTableDirect = 512 }
	public enum SeekEnum { adSeekFirstEQ = 1, adSeekLastEQ = 2 }
	public enum AffectEnum { adAffectCurrent = 1, adAffectGroup = 2, adAffectAll = 3 }
	public enum ConnectOptionEnum { adConnectUnspecified = -1 }
	public enum DataTypeEnum { adEmpty = 0, adInteger = 3, adDouble = 5, adDate = 7, adBoolean = 11, adNumeric = 131, adVarWChar = 202, adLongVarWChar = 203, adLongVarBinary = 205 }

	public interface Connection
	{
		void Open(string ConnectionString, string UserID, string Password, int Options);
		void Close();
	}

	public class ConnectionClass : Connection
	{
		internal SqliteConnection oSqlite;

		public void Open(string ConnectionString, string UserID, string Password, int Options)
		{
			object oDatei;
			new System.Data.Common.DbConnectionStringBuilder { ConnectionString = ConnectionString }.TryGetValue("Data Source", out oDatei);
			oSqlite = new SqliteConnection("Data Source=" + Convert.ToString(oDatei).Replace('\\', '/') + ";FailIfMissing=True");
			oSqlite.Open();
		}

		public void Close()
		{
			if (oSqlite != null)
			{
				oSqlite.Close();
				oSqlite = null;
			}
		}
	}

	public class Field
	{
		private readonly RecordsetClass oRecordset;
		private readonly int iSpalte;

		internal Field(RecordsetClass _oRecordset, int _iSpalte)
		{
			oRecordset = _oRecordset;
			iSpalte = _iSpalte;
		}

		public string Name { get { return oRecordset.aNamen[iSpalte]; } }

		public DataTypeEnum Type { get { return oRecordset.aTypen[iSpalte]; } }

		public object Value { get { return oRecordset.aktuelleZeile()[iSpalte]; } }
	}

	public class Fields
	{
		private readonly RecordsetClass oRecordset;

		internal Fields(RecordsetClass _oRecordset)
		{
			oRecordset = _oRecordset;
		}

		public int Count { get { return oRecordset.aNamen.Count; } }

		// Wie bei ADO gilt ein Feldname ohne Rücksicht auf Groß- und Kleinschreibung.
		public Field this[object Index]
		{
			get
			{
				int iSpalte;
				if (Index is string)
				{
					iSpalte = oRecordset.aNamen.FindIndex(s => s.Equals((string)Index, StringComparison.OrdinalIgnoreCase));
					if (iSpalte < 0)
					{
						throw new IndexOutOfRangeException("Das Feld " + Index + " ist nicht vorhanden.");
					}
				}
				else
				{
					iSpalte = Convert.ToInt32(Index);
				}
				return new Field(oRecordset, iSpalte);
			}
		}
	}

	public class RecordsetClass
	{
		internal List<string> aNamen = new List<string>();
		internal List<DataTypeEnum> aTypen = new List<DataTypeEnum>();
		private List<object[]> aZeilen = new List<object[]>();
		private int iPosition;
		private string sTabelle;
		private string sIndex;
		private List<int> aIndexSpalten;
		private ConnectionClass oConnection;
		private readonly List<object[]> aNeueZeilen = new List<object[]>();
		private object[] aNeueFelder;

		/// <summary>
		/// Liest alle Zeilen der Quelle. Bei adCmdTable (2) und adCmdTableDirect (512) ist die Quelle
		/// eine Tabelle, gegebenenfalls mit Bedingung, und wird als SELECT * FROM gelesen.
		/// </summary>
		public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
		{
			oConnection = (ConnectionClass)ActiveConnection;
			string sQuelle = Source.ToString().Trim();
			string sSql = sQuelle;
			if (Options != (int)CommandTypeEnum.adCmdText && !sQuelle.StartsWith("select", StringComparison.OrdinalIgnoreCase))
			{
				// SQLite liest "LEFT(" als Schlüsselwort von LEFT JOIN, daher wird LEFT(x, n) zu substr(x, 1, n).
				sSql = "SELECT * FROM " + Regex.Replace(sQuelle, @"\bLEFT\s*\(([^,()]+),", "substr($1, 1,", RegexOptions.IgnoreCase);
				sTabelle = sQuelle.Split(' ')[0].Trim('[', ']');
			}
			aNamen.Clear();
			aTypen.Clear();
			aZeilen.Clear();
			using (SqliteCommand oCommand = new SqliteCommand(sSql, oConnection.oSqlite))
			using (SqliteDataReader oReader = oCommand.ExecuteReader())
			{
				for (int i = 0; i < oReader.FieldCount; i++)
				{
					aNamen.Add(oReader.GetName(i));
					aTypen.Add(getTyp(oReader.GetFieldType(i)));
				}
				while (oReader.Read())
				{
					object[] aWerte = new object[oReader.FieldCount];
					oReader.GetValues(aWerte);
					aZeilen.Add(aWerte);
				}
			}
			iPosition = 0;
		}

		private static DataTypeEnum getTyp(Type oTyp)
		{
			if (oTyp == typeof(string)) return DataTypeEnum.adVarWChar;
			if (oTyp == typeof(long) || oTyp == typeof(int) || oTyp == typeof(short)) return DataTypeEnum.adInteger;
			if (oTyp == typeof(double) || oTyp == typeof(float)) return DataTypeEnum.adDouble;
			if (oTyp == typeof(decimal)) return DataTypeEnum.adNumeric;
			if (oTyp == typeof(DateTime)) return DataTypeEnum.adDate;
			if (oTyp == typeof(bool)) return DataTypeEnum.adBoolean;
			if (oTyp == typeof(byte[])) return DataTypeEnum.adLongVarBinary;
			return DataTypeEnum.adEmpty;
		}

		public void Close()
		{
			aZeilen.Clear();
			oConnection = null;
		}

		public bool EOF { get { return iPosition >= aZeilen.Count; } }

		public bool BOF { get { return aZeilen.Count == 0 || iPosition < 0; } }

		public void MoveFirst()
		{
			iPosition = 0;
		}

		public void MoveNext()
		{
			if (iPosition < aZeilen.Count)
			{
				iPosition++;
			}
		}

		internal object[] aktuelleZeile()
		{
			if (EOF || BOF)
			{
				throw new InvalidOperationException("BOF oder EOF ist True, oder der aktuelle Datensatz wurde gelöscht.");
			}
			return aZeilen[iPosition];
		}

		public Fields Fields { get { return new Fields(this); } }

		/// <summary>
		/// Ordnet die Zeilen nach den Spalten des gleichnamigen Index der Tabelle. SQLite kennt
		/// Indexnamen nur einmal je Datenbank, daher heißt der Index dort Name oder Tabelle_Name.
		/// </summary>
		public string Index
		{
			get { return sIndex; }
			set
			{
				aIndexSpalten = new List<int>();
				string sSqliteIndex = null;
				foreach (object[] aIndex in abfragen("PRAGMA index_list(" + sTabelle + ")"))
				{
					string sName = aIndex[1].ToString();
					if (sName.Equals(value, StringComparison.OrdinalIgnoreCase) || sName.Equals(sTabelle + "_" + value, StringComparison.OrdinalIgnoreCase))
					{
						sSqliteIndex = sName;
					}
				}
				if (sSqliteIndex == null)
				{
					throw new ArgumentException("Der Index " + value + " ist für " + sTabelle + " nicht vorhanden.");
				}
				foreach (object[] aSpalte in abfragen("PRAGMA index_info(" + sSqliteIndex + ")"))
				{
					aIndexSpalten.Add(aNamen.FindIndex(s => s.Equals(aSpalte[2].ToString(), StringComparison.OrdinalIgnoreCase)));
				}
				sIndex = value;
				// stabil wie die Satzreihenfolge bei ADO: gleiche Schlüssel bleiben in der Reihenfolge der Quelle
				aZeilen = aZeilen.OrderBy(aZeile => aZeile, Comparer<object[]>.Create(vergleicheZeilen)).ToList();
				iPosition = 0;
			}
		}

		private List<object[]> abfragen(string sSql)
		{
			List<object[]> aErgebnis = new List<object[]>();
			using (SqliteCommand oCommand = new SqliteCommand(sSql, oConnection.oSqlite))
			using (SqliteDataReader oReader = oCommand.ExecuteReader())
			{
				while (oReader.Read())
				{
					object[] aWerte = new object[oReader.FieldCount];
					oReader.GetValues(aWerte);
					aErgebnis.Add(aWerte);
				}
			}
			return aErgebnis;
		}

		private int vergleicheZeilen(object[] a, object[] b)
		{
			int iErgebnis = 0;
			for (int i = 0; i < aIndexSpalten.Count && iErgebnis == 0; i++)
			{
				iErgebnis = vergleicheWerte(a[aIndexSpalten[i]], b[aIndexSpalten[i]]);
			}
			return iErgebnis;
		}

		// Leere Werte kommen zuerst, Zahlen werden als Zahlen, Datumswerte als Datum, alles andere als
		// Text ohne Leerzeichen am Ende verglichen.
		private static int vergleicheWerte(object a, object b)
		{
			bool bLeerA = a == null || a is DBNull;
			bool bLeerB = b == null || b is DBNull;
			if (bLeerA || bLeerB)
			{
				return bLeerA.CompareTo(bLeerB) * -1;
			}
			if (a is DateTime && b is DateTime)
			{
				return ((DateTime)a).CompareTo((DateTime)b);
			}
			if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string) && !(a is DateTime))
			{
				return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
			}
			return string.Compare(Convert.ToString(a).TrimEnd(), Convert.ToString(b).TrimEnd(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Sucht mit dem gesetzten Index die erste Zeile, deren Schlüssel den Werten gleicht; ohne
		/// Treffer steht der Recordset auf EOF. Weniger Werte als Indexspalten vergleichen nur die
		/// ersten Spalten.
		/// </summary>
		public void Seek(object KeyValues, SeekEnum SeekOption)
		{
			object[] aSchluessel = KeyValues as object[] ?? new object[] { KeyValues };
			iPosition = aZeilen.FindIndex(aZeile =>
			{
				for (int i = 0; i < aSchluessel.Length; i++)
				{
					if (vergleicheWerte(aZeile[aIndexSpalten[i]], aSchluessel[i]) != 0)
					{
						return false;
					}
				}
				return true;
			});
			if (iPosition < 0)
			{
				iPosition = aZeilen.Count;
			}
		}

		public void AddNew(object FieldList, object Values)
		{
			aNeueFelder = (object[])FieldList;
			aNeueZeilen.Add((object[])((object[])Values).Clone());
		}

		/// <summary>
		/// Schreibt die mit AddNew angelegten Zeilen als INSERT in die Tabelle.
		/// </summary>
		public void UpdateBatch(AffectEnum AffectRecords)
		{
			foreach (object[] aWerte in aNeueZeilen)
			{
				using (SqliteCommand oCommand = new SqliteCommand(oConnection.oSqlite))
				{
					string sFelder = "";
					string sWerte = "";
					for (int i = 0; i < aNeueFelder.Length; i++)
					{
						sFelder += (i > 0 ? "," : "") + "[" + aNeueFelder[i] + "]";
						sWerte += (i > 0 ? "," : "") + "@p" + i;
						oCommand.Parameters.AddWithValue("@p" + i, aWerte[i] ?? DBNull.Value);
					}
					oCommand.CommandText = "INSERT INTO [" + sTabelle + "] (" + sFelder + ") VALUES (" + sWerte + ")";
					oCommand.ExecuteNonQuery();
				}
			}
			aNeueZeilen.Clear();
		}
	}
}

/*
 * Stand-in für AdsDataReader des Advantage .NET Data Providers: liest die Zeilen des
 * SQLite-Readers. Die typisierten Get-Methoden wandeln den Wert mit Convert, wie ADS ihn liefern
 * würde: COUNT (bei SQLite long) als int, eine als Text gespeicherte Zahl als int, eine Zahl als
 * Text, ein Datum aus Text 'JJJJ-MM-TT'. GetOrdinal findet Spalten ohne Rücksicht auf Groß- und
 * Kleinschreibung. Nur die Member, die das Programm aufruft, und was DbDataReader verlangt.
 */
using System;
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Advantage.Data.Provider
{
	public class AdsDataReader : DbDataReader
	{
		private readonly SqliteDataReader oSqlite;

		internal AdsDataReader(SqliteDataReader oReader)
		{
			oSqlite = oReader;
		}

		public override int GetOrdinal(string name)
		{
			for (int i = 0; i < oSqlite.FieldCount; i++)
			{
				if (string.Equals(oSqlite.GetName(i), name, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			throw new IndexOutOfRangeException("Spalte nicht gefunden: " + name);
		}

		public override object GetValue(int ordinal) { return oSqlite.GetValue(ordinal); }
		public override bool IsDBNull(int ordinal) { return oSqlite.IsDBNull(ordinal); }
		public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
		public override bool Read() { return oSqlite.Read(); }
		public override void Close() { oSqlite.Close(); }

		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override int FieldCount { get { return oSqlite.FieldCount; } }
		public override string GetName(int ordinal) { return oSqlite.GetName(ordinal); }
		public override int Depth { get { return 0; } }
		public override bool HasRows { get { return oSqlite.HasRows; } }
		public override bool IsClosed { get { return oSqlite.IsClosed; } }
		public override int RecordsAffected { get { return oSqlite.RecordsAffected; } }
		public override bool NextResult() { return oSqlite.NextResult(); }
		public override int GetValues(object[] values) { return oSqlite.GetValues(values); }
		public override IEnumerator GetEnumerator() { return oSqlite.GetEnumerator(); }
		public override Type GetFieldType(int ordinal) { return oSqlite.GetFieldType(ordinal); }
		public override string GetDataTypeName(int ordinal) { return oSqlite.GetDataTypeName(ordinal); }
		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
		public override Guid GetGuid(int ordinal) { return oSqlite.GetGuid(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return oSqlite.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return oSqlite.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
	}
}

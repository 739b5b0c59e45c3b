/*
 * Stand-in für den Advantage .NET Data Provider und den Advantage Database Server, die es hier
 * nicht gibt: AdsConnection öffnet die SQLite-Datei, die der Eintrag "Data Source" der
 * Verbindungszeichenfolge nennt (Backslashes werden als "/" gelesen; fehlt die Datei, schlägt
 * Open fehl). Die übrigen Einträge (ServerType, TableType, ...) werden übergangen.
 * Nur die Member, die das Programm aufruft, und was DbConnection verlangt.
 */
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Advantage.Data.Provider
{
	public class AdsConnection : DbConnection
	{
		private string sConnectionString;
		internal SqliteConnection oSqlite;

		public AdsConnection(string connectionString)
		{
			sConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return sConnectionString; }
			set { sConnectionString = value; }
		}

		public override string DataSource
		{
			get
			{
				object oDatei;
				new DbConnectionStringBuilder { ConnectionString = sConnectionString }.TryGetValue("Data Source", out oDatei);
				return Convert.ToString(oDatei).Replace('\\', '/');
			}
		}

		public override void Open()
		{
			oSqlite = new SqliteConnection("Data Source=" + DataSource + ";FailIfMissing=True");
			oSqlite.Open();
		}

		public override void Close()
		{
			if (oSqlite != null)
			{
				oSqlite.Close();
				oSqlite = null;
			}
		}

		public override ConnectionState State
		{
			get { return oSqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		public override string Database { get { return ""; } }
		public override string ServerVersion { get { return ""; } }
		public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
		protected override DbCommand CreateDbCommand() { return new AdsCommand("", this); }
	}
}

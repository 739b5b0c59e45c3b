-- Tabelle data_error, in die clsErrorData.WriteError je Fehler eine Zeile schreibt (Spalten wie oFields in
-- buildObjects). Im Access-Zweig liegt sie in <sDatabasePath><sDatabaseName>.mdb; hier eine SQLite-Datei,
-- gelesen über den ADODB-Stand-in. Erzeugen: sqlite3 Fehler.mdb < data_error.sql
CREATE TABLE data_error (
	ID                        INTEGER PRIMARY KEY AUTOINCREMENT,
	ErrorKode                 INTEGER NOT NULL,
	IK                        TEXT,
	[KH-internes-Kennzeichen] TEXT,
	ImportFeld                TEXT,
	Value                     TEXT,
	Hinweis                   TEXT,
	Zeile                     TEXT,
	File                      TEXT
);

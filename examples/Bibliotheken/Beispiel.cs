/*
 * Beispiel für die Bibliotheken: schreibt Fehler mit clsErrorData in data_error (Fehler.mdb) und gibt die
 * Zusammenfassung aus, liest die Fälle der QIMS-Beispieldatenbank (qims.db) mit __clsGetQimsData und zeigt
 * beides in einem clsDataWindow mit den Steuerelementen aus Tools.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using nsFunktionen;
using ThgReport;
using Tools;

namespace Bibliotheken
{
	public class Beispiel
	{
		// MyTabControl ruft TabPageSelect der gewählten Seite auf
		private class Seite : MyTabPage
		{
			/// <summary>
			/// MyTabControl calls this when the page is chosen; here it only writes the page title
			/// to the console.
			/// </summary>
			public override void TabPageSelect()
			{
				Console.WriteLine("TabPageSelect: " + Text);
			}
		}

		/// <summary>
		/// Windows Forms and the file and folder dialogs opened from the buttons need a
		/// single-threaded apartment.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			// BaseDirectory ends with a directory separator, so file names are appended directly.
			string sPfad = AppDomain.CurrentDomain.BaseDirectory;

			// Fehlersammler: jede Meldung wird eine Zeile in data_error
			clsErrorData oErrorData = new clsErrorData();
			oErrorData.sDatabasePath = sPfad;
			oErrorData.sDatabaseName = "Fehler";
			// open runs before the four WriteError calls, and close only after the summary has
			// been read.
			oErrorData.open();
			oErrorData.WriteError("1008", "260100106", "4711", "PLZ", "", "", "3", "fall.csv");
			oErrorData.WriteError("1008", "260100106", "4713", "PLZ", "", "", "5", "fall.csv");
			oErrorData.WriteError("1999", "260100106", "4712", "Fallnummer", "4712", "", "4", "fall.csv");
			oErrorData.WriteError("2010", "260100106", "4711", "OPS-Kode", "5-999", "", "2", "ops.csv");
			// The summary string is kept and shown both on the console and on the Fehler tab.
			string sFehler = oErrorData.getErrorAsString();
			oErrorData.close();
			Console.WriteLine("Fehlerzusammenfassung (Zeilen in " + sPfad + "Fehler.mdb, Tabelle data_error):");
			Console.WriteLine(sFehler);

			// QIMS: Fälle mit ihren Operationen, OPS-Kodes und OP-Beginn
			clsErrorFileAusgabe oError = new clsErrorFileAusgabe();
			// The QIMS reader writes lookup failures into QimsFehler.txt through this object, so
			// it stays open until after oQims.close.
			oError.open(sPfad, "QimsFehler.txt");
			__clsGetQimsData oQims = new __clsGetQimsData();
			oQims.sDatabasePfad = sPfad + "qims.db";
			// Both bounds are inclusive because openRecordSets filters OP_DATUM with >= and <=.
			oQims.dtStart = new DateTime(2025, 1, 1);
			oQims.dtEnd = new DateTime(2026, 12, 31);
			oQims.oError = oError;
			oQims.oProgressbar = new clsProgressbar();
			// getData returns an empty list if the connection fails, so the grid then has no rows;
			// close is called either way.
			SortedList oFaelle = oQims.getData();
			oQims.close();
			oError.close();

			MyDataTable oTabelle = new MyDataTable();
			oTabelle.Columns.Add("Fallnummer");
			oTabelle.Columns.Add("Name");
			oTabelle.Columns.Add("OP-Beginn");
			oTabelle.Columns.Add("OPS-Kodes");
			Console.WriteLine("QIMS-Fälle:");
			// One table row per operation, repeating the case number and name for each operation
			// of a case.
			foreach (clsFallItem oFall in oFaelle.Values)
			{
				foreach (clsOpItem oOp in oFall.oOperationen.Values)
				{
					// sOPDateTime becomes dd.MM.yyyy HH:mm:ss, with missing time digits filled
					// with zeros.
					string sBeginn = Funktionen.transformDateTimeStringToAussgabe(oOp.sOPDateTime);
					oTabelle.Rows.Add(oFall.sFallnummer, oFall.sName.Trim(), sBeginn, oOp.sOpsKodes);
					Console.WriteLine(oFall.sFallnummer + "  " + oFall.sName.Trim().PadRight(10) + sBeginn + "  " + oOp.sOpsKodes);
				}
			}

			// Datenfenster (Bildliste und Werkzeugleiste) mit den Steuerelementen
			clsDataWindow oFenster = new clsDataWindow();
			oFenster.Text = "Bibliotheken-Beispiel";
			oFenster.ClientSize = new Size(600, 330);
			MyTabControl oTabs = new MyTabControl();
			oTabs.SetBounds(5, 30, 590, 295);
			Seite oSeiteFaelle = new Seite();
			oSeiteFaelle.Text = "QIMS-Fälle";
			clsDataGrid oGrid = new clsDataGrid();
			oGrid.Dock = DockStyle.Fill;
			oGrid.PreferredColumnWidth = 140;
			oGrid.DataSource = oTabelle;
			oSeiteFaelle.Controls.Add(oGrid);
			Seite oSeiteFehler = new Seite();
			oSeiteFehler.Text = "Fehler";
			TextBox oFehlerText = new TextBox();
			oFehlerText.Multiline = true;
			oFehlerText.Dock = DockStyle.Fill;
			oFehlerText.Text = sFehler;
			oSeiteFehler.Controls.Add(oFehlerText);
			Seite oSeiteEingabe = new Seite();
			oSeiteEingabe.Text = "Eingaben";
			oTabs.TabPages.AddRange(new TabPage[] { oSeiteFaelle, oSeiteFehler, oSeiteEingabe });

			MyTextBox oText = new MyTextBox();
			oText.SetBounds(10, 10, 200, 20);
			oText.Text = "5 (wird abgewiesen)";
			MyComboBoxArray oCombo = new MyComboBoxArray();
			oCombo.SetBounds(10, 40, 200, 20);
			// Each entry pairs a shown text with a value; the handler below shows SelectedValue
			// whenever the choice changes.
			oCombo.DataSource = new clsComboBoxArray[] { new clsComboBoxArray("Hamburg", "HH"), new clsComboBoxArray("Bayern", "BY"), new clsComboBoxArray("Berlin", "BE") };
			Label oWert = new Label();
			oWert.SetBounds(220, 43, 150, 20);
			oCombo.SelectedIndexChanged += (o, e) => oWert.Text = "Wert: " + oCombo.SelectedValue;
			clsDebugInfo oDebug = new clsDebugInfo();
			Button btSuchen = new Button();
			btSuchen.SetBounds(10, 75, 120, 23);
			btSuchen.Text = "Suchen ...";
			// The search text is logged only when the dialog ends with OK.
			btSuchen.Click += (o, e) =>
			{
				frmFind oFind = new frmFind();
				if (oFind.ShowDialog() == DialogResult.OK)
				{
					oDebug.addInfo("Gesucht: " + oFind.tbFind.Text + Environment.NewLine);
				}
			};
			Button btOrdner = new Button();
			btOrdner.SetBounds(140, 75, 120, 23);
			btOrdner.Text = "Ordner ...";
			// clsDebugInfo collects the chosen folder and file names, each entry ending with a
			// line break.
			btOrdner.Click += (o, e) => oDebug.addInfo("Ordner: " + clsFolderBrowser.GetFolder("") + Environment.NewLine);
			Button btDatei = new Button();
			btDatei.SetBounds(270, 75, 120, 23);
			btDatei.Text = "Datei ...";
			btDatei.Click += (o, e) => oDebug.addInfo("Datei: " + clsFolderBrowser.getFileName() + Environment.NewLine);
			oSeiteEingabe.Controls.AddRange(new Control[] { oText, oCombo, oWert, btSuchen, btOrdner, btDatei });
			oFenster.Controls.Add(oTabs);

			// Runs the message loop until the window closes; all data was loaded before it.
			Application.Run(oFenster);
		}
	}
}

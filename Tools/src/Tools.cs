/*
 * Provides Windows Forms building blocks and an ADO record set subclass for a database front end.
 * The progress display is meant to be driven in order: InitProgressBar, then StartProgressbar,
 * then repeated NextStep calls, then EndProgressbar. These calls share a step counter and a start
 * time, and each one repaints its labels at once so the display keeps up inside long loops.
 * MyTabControl calls TabPageSelect on the newly selected MyTabPage whenever the selection changes,
 * and clsTabPageData overrides that method. MyAdoRecordSetClass adds field lookup, value export
 * and guarded navigation on top of the ADO record set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using CheckBox = System.Windows.Forms.CheckBox;
using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Forms.Control;
using DataGrid = System.Windows.Forms.DataGrid;
using TextBox = System.Windows.Forms.TextBox;
using Application = System.Windows.Forms.Application;
using DataGridColumnStyle = System.Windows.Forms.DataGridColumnStyle;
using HorizontalAlignment
	= System.Windows.Forms.HorizontalAlignment;
using System.Data.OleDb;
using System.Data;

namespace Tools {
	#region clsProgressbar
	/// <summary> 
	///      Clase clsProgressbar Implementation of the Class ProgressbarClass
	///      Darstellung einer Malträtierungsanzeige
	///      mit Angaben zum Arbeitsstand und der benötigten Zeit
	/// </summary>
	public class clsProgressbar : System.Windows.Forms.UserControl {
		private System.Windows.Forms.Label TextInfoStatic;
		private System.Windows.Forms.Label TextInfoLeftBottom;
		private System.Windows.Forms.Label TextInfoVar;
		private System.Windows.Forms.Label TextInfoTime;
		private System.Windows.Forms.Label TextInfoLeftTop;
		private System.Windows.Forms.TextBox tbError;
		/// <summary>
		/// Counts NextStep calls since the last InitProgressBar; the labels update only when this
		/// count is a multiple of _iStepRange.
		/// </summary>
		private int _iStepValue;
		/// <summary>
		/// Must not be zero, because NextStep takes the step count modulo this value; the
		/// constructor starts it at 10.
		/// </summary>
		private int _iStepRange;
		private int _iProgressBarPos;
		private System.Drawing.Graphics _oGraphics;
		/// <summary>
		/// Startzeit
		/// </summary>
		private System.DateTime _dtStart;
		private System.ComponentModel.IContainer components;
		public clsProgressbar() {
			this.Location = new System.Drawing.Point(28, 65);
			this.Size = new System.Drawing.Size(750, 160);
			InitializeComponent();
			_iStepRange = 10;
			_oGraphics = this.CreateGraphics();
			_iStepValue = 0;
		}

		public void InitializeComponent() {
			this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = System.Drawing.Color.Transparent;
			this.components = new System.ComponentModel.Container();
			this.TextInfoLeftTop = new System.Windows.Forms.Label();
			this.TextInfoStatic = new System.Windows.Forms.Label();
			this.TextInfoVar = new System.Windows.Forms.Label();
			this.TextInfoTime = new System.Windows.Forms.Label();
			this.TextInfoLeftBottom = new System.Windows.Forms.Label();
			this.tbError = new System.Windows.Forms.TextBox();
			//
			// TextInfoLeftTop
			// 
			this.TextInfoLeftTop.Location = new System.Drawing.Point(0, 0);
			this.TextInfoLeftTop.Size = new System.Drawing.Size(750, 15);
			this.TextInfoLeftTop.TabIndex = 0;
			this.TextInfoLeftTop.BackColor = System.Drawing.Color.Transparent;
			this.TextInfoLeftTop.Text = "";
			// 
			// TextStaticInfo
			// 
			this.TextInfoStatic.Location = new System.Drawing.Point(0, 20);
			this.TextInfoStatic.Size = new System.Drawing.Size(100, 15);
			this.TextInfoStatic.TabIndex = 1;
			this.TextInfoStatic.BackColor = System.Drawing.Color.Transparent;
			this.TextInfoStatic.Text = "";
			// 
			// TextVarInfo
			// 
			this.TextInfoVar.Location = new System.Drawing.Point(100, 20);
			this.TextInfoVar.Size = new System.Drawing.Size(50, 15);
			this.TextInfoVar.TabIndex = 2;
			this.TextInfoVar.BackColor = System.Drawing.Color.Transparent;
			this.TextInfoVar.Text = "";
			// 
			// TextInfoTime
			// 
			this.TextInfoTime.Location = new System.Drawing.Point(100, 40);
			this.TextInfoTime.Size = new System.Drawing.Size(50, 15);
			this.TextInfoTime.TabIndex = 3;
			this.TextInfoTime.BackColor = System.Drawing.Color.Transparent;
			this.TextInfoTime.Text = "";

			// 
			// TextInfoLeftBottom
			// 
			this.TextInfoLeftBottom.Location = new System.Drawing.Point(0, 40);
			this.TextInfoLeftBottom.Size = new System.Drawing.Size(100, 15);
			this.TextInfoLeftBottom.TabIndex = 4;
			this.TextInfoLeftBottom.BackColor = System.Drawing.Color.Transparent;
			this.TextInfoLeftBottom.Text = "";

			// 
			// tbError
			// 
			this.tbError.Multiline = true;
			this.tbError.AcceptsReturn = true;
			this.tbError.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.tbError.Location = new System.Drawing.Point(0, 60);
			this.tbError.Size = new System.Drawing.Size(750, 100);
			this.tbError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbError.TabIndex = 5;
			this.tbError.Text = "";
			this.tbError.Hide();
			//		  
			//      clsProgressbar
			// 

			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.TextInfoLeftTop,
			this.TextInfoStatic,
			this.TextInfoVar,
			this.TextInfoTime,
			this.TextInfoLeftBottom,
			this.tbError});
		}

		/// <summary>
		/// ProgressBAr einstellen
		/// </summary>
		///<param name="InfoStatic">
		///  Anzeige 
		///  </param>
		///  <param name="iStepRange">
		///  wie oft erfolgt ein Update der Anzeige
		///  </param>
		public void InitProgressBar(int iStepRange, string InfoStatic) {
			// The counter is reset before the NextStep call below, which raises it to 1. With
			// iStepRange 1 that call clears the variable label and shows the time at once; with 10
			// it changes nothing visible.
			_iStepRange = iStepRange;
			_iStepValue = 0;
			SetInfoStaticText(InfoStatic);
			NextStep("");
		}

		/// <summary>
		/// eine zusätzliche Zeile ausgeben
		/// </summary>
		///<param name="sInfo">
		///  Anzeige 
		///  </param>
		public void writeInfoLine(string sInfo) {

			tbError.SuspendLayout();
			// The log box starts hidden and empty, so the first line also makes it visible. Both
			// branches prefix a line break, so the log always begins with an empty line.
			if (tbError.Text.Length > 0) {
				tbError.Text = tbError.Text + Environment.NewLine + sInfo;
			} else {
				tbError.Show();
				tbError.Text = tbError.Text + Environment.NewLine + sInfo;

			}
			tbError.ResumeLayout();

		}

		/// <summary>
		/// ProgressBar starten
		/// </summary>

		public void StartProgressbar() {

			//Startzeit ermitteln
			_dtStart = DateTime.Now;

			//Anzeigen
			SetInfoLeftBottom("");
			setTextInfoLeftTop("");
			SetInfoLeftBottom("Zeit bisher");
			// The start time was just taken, so this shows 00:00:00.
			SetTextTime();
			// Resets the position counter and repaints the whole control.
			ClearProgressbar();
		}

		private void SetInfoStaticText(string InfoStatic) {
			// Refresh repaints the label immediately instead of waiting for the message loop, so
			// the text stays current while a caller runs a long loop on the UI thread.
			TextInfoStatic.SuspendLayout();
			TextInfoStatic.Text = InfoStatic;
			TextInfoStatic.PerformLayout();
			TextInfoStatic.Refresh();

		}


		/// <summary>
		/// beenden der ProgressBar
		/// </summary>

		public void EndProgressbar() {

			//Endzeit ausgeben
			setTextInfoLeftTop("");
			//Durchlauf beendet ausgeben
			SetInfoStaticText("Fertig !!!");
			//Durchlaufzeit ausgeben
			SetTextVar("------------");
			//Hinweis Zeitangabe ausgeben

			SetInfoLeftBottom("Benötigte Zeit :");
			// Shows the total time since the last StartProgressbar. If that was never called,
			// _dtStart keeps its default value and the time counts from that.
			SetTextTime();
			ClearProgressbar();
		}


		private void SetInfoLeftBottom(string Info) {
			TextInfoLeftBottom.SuspendLayout();
			TextInfoLeftBottom.Text = Info;
			TextInfoLeftBottom.PerformLayout();
			TextInfoLeftBottom.Refresh();

		}

		/// <summary>
		/// Anzeige neuer ProgressBarStand
		/// </summary>
		///<param name="strInfoVar">
		///  Anzeige 
		///  </param>

		public void NextStep(string strInfoVar) {
			_iStepValue++;
			// Only every _iStepRange-th call updates the display: with range 10, calls 10, 20 and
			// 30 show strInfoVar and the time, and the other calls only count. DoEvents then lets
			// the form handle pending paint and input messages during the caller's loop.
			if ((_iStepValue % _iStepRange) == 0) {
				_iProgressBarPos++;

				SetTextVar(strInfoVar);
				SetTextTime();
				Application.DoEvents();
			}
		}

		private void SetTextTime() {
			TextInfoTime.SuspendLayout();
			// Elapsed time comes from the tick difference, but only its Hours, Minutes and Seconds
			// parts are shown. So 1 h 2 min 5 s gives 01:02:05, and 25 hours shows as 01:00:00.
			System.TimeSpan Timex = new System.TimeSpan(DateTime.Now.Ticks - _dtStart.Ticks);
			TextInfoTime.Text = Timex.Hours.ToString().PadLeft(2, '0') + ":" +
			Timex.Minutes.ToString().PadLeft(2, '0') + ":" +
			Timex.Seconds.ToString().PadLeft(2, '0');

			TextInfoTime.PerformLayout();
			TextInfoTime.Refresh();

		}

		private void ClearProgressbar() {
			_iProgressBarPos = 0;
			Refresh();
		}

		private void SetProgressRect() {
			System.Drawing.Graphics graphics = this.CreateGraphics();
			System.Drawing.Rectangle myRectangle = new Rectangle(150 + _iProgressBarPos, 20, 2, 15);
			graphics.FillRectangle(Brushes.GreenYellow, myRectangle);
		}

		private void SetTextVar(string sInfo) {
			// A null text leaves the label as it is, while an empty string clears it.
			if (sInfo != null) {
				TextInfoVar.SuspendLayout();
				TextInfoVar.Text = sInfo;
				TextInfoVar.PerformLayout();
				TextInfoVar.Refresh();
			}
		}

		public void setTextInfoLeftTop(string sInfo) {
			// ohne nachgestellten Doppelpunkt !!!!
			
			if (sInfo != null) {
				TextInfoLeftTop.SuspendLayout();
				TextInfoLeftTop.Text = sInfo;
				TextInfoLeftTop.PerformLayout();
				TextInfoLeftTop.Refresh();
			}
		}
	}

	#endregion classProgressbar



	#region clsTabPageData
	/// <summary> 
	/// Klasse erbt von MyTabPage. 
	/// Ist mit einer Datan-Tabelle verknüpft
	/// ==>bindet automatisch die Controls an die Datenquelle.
	/// Die Datentablle wird automatisch geöffnet. Dazu muss selectcommand in der Datenbindung von der Datentabel gesetzt sein.
	/// bei jedem TabPageSelect kann die Datenkonsistenz sichergestellt werden
	/// ( z.B. durch die Datatable-eigene Methode RejectChanges) 
	///
	/// </summary>
	public class clsTabPageData : MyTabPage {
		/// <summary>
		/// These fields hide the identically named fields inherited from MyTabPage, so code in this
		/// class and code using a MyTabPage reference work with separate copies.
		/// </summary>
		public bool lInitPage;
		protected System.Data.OleDb.OleDbConnection _conTabPage;
		protected MyDataTable _dtTabPage;
		protected System.Collections.ArrayList _alDataControls;

		public clsTabPageData() {
			_alDataControls = new ArrayList();
			//alle Controls in das colleciotn aufnehmen, an die databindings zugefügt werden wollen.
		}

		/// <summary>
		/// MyTabControl calls this each time this page becomes the selected tab; the body is empty,
		/// so selecting the page does nothing further here.
		/// </summary>
		public override void TabPageSelect() {
		}

		private void OpenDataTable() {
		}
		private void BindControls() {
		}
	}
	#endregion clsTabPageData




	#region frmDebugInfo
	/// <summary> 
	/// Benutzer kann Debug-Information in ein Rich-Text-Box ausgeben
	/// </summary>
	public class frmDebugInfo : System.Windows.Forms.Form {
		private System.Windows.Forms.RichTextBox rtInfo;
		/// <summary>
					/// Required designer variable.
					/// </summary><param name="components">
					/// Verzeichinsse für automatische Bereinigung
					/// </param>
		private System.ComponentModel.Container components;

		public frmDebugInfo() {
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

		}

		/// <summary>
		/// Appends the text exactly as given, with no line break, so callers add their own
		/// separators.
		/// </summary>
		public void addInfo(string sInfo) {
			rtInfo.AppendText(sInfo);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing);

		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.rtInfo = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// rtInfo
			// 
			this.rtInfo.Location = new System.Drawing.Point(8, 8);
			this.rtInfo.Name = "rtInfo";
			this.rtInfo.Size = new System.Drawing.Size(624, 352);
			this.rtInfo.TabIndex = 0;
			this.rtInfo.Text = "";
			// 
			// frmDebugInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 365);
			this.Controls.Add(this.rtInfo);
			this.Name = "frmDebugInfo";
			this.Text = "Info";
			this.ResumeLayout(false);
		}
		#endregion
	}
	#endregion




	#region frmFind
	/// <summary>
		/// Zusammenfassende Beschreibung für frmFind.
		/// </summary>
	public class frmFind : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Public so the caller can read the entered text after ShowDialog returns OK.
		/// </summary>
		public System.Windows.Forms.TextBox tbFind;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		/// <summary>
					/// Erforderliche Designervariable.
					/// </summary>
		private System.ComponentModel.Container components;

		public frmFind() {
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.tbFind = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(348, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "Fallnummer";
			// 
			// tbFind
			// 
			this.tbFind.Location = new System.Drawing.Point(6, 54);
			this.tbFind.Name = "tbFind";
			this.tbFind.Size = new System.Drawing.Size(352, 20);
			this.tbFind.TabIndex = 1;
			this.tbFind.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(8, 94);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(80, 20);
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(98, 94);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(80, 20);
			this.btCancel.TabIndex = 3;
			this.btCancel.Text = "Abbre&chen";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// frmFind
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(372, 128);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.tbFind);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFind";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Suchen";
			this.ResumeLayout(false);
		}
		#endregion

		private void btOK_Click(object sender, System.EventArgs e) {
			// Setting DialogResult on a form shown with ShowDialog closes it and makes ShowDialog
			// return this value.
			this.DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, System.EventArgs e) {
			// Same mechanism, so ShowDialog returns Cancel.
			this.DialogResult = DialogResult.Cancel;
		}
	}
	#endregion
	#region MyTabPage
	/// <summary> 
	/// Klasse erbt von TabPage. 
	/// Ist mit einer Datan-Tabelle verknüpft
	/// ==>bindet automatisch die Controls an die Datenquelle.
	/// Die Datentablle wird automatisch geöffnet. Dazu muss selectcommand in der Datenbindung von der Datentabel gesetzt sein.
	/// bei jedem TabPageSelect kann die Datenkonsistenz sichergestellt werden
	/// ( z.B. durch die Datatable-eigene Methode RejectChanges) 
	///
	/// </summary>
	public class MyTabPage : System.Windows.Forms.TabPage {
		public bool lInitPage;
		protected System.Data.OleDb.OleDbConnection _conTabPage;
		protected MyDataTable _dtTabPage;
		protected System.Collections.ArrayList _alDataControls;

		public MyTabPage() {
			_alDataControls = new ArrayList();
			//alle Controls in das collection aufnehmen, an die databindings zugefügt werden wollen.
		}

		public virtual void TabPageSelect() {
		}

		private void OpenDataTable() {
		}
		private void BindControls() {
		}
	}
	#endregion MyTabPage
	#region MyTabControl
	/// <summary> 
	/// Klasse erbt von TabControl. 
	/// Alle TabPages werden MyTadPages sein, sodass gleich nach Wechsel der Seite die DatenTabelllen - Objekte  die Möglichkeit haben
	/// ihre Seiten upzudaten.
	/// Actopn wird beiu CHANGE-event ausgeführt.
	/// dann wird die Sumem TabPage-Klassen-laden angestossen...
	/// </summary>
	public class MyTabControl : System.Windows.Forms.TabControl {
		public MyTabControl() {
			this.TabIndexChanged += new System.EventHandler(_TabIndexChanged);

			this.SelectedIndexChanged += new System.EventHandler(_SelectedIndexChanged);
		}
		private void _TabIndexChanged(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Every page must be a MyTabPage or a subclass, because the selected tab is cast without a
		/// check and a plain TabPage would throw InvalidCastException. The guard skips the call
		/// while SelectedIndex is -1, which is the case when no tab is selected.
		/// </summary>
		private void _SelectedIndexChanged(object sender, System.EventArgs e) {
			// hat die Seite der tabpage-klasse kann die datenbank dort angestossen werden.
			if (this.SelectedIndex > -1 & this.TabPages.Count > 0) {
				//swird nur ausgeführt, wenn eine existente Seite ausgewählt wird.
				((MyTabPage)this.SelectedTab).TabPageSelect();
			}
		}
	}
	#endregion



	#region class MyTextBox
	/// <summary>
		/// Summary description for MyTextBox.
		/// </summary>
	public class MyTextBox : System.Windows.Forms.TextBox {
		public MyTextBox() {
			// Validating fires when focus leaves the box for a control whose CausesValidation is
			// set.
			this.Validating += new System.ComponentModel.CancelEventHandler(this._Validating);

		}

		private void _Validating(object sender, System.ComponentModel.CancelEventArgs e) {

			if (!this.CheckValue()) {
				// Cancelling keeps focus in the box, and selecting all of the text lets the user
				// overwrite it directly.
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show("Bitte geben Sie einen gültigen Wert ein");
				this.Select(0, this.Text.Length);
				// Gesamten TExt im TExtbox selektieren.
			}

		}

		private bool CheckValue() {
			bool result = true;

			if (this.Text == "5") {
				result = false;
			}

			return result;
		}
	}

	#endregion

	#region class MyComboBoxArray
	/// <summary>
		/// Summary description for MyComboBox.
		/// </summary>
	public class MyComboBoxArray : System.Windows.Forms.ComboBox {
		public MyComboBoxArray() {
			// Elements bound through DataSource must have properties named Text and Value. Text is
			// displayed and Value is what SelectedValue returns.
			DisplayMember = "Text";
			ValueMember = "Value";
		}
	}
	#endregion class MyComboBoxArray


	#region class MyDataTable

	/// <summary>
		/// MyDataTable
		/// </summary>
	public class MyDataTable : System.Data.DataTable {

		public MyDataTable() {
		}




	}
	#endregion class MyDataTable

	#region MyAdoRecordSetClass
	/// <summary>
	/// Extends the ADO RecordsetClass with helpers that read fields of the current record by name
	/// or position, build field and value lists, and move or seek only when records exist.
	/// </summary>
	public class MyAdoRecordSetClass : ADODB.RecordsetClass {
		/// <summary>
		/// Gibt True zurück, wenn der Recordset das mitgegebene Feld enthält
		/// </summary>
		public bool IsField(string FieldName) {
			bool Result = false;
			int i = 0;
			// Names are compared with case-sensitive ordinal equality, so "ID" and "id" do not
			// match; the loop stops at the first hit.
			for (i = 0; i < this.Fields.Count; i++) {
				if (this.Fields[i].Name == FieldName) {
					Result = true;
					break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Prüft, ob das Feld Nothing ist
		/// </summary>
		public bool IsDBNull(string sField) {
			// True when the value is a null reference or DBNull; false for anything else,
			// including empty strings and zero.
			bool bRes = true;
			object value = this.Fields[sField].Value;
			if (value != null && !(value is DBNull)) {
				bRes = false;
			}
			return bRes;
		}

		public bool MyMoveFirst() {
			bool bRet = false;
			// BOF and EOF are both true only for a record set without records, so MoveFirst is
			// called only when a record exists, and the result tells the caller which case
			// applied.
			if (!(this.BOF && this.EOF)) {
				this.MoveFirst();
				bRet = true;
			}
			return bRet;
		}

		public string GetFieldsAsString() {
			string s = "";
			int i = 0;
			for (i = 0; i < this.Fields.Count; i++) {
				// Each name is wrapped in square brackets, so fields ID and Name yield [ID],[Name]
				// once the trailing comma is cut off.
				s = s + "[" + this.Fields[i].Name + "]" + ",";
			}
			s = s.Substring(0, s.Length - 1);
			//Abschneiden des letzten "," im String

			return s;
		}

		public object[] GetFieldNamesAsObject() {
			int iCount = this.Fields.Count;
			object[] o = new object[iCount];
			for (int i = 0; i < iCount; i++) {
				// Entry i here matches entry i of GetValuesAsObject, since both walk Fields in the
				// same order.
				o[i] = this.Fields[i].Name;
			}
			return o;
		}

		public string GetValuesAsSqlString() {
			string s = "";
			ADODB.Field field = null;
			int i = 0;
			for (i = 0; i < this.Fields.Count; i++) {
				field = this.Fields[i];
				// Wide text fields and all other text values are quoted with embedded apostrophes
				// doubled, dates are quoted as yyyy-MM-dd HH:mm:ss. Other fields are written as
				// their invariant text (decimal point), and DBNull, whose text is empty, becomes null.
				// For example, O'Brien, 42, 1,5 and DBNull give 'O''Brien',42,1.5,null.
				if (field.Type == ADODB.DataTypeEnum.adVarWChar | field.Type == ADODB.DataTypeEnum.adLongVarWChar | field.Value is string) {
					s = s + "'" + Convert.ToString(field.Value).Replace("'", "''") + "',";
				} else if (field.Value is DateTime) {
					s = s + "'" + ((DateTime)field.Value).ToString("yyyy-MM-dd HH:mm:ss") + "',";
				} else if (field.Value.ToString().Length > 0) {
					s = s + Convert.ToString(field.Value, System.Globalization.CultureInfo.InvariantCulture) + ",";
				} else {
					s = s + "null" + ",";
				}

			}
			s = s.Substring(0, s.Length - 1);
			//Abschneiden des letzten "," im String
			return s;
		}


		public object[] GetValuesAsObject() {
			int iCount = this.Fields.Count;
			object[] o = new object[iCount];
			for (int i = 0; i < iCount; i++) {
				// Values are copied as ADO returns them, so an SQL NULL stays DBNull in the array.
				o[i] = this.Fields[i].Value;
			}
			return o;
		}


		public bool MySeek(object KeyValues, ADODB.SeekEnum SeekOption) {

			bool bRet = false;

			// Seek is only tried on a non-empty record set, after moving to the first record. Not
			// being at EOF afterwards means a matching record was found and is now current.
			if (this.MyMoveFirst()) {
				this.Seek(KeyValues, SeekOption);
				if (!this.EOF) {
					bRet = true;
				}

			}

			return bRet;
		}

	}
	#endregion MyAdoRecordSetClass

}

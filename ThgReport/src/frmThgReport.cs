/*
 * Runs one statistics pass, or a series of passes, over heart, thoracic and vascular operations.
 * The form is either used interactively or driven by command-line arguments. Cases are loaded from
 * a text file or from QIMS into oDataList. Helper classes then classify and calculate these cases
 * and assign them to the three result lists, each helper taking the shared list and handing back
 * its replacement. The code then writes ThgListe.txt, can write the categories back to QS_OP, and
 * can export Excel. The steps must run in order: _1 fixes the export path and opens the error
 * file, _2 loads, _3 reads the export specification, _4 evaluates and writes, and _5 closes the
 * error file. Timer mode repeats loading and evaluation every three seconds.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Configuration;
using System.Data.Common;
using System.Collections.Generic;


using System.Timers;

using Advantage.Data.Provider;


using Tools;
using nsFunktionen;
namespace ThgReport
{
	/// <summary>
	/// Hauptformular der DGTHG-Leistungsstatistik.
	/// </summary>
	public class frmThgReport : System.Windows.Forms.Form
	{
        /// <summary>
        /// Arguments in order: data source, date type, two date values, the write-back flag, the
        /// operator selection and the Excel flag. Empty strings leave the field defaults in place.
        /// </summary>
        public frmThgReport(string _sGetDataFromQIMS, string _sDateTyp, string _sDateValue1, string _sDateValue2, string _sWriteDateToQIMS, string _sOperateure, string _sExcelExport)
        {
            sGetDataFromQIMS = _sGetDataFromQIMS;
            sDateTyp = _sDateTyp;
            sDateValue1 = _sDateValue1;
            sDateValue2 = _sDateValue2;
            sWriteDateToQIMS = _sWriteDateToQIMS;
            // An empty Excel argument keeps the default "J", so the Excel report is on unless "N"
            // is passed.
            if (_sExcelExport.Length > 0)
            {
                sExcelExport = _sExcelExport;
            }
            // An empty selection or "ALL" leaves sOperateureTyp empty, which later means a single
            // pass over all data. An operator filter is only honoured for date types 1, 2, 3 and
            // 5.
            if (_sOperateure.Length > 0 && _sOperateure != "ALL")
            {
                if (sDateTyp == "1" || sDateTyp == "2" || sDateTyp == "3" || sDateTyp == "5")
                {
                    sOperateureTyp = "1";
                    if (_sOperateure.StartsWith("M"))
                    {
                        sOperateureTyp = "M";
                    }
                    else
                    {
                        // The first two characters are dropped and the rest is split on '#'. For
                        // example, "X:12#34" becomes "12#34" and then the list 12 and 34, giving
                        // one pass per entry.
                        _sOperateure = _sOperateure.Substring(2);
                        sOperateure = _sOperateure.Split('#');
                    }
                }
            }
            // The timer codes are mapped after the operator check has compared the raw "T" or
            // "TK". So a timer run never gets an operator filter, and date type 6 or 7 later
            // forces a QIMS connection in getDataFromTextFile.
            if (_sDateTyp == "T")
            {
                sDateTyp = "6";
                lUseTimer = true;
            }
            else if (_sDateTyp == "TK")
            {
                sDateTyp = "7";
                lUseTimer = true;
            }


            //
            // Required for Windows Form Designer support
            //
            this.SuspendLayout();
            InitializeComponent();
            // postShow must follow InitializeComponent, because it adds the progress bar into
            // groupBox1, which is created there.
            postShow();

            

            this.ResumeLayout(true);
            

        }

        // Declare the Timer object.
        static System.Timers.Timer qsTimer;





        /// <summary>
        /// System.Timers.Timer raises Elapsed every interval whether or not the previous run has
        /// finished; SynchronizingObject hands it to the form's thread. lIsWorking makes a tick
        /// that arrives during a run do nothing.
        /// </summary>
        public void OnTimeEventOP(object source, ElapsedEventArgs e)
        {
            if (!lIsWorking)
            {
                runThgReportOnTimerOP();
            }
        }

        /// <summary>
        /// The progress bar is created here and used by every step. The default export folder
        /// "Ergebnisse" below the program folder holds until a file is chosen or QIMS mode reads
        /// the configured path.
        /// </summary>
        private void postShow()
        {

            oProgressbar = new clsProgressbar();
            groupBox1.Controls.Add(oProgressbar);
            groupBox1.BackColor = Color.Transparent;
            groupBox3.BackColor = Color.Transparent;
            oProgressbar.StartProgressbar();

            sExportPath = Application.StartupPath + "\\Ergebnisse";

            

        }

		#region Windows Form Designer generated code
		
		/// <summary>
		/// The header line returned by the data loader. ThgListe.txt prefixes it with the five
		/// category columns, and the Excel export receives it unchanged.
		/// </summary>
		private string	sHeader;

		/// <summary>
		/// The folder for Fehler.txt, ThgListe.txt and the Excel file. startThgReport rewrites it
		/// for each operator or month pass.
		/// </summary>
		private string sExportPath;
		private clsErrorFileAusgabe oError;
		private clsProgressbar oProgressbar;
		/// <summary>
		/// Keyed list of clsFallItem, each holding its operations as clsOpItem in oOperationen.
		/// Classification and calculation each replace this reference with the list they return.
		/// </summary>
		private SortedList oDataList;
		/// <summary>
		/// The three result lists come from the export specification and are then replaced by the
		/// assignment steps. The Excel export reads all three.
		/// </summary>
		private SortedList oResultList_Herz;
		private SortedList oResultList_Gefaesse;
		private SortedList oResultList_Thorax;

		//ADS Connection
		private AdsConnection	qimsConnection;
		//Kommanddo
		private AdsCommand		cmdTemp;


		/// <summary>
		/// "J" loads from QIMS. A value with "~" after its first character is turned into a file
		/// path and the mode becomes "D".
		/// </summary>
		private string sGetDataFromQIMS = "";
		private string sDateTyp = "";
		private string sDateValue1 = "";
		private string sDateValue2 = "";
		/// <summary>
		/// "J" writes the categories back to QS_OP while ThgListe.txt is written, if a connection
		/// can be opened.
		/// </summary>
		private string sWriteDateToQIMS = "";
		/// <summary>
		/// Loaded from the save_thg_trigger setting on each successful connection open. "J" enables
		/// the hl7_tran updates when the primary category has changed.
		/// </summary>
		private string save_thg_Trigger = "";
		private string IsDebug = "N";
		/// <summary>
		/// Empty means one pass; "1" means one pass per entry of sOperateure; "M" means twelve
		/// monthly passes.
		/// </summary>
		private string sOperateureTyp = "";
        private string sExcelExport = "J";
        private string[] sOperateure;
		/// <summary>
		/// The operator or month number of the current pass, handed to the loader as its filter.
		/// </summary>
		private string sOperateur = "";
        private bool lUseTimer;
		/// <summary>
		/// Set for the whole duration of a timer-driven run so that overlapping timer ticks are
		/// skipped.
		/// </summary>
		private bool lIsWorking;
		/// <summary>
		/// Makes qims_openConnection return at once after the first successful open, so repeated
		/// passes reuse one connection and one command.
		/// </summary>
		private bool lIsConnectionOpen;


#region Formular

    private System.Windows.Forms.Label lbInfo;
		private System.Windows.Forms.Button btSelectPfad;
		private System.Windows.Forms.Button btStart;
		private System.Windows.Forms.TextBox tbPfad;
		private System.Windows.Forms.Label lbFilename;
    /// <summary>
        /// Required designer variable.
    /// </summary>
		private System.ComponentModel.Container components = null;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.LinkLabel linkWebseite;
    private System.Windows.Forms.Label labelName;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.PictureBox pictureBox1;
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
           if (components != null)
           {
              components.Dispose();
           }
        }
        base.Dispose(disposing);
    }


        #region InitializeComponent
		/// <summary>
		/// Layout only. The picture box click is wired to the MouseEventArgs overload of
		/// linkWebseite_LinkClicked, and the link label to the LinkClicked overload, so both open
		/// the same page.
		/// </summary>
		private void InitializeComponent()
		{
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmThgReport));
            this.lbInfo = new System.Windows.Forms.Label();
            this.btSelectPfad = new System.Windows.Forms.Button();
            this.btStart = new System.Windows.Forms.Button();
            this.tbPfad = new System.Windows.Forms.TextBox();
            this.lbFilename = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.linkWebseite = new System.Windows.Forms.LinkLabel();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbInfo
            // 
            this.lbInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo.Font = new System.Drawing.Font("Cambria", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbInfo.Location = new System.Drawing.Point(12, 18);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(877, 72);
            this.lbInfo.TabIndex = 0;
            this.lbInfo.Text = "DGTHG-Leistungsstatistik";
            this.lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbInfo.Click += new System.EventHandler(this.lbInfo_Click);
            // 
            // btSelectPfad
            // 
            this.btSelectPfad.BackColor = System.Drawing.Color.Transparent;
            this.btSelectPfad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btSelectPfad.Location = new System.Drawing.Point(749, 27);
            this.btSelectPfad.Name = "btSelectPfad";
            this.btSelectPfad.Size = new System.Drawing.Size(33, 20);
            this.btSelectPfad.TabIndex = 13;
            this.btSelectPfad.Text = "..";
            this.btSelectPfad.UseVisualStyleBackColor = false;
            this.btSelectPfad.Click += new System.EventHandler(this.btSelectPfad_Click);
            // 
            // btStart
            // 
            this.btStart.BackColor = System.Drawing.Color.Transparent;
            this.btStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btStart.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btStart.Location = new System.Drawing.Point(788, 27);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(68, 20);
            this.btStart.TabIndex = 13;
            this.btStart.Text = "Start";
            this.btStart.UseVisualStyleBackColor = false;
            this.btStart.Click += new System.EventHandler(this.btStart_Click);
            // 
            // tbPfad
            // 
            this.tbPfad.BackColor = System.Drawing.SystemColors.ControlLight;
            this.tbPfad.Location = new System.Drawing.Point(64, 27);
            this.tbPfad.Name = "tbPfad";
            this.tbPfad.Size = new System.Drawing.Size(679, 20);
            this.tbPfad.TabIndex = 14;
            // 
            // lbFilename
            // 
            this.lbFilename.BackColor = System.Drawing.Color.Transparent;
            this.lbFilename.Location = new System.Drawing.Point(22, 31);
            this.lbFilename.Name = "lbFilename";
            this.lbFilename.Size = new System.Drawing.Size(36, 16);
            this.lbFilename.TabIndex = 25;
            this.lbFilename.Text = "Datei:";
            this.lbFilename.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.lbFilename);
            this.groupBox1.Controls.Add(this.tbPfad);
            this.groupBox1.Controls.Add(this.btStart);
            this.groupBox1.Controls.Add(this.btSelectPfad);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Location = new System.Drawing.Point(12, 115);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(877, 145);
            this.groupBox1.TabIndex = 26;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Auswahl der Daten";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(6, 171);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(808, 107);
            this.groupBox2.TabIndex = 27;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Über das Programm";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.pictureBox1);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.labelName);
            this.groupBox3.Controls.Add(this.linkWebseite);
            this.groupBox3.Location = new System.Drawing.Point(12, 297);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(877, 139);
            this.groupBox3.TabIndex = 27;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Über das Programm";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Thg_Report.Properties.Resources.belravan_healthcare_softwareentwicklung_100mm;
            this.pictureBox1.Location = new System.Drawing.Point(12, 23);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(177, 100);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 28;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.linkWebseite_LinkClicked);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(751, 115);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(114, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "2025  (15.12.2025)";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(695, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Version";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(239, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Ansprechpartner";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(239, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Webseite";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(344, 28);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(77, 13);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Jan Beispiel";
            // 
            // linkWebseite
            // 
            this.linkWebseite.AutoSize = true;
            this.linkWebseite.Location = new System.Drawing.Point(344, 55);
            this.linkWebseite.Name = "linkWebseite";
            this.linkWebseite.Size = new System.Drawing.Size(241, 13);
            this.linkWebseite.TabIndex = 1;
            this.linkWebseite.TabStop = true;
            this.linkWebseite.Text = "www.vendor.example/software/dgthg-report-tool/";
            this.linkWebseite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebseite_LinkClicked);
            // 
            // frmThgReport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(901, 457);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmThgReport";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DGTHG - Leistungsstatistik ";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string [] aParam)
		{
				// Without arguments the form runs interactively: the user picks a file and presses
				// Start. With one to four arguments Main returns without any pass.
				if (aParam.Length < 1)
				{
					Application.Run(new frmThgReport("", "", "", "", "", "", ""));
					return;
				}

				if( aParam.Length >= 5)
				{
                    frmThgReport thgReportForm;

                    // A seventh argument sets the Excel flag and a sixth sets the operator
                    // selection. Missing trailing ones are passed as empty strings so the
                    // constructor defaults apply.
                    if (aParam.Length > 6)
                    {
                        thgReportForm = new frmThgReport(aParam[0], aParam[1], aParam[2], aParam[3], aParam[4], aParam[5], aParam[6]);
                    }
                    else if (aParam.Length > 5)
                    {
                        thgReportForm = new frmThgReport(aParam[0], aParam[1], aParam[2], aParam[3], aParam[4], aParam[5],"");
                    }
                    else
                    {
                        thgReportForm = new frmThgReport(aParam[0], aParam[1], aParam[2], aParam[3], aParam[4], "","");
                    }

                    // Only the value "N" hides the form. A missing appShow key yields null, which
                    // is not "N", so the form is shown.
                    if (ConfigurationManager.AppSettings.Get("appShow") != "N")
                {
                    thgReportForm.Show();
                }

                // A one-shot run executes synchronously and closes the form without ever starting
                // a message loop. A timer run does one full pass and then Application.Run keeps
                // the process alive for the ticks.
                if (!thgReportForm.lUseTimer)
                {
                    thgReportForm.startThgReport();
                    thgReportForm.Close();
                }
                else
                {
                    thgReportForm.startThgReportTimer();
                    Application.Run(thgReportForm);
                }
                

           }
		}

        private void cbDatenTyp_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        
		private void btStart_Click(object sender, System.EventArgs e)
		{
            // The interactive path only accepts an existing file. Any exception from the run is
            // shown as a message box instead of ending the program.
            if (!File.Exists(tbPfad.Text))
            {
                System.Windows.Forms.MessageBox.Show("Die ausgewählte Datei existiert nicht!",
                    "DGTHG - Leistungsstatistik", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            try
            {
                this.startThgReport();
            }
            catch (Exception eFehler)
            {
                System.Windows.Forms.MessageBox.Show(eFehler.Message,
                    "DGTHG - Leistungsstatistik", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

		private void lbInfo_Click(object sender, System.EventArgs e)
		{
		
		}
		private void btSelectPfad_Click(object sender, System.EventArgs e)
		{
			string sFileName=clsFolderBrowser.getFileName();
			if (!string.IsNullOrEmpty(sFileName))
			{
				tbPfad.Text=sFileName;
                // The chosen file's folder becomes the export folder, so results land beside the
                // input file.
                this.sExportPath = Path.GetDirectoryName(sFileName);
			}
		}
        /// <summary>
        /// A tick neither reruns _1 nor rereads the export specification. It reloads the data and
        /// evaluates with type 2, which writes ThgListe.txt and the write-back but no Excel report.
        /// </summary>
        private void runThgReportOnTimerOP()
        {
            lIsWorking = true;
            try
            {
                startThgReport_2();
                startThgReport_4(2);            
                oProgressbar.setTextInfoLeftTop("THG Job fertig ");
            }
            finally
            {
                // auch nach einem Fehler kommt der nächste Durchgang
                lIsWorking = false;
            }
        }
        /// <summary>
        /// The first pass runs all four steps before the timer is armed. Every 3000 ms after that,
        /// OnTimeEventOP runs the shorter tick pass, with AutoReset repeating it.
        /// </summary>
        private void startThgReportTimer()
        {
            lIsWorking = true;
            this.startThgReport_1();
            this.startThgReport_2();
            this.startThgReport_3();            
            this.startThgReport_4(2);            
            lIsWorking = false;
            qsTimer = new System.Timers.Timer(3000);
            qsTimer.Elapsed += new ElapsedEventHandler(OnTimeEventOP);
            qsTimer.SynchronizingObject = this;
            qsTimer.AutoReset = true;
            qsTimer.Enabled = true;
        }
        
		
        private void startThgReport()
		{
            // The base folder (set by _1) is kept because each operator or month pass overwrites
            // sExportPath with its own subfolder.
            this.startThgReport_1();
            string sSavePath = this.sExportPath;

            if (sOperateureTyp.Length > 0)
            {
                // Each pass calls _3 again, after loading, so the three result lists are rebuilt
                // from the specification rather than carried over from the previous pass.
                startThgReport_3();

                if (sOperateureTyp == "M")
                {
                    // Month mode makes twelve passes with sOperateur "1" to "12" and always
                    // exports Excel (type 1). Operator mode follows the Excel flag.
                    for (int i = 1; i < 13; i++)
                    {
                        this.sOperateur = i.ToString();

                        // PadLeft makes the folder names sort in order. For example, i = 3 gives
                        // "Monat_03" below the saved base folder.
                        this.sExportPath = sSavePath + "\\Monat_" + this.sOperateur.PadLeft(2, '0');
                        if (!Directory.Exists(sExportPath))
                        {
                            Directory.CreateDirectory(this.sExportPath);
                        }
                        this.startThgReport_2();
                        this.startThgReport_3();
                        this.startThgReport_4(1);                        
                    }
                }
                else
                {
                    for (int i = 0; i < sOperateure.Length; i++)
                    {
                        this.sOperateur = sOperateure[i];

                        this.sExportPath = sSavePath + "\\" + this.sOperateur;
                        if (!Directory.Exists(sExportPath))
                        {
                            Directory.CreateDirectory(this.sExportPath);
                        }
                        this.startThgReport_2();
                        this.startThgReport_3();

                        if (this.sExcelExport == "N")
                        {
                            this.startThgReport_4(2);   
                        }
                        else
                        {
                            this.startThgReport_4(1);   
                        }
                    }
                }
             }
             else
             {
                 this.startThgReport_2();
                 this.startThgReport_3();
                 // Excel flag "N" selects type 2, which skips the postal-code lookup, the vascular
                 // and thoracic assignment and the Excel export.
                 if (this.sExcelExport == "N")
                 {
                     this.startThgReport_4(2);
                 }
                 else
                 {
                     this.startThgReport_4(1);                     
                 }
                 
             }
            // The error file opened in _1 is closed once, after all passes, so every pass logs
            // into the same Fehler.txt.
            this.startThgReport_5();
            
		}


        /// <summary>
        /// QIMS mode hides the file controls and takes the export folder from the exportpfad
        /// setting.
        /// </summary>
        private void startThgReport_1()
        {
			if (this.sGetDataFromQIMS == "J")
			{
				this.btStart.Hide();
				this.btSelectPfad.Hide();

				this.tbPfad.ReadOnly = true;

                this.sExportPath = ConfigurationManager.AppSettings.Get("exportpfad");

				this.oProgressbar.setTextInfoLeftTop("Daten aus QIMS lesen");	
                this.oProgressbar.InitProgressBar(100000, "THGQIMS");
			}
            string sFileName = this.sGetDataFromQIMS;
            // IndexOf must be above zero, so a "~" in the first position is not treated as a path.
            // For example, "X~C:\Daten\op.txt" gives the file C:\Daten\op.txt, and its folder
            // becomes the export folder.
            if (sFileName.IndexOf("~") > 0)
            {
                this.sGetDataFromQIMS = "D";
                string sFileName2 = sFileName.Substring(2);
                this.sExportPath = Path.GetDirectoryName(sFileName2);
                this.tbPfad.Text = sFileName2;
            }
            	
            // The error file is opened only after the export folder is final, because every later
            // step logs to it.
            this.oError = new clsErrorFileAusgabe();
            this.oError.open(this.sExportPath, "Fehler.txt" );

            IsDebug = ConfigurationManager.AppSettings.Get("Debug");
        }

        private void startThgReport_2()
        {
            // The file name always comes from the text box, which is filled either by the dialog
            // or by the "~" argument.
            this.sHeader = this.getDataFromTextFile(this.tbPfad.Text);
        }
        private void startThgReport_3()
        {
            readExportSpezifikationen();

        }
        /// <summary>
        /// Type 1 runs the full evaluation with Excel. Type 2 only classifies, calculates and
        /// writes ThgListe.txt. An empty data list skips everything and points the user at
        /// Fehler.txt.
        /// </summary>
        private void startThgReport_4(int iTyp)
        {            
            if (this.oDataList.Count > 0)
            {
                // Classification must precede calculation. Each step replaces oDataList, so the
                // second one sees the first one's output.
                this.runThgReportAuswertung();
                this.runThgReportAuswertungCalculate();

                // The postal-code lookup and the vascular and thoracic assignment run before
                // writeThgListe, so their results are on the operation items when the list is
                // written.
                if (iTyp < 2)
                {
                    this.runThgReportAuswertungPlz();
                    this.fillResultList_Gefaesse();
                    this.fillResultList_Thorax();
                }
                this.writeThgListe();
                if (iTyp < 2)
                {
                    // The heart assignment runs after the list file is written. Its result list
                    // feeds only the Excel export that follows.
                    this.runThgReportAuswertung_Herz();
                    if (this.runThgReportAuswertungToExcel(iTyp))
                    {
                        this.oProgressbar.setTextInfoLeftTop("Die THG-Leistungsstatistik befindet sich in " + this.sExportPath + "\\ThgReportResult.xlsx");
                    }
                    else
                    {
                        this.oProgressbar.setTextInfoLeftTop("Fehler beim Export an Excel Fehlerdatei: " + this.sExportPath + "\\fehler.txt");
                    }
                }
                // Resetting to a single step clears the progress bar after the pass.
                this.oProgressbar.InitProgressBar(1, "");
            }
            else
            {
                this.oProgressbar.setTextInfoLeftTop("Fehler beim Einlesen der Daten, Fehlerdatei: " + this.sExportPath + "\\Fehler.txt");
                this.oProgressbar.InitProgressBar(1, "");
            }
           
        }
        private void startThgReport_5()
        {            
            this.oError.close();
            this.oError=null;            
        }

		/// <summary>
		/// Hands the shared case list and the current vascular result list to the assigner and
		/// takes its result list back.
		/// </summary>
		private void fillResultList_Gefaesse()
		{
			this.oProgressbar.setTextInfoLeftTop("Operationen der Exportliste zuweisen");
												
            this.oProgressbar.InitProgressBar(10, "Gefäßchirurgie");

			clsThgReportAuswertung_SetItems_Gefaesse oSetItems		= new clsThgReportAuswertung_SetItems_Gefaesse();
			oSetItems.oProgressbar		= oProgressbar;
			oSetItems.oSL_Result	= oResultList_Gefaesse;
			oSetItems.oSL_Faelle	= oDataList;
			oSetItems.start();

			oResultList_Gefaesse			= oSetItems.oSL_Result;
			oSetItems = null;
		}
        
        /// <summary>
        /// Same as the vascular step, but a failure here is shown as a message box instead of being
        /// logged. The previous thoracic list is then kept.
        /// </summary>
        private void fillResultList_Thorax()
        {
            this.oProgressbar.setTextInfoLeftTop("Operationen der Exportliste zuweisen");

            this.oProgressbar.InitProgressBar(10, "Thoraxchirurgie");
            try
            {
                clsThgReportAuswertung_SetItems_Thorax oSetItems = new clsThgReportAuswertung_SetItems_Thorax();
                oSetItems.oProgressbar = oProgressbar;
                oSetItems.oSL_Result = oResultList_Thorax;
                oSetItems.oSL_Faelle = oDataList;
                oSetItems.start();
                oResultList_Thorax = oSetItems.oSL_Result;
                oSetItems = null;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Replaces all three result lists with those read from the export specification. Errors go
        /// to the shared error file.
        /// </summary>
        private void readExportSpezifikationen()
        {
            clsThgReportAuswertung_ReadExportfields ocsReportAuswertungExportfields = new clsThgReportAuswertung_ReadExportfields();            
            ocsReportAuswertungExportfields.oProgressbar = oProgressbar;
            ocsReportAuswertungExportfields.oError = oError;
            ocsReportAuswertungExportfields.start();
            oResultList_Herz = ocsReportAuswertungExportfields.oResultList_Herz;
            oResultList_Gefaesse = ocsReportAuswertungExportfields.oResultList_Gefaesse;
            oResultList_Thorax = ocsReportAuswertungExportfields.oResultList_Thorax;
            
            ocsReportAuswertungExportfields = null;
        }
        /// <summary>
        /// Passes every filter setting to the loader. Timer date types and operator or month passes
        /// get the QIMS connection and command as well. oDataList is set as a side effect, and the
        /// header is returned.
        /// </summary>
        private string getDataFromTextFile(string sFileName)
        {
            clsGetData ocsGetData = new clsGetData();
            ocsGetData.sFileName = sFileName;
            ocsGetData.oError = oError;
            ocsGetData.sGetDataFromQIMS = this.sGetDataFromQIMS;
            ocsGetData.sDateTyp = this.sDateTyp;
            ocsGetData.sDateValue1 = this.sDateValue1;
            ocsGetData.sDateValue2 = this.sDateValue2;
            ocsGetData.oProgressbar = this.oProgressbar;
            ocsGetData.sOperateur = this.sOperateur;
            ocsGetData.sOperateureTyp = this.sOperateureTyp;

            if (this.sDateTyp == "6" || this.sDateTyp == "7" || this.sOperateureTyp.Length > 0)
            {
                // Because the connection is opened only once, later passes hand the same
                // connection and command to each new loader.
                this.qims_openConnection();                
                ocsGetData.setAdsConnection(qimsConnection);
                ocsGetData.setAdsCommand(cmdTemp);
            }
            this.oDataList                      = ocsGetData.getData();
            // The header is read before close, which ends the loader's work.
            string sHeader = ocsGetData.Header;
            ocsGetData.close();
            ocsGetData										= null;

            return sHeader;
            
        }
        
		/// <summary>
		/// Sets sBundesland on every operation from its postal code. The lookup object has its own
		/// connection, which is opened here and closed at the end.
		/// </summary>
		private void runThgReportAuswertungPlz()
		{
            
			clsPlzToBundesland ocsPlzToBundesland				= new clsPlzToBundesland();
			ocsPlzToBundesland.openConnection();
            ocsPlzToBundesland.oError = oError;
			this.oProgressbar.setTextInfoLeftTop("Bundesländer ermitteln");
			this.oProgressbar.InitProgressBar(10, "Objekt");

            clsFallItem oFallItem;
            clsOpItem oOpItem;
            
			for(int iArrayCounter = 0; iArrayCounter < oDataList.Count; iArrayCounter++)
			{
				
                this.oProgressbar.NextStep(iArrayCounter.ToString());
				oFallItem		= (clsFallItem)this.oDataList.GetByIndex(iArrayCounter);
				for(int iCounterOperationen = 0; iCounterOperationen < oFallItem.oOperationen.Count; iCounterOperationen++)
				{
					oOpItem			= (clsOpItem) oFallItem.oOperationen.GetByIndex(iCounterOperationen);

                    oOpItem.sBundesland = ocsPlzToBundesland.getBundesland(oOpItem.sPLZ);
					// An empty state counts as unassigned. It is logged with the case number, the
					// patient name and the operation date, and processing continues.
					if (oOpItem.sBundesland.Length < 1)
					{
						oError.writeError("PLZ: " + oOpItem.sPLZ + " konnte nicht zugewiesen werden Patient: [Fallnummer:" + oOpItem.sFallnummer + "] " + oOpItem.sName + ", " + oOpItem.sVorname + " OP Datum: " + Funktionen.transformDateTimeStringToAussgabe(oOpItem.sOPDateTime));    
					}
                    oFallItem.oOperationen.SetByIndex(iCounterOperationen, oOpItem);
				}
                this.oDataList.SetByIndex(iArrayCounter, oFallItem);
			}

			ocsPlzToBundesland.closeConnection();
			ocsPlzToBundesland.close();
			ocsPlzToBundesland = null;
		}
		
		/// <summary>
		/// iTyp goes to the exporter's constructor. The returned flag picks the success or error
		/// message in _4.
		/// </summary>
		private bool runThgReportAuswertungToExcel(int iTyp)
		{
			clsThgReportAuswertungToExcel oToExcel					= new clsThgReportAuswertungToExcel(iTyp);
			oToExcel.sHeader										= this.sHeader;
			oToExcel.oProgressbar									= this.oProgressbar;
            oToExcel.sWriteDateToQIMS                               = this.sWriteDateToQIMS;
            oToExcel.oError                                         = oError;
            oToExcel.sExportPfad                                    = this.sExportPath;
            oToExcel.oResultList_Herz                               = this.oResultList_Herz;
			oToExcel.oResultList_Gefaesse							= this.oResultList_Gefaesse;
            oToExcel.oResultList_Thorax                             = this.oResultList_Thorax; 

			bool lResult										= oToExcel.start();
			
			oToExcel.close();
			oToExcel = null;
            return lResult;
		}

		private void runThgReportAuswertungCalculate()
		{
			clsThgReportAuswertungCalculate oACalculate			= new clsThgReportAuswertungCalculate();
			oACalculate.oProgressbar							= this.oProgressbar;
			oACalculate.oError									= oError;
			oACalculate.oFallListe								= this.oDataList;
			// The calculator returns a new case list that replaces the shared one.
			oDataList											= oACalculate.start();
			
			oACalculate.close();
			oACalculate = null;
		}

		private void runThgReportAuswertung_Herz()
		{
			if (this.oDataList.Count  > 0)
			{
                clsThgReportAuswertung_Herz oThgReportAuswertung = new clsThgReportAuswertung_Herz();
				oThgReportAuswertung.oProgressbar						= this.oProgressbar;

				oThgReportAuswertung.oDataList							= this.oDataList;
				oThgReportAuswertung.oListeExportItems					= this.oResultList_Herz;
				oThgReportAuswertung.oError								= this.oError;
				
				oThgReportAuswertung.start();

				// The heart result list is taken back from the evaluator, which may have replaced
				// or filled it.
				oResultList_Herz										= oThgReportAuswertung.oListeExportItems;

				oThgReportAuswertung.close();
                oThgReportAuswertung = null;
			}
		}
		
        private void runThgReportAuswertung()
		{
            

			if (this.oDataList.Count  > 0)
			{
				clsThgReportAuswertung oARAuswertung						= new clsThgReportAuswertung();
				oARAuswertung.oProgressbar								= this.oProgressbar;

				oARAuswertung.oSortedList								= this.oDataList;
				oARAuswertung.oError									= this.oError;
				
				// Classification returns the case list that the calculation step then works on.
				oDataList												= oARAuswertung.start();

				oARAuswertung.close();
				oARAuswertung = null;

			}
		}

        
        private void linkWebseite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/software/dgthg-report-tool/");
        }
        /// <summary>
        /// A bare file name resolves against the current working directory and opens with the
        /// program registered for its type.
        /// </summary>
        private void linkLabelHandbuch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("handbuch.docx");
        }

        private void linkLabel_konfiguration_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("konfiguration.docx");
        }

        /// <summary>
        /// Creates or overwrites ThgListe.txt with one line per operation, in case and operation
        /// order. When write-back is on, each line is also written to QS_OP over the shared
        /// command.
        /// </summary>
        private void writeThgListe()
        {
            //- Export der Daten aus dem Importstring
            try
            {

                // FileMode.Create truncates any existing file, so each pass replaces the previous
                // list in that folder.
                FileStream oOutputFileStream = new FileStream(sExportPath + "\\ThgListe.txt", System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write);
                // Encoding.Default writes in the system's ANSI code page.
                StreamWriter oStreamWriter = new StreamWriter(oOutputFileStream, System.Text.Encoding.Default);

                // The five category columns are prepended to the loader's header, matching the
                // order of values in writeOperationenListeErgebnis.
                string sHeader = "THG_KODE1;THG_KODE2;THG_KODE3;THG_KODEGEFAESS;THG_KODETHORAX;" + this.sHeader;
                oStreamWriter.WriteLine(sHeader);

                // This local flag, not the field of the same name, decides whether write-back
                // happens in this call.
                bool lIsConnectionOpen = false;
                if (this.sWriteDateToQIMS == "J")
                {
                    lIsConnectionOpen = this.qims_openConnection();
                }

                // The counter is incremented before use, so the first case reports step 2.
                int iProgressBarCounter = 1;


                for (int iArrayCounter = 0; iArrayCounter < this.oDataList.Count; iArrayCounter++)
                {
                    iProgressBarCounter++;
                    this.oProgressbar.NextStep(iProgressBarCounter.ToString());
                    clsFallItem oFallItem = (clsFallItem)this.oDataList.GetByIndex(iArrayCounter);
                    for (int iCounterOperationen = 0; iCounterOperationen < oFallItem.oOperationen.Count; iCounterOperationen++)
                    {
                        clsOpItem oOpItem = (clsOpItem)oFallItem.oOperationen.GetByIndex(iCounterOperationen);

                        if (lIsConnectionOpen)
                        {
                            this.writeOperationenListeErgebnis(oOpItem, oStreamWriter, "J", cmdTemp, oError);
                        }
                        else
                        {
                            this.writeOperationenListeErgebnis(oOpItem, oStreamWriter, "N", cmdTemp, oError);
                        }

                    }

                }

                // The connection is kept open for timer runs and for operator or month passes,
                // which reuse it for loading the next pass. Only a plain one-shot run closes it
                // here.
                if (lIsConnectionOpen)
                {
                    if (this.sDateTyp != "7" && this.sDateTyp != "6" && this.sOperateureTyp.Length == 0)
                    {
                        this.qims_closeConnection();
                    }
                }

                // Flush before Close pushes the last buffered lines to the file.
                oStreamWriter.Flush();
                oStreamWriter.Close();
                oStreamWriter = null;

                oOutputFileStream.Close();
                oOutputFileStream = null;
            }
            catch (Exception eFehler)
            {
                System.Windows.Forms.MessageBox.Show("Fehler beim Schreiben der Ergebnisliste " + sExportPath + "\\ThgListe.txt" + System.Environment.NewLine +
                    eFehler.ToString());
            }
        }
        
        /// <summary>
        /// The connection string and the trigger setting come from the configuration. An open
        /// failure is logged and returns false, so writeThgListe then writes the file only.
        /// </summary>
        private bool qims_openConnection()
        {
            if (this.lIsConnectionOpen)
            {
                return true;
            }
            bool lResult = false;
            try
            {
                save_thg_Trigger = ConfigurationManager.AppSettings.Get("save_thg_trigger");
                string sConstring = ConfigurationManager.AppSettings.Get("qims_connection");
                this.qimsConnection                  = new AdsConnection(sConstring);
                this.qimsConnection.Open();	
                //Command Temp
                this.cmdTemp                        = new AdsCommand();
                this.cmdTemp.Connection             = this.qimsConnection;

                lResult = true;
                lIsConnectionOpen = true;
            }
            catch (Exception eFehler)
            {
                this.oError.writeError(eFehler.ToString());
            }

            return lResult;
        }
        private void qims_closeConnection()
        {
            try
            {
                this.qimsConnection.Close();
            }
            catch (Exception eFehler)
            {
                this.oError.writeError(eFehler.ToString());
            }

        }

        /// <summary>
        /// Parameters are added in the order of aValues and bind to the "?" placeholders by
        /// position. They are cleared first because a single command object is reused for every
        /// statement.
        /// </summary>
        private static void prepareCommand(AdsCommand cmdCommand, string sSQLCommand, params object[] aValues)
        {
            cmdCommand.Parameters.Clear();
            cmdCommand.CommandText = sSQLCommand;
            foreach (object oValue in aValues)
            {
                DbParameter oParameter = cmdCommand.CreateParameter();
                oParameter.Value = oValue;
                cmdCommand.Parameters.Add(oParameter);
            }
        }

        /// <summary>
        /// Writes the operation's export line and, if sWriteToQIMS is "J", updates its QS_OP row.
        /// Every error is logged to oError and never rethrown, so one failing operation does not
        /// stop the list.
        /// </summary>
        public void writeOperationenListeErgebnis(clsOpItem oOpItem, StreamWriter oStreamWriter, string sWriteToQIMS, AdsCommand cmdCommand, clsErrorFileAusgabe oError)
        {

            try
            {
                string sTemp1 = "";
                string sTemp2 = "";
                string sTemp3 = "";
                string sTemp_THO = "";
                string sTemp_GEFAESS = "";
                string sExportZeile;
                string sSQLCommand = "";
                string sTHG_CODE = "";
                string lTHG_ACHTUNG = "N";


                if (oOpItem.sItemNameForExport.Length > 0)
                {
                    sTemp1 = oOpItem.sItemNameForExport;


                    // Marks a change when the new primary category, upper-cased, differs from the
                    // stored sOldTHG_LSTK. For example, "abc" against "ABC" is not a change.
                    if (sTemp1.ToUpper() != oOpItem.sOldTHG_LSTK)
                    {
                        lTHG_ACHTUNG = "J";
                    }
                }

                if (oOpItem.sItemNameForExport2.Length > 0)
                {
                    sTemp2 = oOpItem.sItemNameForExport2;
                }
                if (oOpItem.sItemNameForExport3.Length > 0)
                {
                    sTemp3 = oOpItem.sItemNameForExport3;
                }

                if (oOpItem.sItemNameForExport_Gefaess.Length > 0)
                {
                    sTemp_GEFAESS = oOpItem.sItemNameForExport_Gefaess;
                }
                if (oOpItem.sItemNameForExport_Thorax.Length > 0)
                {
                    sTemp_THO = oOpItem.sItemNameForExport_Thorax;
                }


                // Five category fields, the raw import line and J or N for bIsHlm. For example,
                // categories A and G in the first and fourth fields give "A;;;G;;<import>;N".
                sExportZeile = sTemp1 + ";" + sTemp2 + ";" + sTemp3 + ";" + sTemp_GEFAESS + ";" + sTemp_THO + ";" + oOpItem.sImportString + ";" + (oOpItem.bIsHlm ? "J" : "N");
                oStreamWriter.WriteLine(sExportZeile);

                if (sWriteToQIMS == "J")
                {
                    // The row key is the first 28 characters of sOPID with '#' turned into spaces.
                    // An ID shorter than 28 characters throws here, and the outer catch logs it
                    // after the file line has already been written.
                    sTHG_CODE = oOpItem.sOPID.Substring(0, 28).Replace('#', ' ');

                    string sTHG_LSTK;
                    // A non-empty fourth category is stored as THG_LSTK in place of the first. All
                    // stored values are upper-cased.
                    if (oOpItem.sItemNameForExport4.Length > 0)
                    {
                        sTHG_LSTK = oOpItem.sItemNameForExport4;
                    }
                    else
                    {
                        sTHG_LSTK = sTemp1;
                    }
                    sSQLCommand = "UPDATE QS_OP SET THG_LSTK = ?, THG_LSTK2 = ?, THG_LSTK3 = ?, THG_LSTTHO = ?, THG_LSTGEF = ? WHERE RELAKEY = ?";

                    try
                    {
                        prepareCommand(cmdCommand, sSQLCommand, sTHG_LSTK.ToUpper(), sTemp2.ToUpper(), sTemp3.ToUpper(), sTemp_THO.ToUpper(), sTemp_GEFAESS.ToUpper(), sTHG_CODE);
                        cmdCommand.ExecuteNonQuery();

                        // The hl7_tran rows are only touched when the primary category changed and
                        // save_thg_trigger is "J". A failing QS_OP update skips them for this
                        // operation.
                        if (lTHG_ACHTUNG == "J" && save_thg_Trigger == "J")
                        {
                            try
                            {
                                // For TR_QS_OP, export is first set to '-', and the row is then
                                // updated to ' ' with event EDIT and a 14-digit local timestamp.
                                // If no row matched, one is inserted as NEW with '-' and then set
                                // to ' '.
                                prepareCommand(cmdCommand, "update hl7_tran set export ='-' where cl_owner = 'TR_QS_OP' and relakey =? and tr_type = 'TR_QS_OP'", sTHG_CODE);
                                cmdCommand.ExecuteNonQuery();

                                prepareCommand(cmdCommand, "update hl7_tran set export =' ', tr_event='EDIT' , tswrite =? where cl_owner = 'TR_QS_OP' and relakey =? and tr_type = 'TR_QS_OP'", DateTime.Now.ToString("yyyyMMddHHmmss"), sTHG_CODE);
                                if (cmdCommand.ExecuteNonQuery() == 0)
                                {
                                    prepareCommand(cmdCommand, "insert into hl7_tran (cl_owner,relakey,tr_type,export,tr_event,tswrite) " +
                                    "VALUES(" +
                                    "'TR_QS_OP                      ',?,'TR_QS_OP                      ','-','NEW',?)", sTHG_CODE, DateTime.Now.ToString("yyyyMMddHHmmss"));
                                    cmdCommand.ExecuteNonQuery();

                                    prepareCommand(cmdCommand, "update hl7_tran set export =' ' where cl_owner = 'TR_QS_OP' and relakey =? and tr_type = 'TR_QS_OP'", sTHG_CODE);
                                    cmdCommand.ExecuteNonQuery();

                                }
                            }
                            catch (Exception ehl7)
                            {

                                oError.writeError("Fehler beim Schreiben der Daten ins THGQIMS:a");
                                oError.writeError(ehl7.ToString());
                            }


                            // Each owner has its own try block, so a failure for one owner is
                            // logged with its letter and the next owner is still attempted.
                            try
                            {
                                // For TR_OP_HYBASE, an update is tried first. If no row matched, a
                                // NEW row is inserted directly with export ' '.
                                prepareCommand(cmdCommand, "update hl7_tran set export =' ', tr_event='EDIT' , tswrite =?  where cl_owner = 'TR_OP_HYBASE' and relakey =? and tr_type = 'TR_OP_HYBASE'", DateTime.Now.ToString("yyyyMMddHHmmss"), sTHG_CODE);
                                if (cmdCommand.ExecuteNonQuery() == 0)
                                {
                                    prepareCommand(cmdCommand, "insert into hl7_tran (cl_owner,relakey,tr_type,export,tr_event,tswrite) VALUES" +
                                    "('TR_OP_HYBASE',?,'TR_OP_HYBASE',' ','NEW',?)", sTHG_CODE, DateTime.Now.ToString("yyyyMMddHHmmss"));
                                    cmdCommand.ExecuteNonQuery();
                                }
                            }
                            catch (Exception ehl7)
                            {
                                oError.writeError("Fehler beim Schreiben der Daten ins THGQIMS:b");
                                oError.writeError(ehl7.ToString());
                            }


                            try
                            {
                                // TR_OP_OPEXT uses the same update-or-insert pattern as
                                // TR_OP_HYBASE.
                                prepareCommand(cmdCommand, "update hl7_tran set export =' ', tr_event='EDIT' , tswrite =? where cl_owner = 'TR_OP_OPEXT' and relakey =? and tr_type = 'TR_OP_OPEXT'", DateTime.Now.ToString("yyyyMMddHHmmss"), sTHG_CODE);
                                if (cmdCommand.ExecuteNonQuery() == 0)
                                {
                                    prepareCommand(cmdCommand, "insert into hl7_tran (cl_owner,relakey,tr_type,export,tr_event,tswrite) VALUES" +
                                    "('TR_OP_OPEXT',?,'TR_OP_OPEXT',' ','NEW',?)", sTHG_CODE, DateTime.Now.ToString("yyyyMMddHHmmss"));
                                    cmdCommand.ExecuteNonQuery();
                                }
                            }
                            catch (Exception ehl7)
                            {
                                oError.writeError("Fehler beim Schreiben der Daten ins THGQIMS:c");
                                oError.writeError(ehl7.ToString());

                            }


                        }
                    }
                    catch (Exception eFehler)
                    {
                        oError.writeError("Fehler beim Schreiben der Daten ins THGQIMS");
                        oError.writeError(eFehler.ToString());
                    }
                }
            }
            catch (Exception eFehlerX)
            {
                oError.writeError("Fehler beim Schreiben der Daten ins THGQIMS");
                oError.writeError(eFehlerX.ToString());
            }

        }

        /// <summary>
        /// The overload for the picture box's MouseClick opens the same page as the link label.
        /// </summary>
        private void linkWebseite_LinkClicked(object sender, MouseEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/software/dgthg-report-tool/");
        }
    }
}

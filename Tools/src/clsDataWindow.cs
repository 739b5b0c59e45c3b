/*
 * Base form that loads a 16×16 image list from its resources on construction, then adds an empty
 * flat toolbar that uses that list; subclasses inherit the protected connection and table fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Tools
{
    public class clsDataWindow : System.Windows.Forms.Form
    {

        protected OleDbConnection _conWindow;
        protected MyDataTable _dtWindow;

        private ImageList _ImageList;
        private ToolBar _ToolBar;
        private IContainer components;


        #region "Initialisierung"

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(clsDataWindow));
            this._ImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            //
            // ImageList
            //
            this._ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this._ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ImageList.ImageStream")));
            this._ImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "clsDataWindow";
            this.ResumeLayout(false);
        }


        /// <summary>
        /// InitializeComponent must run before Init, because the toolbar takes _ImageList, which is
        /// only created there.
        /// </summary>
        public clsDataWindow()
        {
            // The Closing handler is attached before the designer code runs and never cancels the
            // close.
            this.Closing += this._Closing;

            //  Der Aufruf von InitializeComponent ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            Init();
        }

        private void _Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
        }


        private void Init()
        {

            InitToolBar();

        }

        private void InitToolBar()
        {


            // Layout is suspended while the toolbar is configured and added, then resumed once
            // without forcing a layout pass.
            this.SuspendLayout();

            _ToolBar = new ToolBar();
            _ToolBar.Appearance = ToolBarAppearance.Flat;
            _ToolBar.ButtonSize = new System.Drawing.Size(23, 22);
            _ToolBar.DropDownArrows = true;
            _ToolBar.ImageList = _ImageList;
            _ToolBar.Size = new System.Drawing.Size(292, 25);
            _ToolBar.TabIndex = 0;
            _ToolBar.Name = "_ToolBar";
            _ToolBar.ShowToolTips = true;
            _ToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] { });

            // Adding the toolbar to Controls is what puts it on the form.
            this.Controls.AddRange(new System.Windows.Forms.Control[] { _ToolBar });

            InitToolBarButtons();

            this.ResumeLayout(false);
        }


        private void InitToolBarButtons()
        {
        }

        #endregion


    }


}

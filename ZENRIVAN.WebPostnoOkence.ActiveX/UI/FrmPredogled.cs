/*
 * A preview and print dialog for HTML or XML text, built on the WinForms WebBrowser control.
 * Inicializacija and InitTiskanje decode base64 settings, take the printer name and margin
 * settings from the first printer device, and format the margins as registry strings. They then
 * either show the form modally or print one copy at once. Printing writes page setup values for
 * the current user to the registry and switches the Windows default printer through WMI, then puts
 * back the captured values in a finally block. While a hidden browser loads and prints, the shared
 * flag field is polled in message-pumping loops and set by event handlers.
 */
namespace ZENRIVAN.WebPostnoOkence.ActiveX.UI
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Management;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Xsl;
    using Microsoft.Win32;
    using ZENRIVAN.WebPostnoOkence.ActiveX.Model;
    using ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tiskalniki;
    using ZENRIVAN.WebPostnoOkence.ActiveX.Properties;

    public partial class FrmPredogled : Form
    {
        #region Ramiki
        /// <summary>
        /// Registry key whose page setup values PredTiskanjem captures and overwrites and
        /// PoTiskanju writes back; a full "HKEY_CURRENT_USER\..." path is required by
        /// Registry.GetValue and Registry.SetValue.
        /// </summary>
        private const string PAGE_SETUP_KEY = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\PageSetup";
        private const string FOOTER = "footer";
        private const string HEADER = "header";
        private const string MARGIN_TOP = "margin_top";
        private const string MARGIN_BOTTOM = "margin_bottom";
        private const string MARGIN_LEFT = "margin_left";
        private const string MARGIN_RIGHT = "margin_right";
        private const string DISABLE_SHRINK_TO_FIT = "Shrink_To_Fit";
        private const string ORIENTATION = "orientation";
        private const string _shrinkToFit = "no";
        private const string HEADER_VALUE = "";
        private const string FOOTER_VALUE = "";
        /// <summary>
        /// Values captured by PredTiskanjem just before printing; PoTiskanju writes them back
        /// afterwards, so they are valid only between these two calls.
        /// </summary>
        private string _originalMarginTop;
        private string _originalMarginBottom;
        private string _originalMarginLeft;
        private string _originalMarginRight;
        private string _originalDefaultPrinter;
        private string _originalOrientation;
        private string _originalShrinkToFit;
        /// <summary>
        /// Margin strings produced by NastaviMargine from the printer settings and written to the
        /// registry by PredTiskanjem.
        /// </summary>
        private string _marginTop;
        private string _marginBottom;
        private string _marginLeft;
        private string _marginRight;
        private string _originalPageHeader;
        private string _originalPageFooter;

        private static readonly decimal FAKTOR = 17.6389m;
        /// <summary>
        /// Multiplier applied by VrniMargin; for an offset of 2 the product is 78.74015748,
        /// formatted as 78.740157.
        /// </summary>
        private static readonly decimal FAKTORINCH = 39.37007874m;


        #endregion

        #region Properties

        #region HtmlVsebina
        /// <summary>
        /// HtmlVsebina
        /// </summary>
        private string _htmlVsebina;
        /// <summary>
        /// HtmlVsebina
        /// </summary>
        public string HtmlVsebina
        {
            get
            {
                return _htmlVsebina;
            }
            set
            {
                _htmlVsebina = value;
            }
        }
        #endregion

        #region Tiskalnik
        /// <summary>
        /// Tiskalnik
        /// </summary>
        private string _tiskalnik;
        /// <summary>
        /// Tiskalnik
        /// </summary>
        public string Tiskalnik
        {
            get
            {
                return _tiskalnik;
            }
            set
            {
                _tiskalnik = value;
            }
        }
        #endregion

        #region WebNastavitve
        /// <summary>
        /// WebNastavitve
        /// </summary>
        private WebNastavitve _WebNastavitve;
        /// <summary>
        /// WebNastavitve
        /// </summary>
        public WebNastavitve WebNastavitve
        {
            get
            {
                return _WebNastavitve;
            }
            set
            {
                _WebNastavitve = value;
            }
        }
        #endregion

        #region Settings
        /// <summary>
        /// Settings
        /// </summary>
        private TiskalnikSettings _Settings = new TiskalnikSettings();
        #endregion

        #region xmlVsebina
        /// <summary>
        /// xmlVsebina
        /// </summary>
        private string xmlVsebina;
        #endregion

        #region Encoding
        /// <summary>
        /// Encoding
        /// </summary>
        private Encoding _encoding;
        /// <summary>
        /// Encoding
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                return _encoding;
            }
            set
            {
                _encoding = value;
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Prints one copy straight away without showing the form. PodajNastavitve must run first
        /// because NastaviTiskalnikSettings reads _WebNastavitve, and NastaviMargine reads the
        /// _Settings that call produces.
        /// </summary>
        public void InitTiskanje(string aHtmlVsebina, string aNastavitveBase64)
        {
            PodajNastavitve(aNastavitveBase64);
            NastaviTiskalnikSettings();
            NastaviMargine();
            _encoding = Encoding.UTF8;
            _htmlVsebina = aHtmlVsebina;
           
            Tiskaj(_tiskalnik, aHtmlVsebina, 1, _encoding);
        }

        /// <summary>
        /// Same set-up sequence as InitTiskanje, but it opens the form as a modal preview; the Load
        /// handler then fills the printer list and the browser.
        /// </summary>
        public void Inicializacija(string aHtmlVsebina, string aNastavitveBase64)
        {
            PodajNastavitve(aNastavitveBase64);
            NastaviTiskalnikSettings();
            NastaviMargine();
            _encoding = Encoding.UTF8;
            _htmlVsebina = aHtmlVsebina;
            InitForma();
        }

        /// <summary>
        /// The ',' to '.' swap is needed because VrniMargin formats with the current culture. On a
        /// culture with a comma separator, 78,740157 becomes 78.740157. The format has no grouping,
        /// so the only comma is the decimal separator.
        /// </summary>
        private void NastaviMargine()
        {
            _marginBottom = VrniMargin(_Settings.AbsolutniOdmik.Bottom).Replace(',', '.');
            _marginTop = VrniMargin(_Settings.AbsolutniOdmik.Top).Replace(',', '.');
            _marginLeft = VrniMargin(_Settings.AbsolutniOdmik.Left).Replace(',', '.');
            _marginRight = VrniMargin(_Settings.AbsolutniOdmik.Right).Replace(',', '.');
        }

        /// <summary>
        /// Only the first peripheral device of type Tiskalnik is used. Its system name becomes the
        /// target printer and its settings XML is deserialized into TiskalnikSettings. If no such
        /// device exists, _tiskalnik and _Settings keep their previous values (on the first call, no
        /// printer and zero offsets).
        /// </summary>
        private void NastaviTiskalnikSettings()  
        {
            if (_WebNastavitve != null)
            {
                for (int i = 0; i < _WebNastavitve.PeriferneNaprave.Count; i++)
                {
                    if (_WebNastavitve.PeriferneNaprave[i].TipPeriferije == TipPeriferije.Tiskalnik)
                    {
                        _tiskalnik = _WebNastavitve.PeriferneNaprave[i].SistemskoIme;
                        xmlVsebina = _WebNastavitve.PeriferneNaprave[i].Nastavitve;
                        break;
                    }
                }
            }

            // xmlVsebina is a field, so on a repeated call with no printer device the XML from the
            // previous call is deserialized again. Deserialization errors are not caught here and
            // reach the caller.
            if (xmlVsebina != null)
            {
                _Settings = new TiskalnikSettings();
                XmlSerializer oXmlSerializer = new XmlSerializer(_Settings.GetType());
                StringReader oStringReader = new StringReader(xmlVsebina);

                _Settings = (TiskalnikSettings)oXmlSerializer.Deserialize(oStringReader);
            }
        }

        /// <summary>
        /// A null result is tolerated downstream, because NastaviTiskalnikSettings skips the device
        /// scan when _WebNastavitve is null.
        /// </summary>
        private void PodajNastavitve(string aNastavitveBase64)
        {
            _WebNastavitve = SerializerHelper.DeserializeBase64<WebNastavitve>(aNastavitveBase64);
        }

        /// <summary>
        /// ShowDialog blocks the caller until the form is closed with the Zapri button, because the
        /// designer hides the control box.
        /// </summary>
        private void InitForma()
        {
            this.BringToFront();
            this.ShowDialog();
        }

        #region Tiskanje

        /// <summary>
        /// Joins the installed printer names with ';' and adds no trailing separator: printers A
        /// and B give "A;B", and no printers gives an empty string.
        /// </summary>
        private string VrniSistemskeTiskalnike()
        {
            StringBuilder newTiskalnikSistemska = new StringBuilder();
            int i = 0;
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                newTiskalnikSistemska.Append(printer);
                if (i < PrinterSettings.InstalledPrinters.Count - 1)
                    newTiskalnikSistemska.Append(';');
                i++;
            }
            return newTiskalnikSistemska.ToString();
        }

        /// <summary>
        /// Splitting an empty list yields one empty item, which the != "" test drops, so no blank
        /// menu entry appears. Only the entry whose text equals _tiskalnik gets the first ImageList
        /// image as its selection mark. If that printer is not installed, nothing is marked, but
        /// the text box still shows the name.
        /// </summary>
        private void Tiskalniki()
        {
            string tiskalnikSistemska = VrniSistemskeTiskalnike();
            
            string[] vrni = tiskalnikSistemska.Split(';');
            foreach (string item in vrni)
            {
                if (item != "")
                    this.DropDownTiskalniki.DropDownItems.Add(item);
            }

            for (int i = 0; i < DropDownTiskalniki.DropDownItems.Count; i++)
            {
                DropDownTiskalniki.DropDownItems[i].Click += new EventHandler(Tiskalnik_Click);

                if (DropDownTiskalniki.DropDownItems[i].Text == _tiskalnik)
                {
                    DropDownTiskalniki.DropDownItems[i].Image = imgMenu.Images[0];
                }
            }
            TxtTiskalnik.Text = _tiskalnik;
     
        }

        /// <summary>
        /// Moves the selection mark to the clicked entry and clears it from all others. Only
        /// _tiskalnik changes here; the Windows default printer changes only while Tiskaj runs.
        /// </summary>
        private void Tiskalnik_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < DropDownTiskalniki.DropDownItems.Count; i++)
            {
                if (DropDownTiskalniki.DropDownItems[i].Text == ((ToolStripMenuItem)sender).Text)
                {
                    DropDownTiskalniki.DropDownItems[i].Image = imgMenu.Images[0];
                    _tiskalnik = DropDownTiskalniki.DropDownItems[i].Text;
                    TxtTiskalnik.Text = DropDownTiskalniki.DropDownItems[i].Text;
                }
                else
                {
                    DropDownTiskalniki.DropDownItems[i].Image = null;
                }
            }
        }

        /// <summary>
        /// Public entry that prints with explicit arguments instead of the form's current
        /// selection.
        /// </summary>
        public void TiskajHtmlDoc(string aTiskalnik, string aVsebina, int aStKopij, Encoding aEncoding)
        {
            Tiskaj(aTiskalnik, aVsebina, aStKopij, aEncoding);
        }

        private void btnTiskaj_Click(object sender, EventArgs e)
        {
            // Text that is not an integer prints nothing, and so does a value of zero or less,
            // because the copy loop never runs.
            int stKopij;
            if (int.TryParse(txtKopijeSt.Text, out stKopij))
                TiskajHtmlDoc(_tiskalnik, _htmlVsebina, stKopij, _encoding);
        }

        /// <summary>
        /// Upper bound in milliseconds for each of the two waits in PrintSync, so a print waits at
        /// most about 3 seconds in total besides the Print calls themselves.
        /// </summary>
        private const int TIME_OUT = 1500;

        /// <summary>
        /// The toolbar is disabled because PrintSync pumps messages with DoEvents, and a click
        /// processed during that pump could start a second print over the first. PredTiskanjem runs
        /// before the browser loads so the registry and default printer are already in place when
        /// Print is called. The finally block restores them even if loading or printing throws.
        /// </summary>
        public void Tiskaj(string aImeTiskalnika, string aVsebina, int StKopij, Encoding aEncoding)
        {
            try
            {
                toolStrip1.Enabled = false;

                PredTiskanjem(aImeTiskalnika);
                using (WebBrowser wb = new WebBrowser())
                {
                    wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wb_DocumentCompleted);
                    PrintSync(aVsebina, wb, StKopij);
                }
            }
            finally
            {
                PoTiskanju();
                toolStrip1.Enabled = true;
            }
        }

        /// <summary>
        /// Setting DocumentText loads the page asynchronously. The loop pumps messages so
        /// wb_DocumentCompleted can run on this same thread and set flag to 1, or gives up after
        /// TIME_OUT. Print is then called StKopij times whether or not loading finished, and the
        /// second loop waits for flag 2 or another TIME_OUT before the caller disposes the browser.
        /// </summary>
        private void PrintSync(string aFile, WebBrowser aWb, int StKopij)
        {
            flag = 0;
            aWb.DocumentText = aFile;

            Stopwatch sw = new Stopwatch();
            sw.Start();
            while (flag == 0 && sw.ElapsedMilliseconds < TIME_OUT)
            {
                Application.DoEvents();
                Thread.Sleep(0);
            }
            sw.Stop();
            for (int i = 0; i < StKopij; i++)
            {
                aWb.Print();
            }

            sw.Reset();
            sw.Start();
            while (flag != 2 && sw.ElapsedMilliseconds < TIME_OUT)
            {
                Application.DoEvents();
                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Setting flag to 1 ends the first wait loop in PrintSync.
        /// </summary>
        private void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            flag = 1;
        }

        /// <summary>
        /// Sets flag to 2, which ends the second wait loop in PrintSync.
        /// </summary>
        private void comWb_PrintTemplateTeardown(object pDisp)
        {
            flag = 2;
        }

        /// <summary>
        /// The original values must be read before any are overwritten, otherwise PoTiskanju would
        /// restore the new ones. A value or key that is missing is kept as an empty string, which
        /// PoTiskanju writes back. Header and footer are blanked, margins come from the printer
        /// settings, and shrink-to-fit is set to "no". Any exception is swallowed, so printing
        /// still proceeds with whatever was already set.
        /// </summary>
        private void PredTiskanjem(string aTiskalnik)
        {
            try
            {
                _originalPageHeader = Registry.GetValue(PAGE_SETUP_KEY, HEADER, string.Empty) as string ?? string.Empty;
                _originalPageFooter = Registry.GetValue(PAGE_SETUP_KEY, FOOTER, string.Empty) as string ?? string.Empty;
                _originalMarginLeft = Registry.GetValue(PAGE_SETUP_KEY, MARGIN_LEFT, string.Empty) as string ?? string.Empty;
                _originalMarginTop = Registry.GetValue(PAGE_SETUP_KEY, MARGIN_TOP, string.Empty) as string ?? string.Empty;
                _originalMarginBottom = Registry.GetValue(PAGE_SETUP_KEY, MARGIN_BOTTOM, string.Empty) as string ?? string.Empty;
                _originalMarginRight = Registry.GetValue(PAGE_SETUP_KEY, MARGIN_RIGHT, string.Empty) as string ?? string.Empty;
                _originalShrinkToFit = Registry.GetValue(PAGE_SETUP_KEY, DISABLE_SHRINK_TO_FIT, string.Empty) as string ?? string.Empty;

                Registry.SetValue(PAGE_SETUP_KEY, HEADER, HEADER_VALUE);
                Registry.SetValue(PAGE_SETUP_KEY, FOOTER, FOOTER_VALUE);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_LEFT, _marginLeft);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_TOP, _marginTop);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_BOTTOM, _marginBottom);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_RIGHT, _marginRight);
                Registry.SetValue(PAGE_SETUP_KEY, DISABLE_SHRINK_TO_FIT, _shrinkToFit);

                // A new PrintDocument starts with the current default printer, so its name is the
                // value PoTiskanju restores. If an exception occurs before this point,
                // _originalDefaultPrinter keeps its earlier value, which is null on the first
                // call; NastaviTiskalnik then ignores it.
                PrintDocument pd = new PrintDocument();
                _originalDefaultPrinter = pd.PrinterSettings.PrinterName;
                NastaviTiskalnik(aTiskalnik);
            }
            catch 
            {
            }
        }



        /// <summary>
        /// Writes the captured values back in the same order they were read. The first failing
        /// write ends the method silently, so later values and the default printer stay as set for
        /// printing.
        /// </summary>
        private void PoTiskanju()
        {
            try
            {
                Registry.SetValue(PAGE_SETUP_KEY, HEADER, _originalPageHeader);
                Registry.SetValue(PAGE_SETUP_KEY, FOOTER, _originalPageFooter);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_LEFT, _originalMarginLeft);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_TOP, _originalMarginTop);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_BOTTOM, _originalMarginBottom);
                Registry.SetValue(PAGE_SETUP_KEY, MARGIN_RIGHT, _originalMarginRight);
                Registry.SetValue(PAGE_SETUP_KEY, DISABLE_SHRINK_TO_FIT, _originalShrinkToFit);

                NastaviTiskalnik(_originalDefaultPrinter);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// A null or empty name does nothing. A non-zero ReturnValue does not throw, so the
        /// fallback to _originalDefaultPrinter in the catch runs only when the WMI call itself
        /// fails. An exception from the fallback reaches the caller, and PredTiskanjem and
        /// PoTiskanju swallow it.
        /// </summary>
        private void NastaviTiskalnik(string aImeTiskalnika)
        {
            if (!string.IsNullOrEmpty(aImeTiskalnika))
            {
                int iError = 0;
                try
                {
                    string scope = @"win32_printer.DeviceId='" + EscapeWmi(aImeTiskalnika) + "'";

                    using (ManagementObject aMO = new ManagementObject(scope))
                    {
                        var o = aMO.InvokeMethod("SetDefaultPrinter", null, null);
                        iError = (int)(uint)o.Properties["ReturnValue"].Value;
                    }
                }
                catch
                {
                    string scope = @"win32_printer.DeviceId='" + EscapeWmi(_originalDefaultPrinter) + "'";

                    using (ManagementObject aMO = new ManagementObject(scope))
                    {
                        var o = aMO.InvokeMethod("SetDefaultPrinter", null, null);
                        iError = (int)(uint)o.Properties["ReturnValue"].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; in the other order, the backslash
        /// added before each quote would be doubled too. A name such as \\host\P'1 becomes
        /// \\\\host\\P\'1 inside the quoted DeviceId key.
        /// </summary>
        private static string EscapeWmi(string aVrednost)
        {
            if (aVrednost == null)
                return null;
            return aVrednost.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        #endregion

        /// <summary>
        /// The controls exist after this call, so Tiskaj can use toolStrip1 through InitTiskanje
        /// even when the form is never shown.
        /// </summary>
        public FrmPredogled()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer sets FixedSingle, so the single call from the Load handler only makes the
        /// form sizable and does not resize it. A second call would then stretch it over the
        /// primary screen.
        /// </summary>
        public void FullScren()
        {
            if (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable)
            {
                this.Bounds = Screen.PrimaryScreen.Bounds;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.Sizable;
            }
        }


        /*XSL  za spreminjanje kode v preglednejso obliko*/
        public void PrikaziHtmlVsebino()
        {
            // Text that begins exactly with "<?xml" (case-sensitive, no leading whitespace) is
            // parsed as XML. It is then transformed with the XSL stylesheet stored as the
            // xml_pretty_print resource, and the result is shown. Any other non-empty text is
            // shown as HTML unchanged.
            if (!string.IsNullOrEmpty(_htmlVsebina))
            {
                string vsebinaPri5 = _htmlVsebina.Length >= 5 ? _htmlVsebina.Substring(0, 5) : _htmlVsebina;
                if (vsebinaPri5 == "<?xml")
                {
                    XmlDocument xmlDokument = new XmlDocument();
                    // With a null resolver, no DTDs or other external resources are fetched while
                    // parsing.
                    xmlDokument.XmlResolver = null;
                    xmlDokument.LoadXml(_htmlVsebina);

                    XslCompiledTransform myXslTrans = new XslCompiledTransform();

                    using (MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(Resources.ResourceManager.GetObject("xml_pretty_print") as string)))
                    {
                        myXslTrans.Load(new XmlTextReader(stream));

                        using (StringWriter resultado = new StringWriter())
                        {
                            myXslTrans.Transform(xmlDokument, new XmlTextWriter(resultado));
                            webBrowserPredogled.DocumentText = resultado.GetStringBuilder().ToString();
                        }
                    }
                }
                else
                {
                    webBrowserPredogled.DocumentText = _htmlVsebina;
                }
            }
            else
            {
                webBrowserPredogled.DocumentText = "Za prikaz ni podatkov!";
            }
        }

        #region Pomožni metodi

        private static string VrniMargin(int aVrednost)
        {
            return string.Format("{0:0.000000}", aVrednost * FAKTORINCH);
        }

        #endregion

        #region Naloži images

        /// <summary>
        /// The stream is left open because a Bitmap created from a stream needs that stream for its
        /// whole lifetime.
        /// </summary>
        private void NaloziImages()
        {
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            Stream myStream = myAssembly.GetManifestResourceStream("ZENRIVAN.WebPostnoOkence.ActiveX.Images.ToolStripMenuOzadjeSivo.jpg");
            Bitmap aOzadje = new Bitmap(myStream);
            toolStrip1.BackgroundImage = aOzadje;
        }
        #endregion

        #region Excel

        /// <summary>
        /// Writes the raw _htmlVsebina unchanged, as UTF-8 with a byte order mark, to the chosen
        /// file; no conversion to a spreadsheet format takes place. The local saveFileDialog1 hides
        /// the designer field of the same name, and a cancelled dialog writes nothing.
        /// </summary>
        public void IzvoziVExcel()
        {
            Stream myStream;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            try
            {
                saveFileDialog1.Filter = "Excel dokumenti (*.xls)|*.xls|Vse datoteke (*.*)|*.*";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.AddExtension = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    if ((myStream = saveFileDialog1.OpenFile()) != null)
                    {
                        StreamWriter writer = new StreamWriter(myStream, System.Text.Encoding.UTF8);
                        // AutoFlush is required because the writer itself is never disposed;
                        // without it, buffered text could be lost when myStream is closed.
                        writer.AutoFlush = true;
                        writer.Write(_htmlVsebina);

                        myStream.Close();
                    }
                }
            }
            finally
            {
                saveFileDialog1.Dispose();
            }
        }
        #endregion
       
        #region Events
        /// <summary>
        /// Runs after Inicializacija has set _tiskalnik and _htmlVsebina, which Tiskalniki and
        /// PrikaziHtmlVsebino read. The copy count starts at 1 so a print click without editing
        /// prints one copy.
        /// </summary>
        private void FrmPredogled_Load(object sender, EventArgs e)
        {

            NaloziImages();
            txtKopijeSt.Text = "1";
            FullScren();
            Tiskalniki();
            PrikaziHtmlVsebino();
        }

        private void btnZapri_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        private void webBrowserPredogled_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {

        }

        private Orientation _orientation = Orientation.Vertical;
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }
        /// <summary>
        /// Shared between PrintSync and the browser handlers: 0 means waiting, 1 means the document
        /// finished loading and 2 means print teardown was reported. All of them run on the UI
        /// thread through DoEvents.
        /// </summary>
        int flag = 0;
        private void BtnIzvoziVExcel_Click(object sender, EventArgs e)
        {
            IzvoziVExcel();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel LblTiskalnik;
        private System.Windows.Forms.ToolStripLabel LblStKopij;
        private System.Windows.Forms.ToolStripTextBox txtKopijeSt;
        private System.Windows.Forms.WebBrowser webBrowserPredogled;
        private System.Windows.Forms.ToolStripButton btnTiskaj;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnZapri;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripTextBox TxtTiskalnik;
        private System.Windows.Forms.ToolStripDropDownButton DropDownTiskalniki;
        private System.Windows.Forms.ToolStripButton BtnIzvoziVExcel;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ImageList imgMenu;

        /// <summary>
        /// Disposes the designer container, which owns the ImageList, before the base form releases
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides the layout, the selection mark in Tiskalniki depends on the ImageList order set
        /// here, and FullScren depends on the fixed border style and hidden control box set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPredogled));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.LblTiskalnik = new System.Windows.Forms.ToolStripLabel();
            this.TxtTiskalnik = new System.Windows.Forms.ToolStripTextBox();
            this.DropDownTiskalniki = new System.Windows.Forms.ToolStripDropDownButton();
            this.LblStKopij = new System.Windows.Forms.ToolStripLabel();
            this.txtKopijeSt = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTiskaj = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.BtnIzvoziVExcel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnZapri = new System.Windows.Forms.ToolStripButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.webBrowserPredogled = new System.Windows.Forms.WebBrowser();
            this.imgMenu = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LblTiskalnik,
            this.TxtTiskalnik,
            this.DropDownTiskalniki,
            this.LblStKopij,
            this.txtKopijeSt,
            this.toolStripSeparator1,
            this.btnTiskaj,
            this.toolStripSeparator2,
            this.BtnIzvoziVExcel,
            this.toolStripSeparator3,
            this.btnZapri});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(972, 40);
            this.toolStrip1.TabIndex = 6;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // LblTiskalnik
            // 
            this.LblTiskalnik.BackColor = System.Drawing.Color.Transparent;
            this.LblTiskalnik.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.LblTiskalnik.Name = "LblTiskalnik";
            this.LblTiskalnik.Size = new System.Drawing.Size(59, 37);
            this.LblTiskalnik.Text = "Tiskalnik";
            // 
            // TxtTiskalnik
            // 
            this.TxtTiskalnik.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.TxtTiskalnik.Name = "TxtTiskalnik";
            this.TxtTiskalnik.ReadOnly = true;
            this.TxtTiskalnik.Size = new System.Drawing.Size(250, 40);
            // 
            // DropDownTiskalniki
            // 
            this.DropDownTiskalniki.AutoSize = false;
            this.DropDownTiskalniki.BackColor = System.Drawing.Color.White;
            this.DropDownTiskalniki.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DropDownTiskalniki.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.DropDownTiskalniki.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownTiskalniki.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DropDownTiskalniki.Name = "DropDownTiskalniki";
            this.DropDownTiskalniki.Size = new System.Drawing.Size(13, 26);
            this.DropDownTiskalniki.Text = "IzberiTiskalnik";
            // 
            // LblStKopij
            // 
            this.LblStKopij.BackColor = System.Drawing.Color.Transparent;
            this.LblStKopij.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.LblStKopij.Name = "LblStKopij";
            this.LblStKopij.Size = new System.Drawing.Size(77, 37);
            this.LblStKopij.Text = "Število kopij";
            // 
            // txtKopijeSt
            // 
            this.txtKopijeSt.BackColor = System.Drawing.SystemColors.Window;
            this.txtKopijeSt.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtKopijeSt.Name = "txtKopijeSt";
            this.txtKopijeSt.Size = new System.Drawing.Size(50, 40);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 40);
            // 
            // btnTiskaj
            // 
            this.btnTiskaj.AutoSize = false;
            this.btnTiskaj.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnTiskaj.Image = global::ZENRIVAN.WebPostnoOkence.ActiveX.Properties.Resources.Tiskaj;
            this.btnTiskaj.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnTiskaj.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTiskaj.Name = "btnTiskaj";
            this.btnTiskaj.Size = new System.Drawing.Size(80, 37);
            this.btnTiskaj.Text = "Tiskaj";
            this.btnTiskaj.Click += new System.EventHandler(this.btnTiskaj_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 40);
            // 
            // BtnIzvoziVExcel
            // 
            this.BtnIzvoziVExcel.AutoSize = false;
            this.BtnIzvoziVExcel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.BtnIzvoziVExcel.Image = global::ZENRIVAN.WebPostnoOkence.ActiveX.Properties.Resources.Excel;
            this.BtnIzvoziVExcel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.BtnIzvoziVExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnIzvoziVExcel.Name = "BtnIzvoziVExcel";
            this.BtnIzvoziVExcel.Size = new System.Drawing.Size(120, 37);
            this.BtnIzvoziVExcel.Text = "Izvozi v Excel";
            this.BtnIzvoziVExcel.Click += new System.EventHandler(this.BtnIzvoziVExcel_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 40);
            // 
            // btnZapri
            // 
            this.btnZapri.AutoSize = false;
            this.btnZapri.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnZapri.Image = global::ZENRIVAN.WebPostnoOkence.ActiveX.Properties.Resources.Izhod;
            this.btnZapri.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnZapri.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZapri.Name = "btnZapri";
            this.btnZapri.Size = new System.Drawing.Size(80, 37);
            this.btnZapri.Text = "Zapri";
            this.btnZapri.Click += new System.EventHandler(this.btnZapri_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(972, 451);
            this.panel1.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.BurlyWood;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.webBrowserPredogled);
            this.panel2.ForeColor = System.Drawing.Color.CadetBlue;
            this.panel2.Location = new System.Drawing.Point(19, 19);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(963, 409);
            this.panel2.TabIndex = 8;
            // 
            // webBrowserPredogled
            // 
            this.webBrowserPredogled.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webBrowserPredogled.Location = new System.Drawing.Point(2, 2);
            this.webBrowserPredogled.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserPredogled.Name = "webBrowserPredogled";
            this.webBrowserPredogled.Size = new System.Drawing.Size(946, 403);
            this.webBrowserPredogled.TabIndex = 7;
            this.webBrowserPredogled.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowserPredogled_DocumentCompleted);
            // 
            // imgMenu
            // 
            this.imgMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMenu.ImageStream")));
            this.imgMenu.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMenu.Images.SetKeyName(0, "Uporabi.png");
            this.imgMenu.Images.SetKeyName(1, "ToolStripMenuOzadjeSivo.jpg");
            // 
            // FrmPredogled
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(972, 491);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FrmPredogled";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Predogled";
            this.Load += new System.EventHandler(this.FrmPredogled_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

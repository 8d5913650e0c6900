/*
 * NUnit tests that drive FrmPredogled through its toolbar, the way the example program does,
 * finding items by name in the form's toolStrip1. Predogled opens the form with the example
 * settings, runs each test's checks from the Shown event, then clicks Zapri. Any exception caught
 * there is rethrown on the test thread after Inicializacija returns. Dialogs and mid-print
 * registry states are inspected with WinForms timers, which tick on the UI thread only while a
 * message loop is running. Printing tests expect InitTiskanje to end in NotImplementedException
 * from WebBrowser.Print.
 */
namespace Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using System.Runtime.ExceptionServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Xsl;
    using Microsoft.Win32;
    using NUnit.Framework;
    using ZENRIVAN.WebPostnoOkence.ActiveX.UI;

    /// <summary>
    /// FrmPredogled tako, kot ga pokliče primer (pod Xvfb, s tiskalnikoma PDF in Etikete v CUPS).
    /// </summary>
    [TestFixture]
    public class PredogledTest
    {
        /// <summary>
        /// Registry.SetValue creates this key if it is absent, so the print test can seed it on a
        /// clean profile.
        /// </summary>
        private const string PAGE_SETUP_KEY = @"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\PageSetup";

        [Test]
        public void PredogledInZapri()
        {
            Predogled("<html><body>Pošiljka</body></html>", delegate(FrmPredogled frm)
            {
                // Only the printer selected in the settings, PDF, is expected to carry an image.
                // Etikete is listed but unmarked.
                ToolStripDropDownButton tiskalniki = (ToolStripDropDownButton)Orodje(frm, "DropDownTiskalniki");
                Assert.IsNotNull(Postavka(frm, "Etikete"));
                foreach (ToolStripItem postavka in tiskalniki.DropDownItems)
                {
                    // For every item, checks that it has an image exactly when its text is PDF, so
                    // no other printer is marked.
                    Assert.AreEqual(postavka.Text == "PDF", postavka.Image != null, postavka.Text);
                }
                Assert.IsNotNull(Postavka(frm, "PDF"));
                Assert.AreEqual("PDF", Orodje(frm, "TxtTiskalnik").Text);
                Assert.AreEqual("1", Orodje(frm, "txtKopijeSt").Text);
                // With the copy count emptied, clicking Tiskaj must not throw.
                Orodje(frm, "txtKopijeSt").Text = "";
                Assert.DoesNotThrow(delegate { Orodje(frm, "btnTiskaj").PerformClick(); });
                Assert.AreEqual(FormBorderStyle.Sizable, frm.FormBorderStyle);
                Assert.IsNotNull(frm.Controls["toolStrip1"].BackgroundImage);
            });
        }

        [Test]
        public void IzberiTiskalnik()
        {
            Predogled("<html></html>", delegate(FrmPredogled frm)
            {
                // Clicking Etikete must move the image to it, clear it from PDF, and update both
                // the text box and the Tiskalnik property.
                Postavka(frm, "Etikete").PerformClick();

                Assert.IsNotNull(Postavka(frm, "Etikete").Image);
                Assert.IsNull(Postavka(frm, "PDF").Image);
                Assert.AreEqual("Etikete", Orodje(frm, "TxtTiskalnik").Text);
                Assert.AreEqual("Etikete", frm.Tiskalnik);
            });
        }

        /// <summary>
        /// Med čakanjem na dokument (PrintSync) so v ključu prazna glava in noga, robovi in "no";
        /// WebBrowser.Print tu ni na voljo, po tiskanju pa so v ključu spet prejšnje vrednosti.
        /// </summary>
        [Test]
        public void TiskanjeNastaviInVrnePageSetup()
        {
            // Each Page Setup value is seeded with "prej " plus its name, so the test can tell
            // that the values were overwritten during printing and restored afterwards.
            string[] imena = { "header", "footer", "margin_left", "margin_top", "margin_bottom", "margin_right", "Shrink_To_Fit" };
            foreach (string ime in imena)
            {
                Registry.SetValue(PAGE_SETUP_KEY, ime, "prej " + ime);
            }
            string[] medTiskanjem = new string[imena.Length];
            CultureInfo kultura = Thread.CurrentThread.CurrentCulture;
            // sl-SI uses a comma as decimal separator, so the expected margin strings with a
            // period check that they are written independently of the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("sl-SI");
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                // After 500 ms the tick is expected to come while InitTiskanje is still waiting
                // for the document. Stop makes the snapshot happen only once.
                timer.Interval = 500;
                timer.Tick += delegate
                {
                    timer.Stop();
                    for (int i = 0; i < imena.Length; i++)
                    {
                        medTiskanjem[i] = Registry.GetValue(PAGE_SETUP_KEY, imena[i], null) as string;
                    }
                };
                timer.Start();
                try
                {
                    // The finally block restores the caller's culture even though InitTiskanje is
                    // expected to throw.
                    Assert.Throws<NotImplementedException>(delegate { new FrmPredogled().InitTiskanje("<html><body>Račun</body></html>", Nastavitve()); });
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = kultura;
                }
            }

            // During printing, header and footer must be empty, all four margins the same value,
            // and Shrink_To_Fit "no". Afterwards every seeded value must be back.
            CollectionAssert.AreEqual(new[] { "", "", "393.700787", "393.700787", "393.700787", "393.700787", "no" }, medTiskanjem);
            foreach (string ime in imena)
            {
                Assert.AreEqual("prej " + ime, Registry.GetValue(PAGE_SETUP_KEY, ime, null));
            }
        }

        /// <summary>
        /// Nastavitve brez tiskalnika: tiskanje pride do WebBrowser.Print.
        /// </summary>
        [Test]
        public void TiskanjeBrezTiskalnika()
        {
            // A settings document with an empty device list; printing must still reach
            // WebBrowser.Print.
            string nastavitve = Convert.ToBase64String(Encoding.UTF8.GetBytes("<WebNastavitve><PeriferneNaprave /></WebNastavitve>"));

            Assert.Throws<NotImplementedException>(delegate { new FrmPredogled().InitTiskanje("<html></html>", nastavitve); });
        }

        /// <summary>
        /// Slog xml_pretty_print, uporabljen tako kot v PrikaziHtmlVsebino.
        /// </summary>
        [Test]
        public void XmlPrettyPrint()
        {
            // The stylesheet is read as a string resource from the form's assembly and encoded to
            // UTF-8 bytes so XmlTextReader can load it from a stream.
            ResourceManager viri = new ResourceManager("ZENRIVAN.WebPostnoOkence.ActiveX.Properties.Resources", typeof(FrmPredogled).Assembly);
            XmlDocument xmlDokument = new XmlDocument();
            xmlDokument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><Posiljka st=\"RR123SI\"><Naslovnik><Kraj>Ljubljana</Kraj></Naslovnik></Posiljka>");
            XslCompiledTransform myXslTrans = new XslCompiledTransform();
            using (MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(viri.GetObject("xml_pretty_print") as string)))
            {
                myXslTrans.Load(new XmlTextReader(stream));
                using (StringWriter resultado = new StringWriter())
                {
                    myXslTrans.Transform(xmlDokument, new XmlTextWriter(resultado));
                    string html = resultado.GetStringBuilder().ToString();
                    // The output must contain the html tag and every element name, the attribute
                    // name and its value, and the text.
                    foreach (string del in new[] { "<html", "Posiljka", "st", "RR123SI", "Naslovnik", "Kraj", "Ljubljana" })
                    {
                        StringAssert.Contains(del, html);
                    }
                }
            }
        }

        [Test]
        public void IzvoziVExcel()
        {
            const string VSEBINA = "<table><tr><td>Pošiljka čšž</td></tr></table>";
            // One unique temp path for the saved export and another for the cancelled one, which
            // must never be created.
            string izvoz = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            string preklic = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            string[] vrsta = new string[1];
            Predogled(VSEBINA, delegate(FrmPredogled frm)
            {
                // Each Shrani arms a timer just before the click that opens the save dialog, so it
                // answers that dialog. The first round saves, the second cancels.
                Shrani(izvoz, true, vrsta);
                Orodje(frm, "BtnIzvoziVExcel").PerformClick();
                Shrani(preklic, false, vrsta);
                Orodje(frm, "BtnIzvoziVExcel").PerformClick();
            });

            // vrsta[0] holds the dialog's file-type field, expected to offer *.xls.
            StringAssert.Contains("*.xls", vrsta[0]);
            // The file is read back as UTF-8 and must equal the content exactly, including the
            // letters č, š and ž.
            Assert.AreEqual(VSEBINA, File.ReadAllText(izvoz, Encoding.UTF8));
            Assert.IsFalse(File.Exists(preklic));
            File.Delete(izvoz);
        }

        /// <summary>
        /// primer/nastavitve.xml kot base64, tako kot ga poda primer (tiskalnik PDF, robovi 10).
        /// </summary>
        private static string Nastavitve()
        {
            // The path goes three directories up from the test binary, so it depends on the build
            // output layout.
            return Convert.ToBase64String(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../primer/nastavitve.xml")));
        }

        /// <summary>
        /// Odpre predogled; ob prikazu izvede aPrikazan in klikne Zapri, ki mora predogled zapreti.
        /// </summary>
        private static void Predogled(string aVsebina, Action<FrmPredogled> aPrikazan)
        {
            FrmPredogled frm = new FrmPredogled();
            Exception napaka = null;
            // The callback's exception is stored rather than thrown so it does not escape into the
            // form's message loop. Zapri is clicked either way so the form closes and
            // Inicializacija returns.
            frm.Shown += delegate
            {
                try
                {
                    aPrikazan(frm);
                }
                catch (Exception ex)
                {
                    napaka = ex;
                }
                Orodje(frm, "btnZapri").PerformClick();
            };
            frm.Inicializacija(aVsebina, Nastavitve());
            if (napaka != null)
            {
                // ExceptionDispatchInfo keeps the original stack trace, so NUnit reports where the
                // assertion failed.
                ExceptionDispatchInfo.Capture(napaka).Throw();
            }
        }

        private static ToolStripItem Orodje(Form aFrm, string aIme)
        {
            // Looks up a toolbar item by its Name. The string indexer returns null when no item
            // has that name.
            return ((ToolStrip)aFrm.Controls["toolStrip1"]).Items[aIme];
        }

        /// <summary>
        /// Matches printer items by displayed Text rather than Name, returning null when none
        /// matches.
        /// </summary>
        private static ToolStripItem Postavka(Form aFrm, string aTiskalnik)
        {
            foreach (ToolStripItem postavka in ((ToolStripDropDownButton)Orodje(aFrm, "DropDownTiskalniki")).DropDownItems)
            {
                if (postavka.Text == aTiskalnik)
                {
                    return postavka;
                }
            }
            return null;
        }

        /// <summary>
        /// Odgovori na Mono-jevo okno za shranjevanje, ko se odpre: vpiše aDatoteka in shrani ali prekliče.
        /// Vrsto datotek, ki jo okno ponudi, zapiše v aVrsta.
        /// </summary>
        private static void Shrani(string aDatoteka, bool aShrani, string[] aVrsta)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            // Every 200 ms, looks for an open form that is not the preview and has an
            // AcceptButton, taken to be the save dialog.
            timer.Tick += delegate
            {
                foreach (Form okno in Application.OpenForms)
                {
                    if (!(okno is FrmPredogled) && okno.AcceptButton != null)
                    {
                        // Disposing on the first match stops further ticks, so each Shrani answers
                        // one dialog only.
                        timer.Dispose();
                        ComboBox[] polji = new ComboBox[2];
                        int n = 0;
                        foreach (Control c in okno.Controls)
                        {
                            // Takes the first two controls whose type is exactly ComboBox, in
                            // Controls order. The code relies on the first being the file-type
                            // field and the second the file-name field.
                            if (c.GetType() == typeof(ComboBox) && n < 2)
                            {
                                polji[n++] = (ComboBox)c;
                            }
                        }
                        aVrsta[0] = polji[0].Text;
                        polji[1].Text = aDatoteka;
                        (aShrani ? okno.AcceptButton : okno.CancelButton).PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }
    }
}

/*
 * NUnit tests of Tehtanje against a scale stub. Each test builds a WebNastavitve XML with one
 * TehtniceDjarse device, passes it base64-encoded through PodajNastavitve, and calls
 * ZacniTehtanje. It then writes scale output to the stub and reads the result with Tehtaj. The
 * _tehtanje field remembers the last started instance, so TearDown calls KoncajTehtanje even after
 * a failed assertion.
 */
namespace Tests
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading;
    using NUnit.Framework;
    using TestiranjeWebTehtnicaFrm;

    /// <summary>
    /// Tehtanje skozi nadomestek tehtnice (stubs/tehtnica.sh, ki ga zažene test.sh).
    /// </summary>
    [TestFixture]
    public class TehtanjeTest
    {
        /// <summary>
        /// Tehtanje is pointed at PORT. Poslji writes into TEHTNICA, which the tests expect to
        /// arrive on PORT through the stub.
        /// </summary>
        private const string PORT = "/tmp/tehtnica-port";
        private const string TEHTNICA = "/tmp/tehtnica";

        private Tehtanje _tehtanje;

        [TearDown]
        public void Koncaj()
        {
            if (_tehtanje != null)
            {
                _tehtanje.KoncajTehtanje();
            }
        }

        [Test]
        public void RocnoTehtanjeBrezNastavitev()
        {
            // Empty Nastavitve gives no port settings, so the test expects manual weighing and no
            // serial port.
            Tehtanje tehtanje = Zacni("MettlerToledo", string.Empty);

            Assert.IsTrue(tehtanje.RocnoTehtanje);
            Assert.IsNull(tehtanje.SerialPort);
        }

        [Test]
        public void MettlerToledo()
        {
            Tehtanje tehtanje = Zacni("MettlerToledo", NastavitvePorta("MettlerToledoSettings"));
            Assert.IsFalse(tehtanje.RocnoTehtanje);

            // A stable "S S" line gives the number without its unit and TehtanjeOk true.
            // PodatkiIzhodTehtnice keeps the raw line.
            Poslji("S S     125.5 g\r\n");
            Assert.AreEqual("125.5", tehtanje.Tehtaj());
            Assert.IsTrue(tehtanje.TehtanjeOk);
            Assert.AreEqual("S S     125.5 g\r\n", tehtanje.PodatkiIzhodTehtnice);

            // An "S D" line still gives a value, but TehtanjeOk is false.
            Poslji("S D     130.0 g\r\n");
            Assert.AreEqual("130.0", tehtanje.Tehtaj());
            Assert.IsFalse(tehtanje.TehtanjeOk);

            // With nothing new sent, Tehtaj is expected to return the Napaka text.
            Assert.AreEqual(tehtanje.Napaka, tehtanje.Tehtaj());
            Assert.IsFalse(tehtanje.TehtanjeOk);
        }

        [Test]
        public void LibelaELSI()
        {
            Tehtanje tehtanje = Zacni("LibelaELSI", NastavitvePorta("LibelaELSISettings"));

            Poslji("S S      80.25 g\r\n");
            Assert.AreEqual("80.25", tehtanje.Tehtaj());
            Assert.IsTrue(tehtanje.TehtanjeOk);

            // For this model, a second Tehtaj with no new data repeats the last weight while the
            // raw output is empty.
            Assert.AreEqual("80.25", tehtanje.Tehtaj());
            Assert.AreEqual(string.Empty, tehtanje.PodatkiIzhodTehtnice);
        }

        [Test]
        public void MettlerToledoViperSW3()
        {
            Tehtanje tehtanje = Zacni("MettlerToledoViperSW3", NastavitvePorta("MettlerToledoViperSW3Setting"));

            Poslji(new byte[] { 0xAB, (byte)'S', (byte)' ', (byte)'A', (byte)'A', (byte)'A', (byte)'A', 0xBB, (byte)' ', (byte)'1', (byte)'2', (byte)'.', (byte)'5', (byte)'g', 13, 10 });
            // This model is expected to return "12,5", with a comma, for the sent 12.5.
            Assert.AreEqual("12,5", tehtanje.Tehtaj());
            Assert.IsTrue(tehtanje.TehtanjeOk);

            // This frame differs in the character after "S " ('@' instead of 'A') and must give
            // TehtanjeOk false while still returning the weight.
            Poslji(new byte[] { 0xAB, (byte)'S', (byte)' ', (byte)'@', (byte)'A', (byte)'A', (byte)'A', 0xBB, (byte)' ', (byte)'7', (byte)'g', 13, 10 });
            Assert.AreEqual("7", tehtanje.Tehtaj());
            Assert.IsFalse(tehtanje.TehtanjeOk);
        }

        [Test]
        public void KoncajInZacniZnova()
        {
            Tehtanje tehtanje = Zacni("MettlerToledo", NastavitvePorta("MettlerToledoSettings"));
            // ZacniTehtanje after KoncajTehtanje reopens the port from the stored settings without
            // a new PodajNastavitve.
            tehtanje.KoncajTehtanje();
            Assert.IsNull(tehtanje.SerialPort);

            tehtanje.ZacniTehtanje();
            Assert.IsTrue(tehtanje.SerialPort.IsOpen);
            Poslji("S S      42 g\r\n");
            Assert.AreEqual("42", tehtanje.Tehtaj());
        }

        /// <summary>
        /// Isti Tehtanje dobi nastavitve drugega modela: vrata so iz novih nastavitev (9600), ne iz prejšnjih (4800).
        /// </summary>
        [Test]
        public void ZamenjavaModela()
        {
            foreach (string prej in new[] { "LibelaELSISettings", "MettlerToledoViperSW3Setting" })
            {
                // The model name comes from stripping "Settings" first, then "Setting".
                // LibelaELSISettings gives LibelaELSI, and MettlerToledoViperSW3Setting gives
                // MettlerToledoViperSW3. In the reverse order, LibelaELSISettings would become
                // LibelaELSIs.
                Tehtanje tehtanje = Zacni(prej.Replace("Settings", "").Replace("Setting", ""), NastavitvePorta(prej).Replace("9600", "4800"));
                Zacni("MettlerToledo", NastavitvePorta("MettlerToledoSettings"), tehtanje);

                Assert.AreEqual(9600, tehtanje.SerialPort.BaudRate, prej);
                tehtanje.KoncajTehtanje();
            }
        }

        /// <summary>
        /// Nastavitve z enim vnosom tehtnice, base64 kot jih poda spletna stran (novemu ali danemu Tehtanje); ZacniTehtanje.
        /// </summary>
        private Tehtanje Zacni(string aModel, string aNastavitve, Tehtanje aTehtanje = null)
        {
            string xml = "<WebNastavitve><PeriferneNaprave><PerifernaNaprava><TipPeriferije>TehtniceDjarse</TipPeriferije>"
                + "<SistemskoIme>" + aModel + "</SistemskoIme>" + aNastavitve + "</PerifernaNaprava></PeriferneNaprave></WebNastavitve>";
            // Passing aTehtanje feeds new settings to an already started instance; either way
            // _tehtanje tracks it for TearDown.
            _tehtanje = aTehtanje ?? new Tehtanje();
            _tehtanje.PodajNastavitve(Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)));
            _tehtanje.ZacniTehtanje();
            return _tehtanje;
        }

        /// <summary>
        /// Nastavitve vrat modela (razred nastavitev) na nadomestku tehtnice.
        /// </summary>
        private static string NastavitvePorta(string aRazred)
        {
            // CDATA keeps the inner settings XML as plain text in Nastavitve instead of child
            // elements.
            return "<Nastavitve><![CDATA[<" + aRazred + "><PortName>" + PORT + "</PortName><BaudRate>9600</BaudRate>"
                + "<Parity>None</Parity><DataBits>8</DataBits><StopBits>One</StopBits></" + aRazred + ">]]></Nastavitve>";
        }

        /// <summary>
        /// Kar tehtnica pošlje.
        /// </summary>
        private static void Poslji(byte[] aVrstica)
        {
            // Opens the existing stub for writing only, without creating it. The 300 ms sleep
            // gives the data time to reach the port before Tehtaj reads.
            using (FileStream tehtnica = new FileStream(TEHTNICA, FileMode.Open, FileAccess.Write))
            {
                tehtnica.Write(aVrstica, 0, aVrstica.Length);
            }
            Thread.Sleep(300);
        }

        private static void Poslji(string aVrstica)
        {
            Poslji(Encoding.ASCII.GetBytes(aVrstica));
        }
    }
}

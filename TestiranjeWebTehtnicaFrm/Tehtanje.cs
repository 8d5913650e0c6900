/*
 * Reads weights from a serial-port scale and exposes them to COM clients. Settings arrive as a
 * WebNastavitve object, passed directly or as base64. ZacniTehtanje closes any open port, lets
 * Inicializiraj choose the scale peripheral, deserialize its XML into the matching model's
 * settings class and build a SerialPort, then opens that port. Each Tehtaj call drains the port's
 * buffer, keeps the raw text and passes it to a model-specific parser. The parser sets TehtanjeOk
 * from status fragments and returns the last number in the text as Vrednost. Settings must be
 * supplied before ZacniTehtanje, and Tehtaj needs the port it opened.
 */
using System;
using ZENRIVAN.WebPostnoOkence.ActiveX.Model;
using ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tehtnice;
using ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tiskalniki;
using System.IO.Ports;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace TestiranjeWebTehtnicaFrm
{
    /// <summary>
    /// COM clients create this class by the ProgId above; AutoDual exposes every public member,
    /// including the settings and port properties, on the class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("PS.WebPostnoOkence.ActiveX.Tehtanje")]
    [Guid("12B53966-5622-4f3e-98DA-89A604C5729A")]
    [ComVisible(true)]
    public class Tehtanje
    {
        #region Variables

        private const string WeightResponse = "Weight=";
        private const string COMMAND_TERMINATOR = "\n";

        /// <summary>
        /// Last weight returned by Tehtaj; the ViperSW3 parser gives a comma decimal separator, the
        /// other two keep the dot.
        /// </summary>
        private string _Vrednost;
        public string Vrednost
        {
            get { return _Vrednost; }
            set { _Vrednost = value; }
        }

        /// <summary>
        /// Set by the parsers from status fragments; it keeps its previous value when a reading
        /// contains neither known fragment.
        /// </summary>
        private bool _TehtanjeOk;
        public bool TehtanjeOk
        {
            get { return _TehtanjeOk; }
            set { _TehtanjeOk = value; }
        }

        /// <summary>
        /// Returned as the weight when an empty reading reaches PrikaziVrednost or
        /// PrikaziVrednostLibela; this class only reads it.
        /// </summary>
        private string _Napaka;
        public string Napaka
        {
            get { return _Napaka; }
            set { _Napaka = value; }
        }

        /// <summary>
        /// Inicializiraj sets this true only when the matched device has null settings, and false
        /// whenever it creates a serial port.
        /// </summary>
        private bool _rocnoTehtanje;
        public bool RocnoTehtanje
        {
            get { return _rocnoTehtanje; }
            set { _rocnoTehtanje = value; }
        }

        /// <summary>
        /// Raw text from the last ReadExisting, kept before any parsing.
        /// </summary>
        private string _podatkiIzhodTehtnice;
        public string PodatkiIzhodTehtnice
        {
            get { return _podatkiIzhodTehtnice; }
            set { _podatkiIzhodTehtnice = value; }
        }

        private int _ct = 0;
        private string _lastUnit = "g";
        private decimal _lstW = 0;

        private WebNastavitve _nastavitve;
        public WebNastavitve Nastavitve
        {
            get { return _nastavitve; }
            set { _nastavitve = value; }
        }

        private MettlerToledoSettings _settings;

        public MettlerToledoSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        private LibelaELSISettings _settingsLibelaELSI;

        public LibelaELSISettings SettingsLibelaELSI
        {
            get { return _settingsLibelaELSI; }
            set { _settingsLibelaELSI = value; }
        }

        private MettlerToledoViperSW3Setting _settingsMettlerToledoViperSW3;

        public MettlerToledoViperSW3Setting SettingsMettlerToledoViperSW3
        {
            get { return _settingsMettlerToledoViperSW3; }
            set { _settingsMettlerToledoViperSW3 = value; }
        }
        
        /// <summary>
        /// Taken from SistemskoIme of the scale peripheral; it picks the settings class in
        /// Inicializiraj and the parser in Tehtaj.
        /// </summary>
        private string _tehtnicaNaziv;

        public string TehtnicaNaziv
        {
            get { return _tehtnicaNaziv; }
            set { _tehtnicaNaziv = value; }
        }
        
        private System.IO.Ports.SerialPort _SerialPort;

        public System.IO.Ports.SerialPort SerialPort
        {
            get { return _SerialPort; }
            set { _SerialPort = value; }
        }

        /// <summary>
        /// Holds one read between ReadExisting and parsing and is cleared afterwards.
        /// </summary>
        private string _buffer;

        #endregion

        #region Methods
        
        /// <summary>
        /// Needs the port opened by ZacniTehtanje; ReadExisting returns only what is already
        /// buffered, so a call can yield a partial or empty message.
        /// </summary>
        public string Tehtaj()
        {
            switch (_tehtnicaNaziv)
            {
                case "LibelaELSI":
                    _buffer = _SerialPort.ReadExisting();
                    _podatkiIzhodTehtnice = _buffer;
                    // For LibelaELSI an empty read skips parsing, so Vrednost keeps the previous
                    // weight.
                    if (_buffer != string.Empty)
                    {
                        _Vrednost = PrikaziVrednostLibela(_buffer);
                        _buffer = string.Empty;
                    }
                    break;

                case "MettlerToledo":
                    _buffer = _SerialPort.ReadExisting();
                    _podatkiIzhodTehtnice = _buffer;
                    // Unlike LibelaELSI, an empty read is parsed here and yields Napaka with
                    // TehtanjeOk set to false.
                    _Vrednost = PrikaziVrednost(_buffer);
                    _buffer = string.Empty;
                    break;
                case "MettlerToledoViperSW3":                    
                    _buffer = _SerialPort.ReadExisting();
                    _podatkiIzhodTehtnice = _buffer;                    
                    _Vrednost = PrikaziVrednostViperSW3(_buffer);
                    _buffer = string.Empty;
                    break;
            }
            // For any other model name nothing is read and the previous Vrednost comes back.
            return _Vrednost;
        }

        /// <summary>
        /// Finds the scale peripheral and builds a SerialPort from its model-specific XML settings;
        /// it does not open the port.
        /// </summary>
        public void Inicializiraj()
        {
            string xml = string.Empty;
            if (_nastavitve != null)
            {
                // The first peripheral of the scale type wins; if none matches, _tehtnicaNaziv
                // keeps whatever value it already had.
                for (int i = 0; i < _nastavitve.PeriferneNaprave.Count; i++)
                {
                    if (_nastavitve.PeriferneNaprave[i].TipPeriferije == TipPeriferije.TehtniceDjarse)
                    {
                        xml = _nastavitve.PeriferneNaprave[i].Nastavitve;
                        _tehtnicaNaziv = _nastavitve.PeriferneNaprave[i].SistemskoIme;
                        break;
                    }
                }
            }

            // xml starts as an empty string, so this branch is skipped only when a matched device
            // carries null settings.
            if (xml != null)
            {
                XmlSerializer serializer;
                StringReader reader;
                // Settings of an earlier model must not decide the port for this one.
                _settingsLibelaELSI = null;
                _settingsMettlerToledoViperSW3 = null;
                if (_tehtnicaNaziv != null && _tehtnicaNaziv == "LibelaELSI")
                {
                    _settingsLibelaELSI = new LibelaELSISettings();
                    serializer = new XmlSerializer(_settingsLibelaELSI.GetType());
                    reader = new StringReader(xml);
                    _settingsLibelaELSI = (LibelaELSISettings)serializer.Deserialize(reader);
                }

                if (_settingsLibelaELSI != null)
                {
                    // With an empty port name no port is built, so after KoncajTehtanje
                    // _SerialPort stays null and ZacniTehtanje opens nothing.
                    if (_settingsLibelaELSI.PortName != string.Empty)
                    {
                        _SerialPort = new SerialPort(_settingsLibelaELSI.PortName, _settingsLibelaELSI.BaudRate,
                                                     _settingsLibelaELSI.Parity, _settingsLibelaELSI.DataBits,
                                                     _settingsLibelaELSI.StopBits);
                        _SerialPort.ReadTimeout = 100;
                        _rocnoTehtanje = false;
                    }
                }
                else if (_tehtnicaNaziv != null && _tehtnicaNaziv == "MettlerToledo")
                {
                    _settings = new MettlerToledoSettings();
                    serializer = new XmlSerializer(_settings.GetType());
                    reader = new StringReader(xml);
                    _settings = (MettlerToledoSettings)serializer.Deserialize(reader);

                    if (_settings.PortName != string.Empty)
                    {
                        _SerialPort = new SerialPort(_settings.PortName, _settings.BaudRate,
                                                     _settings.Parity, _settings.DataBits,
                                                     _settings.StopBits);
                        _SerialPort.ReadTimeout = 100;
                        _rocnoTehtanje = false;
                    }
                }
                else if (_tehtnicaNaziv != null && _tehtnicaNaziv == "MettlerToledoViperSW3")
                {
                    _settingsMettlerToledoViperSW3 = new MettlerToledoViperSW3Setting();
                    serializer = new XmlSerializer(_settingsMettlerToledoViperSW3.GetType());
                    reader = new StringReader(xml);
                    _settingsMettlerToledoViperSW3 = (MettlerToledoViperSW3Setting)serializer.Deserialize(reader);
                }

                // Not chained to the blocks above; because of the reset, this runs only when the
                // ViperSW3 name matched.
                if (_settingsMettlerToledoViperSW3 != null)
                {
                    if (_settingsMettlerToledoViperSW3.PortName != string.Empty)
                    {
                        _SerialPort = new SerialPort(_settingsMettlerToledoViperSW3.PortName, _settingsMettlerToledoViperSW3.BaudRate,
                                                     _settingsMettlerToledoViperSW3.Parity, _settingsMettlerToledoViperSW3.DataBits,
                                                     _settingsMettlerToledoViperSW3.StopBits);
                        _SerialPort.ReadTimeout = 100;
                        _rocnoTehtanje = false;
                    }
                }
            }
            else
            {
                // Marks manual weighing: no serial settings were given for the scale.
                _rocnoTehtanje = true;// ni serial porta
            }
        }

        /// <summary>
        /// The old port is closed and released first, so a new SerialPort on the same port name can
        /// open it. Inicializiraj then rebuilds the port from the current settings.
        /// </summary>
        public void ZacniTehtanje()
        {
            KoncajTehtanje();
            Inicializiraj();
            if (_SerialPort != null)
            {
                if (!_SerialPort.IsOpen)
                {
                    _SerialPort.Open();
                }
            }
        }

        /// <summary>
        /// Closes the port if open and drops the reference, so a later Tehtaj fails until
        /// ZacniTehtanje runs again.
        /// </summary>
        public void KoncajTehtanje()
        {
            if (_SerialPort != null)
            {
                if (_SerialPort.IsOpen)
                {
                    _SerialPort.Close();
                }
                _SerialPort = null;
            }
        }

        /// <summary>
        /// Replaces the settings read by the next Inicializiraj; it does not reopen the port.
        /// </summary>
        public void NastaviNastavitve(WebNastavitve aNastavitve)
        {
            _nastavitve = aNastavitve;
        }

        /// <summary>
        /// Za mettler toledo libele da se pri sprejemu teze preveri ali je vrednost pravilna
        /// S D – stabilen signal displayed (pravilno stanje med delom - čaka na vnos teze) 
        /// S S – stabilen signal simulated (pravilno stanje med delom - uspešno odčitana vrednost teze) 
        /// </summary>
        /// <param name="aVrednost"></param>
        public void PreveriTezaOk(string aVrednost)
        {
            // Splitting on digits, dots and line ends leaves only the text between numbers; each
            // fragment is trimmed and compared with the two markers.
            string[] sVrednost = (aVrednost.Split('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', '\r', '\n'));
            string tmpVrednost = string.Empty;
            foreach (string s in sVrednost)
            {
                tmpVrednost = s.Trim();
                // The last matching fragment decides TehtanjeOk; if neither marker appears, the
                // flag is left as it was.
                switch (tmpVrednost)
                {
                    case "?S @AAA?":
                        _TehtanjeOk = false;
                        break;
                    case "?S AAAA?":
                        _TehtanjeOk = true;
                        break;
                    default:
                        break;
                }
            }            
        }

        /// <summary>
        /// Mettler Toledo Viper SW3
        /// S S STOA I 257933g " x open
        /// S S – stable and accepted
        /// </summary>
        /// <param name="aVrednost"></param>
        /// <returns></returns>
        private string PrikaziVrednostViperSW3(string aVrednost)
        {
            // Status comes from PreveriTezaOk, then the weight is the last run of digits and dots.
            PreveriTezaOk(aVrednost);                        
            // Example: "S S     257.93 g\r\n" splits into "", "257.93" and "", so the result is
            // "257,93".
            string[] fields = Regex.Split(aVrednost, @"[^0-9\.]+");
            var tmpVrednost = string.Empty;
            foreach (var f in fields)
            {
                if (!string.IsNullOrEmpty(f))
                {
                    // Later fields overwrite earlier ones, so only the last number in the text
                    // survives.
                    tmpVrednost = f.Replace('.', ',');
                }
            }
            return tmpVrednost;
        }

        /// <summary>
        /// Status uses the exact fragments "S D" (false) and "S S" (true); the weight is the last
        /// number in the text with a dot separator.
        /// </summary>
        private string PrikaziVrednost(string aVrednost)
        {
            if (aVrednost != string.Empty)
            {
                // Example: "S S      12.34 g" splits into "S S      ", "", ".", "", " " and "",
                // and the first trims to "S S", so TehtanjeOk becomes true.
                string[] sVrednost = (aVrednost.Split('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'g'));

                string tmpVrednost = string.Empty;
                foreach (string s in sVrednost)
                {
                    tmpVrednost = s.Trim();
                    switch (tmpVrednost)
                    {
                        case "S D":
                            _TehtanjeOk = false;
                            break;
                        case "S S":
                            _TehtanjeOk = true;
                            break;
                        default:
                            break;
                    }
                }

                // For the same example the fields are "", "12.34" and "", giving "12.34". If the
                // text holds no digit or dot, aVrednost is never reassigned and the raw input is
                // returned.
                string[] fields = Regex.Split(aVrednost, @"[^0-9\.]+");
                foreach (string f in fields)
                {
                    if (f != "")
                    {
                        aVrednost = f.Trim();
                    }
                }

                return aVrednost;
            }
            else
            {
                // An empty reading marks the weighing as failed.
                TehtanjeOk = false;
                return Napaka;
            }
        }

        /// <summary>
        /// Same status rules as PrikaziVrednost, but it returns an empty string rather than the raw
        /// text when no number is found.
        /// </summary>
        private string PrikaziVrednostLibela(string aVrednost)
        {
            if (aVrednost != string.Empty)
            {
                string[] sVrednost = (aVrednost.Split('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'g'));

                string tmpVrednost = string.Empty;
                foreach (string s in sVrednost)
                {
                    tmpVrednost = s.Trim();
                    switch (tmpVrednost)
                    {
                        case "S D":
                            _TehtanjeOk = false;
                            break;
                        case "S S":
                            _TehtanjeOk = true;
                            break;
                        default:
                            break;
                    }
                }

                string[] fields = Regex.Split(aVrednost, @"[^0-9\.]+");
                string tmpVrednost2 = string.Empty;
                foreach (string f in fields)
                {
                    if (!string.IsNullOrEmpty(f))
                    {
                        tmpVrednost2 = f;
                    }
                }
                
                return tmpVrednost2;
            }
            else
            {
                TehtanjeOk = false;
                return Napaka;
            }
        }
        
        /// <summary>
        /// Metoda kot argument sprejme base64 string neet nastavitev in jih deserializira v objekt NEET Nastavitev
        /// </summary>
        /// <param name="aBase64"></param>
        public void PodajNastavitve(string aBase64)
        {
            // Replaces the whole settings object; the next ZacniTehtanje applies it.
            _nastavitve = SerializerHelper.DeserializeBase64<WebNastavitve>(aBase64);
        }
        
        #endregion
    }
}

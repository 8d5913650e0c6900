namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tehtnice
{
    using System.IO.Ports;

    /// <summary>
    /// Nastavitve serijskih vrat tehtnice, skupne vsem modelom
    /// </summary>
    public class TehtnicaSettings
    {
        #region PortName
        /// <summary>
        /// Ime serijskih vrat tehtnice
        /// </summary>
        private string _portName = string.Empty;
        /// <summary>
        /// Ime serijskih vrat tehtnice
        /// </summary>
        public string PortName
        {
            get
            {
                return _portName;
            }
            set
            {
                _portName = value;
            }
        }
        #endregion

        #region BaudRate
        /// <summary>
        /// Hitrost prenosa
        /// </summary>
        private int _baudRate;
        /// <summary>
        /// Hitrost prenosa
        /// </summary>
        public int BaudRate
        {
            get
            {
                return _baudRate;
            }
            set
            {
                _baudRate = value;
            }
        }
        #endregion

        #region Parity
        /// <summary>
        /// Pariteta
        /// </summary>
        private Parity _parity;
        /// <summary>
        /// Pariteta
        /// </summary>
        public Parity Parity
        {
            get
            {
                return _parity;
            }
            set
            {
                _parity = value;
            }
        }
        #endregion

        #region DataBits
        /// <summary>
        /// Število podatkovnih bitov
        /// </summary>
        private int _dataBits;
        /// <summary>
        /// Število podatkovnih bitov
        /// </summary>
        public int DataBits
        {
            get
            {
                return _dataBits;
            }
            set
            {
                _dataBits = value;
            }
        }
        #endregion

        #region StopBits
        /// <summary>
        /// Stop biti
        /// </summary>
        private StopBits _stopBits;
        /// <summary>
        /// Stop biti
        /// </summary>
        public StopBits StopBits
        {
            get
            {
                return _stopBits;
            }
            set
            {
                _stopBits = value;
            }
        }
        #endregion
    }
}

namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model
{
    /// <summary>
    /// Periferna naprava okenca: tiskalnik ali tehtnica
    /// </summary>
    public class PerifernaNaprava
    {
        #region TipPeriferije
        /// <summary>
        /// TipPeriferije
        /// </summary>
        private TipPeriferije _tipPeriferije;
        /// <summary>
        /// TipPeriferije
        /// </summary>
        public TipPeriferije TipPeriferije
        {
            get
            {
                return _tipPeriferije;
            }
            set
            {
                _tipPeriferije = value;
            }
        }
        #endregion

        #region SistemskoIme
        /// <summary>
        /// Sistemsko ime tiskalnika ali model tehtnice (LibelaELSI, MettlerToledo, MettlerToledoViperSW3)
        /// </summary>
        private string _sistemskoIme;
        /// <summary>
        /// Sistemsko ime tiskalnika ali model tehtnice (LibelaELSI, MettlerToledo, MettlerToledoViperSW3)
        /// </summary>
        public string SistemskoIme
        {
            get
            {
                return _sistemskoIme;
            }
            set
            {
                _sistemskoIme = value;
            }
        }
        #endregion

        #region Nastavitve
        /// <summary>
        /// Nastavitve naprave kot XML
        /// </summary>
        private string _nastavitve;
        /// <summary>
        /// Nastavitve naprave kot XML
        /// </summary>
        public string Nastavitve
        {
            get
            {
                return _nastavitve;
            }
            set
            {
                _nastavitve = value;
            }
        }
        #endregion
    }
}

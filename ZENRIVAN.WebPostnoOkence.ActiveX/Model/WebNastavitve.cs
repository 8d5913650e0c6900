namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// Nastavitve okenca, ki jih spletna stran poda kot base64
    /// </summary>
    public class WebNastavitve
    {
        #region PeriferneNaprave
        /// <summary>
        /// PeriferneNaprave
        /// </summary>
        private List<PerifernaNaprava> _periferneNaprave = new List<PerifernaNaprava>();
        /// <summary>
        /// PeriferneNaprave
        /// </summary>
        public List<PerifernaNaprava> PeriferneNaprave
        {
            get
            {
                return _periferneNaprave;
            }
            set
            {
                _periferneNaprave = value;
            }
        }
        #endregion
    }
}

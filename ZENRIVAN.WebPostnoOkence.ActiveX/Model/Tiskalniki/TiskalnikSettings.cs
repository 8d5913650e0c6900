namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tiskalniki
{
    using System.Drawing.Printing;

    /// <summary>
    /// Nastavitve tiskalnika
    /// </summary>
    public class TiskalnikSettings
    {
        #region AbsolutniOdmik
        /// <summary>
        /// Robovi strani (Left, Top, Right, Bottom)
        /// </summary>
        private Margins _absolutniOdmik = new Margins(0, 0, 0, 0);
        /// <summary>
        /// Robovi strani (Left, Top, Right, Bottom)
        /// </summary>
        public Margins AbsolutniOdmik
        {
            get
            {
                return _absolutniOdmik;
            }
            set
            {
                _absolutniOdmik = value;
            }
        }
        #endregion
    }
}

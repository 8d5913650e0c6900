namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tehtnice
{
    /// <summary>
    /// Nastavitve tehtnice Libela ELSI
    /// </summary>
    public class LibelaELSISettings : TehtnicaSettings
    {
    }
}

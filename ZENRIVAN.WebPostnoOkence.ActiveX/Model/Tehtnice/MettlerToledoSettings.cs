namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tehtnice
{
    /// <summary>
    /// Nastavitve tehtnice Mettler Toledo
    /// </summary>
    public class MettlerToledoSettings : TehtnicaSettings
    {
    }
}

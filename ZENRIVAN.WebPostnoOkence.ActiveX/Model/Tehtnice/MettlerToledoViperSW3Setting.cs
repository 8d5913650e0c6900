namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model.Tehtnice
{
    /// <summary>
    /// Nastavitve tehtnice Mettler Toledo Viper SW3
    /// </summary>
    public class MettlerToledoViperSW3Setting : TehtnicaSettings
    {
    }
}

namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model
{
    /// <summary>
    /// Vrsta periferne naprave na okencu
    /// </summary>
    public enum TipPeriferije
    {
        Tiskalnik,
        TehtniceDjarse
    }
}

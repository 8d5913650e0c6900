/*
 * Command-line driver that does what the counter's web page would do. It reads a settings file,
 * passes its raw bytes base64-encoded, and then opens the preview, prints, or runs an interactive
 * weighing loop. For weighing, settings go in through PodajNastavitve before ZacniTehtanje. Each
 * line read from standard input triggers one Tehtaj, and end of input leads to KoncajTehtanje.
 */
namespace Primer
{
    using System;
    using System.IO;
    using TestiranjeWebTehtnicaFrm;
    using ZENRIVAN.WebPostnoOkence.ActiveX.UI;

    /// <summary>
    /// Naredi to, kar sicer naredi spletna stran okenca: poda nastavitve kot base64 in pokliče predogled, tiskanje ali tehtanje.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Weighing needs only the mode and the settings path. Preview and print also need a
            // content file, so "tehtaj" accepts two arguments and the other modes need three.
            if (args.Length < 2 || (args[0] != "tehtaj" && args.Length < 3))
            {
                Console.Error.WriteLine("Uporaba: Primer.exe predogled|tiskaj NASTAVITVE VSEBINA | Primer.exe tehtaj NASTAVITVE");
                return 1;
            }
            string nastavitveBase64 = Convert.ToBase64String(File.ReadAllBytes(args[1]));
            switch (args[0])
            {
                case "predogled":
                    new FrmPredogled().Inicializacija(File.ReadAllText(args[2]), nastavitveBase64);
                    break;
                case "tiskaj":
                    new FrmPredogled().InitTiskanje(File.ReadAllText(args[2]), nastavitveBase64);
                    break;
                case "tehtaj":
                    Tehtanje tehtanje = new Tehtanje();
                    tehtanje.PodajNastavitve(nastavitveBase64);
                    tehtanje.ZacniTehtanje();
                    Console.WriteLine("RocnoTehtanje: " + tehtanje.RocnoTehtanje);
                    while (Console.ReadLine() != null)
                    {
                        string teza = tehtanje.Tehtaj();
                        Console.WriteLine("Tehtaj: " + teza + "  TehtanjeOk: " + tehtanje.TehtanjeOk + "  PodatkiIzhodTehtnice: " + tehtanje.PodatkiIzhodTehtnice);
                    }
                    tehtanje.KoncajTehtanje();
                    break;
            }
            return 0;
        }
    }
}

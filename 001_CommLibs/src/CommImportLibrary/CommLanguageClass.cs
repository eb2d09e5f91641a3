/*
 * Maps the current UI culture to a short language code. The parent culture's name picks one of
 * twelve codes; otherwise zh-CN gives "cs", zh-TW gives "tc", and anything else gives "en".
 */
using System.Windows.Forms;
using Microsoft.Win32;
using CommImportLibrary;
using System.Globalization;

namespace CommImportLibrary
{
    public static class CommLanguageClass
    {
        public static string GetDefaultLanguage()
        {
            // Formatting a CultureInfo yields its name, so the specific culture fr-CA has the
            // parent "fr" and lands in the first case.
            string OSlanguage = string.Format("{0}", System.Globalization.CultureInfo.CurrentUICulture.Parent);
            switch (OSlanguage)
            {
                case "fr":
                    return "fr";
                case "de":
                    return "de";
                case "it":
                    return "it";
                case "es":
                    return "es";
                case "da":
                    return "da";
                case "nl":
                    return "nl";
                case "sv":
                    return "sv";
                case "fi":
                    return "fi";
                case "no":
                    return "no";
                case "ja":
                    return "ja";
                case "ko":
                    return "ko";
                case "en":
                    return "en";
                default:
                    // Only the exact name zh-CN matches here, so a culture such as zh-SG, or zh-HK
                    // below, ends with "en".
                    if (System.Globalization.CultureInfo.CurrentUICulture.Name == "zh-CN")
                    {
                        return "cs";
                    }
                    break;
            }
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "zh-TW")
            {
                return "tc";
            }
            else
            {
                return "en";
            }
        }
    }
}

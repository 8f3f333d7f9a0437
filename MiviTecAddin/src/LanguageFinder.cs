/*
 * Picks the German or English options file under the add-in folder by language id and serves its
 * text values, turning escaped line breaks into real ones.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Dalmemex.Tools;
namespace MiviTecAddin
{
    public class LanguageFinder
    {
        public Ini myIni;
        public string IniPath;
        public enum Language { English, German };
        public Language  curLanguage;

        public LanguageFinder(int lID,string RunPath)
        {

            // 1 and any unknown id select German; only 0 selects English.
            if (lID == 1)
            {
                IniPath = RunPath + @"Addin\optionsdeu.ini";
                curLanguage = Language.German;
            }
            else if (lID == 0)
            {
                IniPath = RunPath + @"Addin\optionseng.ini";
                curLanguage = Language.English;
            }
            else
            {
                IniPath = RunPath + @"Addin\optionsdeu.ini";
                curLanguage = Language.German;
            }
            TextReader tr;
            // The file is read into the Ini object once, here; a missing file makes the
            // constructor throw.
            tr = new StreamReader(IniPath);
            myIni = new Ini(tr);
            tr.Close();

        }
        public string GetValue(string Key,string Name,string Default)
        {
            // Turns the literal two-character sequences \r\n in ini values into real line breaks.
            return myIni.GetValue(Key, Name, Default).Replace(@"\r\n", "\r\n");
        }
    }
}

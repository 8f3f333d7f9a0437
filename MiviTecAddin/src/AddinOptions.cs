/*
 * Loads and saves one user's add-in settings as key=value lines in a file under the Personal
 * folder, and reads gateway settings from an ini file in the program folder. It also exports
 * Outlook appointments and contacts as vCal and vCard files that keep only the fields the user
 * selected. The constructor builds the user file path and calls LoadOptions. LoadOptions resets
 * every field through Init, passes each line of the file to FillProperty, creates LF from the
 * Language it read, and then reads the program ini. SaveOptions writes the same keys back in the
 * format FillProperty parses. The export methods rebuild a tag list from the current flags and
 * keep only the lines that start with one of those tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dalmemex.Tools;
using Outlook = Microsoft.Office.Interop.Outlook;


namespace MiviTecAddin
{
    public class AddinOptions
    {
        public string RunPath;
        public string ExecFileName;
        public string AddinIniFileName;

        /// <summary>
        /// Prefix lists used to filter exported lines. They are rebuilt from the flags and
        /// user-defined entries on every SaveNewVCard or SaveNewVcal call, so a change to the flags
        /// takes effect on the next export.
        /// </summary>
        public List<string> VCardTagList;
        public List<string> VCalTagList;

        public bool UseDebug;
        public bool EnableAdvancedOptions;

        /// <summary>
        /// Created in LoadOptions after the user file is read, so it uses the stored Language. It
        /// stays null until then.
        /// </summary>
        public LanguageFinder LF = null;

        public string ReminderText;
        public bool Max160Letters;
        /// <summary>
        /// Set to -1 by Init and kept at -1 when the user file has no Language line. The value is
        /// passed to LanguageFinder as it stands.
        /// </summary>
        public int Language;
        public string PreferedMobileNo;
        /// <summary>
        /// Each list grows by one entry for each CalenderID or ContactID line in the user file, and
        /// SaveOptions writes each entry back as its own line.
        /// </summary>
        public List<string> CalenderFolderIDs;
        public List<string> ContactFolderIDs;

        public bool vCalUseStart;
        public bool vCalUseEnd;
        public bool vCalUseDis;
        public bool vCalUseLoca;
        public bool vCalUseSubject;
        /// <summary>
        /// Raw line prefixes added to the vCal tag list. They are stored one per vCalUserDef line.
        /// </summary>
        public List<string> vCalUserDefined;

        public bool vCardUseName;
        public bool vCardUseOrg;
        public bool vCardUseTitle;
        public bool vCardUseNotes;
        public bool vCardUseUrl;
        public bool vCardUseEmail;
        public bool vCardUsePhonePrivat;
        public bool vCardUsePhoneWork;
        public bool vCardUsePhoneMobile;
        public bool vCardUseFax;
        public bool vCardUsePhoneCar;
        public bool vCardUsePager;
        public bool vCardUseAddressPrivat;
        public bool vCardUseAddressWork;
        public bool vCardUseAddressPostal;
        public List<string> vCardUserDefined;

        /// <summary>
        /// Taken from the program ini. They fall back to false and the default reply address if
        /// that ini cannot be read or parsed.
        /// </summary>
        public bool CanSendBinaryMessages;
        public string eMailToCheck4Reply;

        /// <summary>
        /// A value of 1 makes LoadOptions read sms4outlookpro.ini. Any other value makes it read
        /// sms4outlook.ini.
        /// </summary>
        public int Version;

        public AddinOptions(string runPath, string execFileName, string version)
        {
            LF = null;
            RunPath = runPath;
            ExecFileName = execFileName;
            // A version string that is not numeric throws here. No try block covers this call, so
            // the exception happens before any file is read.
            Version = Convert.ToInt32(version);
            // The per-user file sits in the Personal folder under MiviTec and is named after the
            // Windows user name with spaces removed, so each account on the machine has its own
            // file.
            AddinIniFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MiviTec\\" + Environment.UserName.Replace(" ", "") + "Addin.ini";

            // Loading runs inside the constructor, so a new instance already holds either the
            // stored values or the defaults.
            LoadOptions();
        }

        public void LoadOptions()
        {
            // Init runs first so that keys missing from the file keep their defaults. It also
            // gives the lists new instances, so calling LoadOptions again does not add duplicate
            // folder IDs or user-defined tags.
            Init();

            StreamReader sr;
            string readLine;
            string iniPath;
            TextReader tr;
            Ini ini;

            try
            {
                // The folder has to exist before File.Create runs, because File.Create does not
                // create missing directories.
                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MiviTec"))
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MiviTec");

                // On first use an empty file is created and nothing is parsed, so every field
                // keeps its Init default until SaveOptions writes real values.
                if (!File.Exists(AddinIniFileName))
                    File.Create(AddinIniFileName).Close();
                else
                {
                    using (sr = new StreamReader(AddinIniFileName))
                    {
                        while (!sr.EndOfStream)
                        {
                            readLine = sr.ReadLine();
                            // Lines are applied in file order. For single-value keys the last
                            // occurrence wins. List keys add one entry per line.
                            FillProperty(readLine);
                        }
                    }
                }

                // Created only after the user file is parsed so that it gets the stored Language.
                // The outer catch creates it if parsing failed before this point.
                LF = new LanguageFinder(Language, RunPath);
                try
                {
                    // RunPath is joined to the file name directly, so it must already end with a
                    // path separator. For example, Version 1 with RunPath "C:\App\" reads
                    // "C:\App\sms4outlookpro.ini".
                    iniPath = RunPath + "sms4outlook" + (Version == 1 ? "pro" : "") + ".ini";
                    tr = new StreamReader(iniPath);
                    ini = new Ini(tr);
                    tr.Close();
                    eMailToCheck4Reply = ini.GetValue("MailTo");
                    // The ini stores 0 or 1. Convert.ToInt32 turns "1" into 1 and
                    // Convert.ToBoolean turns that into true. A missing or non-numeric value
                    // throws and sends control to the catch below.
                    CanSendBinaryMessages = Convert.ToBoolean(Convert.ToInt32(ini.GetValue("IsDataSmsEnabled")));
                    UseDebug = Convert.ToBoolean(Convert.ToInt32(ini.GetValue("UseDebug")));
                    // A failure in any of these reads is handled by the inner catch, so a broken
                    // program ini never causes the error message box.
                    EnableAdvancedOptions = Convert.ToBoolean(Convert.ToInt32(ini.GetValue("EnableAdvancedOptions")));
                }
                catch
                {
                    // This resets only the binary flag and the reply address. UseDebug and
                    // EnableAdvancedOptions keep their Init values or whatever was read before the
                    // failure.
                    CanSendBinaryMessages = false;
                    eMailToCheck4Reply = "reply@mail-gateway.example";
                }
            }
            catch (Exception ex)
            {
                // A missing file is not reported to the user. Any other failure is shown together
                // with the exception text. A failure in the user file comes before LF is made, so
                // LF is made here then, from the Language read so far.
                if(!ex.ToString().Contains("System.IO.FileNotFoundException"))
                {
                    if (LF == null)
                        LF = new LanguageFinder(Language, RunPath);
                    MessageBox.Show(LF.GetValue("ErrorMessages", "OnOptionsLoadError", "Error while loading options.\r\n") + ex.ToString());
                }
            }
        }
        
        /// <summary>
        /// Sets the defaults for every stored setting. The vCal defaults export start, end and
        /// subject. The vCard defaults export name, email and mobile number.
        /// </summary>
        private void Init()
        {
            EnableAdvancedOptions = true;
            UseDebug = false;

            ReminderText = string.Empty;
            Max160Letters = true;

            vCalUseStart = true;
            vCalUseEnd = true;
            vCalUseDis = false;
            vCalUseLoca = false;
            vCalUseSubject = true;

            vCardUseName = true;
            vCardUseOrg = false;
            vCardUseTitle = false;
            vCardUseNotes = false;
            vCardUseUrl = false;
            vCardUseEmail = true;
            vCardUsePhonePrivat = false;
            vCardUsePhoneWork = false;
            vCardUsePhoneMobile = true;
            vCardUseFax = false;
            vCardUsePhoneCar = false;
            vCardUsePager = false;
            vCardUseAddressPrivat = false;
            vCardUseAddressWork = false;
            vCardUseAddressPostal = false;

            Language = -1;
            PreferedMobileNo = string.Empty;
            CalenderFolderIDs = new List<string>();
            ContactFolderIDs = new List<string>();
            vCalUserDefined = new List<string>();
            vCardUserDefined = new List<string>();
            CanSendBinaryMessages = false;
            eMailToCheck4Reply = "reply@mail-gateway.example";
        }

        private void FillProperty(string readLine)
        {
            string[] tmp;
            // Blank lines are skipped.
            if (readLine.Length > 0)
            {
                // Splitting on '=' yields the key followed by value parts. With
                // RemoveEmptyEntries, a line such as "PreferedMobileNo=" gives only the key, and
                // the single-value branch below then ignores it.
                tmp = readLine.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                // The four option-group keys are handled before the length check. An empty value
                // clears every flag in that group rather than keeping its defaults.
                if (tmp[0] == "vCalOptions")
                {
                    if (tmp.Length > 1)
                    {
                        // A flag is set when its name appears anywhere in the value. For example,
                        // "vCalUseStart;vCalUseSubject;" sets start and subject to true and the
                        // other three to false.
                        vCalUseStart = tmp[1].Contains("vCalUseStart");
                        vCalUseEnd = tmp[1].Contains("vCalUseEnd");
                        vCalUseDis = tmp[1].Contains("vCalUseDis");
                        vCalUseLoca = tmp[1].Contains("vCalUseLoca");
                        vCalUseSubject = tmp[1].Contains("vCalUseSubject");
                    }
                    else
                    {
                        vCalUseStart = vCalUseEnd = vCalUseDis = vCalUseLoca = vCalUseSubject = false;
                    }
                }
                else if (tmp[0] == "vCardOptionsGeneral")
                {
                    if (tmp.Length > 1)
                    {
                        vCardUseName = tmp[1].Contains("vCardUseName");
                        vCardUseOrg = tmp[1].Contains("vCardUseOrg");
                        vCardUseTitle = tmp[1].Contains("vCardUseTitle");
                        vCardUseNotes = tmp[1].Contains("vCardUseNotes");
                        vCardUseUrl = tmp[1].Contains("vCardUseUrl");
                        vCardUseEmail = tmp[1].Contains("vCardUseEmail");
                    }
                    else
                    {
                        vCardUseName = vCardUseOrg = vCardUseTitle = vCardUseNotes = vCardUseUrl = vCardUseEmail = false;
                    }
                }
                else if (tmp[0] == "vCardOptionsPhone")
                {
                    if (tmp.Length > 1)
                    {
                        vCardUsePhonePrivat = tmp[1].Contains("vCardUsePhonePrivat");
                        vCardUsePhoneWork = tmp[1].Contains("vCardUsePhoneWork");
                        vCardUsePhoneMobile = tmp[1].Contains("vCardUsePhoneMobile");
                        vCardUseFax = tmp[1].Contains("vCardUseFax");
                        vCardUsePhoneCar = tmp[1].Contains("vCardUsePhoneCar");
                        vCardUsePager = tmp[1].Contains("vCardUsePager");
                    }
                    else
                    {
                        vCardUsePhonePrivat = vCardUsePhoneWork = vCardUsePhoneMobile = vCardUseFax = vCardUsePhoneCar = vCardUsePager = false;
                    }
                }
                else if (tmp[0] == "vCardOptionsAddress")
                {
                    if (tmp.Length > 1)
                    {
                        vCardUseAddressPrivat = tmp[1].Contains("vCardUseAddressPrivat");
                        vCardUseAddressWork = tmp[1].Contains("vCardUseAddressWork");
                        vCardUseAddressPostal = tmp[1].Contains("vCardUseAddressPostal");
                    }
                    else
                    {
                        vCardUseAddressPrivat = vCardUseAddressWork = vCardUseAddressPostal = false;
                    }
                }
                else if (tmp.Length > 1)
                {
                    if (tmp[0] == "ReminderText")
                    {
                        // The value is taken from the whole line rather than tmp[1], so any '='
                        // inside the reminder text is kept. The literal \r\n written by
                        // SaveOptions is turned back into a line break.
                        ReminderText = readLine.Replace("ReminderText=", "").Replace("\\r\\n", "\r\n");
                    }
                    else if (tmp[0] == "Max160Letters")
                    {
                        // Expects "True" or "False", which is what bool.ToString writes in
                        // SaveOptions. Any other text throws, and the outer catch in LoadOptions
                        // handles it.
                        Max160Letters = Convert.ToBoolean(tmp[1]);
                    }
                    else if (tmp[0] == "Language")
                    {
                        // A non-numeric value throws here. That ends the parse loop early, so
                        // later lines in the file are not applied.
                        Language = Convert.ToInt32(tmp[1]);
                    }
                    else if (tmp[0] == "CalenderID")
                    {
                        // These keys add to a list, so the file may contain any number of them.
                        CalenderFolderIDs.Add(tmp[1]);
                    }
                    else if (tmp[0] == "ContactID")
                    {
                        ContactFolderIDs.Add(tmp[1]);
                    }
                    else if (tmp[0] == "PreferedMobileNo")
                    {
                        PreferedMobileNo = tmp[1];
                    }
                    else if (tmp[0] == "vCardUserDef")
                    {
                        vCardUserDefined.Add(tmp[1]);
                    }
                    else if (tmp[0] == "vCalUserDef")
                    {
                        vCalUserDefined.Add(tmp[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the user file completely. The keys are written in a fixed order, but
        /// FillProperty does not depend on that order.
        /// </summary>
        public void SaveOptions()
        {
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MiviTec"))
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MiviTec");

            StreamWriter sw = new StreamWriter(AddinIniFileName, false);
            // Line breaks are escaped as the literal text \r\n so that the reminder stays on one
            // line of the file. FillProperty undoes this on load.
            sw.WriteLine("ReminderText=" + ReminderText.Replace("\r\n", "\\r\\n"));
            sw.WriteLine("Max160Letters=" + Max160Letters.ToString());
            sw.WriteLine("Language=" + Language);
            sw.WriteLine("PreferedMobileNo=" + PreferedMobileNo);
            // A group with every flag off is written as "key=" with nothing after it. FillProperty
            // reads that back as all flags false.
            sw.WriteLine("vCalOptions=" + buildVcalOptions());
            sw.WriteLine("vCardOptionsGeneral=" + buildVcardOptions(1));
            sw.WriteLine("vCardOptionsPhone=" + buildVcardOptions(2));
            sw.WriteLine("vCardOptionsAddress=" + buildVcardOptions(3));
            for (int i = 0; i < vCardUserDefined.Count; i++)
            {
                sw.WriteLine("vCardUserDef=" + vCardUserDefined[i]);
            }
            for (int i = 0; i < vCalUserDefined.Count; i++)
            {
                sw.WriteLine("vCalUserDef=" + vCalUserDefined[i]);
            }
            for (int i = 0; i < CalenderFolderIDs.Count; i++)
            {
                sw.WriteLine("CalenderID=" + CalenderFolderIDs[i]);
            }
            for (int i = 0; i < ContactFolderIDs.Count; i++)
            {
                sw.WriteLine("ContactID=" + ContactFolderIDs[i]);
            }
            sw.Close();
        }
        
        /// <summary>
        /// Type 1 builds the general group, 2 the phone group and 3 the address group. Any other
        /// value returns an empty string. Each selected flag name is followed by ';', for example
        /// "vCardUseName;vCardUseEmail;".
        /// </summary>
        private string buildVcardOptions(int Type)
        {
            StringBuilder generatedOptions = new StringBuilder();
            switch (Type)
            {
                case 1:
                    if (vCardUseName) generatedOptions.Append("vCardUseName;");
                    if (vCardUseOrg) generatedOptions.Append("vCardUseOrg;");
                    if (vCardUseTitle) generatedOptions.Append("vCardUseTitle;");
                    if (vCardUseNotes) generatedOptions.Append("vCardUseNotes;");
                    if (vCardUseUrl) generatedOptions.Append("vCardUseUrl;");
                    if (vCardUseEmail) generatedOptions.Append("vCardUseEmail;");
                    break;
                case 2:
                    if (vCardUsePhonePrivat) generatedOptions.Append("vCardUsePhonePrivat;");
                    if (vCardUsePhoneWork) generatedOptions.Append("vCardUsePhoneWork;");
                    if (vCardUsePhoneMobile) generatedOptions.Append("vCardUsePhoneMobile;");
                    if (vCardUseFax) generatedOptions.Append("vCardUseFax;");
                    if (vCardUsePhoneCar) generatedOptions.Append("vCardUsePhoneCar;");
                    if (vCardUsePager) generatedOptions.Append("vCardUsePager;");
                    break;
                case 3:
                    if (vCardUseAddressPrivat) generatedOptions.Append("vCardUseAddressPrivat;");
                    if (vCardUseAddressWork) generatedOptions.Append("vCardUseAddressWork;");
                    if (vCardUseAddressPostal) generatedOptions.Append("vCardUseAddressPostal;");
                    break;
            }
            return generatedOptions.ToString();
        }

        /// <summary>
        /// Produces the value of the vCalOptions line in the same semicolon format that
        /// FillProperty checks with Contains.
        /// </summary>
        private string buildVcalOptions()
        {
            StringBuilder generatedOptions = new StringBuilder();
            if (vCalUseStart) generatedOptions.Append("vCalUseStart;");
            if (vCalUseEnd) generatedOptions.Append("vCalUseEnd;");
            if (vCalUseDis) generatedOptions.Append("vCalUseDis;");
            if (vCalUseLoca) generatedOptions.Append("vCalUseLoca;");
            if (vCalUseSubject) generatedOptions.Append("vCalUseSubject;");
            return generatedOptions.ToString();
        }

        public void SaveNewVcal(Outlook.AppointmentItem appointmentItem, string FilePath)
        {
            // Outlook produces the vCal as an attachment on a new mail item. That attachment is
            // saved to a temporary file named with the current tick count, and the mail item is
            // deleted.
            Outlook.MailItem mi = appointmentItem.ForwardAsVcal();
            string tmpfile = Path.GetTempPath() + @"tmp" + DateTime.Now.Ticks + @".txt";
            mi.Attachments.Item(1).SaveAsFile(tmpfile);
            mi.Delete();
            StringBuilder sb = new StringBuilder();
            // The tag list is rebuilt from the current flags before filtering, so the export
            // follows the latest settings even if they have not been saved.
            GenerateTagListVCal();
            StreamReader sr = new StreamReader(tmpfile);
            bool longString = false;
            string line;
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                // A line that starts with a tab continues the line before it. It is kept only when
                // the last tag-checked line was kept. Continuation lines do not change longString,
                // so several in a row follow the same decision.
                if (line.StartsWith("\t") && longString)
                {
                    sb.AppendLine(line);
                    continue;
                }
                longString = CheckLine(line, VCalTagList);
                if (longString)
                {
                    // Strips a LANGUAGE parameter up to the first colon. For example,
                    // "SUMMARY;LANGUAGE=de:Meeting" becomes "SUMMARY:Meeting". If the first colon
                    // comes before the parameter, the line is left unchanged.
                    if (line.ToLower().Contains(";language="))
                    {
                        int languageIndex = line.ToLower().IndexOf(";language=");
                        int colonIndex = line.ToLower().IndexOf(":");
                        if (colonIndex > languageIndex)
                        {
                            line = line.Remove(languageIndex, colonIndex - languageIndex);
                        }
                    } 
                    sb.AppendLine(line);
                }
            }
            sr.Close();
            if (File.Exists(tmpfile)) File.Delete(tmpfile);
            // The target is overwritten with only the kept lines. The temporary file has already
            // been deleted.
            File.WriteAllText(FilePath, sb.ToString());
            sb = null;
        }

        public void SaveNewVCard(Outlook.ContactItem contactItem, string FilePath)
        {
            // Works the same way as SaveNewVcal, but uses the contact's vCard export and the vCard
            // tag list.
            Outlook.MailItem mi = contactItem.ForwardAsVcard();            
            string tmpfile = Path.GetTempPath() + @"tmp" + DateTime.Now.Ticks + @".txt";
            mi.Attachments.Item(1).SaveAsFile(tmpfile);
            mi.Delete();
            StringBuilder sb = new StringBuilder();
            GenerateTagListVCard();
            StreamReader sr = new StreamReader(tmpfile);
            bool longString = false;
            string line;
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine();
                if (line.StartsWith("\t") && longString)
                {
                    sb.AppendLine(line);
                    continue;
                }
                // Tags are compared before the LANGUAGE parameter is removed, which is why the
                // vCard list includes "N;LANGUAGE=" as well as "N:".
                longString = CheckLine(line, VCardTagList);
                if (longString)
                {
                    if (line.ToLower().Contains(";language="))
                    {
                        int languageIndex = line.ToLower().IndexOf(";language=");
                        int colonIndex = line.ToLower().IndexOf(":");
                        if (colonIndex > languageIndex)
                        {
                            line = line.Remove(languageIndex, colonIndex - languageIndex);
                        }
                    }
                    sb.AppendLine(line);
                }
            }
            sr.Close();
            if (File.Exists(tmpfile)) File.Delete(tmpfile);
            File.WriteAllText(FilePath, sb.ToString());
            sb = null;
        }
        
        /// <summary>
        /// Matching is by prefix, so a tag must begin a line to select it. "N:" and "N;LANGUAGE="
        /// are used instead of a bare "N", which would also match NOTE lines. A tag such as
        /// "TEL;CELL" matches that type with any further parameters.
        /// </summary>
        private void GenerateTagListVCard()
        {
            VCardTagList = new List<string>();
            // These structural lines are always kept so that the output still begins and ends like
            // a vCard.
            VCardTagList.Add("BEGIN:");
            VCardTagList.Add("VERSION:");
            VCardTagList.Add("END:");
            if (vCardUseName)
            {
                VCardTagList.Add("N;LANGUAGE=");
                VCardTagList.Add("N:");
                VCardTagList.Add("FN");
            }
            if (vCardUseOrg) VCardTagList.Add("ORG");
            if (vCardUseTitle) VCardTagList.Add("TITLE");
            if (vCardUseNotes) VCardTagList.Add("NOTE");
            if (vCardUsePhoneWork)
            {
                VCardTagList.Add("TEL;WORK:");
                VCardTagList.Add("TEL;WORK;VOICE:");
            }
            if (vCardUsePhonePrivat)
            {
                VCardTagList.Add("TEL;HOME:");
                VCardTagList.Add("TEL;HOME;VOICE:");
                VCardTagList.Add("TEL;VOICE:");
                VCardTagList.Add("TEL;ISDN:");
                VCardTagList.Add("TEL;PREF:");
            }
            if (vCardUsePhoneMobile) VCardTagList.Add("TEL;CELL");
            if (vCardUsePhoneCar) VCardTagList.Add("TEL;CAR");
            if (vCardUsePager) VCardTagList.Add("TEL;PAGER");
            if (vCardUseFax)
            {
                VCardTagList.Add("TEL;WORK;FAX:");
                VCardTagList.Add("TEL;HOME;FAX:");
                VCardTagList.Add("TEL;FAX:");
            }
            if (vCardUseAddressWork) VCardTagList.Add("ADR;WORK");
            if (vCardUseAddressPrivat) VCardTagList.Add("ADR;HOME");
            if (vCardUseAddressPostal) VCardTagList.Add("ADR;POSTAL");
            if (vCardUseUrl) VCardTagList.Add("URL");
            if (vCardUseEmail) VCardTagList.Add("EMAIL");
            // User-defined entries are added as raw prefixes, for example "X-" would keep every
            // line that starts with X-.
            if (vCardUserDefined.Count > 0) VCardTagList.AddRange(vCardUserDefined.ToArray());
        }

        private void GenerateTagListVCal()
        {
            VCalTagList = new List<string>();
            // Only the calendar and event BEGIN and END lines are listed. Lines that open or close
            // any other block are dropped unless a user-defined prefix matches them.
            VCalTagList.Add("BEGIN:VCALENDAR");
            VCalTagList.Add("BEGIN:VEVENT");
            VCalTagList.Add("VERSION:");
            VCalTagList.Add("END:VCALENDAR");
            VCalTagList.Add("END:VEVENT");
            if (vCalUseStart) VCalTagList.Add("DTSTART");
            if (vCalUseEnd) VCalTagList.Add("DTEND");
            if (vCalUseSubject) VCalTagList.Add("SUMMARY");
            if (vCalUseDis) VCalTagList.Add("DESCRIPTION");
            if (vCalUseLoca) VCalTagList.Add("LOCATION");
            if (vCalUserDefined.Count > 0) VCalTagList.AddRange(vCalUserDefined.ToArray());
        }
        
        /// <summary>
        /// Case-insensitive prefix test against each tag in order, returning at the first match. An
        /// empty tag would match every line.
        /// </summary>
        private bool CheckLine(string line, List<string> tagList)
        {
            for (int i = 0; i < tagList.Count; i++)
            {
                if (line.ToLower().StartsWith(tagList[i].ToLower())) return true;
            }
            return false;
        }

        /// <summary>
        /// Builds year, month, day, "T", hour, minute and second with no separators, then adds a
        /// literal "Z". Every part except the year is zero-padded to two digits, so month 3 and day
        /// 7 become "03" and "07". The time is used exactly as given.
        /// </summary>
        private string FormatDate(DateTime dt)
        {
            return dt.Year + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0') + "T" + dt.Hour.ToString().PadLeft(2, '0') + dt.Minute.ToString().PadLeft(2, '0') + dt.Second.ToString().PadLeft(2, '0') + "Z";
        }
    }
}

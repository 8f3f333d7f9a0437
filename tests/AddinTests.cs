using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using MiviTecAddin;
using OutlookStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Outlook add-in loaded in the Outlook stand-in, with tests/bin as MiviTec's program folder:
    /// what it starts is seen on the MiviTec process's command line, which is then killed.
    /// </summary>
    public class AddinTests : IDisposable
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        static readonly string LongBody = new string('x', 200);
        static readonly string UserIni = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/MiviTec/" + Environment.UserName.Replace(" ", "") + "Addin.ini";
        static readonly string[] Store = {
            "contact", "FullName=Hans Muster", "FirstName=Hans", "LastName=Muster", "CompanyName=Muster GmbH",
            "Email1Address=hans@muster.example", "MobileTelephoneNumber=+49 171 1234567",
            "appointment", "Subject=Zahnarzt", "Location=Praxis", "Body=" + LongBody, "Start=2099-01-02 09:00", "End=2099-01-02 10:00", "ReminderMinutesBeforeStart=30",
            "appointment", "Subject=Alt", "Start=-1.00:00",
            "appointment", "Subject=Neu", "Start=+1.00:00", "EntryID=",
            "task", "Subject=A-Betreff", "Body=A-Text",
            "journal", "Subject=J-Betreff", "Body=J-Text",
            "note", "Subject=N-Betreff", "Body=N-Text",
            "mail", "SenderName=reply@mail-gateway.example", "Subject=AW: SMS (+491711234567)",
            "mail", "SenderName=Hans", "Subject=AW: SMS (0170)",
            "[Gelöschte Objekte]", "mail", "Subject=Alt" };
        Host H = new Host(null);
        Connect C;
        HashSet<int> Before = MiviTecPids();

        public AddinTests()
        {
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalmemex\ZALLADEX\", "INSTALLPATH", Dir);
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalmemex\ZALLADEX\", "EXECFILE", "MiviTec.exe");
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalmemex\", "SMS4OLPRO", "1");
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Dalmemex\ZALLADEX\", "GUID", "G-1");
            File.Delete(UserIni);
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\Outlook\Addins\MiviTecAddin.Connect", "LoadBehavior", 3);
            Host.LoadStore(H.App.Session, Store);
            H.LoadAddIns(Dir + "MiviTecAddin.dll");
            C = (Connect)H.AddIns.Single();
        }

        public void Dispose()
        {
            foreach (int pid in MiviTecPids().Except(Before)) Kill(pid);
        }

        static HashSet<int> MiviTecPids()
        {
            return new HashSet<int>(Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(n => n.All(char.IsDigit))
                .Select(int.Parse).Where(p => CmdLine(p).Contains(Dir + "MiviTec.exe")));
        }

        static string[] CmdLine(int pid)
        {
            try { return File.ReadAllText("/proc/" + pid + "/cmdline").TrimEnd('\0').Split('\0'); }
            catch { return new string[0]; }
        }

        static void Kill(int pid)
        {
            try { System.Diagnostics.Process.GetProcessById(pid).Kill(); } catch { }
        }

        /// <summary>The arguments of the MiviTec process the action started (killed then), or null when none started.</summary>
        string[] Started(Action act, int waitMs = 15000)
        {
            act();
            for (int t = 0; t < waitMs; t += 100, Thread.Sleep(100))
                foreach (int pid in MiviTecPids().Except(Before))
                {
                    string[] a = CmdLine(pid);
                    Kill(pid);
                    return a.Skip(Array.IndexOf(a, Dir + "MiviTec.exe") + 1).ToArray();
                }
            return null;
        }

        /// <summary>Runs the action; each dialog it opens is handed to answer. Returns the message boxes' texts.</summary>
        static List<string> Dialogs(Action act, Action<Form> answer)
        {
            List<string> texts = new List<string>();
            List<Form> seen = new List<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(f);
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null) texts.Add((string)text.GetValue(f));
                    answer(f);
                }
            };
            timer.Start();
            try { act(); }
            finally { timer.Dispose(); }
            return texts;
        }

        string Select(string folder, string item)
        {
            H.Do("folder " + folder);
            return H.Do("select " + item);
        }

        string Click(string folder, string item, string caption)
        {
            Select(folder, item);
            return H.Do("click " + caption);
        }

        [Theory]
        [InlineData("Kontakte", null)]
        [InlineData("Notizen", "N-Betreff\r\nN-Text")]
        [InlineData("Aufgaben", "A-Text")]
        [InlineData("Journal", "J-Betreff\r\nJ-Text")]
        public void SendSMS_StartsMiviTecWithTheItem(string folder, string text)
        {
            string[] args = Started(() => Click(folder, "1", "SMS senden"));
            if (text == null)
                Assert.Equal(new[] { "Recip=+49 171 1234567" }, args);
            else
                Assert.Equal(text, File.ReadAllText(args.Single().Substring("Textpath=".Length)));
        }

        [Fact]
        public void SendVCard_FileHoldsOnlyTheChosenFields()
        {
            C.ExB._AddinOptions.vCardUseEmail = false;
            C.ExB._AddinOptions.vCardUseOrg = true;
            C.ExB._AddinOptions.PreferedMobileNo = "0170 1";
            string[] args = Started(() => Click("Kontakte", "1", "Visitenkarte senden"));
            Assert.Equal("Recip=0170 1", args[1]);
            Assert.Equal("BEGIN:VCARD\r\nVERSION:2.1\r\nN:Muster;Hans\r\nFN:Hans Muster\r\nORG:Muster GmbH\r\nTEL;CELL;VOICE:+49 171 1234567\r\nEND:VCARD\r\n",
                File.ReadAllText(args[0].Substring("vCard=".Length)).Replace(Environment.NewLine, "\r\n"));
        }

        [Fact]
        public void SendReminderAsVCal_FileHoldsOnlyTheChosenFields()
        {
            string[] args = Started(() => Click("Kalender", "1", "Termin senden"));
            string[] lines = File.ReadAllLines(args.Single().Substring("vCal=".Length));
            Assert.Equal(new[] { "BEGIN:VCALENDAR", "VERSION:1.0", "BEGIN:VEVENT", "DTSTART", "DTEND", "SUMMARY:Zahnarzt", "END:VEVENT", "END:VCALENDAR" },
                lines.Select(l => l.StartsWith("DT") ? l.Substring(0, l.IndexOf(':')) : l));
        }

        [Fact]
        public void SendReminderAsText_CutsTo160OnlyWhenChosen()
        {
            AddinOptions ao = C.ExB._AddinOptions;
            ao.ReminderText = "#SUBJECT# #START# #BODY#";
            AppointmentItem a = (AppointmentItem)H.App.Session.GetFolder("Kalender").Items.Item(1);
            string[] args = Started(() => Click("Kalender", "1", "Erinnerung als SMS"));
            Assert.Equal(("Zahnarzt " + a.Start + " " + LongBody).Substring(0, 160), File.ReadAllText(args[0].Substring("Textpath=".Length)));
            Assert.Equal(new[] { "SendDate=" + a.Start.AddMinutes(-30), "GUID=" + a.EntryID }, args.Skip(1));
            ao.Max160Letters = false;
            args = Started(() => H.Do("click Erinnerung als SMS"));
            Assert.Equal("Zahnarzt " + a.Start + " " + LongBody, File.ReadAllText(args[0].Substring("Textpath=".Length)));
            Assert.False(ao.Max160Letters);
        }

        [Fact]
        public void SendReminderAsText_RefusedForPastOrUnsavedAppointment()
        {
            string[] args = new string[0];
            List<string> texts = Dialogs(() => args = Started(() => { Click("Kalender", "2", "Erinnerung als SMS"); Click("Kalender", "3", "Erinnerung als SMS"); }, 2000),
                f => f.DialogResult = DialogResult.OK);
            Assert.Equal(new[] { "Der Termin liegt in der Vergangenheit.", "Bitte speichern Sie den Termin vor dem Senden." }, texts);
            Assert.Null(args);
        }

        [Fact]
        public void ItemButtons_FollowSelectionAndRestrictedFolders()
        {
            Assert.Contains("ZALLADEX: SMS senden | Visitenkarte senden | Optionen |", Select("Kontakte", "1"));
            Assert.Contains("ZALLADEX: SMS senden | Termin senden | Erinnerung als SMS | Optionen |", Select("Kalender", "1"));
            Assert.Contains("ZALLADEX: SMS senden | Optionen |", H.Do("select"));
            H.Do("select 1");
            Assert.Contains("ZALLADEX: SMS senden | Optionen |", H.Do("folder Gelöschte Objekte"));
            Assert.Contains("ZALLADEX: SMS senden | Optionen |", H.Do("select 1"));
        }

        [Fact]
        public void InspectorBarAndRibbon_SendTheOpenedItem()
        {
            H.Do("folder Kontakte");
            string shown = H.Do("open 1");
            Assert.Contains("SMS4OLi: SMS senden | Visitenkarte senden | Optionen |", shown);
            Assert.Contains("[btnSendVCard] Visitenkarte senden |", shown);
            RibbonControl vCard = new RibbonControl { Id = "btnSendVCard" };
            Assert.Equal("Den Kontakt als Visitenkarte (vCard) senden", C.GetCustomScreenTip(vCard));
            Assert.Equal(new[] { "Recip=+49 171 1234567" }, Started(() => H.Do("iclick SMS senden")));
            Assert.StartsWith("vCard=", Started(() => C.OnActionCallback(vCard)).Single());
        }

        [Fact]
        public void Options_AsksToRegisterWithoutGuid()
        {
            Registry.CurrentUser.OpenSubKey(@"Software\Dalmemex\ZALLADEX", true).DeleteValue("GUID", false);
            string[] args = null;
            List<string> texts = Dialogs(() => args = Started(() => H.Do("click Optionen")), f => f.DialogResult = DialogResult.Yes);
            Assert.Equal(new[] { "Sie sind nicht bei ZALLADEX registriert. Jetzt registrieren?" }, texts);
            Assert.Empty(args);
            bool options = false;
            Dialogs(() => H.Do("click Optionen"), f => { options |= f is frmOptions; f.DialogResult = DialogResult.No; });
            Assert.True(options);
        }

        [Fact]
        public void Options_DialogSavesWhatReloadReads()
        {
            C.ExB._AddinOptions.vCalUserDefined.Add("X-CAL");
            Dialogs(() => H.Do("click Optionen"), f =>
            {
                f.Controls["txtReminderText"].Text = "Termin: #SUBJECT#\r\num #START#";
                ((CheckBox)f.Controls["chkMax160Letters"]).Checked = false;
                ((ComboBox)f.Controls["cbLanguage"]).SelectedIndex = 0;
                f.Controls["txtPreferedMobileNo"].Text = "0170 2";
                ((CheckBox)f.Controls["chkvCardUseEmail"]).Checked = false;
                ((CheckBox)f.Controls["chkvCalUseLoca"]).Checked = true;
                f.Controls["txtvCardUserDef"].Text = "X-FOO\r\nX-BAR";
                ((Button)f.Controls["btnSave"]).PerformClick();
            });
            AddinOptions ao = C.ExB._AddinOptions;
            Assert.Equal("Termin: #SUBJECT#\r\num #START#", ao.ReminderText);
            Assert.Equal(new object[] { false, 0, "0170 2", false, true, true }, new object[] { ao.Max160Letters, ao.Language, ao.PreferedMobileNo, ao.vCardUseEmail, ao.vCalUseLoca, ao.vCardUseName });
            Assert.Equal(new[] { "X-FOO", "X-BAR" }, ao.vCardUserDefined);
            Assert.Equal(new[] { "X-CAL" }, ao.vCalUserDefined);
            Assert.Equal("Send SMS", ao.LF.GetValue("Buttons", "SendSMS", ""));
        }

        [Fact]
        public void Options_UnreadableUserFileIsReportedAndTextsStayAvailable()
        {
            File.WriteAllText(UserIni, "Language=deutsch\r\n");
            AddinOptions ao = null;
            List<string> texts = Dialogs(() => ao = new AddinOptions(Dir, "MiviTec.exe", "1"), f => f.DialogResult = DialogResult.OK);
            Assert.StartsWith("Fehler beim Laden der Einstellungen.\r\nSystem.FormatException", texts.Single());
            Assert.Equal("SMS senden", ao.LF.GetValue("Buttons", "SendSMS", ""));
        }

        [Fact]
        public void Reply_OnGatewayMail_StartsMiviTecWithItsNumber()
        {
            H.Do("folder Posteingang");
            H.Do("select 2");
            Assert.DoesNotContain("reply cancelled", H.Do("reply"));
            H.Do("select 1");
            string shown = null;
            Assert.Equal(new[] { "Recip=+491711234567" }, Started(() => shown = H.Do("reply")));
            Assert.Contains("reply cancelled", shown);
        }
    }
}

// Tests of MiviTec (002) without its windows. The shared fixture below (MiviTecFixture and
// Gateway) is public for the window tests too: MiviTecFixture.SetEdition / SetArguments /
// WriteUser, and `using (Gateway gw = new Gateway(accounts, guids))` runs the gateway stand-in.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Dalmemex.SMS.ZALLADEX.vCalToPDU;
using mapi_samples;
using Microsoft.Win32;
using MiviTec;
using MiviTec.logic;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Registry and argument setup of MiviTec's tests.
	/// </summary>
	public static class MiviTecFixture
	{
		/// <summary>
		/// Installs the pro or lite edition (HKLM SMS4OLPRO) and removes every user value.
		/// </summary>
		public static void SetEdition(bool pro)
		{
			// This needs write access to HKLM. The value is the string "1" or "0".
			using(RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dalmemex"))
			{
				key.SetValue("SMS4OLPRO", pro ? "1" : "0");
				key.Flush();
			}
			// The false argument means a missing tree raises no error. Both editions' user keys
			// lie under this tree.
			Registry.CurrentUser.DeleteSubKeyTree("Software\\Dalmemex", false);
		}

		/// <summary>
		/// Sets user values of the current edition and writes them to disk at once, for a MiviTec
		/// process started next: WriteUser("GUID", "g1", "MobileNr", "0171").
		/// </summary>
		public static void WriteUser(params string[] nameValues)
		{
			// The subkey follows AppRegOptions.Current.IsPro, so SetEdition must come first. The
			// values come in name, value pairs, and an odd count throws on the last name.
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Dalmemex\\" + (AppRegOptions.Current.IsPro ? "ZALLADEX" : "ZALLADEXLite")))
			{
				for(int i = 0; i < nameValues.Length; i += 2)
					key.SetValue(nameValues[i], nameValues[i + 1]);
				// Flushing writes the values to disk for a MiviTec process that starts next and
				// reads the registry itself.
				key.Flush();
			}
		}

		/// <summary>
		/// Program.Arguments as the command line would give them.
		/// </summary>
		public static void SetArguments(params string[] args)
		{
			// This replaces the static Program.Arguments of the MiviTec assembly, so in-process
			// code sees these arguments instead of the real command line.
			typeof(CmdLineArgs).Assembly.GetType("MiviTec.Program").GetField("Arguments").SetValue(null, new CmdLineArgs(args));
		}
	}

	/// <summary>
	/// The gateway stand-in (bin/SmsGateway.exe) on 127.0.0.1:8089 with its own data folder;
	/// Dispose stops it.
	/// </summary>
	public sealed class Gateway : IDisposable
	{
		/// <summary>
		/// Each instance gets a fresh folder, so outbox.txt and guids.txt never carry over from
		/// another test.
		/// </summary>
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "gw" + Guid.NewGuid().ToString("N"));
		private Process _process;

		/// <param name="accounts">"account\tpassword" lines</param>
		/// <param name="guids">"guid\taccount" lines: GUIDs already registered</param>
		public Gateway(string accounts, string guids = "")
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(Path.Combine(Folder, "accounts.txt"), accounts);
			File.WriteAllText(Path.Combine(Folder, "guids.txt"), guids);
			// The gateway executable is looked up two levels above the program folder.
			string exe = Path.GetFullPath(Path.Combine(AppConfig.ProgramFolder, "..", "..", "bin", "SmsGateway.exe"));
			_process = Process.Start(new ProcessStartInfo(exe, "8089 \"" + Path.Combine(Folder, "accounts.txt") + "\"") { UseShellExecute = false, RedirectStandardInput = true });
			// The constructor waits up to 100 × 100 ms for the port to accept a connection. If the
			// port never opens, it returns without failing.
			for(int i = 0; i < 100; i++)
			{
				Assert.False(_process.HasExited, "the gateway stopped: port 8089 in use?");
				try { new TcpClient("127.0.0.1", 8089).Close(); return; }
				catch(SocketException) { Thread.Sleep(100); }
			}
		}

		/// <summary>
		/// The sent messages: "account\trecipients\tdate\town\tguid\tdata\ttext" lines.
		/// </summary>
		public string Outbox
		{
			// This returns "" until the gateway writes the first message, which is what
			// SendRefusesUnknownGuidAndNonNumber checks.
			get{ string f = Path.Combine(Folder, "outbox.txt"); return File.Exists(f) ? File.ReadAllText(f) : ""; }
		}

		public string Guids
		{
			get{ return File.ReadAllText(Path.Combine(Folder, "guids.txt")); }
		}

		public void Dispose()
		{
			// The process is killed and awaited before the folder is deleted, so the gateway holds
			// none of its files by then.
			_process.Kill();
			_process.WaitForExit();
			_process.Dispose();
			Directory.Delete(Folder, true);
		}
	}

	public class MiviTecTests
	{
		[Fact]
		public void CommandLineSendReachesGateway()
		{
			MiviTecFixture.SetEdition(false);
			// The exe runs in its own process, so the GUID must be on disk and not only in memory.
			MiviTecFixture.WriteUser("GUID", "g1");
			using(Gateway gw = new Gateway("", "g1\t00491710000000\n"))
			{
				string text = Path.Combine(gw.Folder, "sms.txt");
				File.WriteAllText(text, "Hallo Welt");
				Process p = Process.Start(new ProcessStartInfo(Path.Combine(AppConfig.ProgramFolder, "MiviTec.exe"),
					"tchuck=false \"recip=+49 171 2222222; 0049 (171) 333-3333\" textpath=\"" + text + "\" senddate=\"2030-01-02 03:04:05\" guid=m1") { UseShellExecute = false });
				// A hung process is killed after 60 s, so the test fails instead of hanging.
				bool exited = p.WaitForExit(60000);
				if(!exited)
					p.Kill();
				Assert.True(exited);
				// The recipients are normalized and joined by a comma: "+49 171 2222222" gives
				// +491712222222, and "0049 (171) 333-3333" gives 00491713333333. The date, own 0,
				// guid m1 and data 0 follow.
				Assert.Equal("00491710000000\t+491712222222,00491713333333\t2030-01-02 03:04:05\t0\tm1\t0\tHallo Welt", gw.Outbox.Trim());
				// the argument files are deleted after sending
				Assert.False(File.Exists(text));
			}
		}

		[Fact]
		public void MultitextSendsOneSmsALine()
		{
			MiviTecFixture.SetEdition(false);
			UserRegOptions.Current.Guid = "g1";
			using(Gateway gw = new Gateway("", "g1\t0049171\n"))
			{
				string text = Path.Combine(gw.Folder, "multi.txt");
				// Three lines, one of them empty, give two messages, so empty lines are not sent.
				File.WriteAllLines(text, new[] { "Eins", "", "Zwei" });
				MiviTecFixture.SetArguments("tchuck=false", "recip=0171 1", "multitext=" + text);
				SmsBL.Current.SendSMSFromArguments();
				string[] lines = gw.Outbox.Trim().Split('\n');
				Assert.Equal(2, lines.Length);
				Assert.EndsWith("\tEins", lines[0]);
				Assert.EndsWith("\tZwei", lines[1]);
			}
		}

		[Theory]
		[InlineData(true, "pw", "K-100")]
		[InlineData(true, "falsch", null)]
		[InlineData(false, "pw", "00491711234567")]
		[InlineData(false, "falsch", null)]
		public void RegistrationBindsGuidToAccount(bool pro, string password, string account)
		{
			MiviTecFixture.SetEdition(pro);
			UserRegOptions uro = UserRegOptions.Current;
			uro.Guid = "g2";
			uro.Serial = "K-100";
			uro.Name = "Anna";
			uro.MobileNr = "0171 1234567";
			using(Gateway gw = new Gateway("K-100\tpw\n00491711234567\tpw\n"))
			{
				// SendSMSRegistration returns "" on success. The pro edition registers under the
				// serial K-100, and lite registers under the mobile number mapped to
				// 00491711234567.
				Assert.Equal(account != null, SmsBL.Current.SendSMSRegistration("", password) == "");
				Assert.Equal(account != null, gw.Guids.Contains("g2\t" + account));
			}
		}

		[Fact]
		public void ReceiversResolveThroughBothAddressBooks()
		{
			MiviTecFixture.SetEdition(false);
			File.WriteAllText(Path.Combine(AppConfig.ProgramFolder, "addressbook.txt"),
				"Anna;Berg;anna@x.example;0171 1111111\nBernd;Roth;;0171-2222222\nCarla;Ohne;c@x.example\n*Team;Anna Berg;Bernd Roth\n");
			using(Form form = new Form())
			using(RichTextBox rtb = new RichTextBox())
			{
				ReceiverList rl = new ReceiverList();
				// "Team" expands into its members, "Carl (...)" keeps its name with the number
				// normalized to +49, the bare number stays as it is, and "Carla Ohne" has no
				// number in the book.
				rl.UpdateReceivers("Team; Carl (0049 171 3333333);+49 171 4444444; Carla Ohne");
				rl.ExecuteCheckNames(form, true);
				rl.FillTextBox(rtb);
				Assert.Equal("Anna Berg (01711111111); Bernd Roth (01712222222); Carl (+491713333333); +491714444444; Carla Ohne", rtb.Text);

				// a click in the box (FrmMain.tbTo_MouseDown) selects the receiver under the caret
				rtb.SelectionStart = 30;
				rl.UpdateReceivers(rtb.Text);
				rl.FillTextBox(rtb);
				rl.SelectReceiverAtPos(rtb);
				Assert.Equal("Bernd Roth (01712222222)", rtb.SelectedText);

				// "bernd roth" resolves despite its case, while "Niemand" stays unresolved text.
				rl.UpdateReceivers("bernd roth;Niemand");
				rl.ExecuteCheckNames(form, false);
				rl.FillTextBox(rtb);
				Assert.Equal("Bernd Roth (01712222222); Niemand", rtb.Text);
				Assert.False(rl.Receivers[1].Resolved);
			}
		}

		[Fact]
		public void MapiMailIsSubmittedToOutbox()
		{
			string outbox = Path.Combine(AppConfig.ProgramFolder, "outbox");
			// The old outbox is cleared so that Single finds just the mail written by this test.
			if(Directory.Exists(outbox))
				Directory.Delete(outbox, true);
			MapiWrapper mw = new MapiWrapper(null);
			mw.MapiConnected = true;
			Assert.True(mw.CreateEMail("Anna Berg", "anna@x.example", "Betreff", "Hallo"));
			Assert.Equal("To: Anna Berg <anna@x.example>\nSubject: Betreff\n\nHallo", File.ReadAllText(Directory.GetFiles(outbox).Single()));
		}

		[Fact]
		public void VCardCountsItsSms()
		{
			vCalConvert conv = new vCalConvert();
			// one SMS holds 133 bytes after its port header, a part of several 128
			conv.CreateCalendar("BEGIN:VCARD\r\n" + new string('x', 120));
			Assert.Equal(1, conv.GetCount());
			conv.CreateCalendar(new string('x', 134));
			Assert.Equal(2, conv.GetCount());
			conv.CreateCalendar(new string('x', 300));
			Assert.Equal(3, conv.GetCount());
		}

		[Fact]
		public void InstallDllRegistersAddin()
		{
			// Both keys are removed first, so InstallDll has to create them.
			Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Dalmemex\\ZALLADEX", false);
			Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Office\\Outlook\\Addins\\MiviTecAddin.Connect", false);
			Assert.True(Tools.InstallDll());
			Assert.Equal(AppConfig.ProgramFolder + Path.DirectorySeparatorChar, Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\ZALLADEX\\", "INSTALLPATH", null));
			Assert.Equal("MiviTec.exe", Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Dalmemex\\ZALLADEX\\", "EXECFILE", null));
			// The int 3 compares equal only if LoadBehavior is stored as a DWORD.
			Assert.Equal(3, Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\Outlook\\Addins\\MiviTecAddin.Connect", "LoadBehavior", null));
		}

		[Fact]
		public void CheckRegisterClearsUnknownGuid()
		{
			MiviTecFixture.SetEdition(true);
			UserRegOptions uro = UserRegOptions.Current;
			uro.Serial = "K-1";
			uro.Guid = "bekannt";
			using(new Gateway("", "bekannt\tK-1\n"))
			{
				MiviTecFixture.SetArguments("checkregister");
				RegisterBL.Current.CheckRegister();
				// A GUID the gateway knows is kept.
				Assert.Equal("bekannt", uro.Guid);

				uro.Guid = "unbekannt";
				RegisterBL.Current.CheckRegister();
				// An unknown GUID clears both the GUID and the serial.
				Assert.Equal("", uro.Guid);
				Assert.Equal("", uro.Serial);
			}
		}

		[Fact]
		public void SendRefusesUnknownGuidAndNonNumber()
		{
			MiviTecFixture.SetEdition(false);
			UserRegOptions.Current.Guid = "g3";
			using(Gateway gw = new Gateway("", "g3\t0049171\n"))
			{
				ReceiverList rl = new ReceiverList();
				rl.UpdateReceivers("Hans Unbekannt");
				// A name without a number gives a non-empty error string.
				Assert.NotEqual("", SmsBL.Current.SendSMS(new SmsMessage(rl, "Text")));

				rl.UpdateReceivers("0171 555");
				UserRegOptions.Current.Guid = "g4";
				// A short number sent under the unregistered GUID g4 is refused as well, and the
				// empty outbox shows that nothing was sent.
				Assert.NotEqual("", SmsBL.Current.SendSMS(new SmsMessage(rl, "Text")));
				Assert.Equal("", gw.Outbox);
			}
		}
	}
}

// Tests of MiviTec's windows, driven through their own handlers (private members by reflection),
// with the gateway stand-in of MiviTecTests.cs. Run under xvfb-run.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MiviTec;
using Xunit;

namespace Tests
{
	public class MiviTecFormsTests
	{
		/// <summary>
		/// Only instance members declared on the runtime type match these flags, so a private field
		/// or handler inherited from a base class is not found by Get or Click.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// GetField returns null for a wrong name, so a misspelt field fails here with a
		/// NullReferenceException; a field of another type fails the cast.
		/// </summary>
		internal static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, Private).GetValue(o);
		}

		/// <summary>
		/// Handlers get a null sender and EventArgs.Empty. An exception thrown inside a handler
		/// reaches the test wrapped in a TargetInvocationException.
		/// </summary>
		static void Click(object o, string handler)
		{
			o.GetType().GetMethod(handler, Private).Invoke(o, new object[] { null, EventArgs.Empty });
		}

		/// <summary>
		/// Runs act on the window of the given type once a modal loop shows it.
		/// </summary>
		internal static void OnDialog(string typeName, Action<Form> act)
		{
			// The WinForms timer ticks on the UI thread only while a message loop runs, so the
			// check happens inside the modal loop of the next Click. It must be armed before that
			// Click, which blocks until the dialog closes. It polls every 200 ms and matches the
			// short type name.
			Timer t = new Timer { Interval = 200 };
			t.Tick += (s, e) =>
			{
				// After act runs, the loop returns at once, because act may close the form and
				// change OpenForms while it is being enumerated.
				foreach(Form f in Application.OpenForms)
					if(f.GetType().Name == typeName)
					{
						// Stopping before act keeps act to a single run, even if act opens a
						// nested loop in which further ticks could fire.
						t.Stop();
						act(f);
						return;
					}
			};
			t.Start();
		}

		/// <summary>
		/// A registered lite user and the main window opened with the arguments, as Program does.
		/// </summary>
		static FrmMain Open(params string[] args)
		{
			// SetEdition also deletes the stored user values, so the registration set below lives
			// in memory only.
			MiviTecFixture.SetEdition(false);
			UserRegOptions.Current.Guid = "g1";
			UserRegOptions.Current.MobileNr = "0171 1";
			UserRegOptions.Current.Signature = " Anna ";
			// The arguments are set before the window is created, because the window reads them as
			// Program does.
			MiviTecFixture.SetArguments(args);
			FrmMain frm = new FrmMain();
			frm.Show();
			// Show has no message loop of its own, so DoEvents lets Load and the queued messages
			// run.
			for(int i = 0; i < 20; i++)
				Application.DoEvents();
			return frm;
		}

		[Fact]
		public void SendsTextWithSignature()
		{
			using(Gateway gw = new Gateway("", "g1\t01711\n"))
			{
				FrmMain frm = Open("recip=0171 2222222", "guid=r1");
				Get<RichTextBox>(frm, "tbSmsText").Text = "Hallo";
				Get<CheckBox>(frm, "cbSignature").Checked = true;
				// Five characters of text and five of signature give 10.
				Assert.Equal("10 Zeichen (5 Signaturzeichen)", Get<Label>(frm, "lblCharCount").Text);
				Click(frm, "tsbSendSms_Click");
				// Fields: account 01711 bound to g1, recipient with spaces removed, any date, own
				// 0, guid r1 from the arguments, data flag 0, then the text with the signature
				// added after a space.
				Assert.Matches("^01711\t01712222222\t.*\t0\tr1\t0\tHallo Anna$", gw.Outbox.Trim());
				Assert.True(frm.IsDisposed);
			}
		}

		[Fact]
		public void SendsDataFile()
		{
			using(Gateway gw = new Gateway("", "g1\t01711\n"))
			{
				string file = Path.Combine(gw.Folder, "logo.bin");
				File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
				FrmMain frm = Open("recip=0171 2222222");
				Click(frm, "btnDataSms_Click");
				Assert.Equal("1 SMS", Get<Label>(frm, "lblCountSms").Text);
				Get<TextBox>(frm, "tbFilePath").Text = file;
				Click(frm, "tsbSendSms_Click");
				// The data flag is 1, and the text field is the file in Base64: bytes 1, 2, 3 give
				// "AQID".
				Assert.EndsWith("\t1\tAQID", gw.Outbox.Trim());
			}
		}

		[Fact]
		public void SendsVCardOfArguments()
		{
			using(Gateway gw = new Gateway("", "g1\t01711\n"))
			{
				string card = Path.Combine(gw.Folder, "card.vcf");
				File.WriteAllText(card, "BEGIN:VCARD\r\nFN:Hans Muster\r\nTEL;CELL:0171 3\r\nEND:VCARD");
				FrmMain frm = Open("recip=0171 2222222", "vCard=" + card);
				RichTextBox text = Get<RichTextBox>(frm, "tbSmsText");
				Assert.False(text.Enabled);
				// The box is disabled and shows a formatted preview, while the outbox gets the raw
				// card with its CRLFs written as literal \r\n.
				Assert.Contains("FN: Hans Muster", text.Text);
				Click(frm, "tsbSendSms_Click");
				Assert.EndsWith("\tBEGIN:VCARD\\r\\nFN:Hans Muster\\r\\nTEL;CELL:0171 3\\r\\nEND:VCARD", gw.Outbox.Trim());
				// the argument files are deleted with the window
				Assert.False(File.Exists(card));
			}
		}

		[Fact]
		public void AddressBookAddsPeopleAndListMembers()
		{
			// The list shows the entries in file order: Carla 0, Team 1, Anna 2, Bernd 3, Dora 4.
			// Picking 0, 1 and 4 yields Carla, then Team expanded to Anna and Bernd, then Dora.
			// All of these follow the typed number, whose spaces are removed.
			File.WriteAllText(Path.Combine(AppConfig.ProgramFolder, "addressbook.txt"),
				"Carla;Ohne;;0171 3333333\n*Team;Anna Berg;Bernd Roth\nAnna;Berg;;0171 1111111\nBernd;Roth;;0171 2222222\nDora;Dorn;;0171 4444444\n");
			using(new Gateway("", "g1\t01711\n"))
			{
				FrmMain frm = Open();
				// typed, not yet read from the box
				Get<RichTextBox>(frm, "tbTo").Text = "0171 5555555";
				OnDialog("Picker", f =>
				{
					foreach(int i in new[] { 0, 1, 4 })
						Get<ListBox>(f, "list").SetSelected(i, true);
					f.DialogResult = DialogResult.OK;
				});
				Click(frm, "tsbAddressBook_Click");
				Assert.Equal("01715555555; Carla Ohne (01713333333); Anna Berg (01711111111); Bernd Roth (01712222222); Dora Dorn (01714444444)", Get<RichTextBox>(frm, "tbTo").Text);
				frm.Close();
			}
		}

		[Fact]
		public void EnglishChosenInPreferencesRelabelsWindow()
		{
			using(new Gateway("", "g1\t01711\n"))
			{
				FrmMain frm = Open();
				Assert.Equal("Senden", Get<ToolStripButton>(frm, "tsbSendSms").Text);
				// The asserts expect the chosen language to take effect even though the dialog is
				// left with Cancel.
				OnDialog("FrmPreferences", f =>
				{
					Get<ComboBox>(f, "cbLanguage").SelectedIndex = 1;
					Click(f, "btnCancel_Click");
				});
				Click(frm, "miPreferencesRegData_Click");
				Assert.Equal("en-US", AppData.Current.CultureInfoName);
				Assert.Equal("Send", Get<ToolStripButton>(frm, "tsbSendSms").Text);
				Assert.StartsWith("Send SMS", frm.Text);
				Assert.Equal("0 characters", Get<Label>(frm, "lblCharCount").Text);
				frm.Close();
			}
		}

		[Theory]
		[InlineData("pw", true)]
		[InlineData("falsch", false)]
		public void LitePreferencesRegisterOrWipe(string password, bool accepted)
		{
			MiviTecFixture.SetEdition(false);
			// Only the account 00491711234567 with password pw exists, so the typed 0171 1234567
			// must be mapped to that international form for the registration to succeed.
			using(Gateway gw = new Gateway("00491711234567\tpw\n"))
			using(FrmPreferences frm = new FrmPreferences())
			{
				Get<TextBox>(frm, "tbMobileNr").Text = "0171 1234567";
				Get<TextBox>(frm, "tbPassword").Text = password;
				if(!accepted)
					OnDialog("MessageBoxForm", f => f.Close());
				frm.Show();
				Click(frm, "btnSave_Click");
				string guid = UserRegOptions.Current.Guid;
				Assert.Equal(accepted, guid.Length > 0 && gw.Guids.Contains(guid + "\t00491711234567"));
				Assert.Equal(accepted ? "0171 1234567" : "", UserRegOptions.Current.MobileNr);
			}
		}
	}
}

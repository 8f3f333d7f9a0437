/*
 * Builds the shared Arguments from the command line and chooses a mode. With tchuck=false it sends
 * an SMS without any window. Otherwise it checks registration and runs FrmMain.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using MiviTec.logic;

namespace MiviTec
{
	static class Program
	{
		public static CmdLineArgs Arguments = null;
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				try
				{
					// Parsing can throw, for example when senddate cannot be read by
					// DateTime.Parse. The usage text is then shown and the program exits.
					Arguments = new CmdLineArgs(args);
				}
				catch(Exception ex)
				{
					Debug.WriteLine("Unable to start application due to false parameters: " + ex.Message);
					Debug.WriteLine(CmdLineArgs.GetUsage());
					MessageBox.Show("Die Applikation kann wegen falscher Parameter nicht gestartet werden.\r\n" + ex.Message + "\r\n" + CmdLineArgs.GetUsage());
					return;
				}

				if(!Arguments.Tchuck)
				{
					SmsBL.Current.SendSMSFromArguments();
				}
				else
				{
					// Check registration status.
					RegisterBL.Current.CheckRegister();

					// Open the form
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					Application.Run(new FrmMain());
				}
			}
			catch(Exception error)
			{
				MessageBox.Show("Es ist ein Fehler aufgetreten. Die Applikation wird nun beeendet.\r\n" + error.Message + "\r\n" + error.StackTrace);
			}
		}
	}
}

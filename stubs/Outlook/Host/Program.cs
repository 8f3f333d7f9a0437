// Stand-in for Outlook: a console host that loads the add-ins registered for Outlook and lets a user act
// as in Outlook by typed commands. The logic (store file format, commands) is OutlookStandIn.Host in
// the stand-in library (stubs/Outlook/StandInHost.cs); tests can drive that class without stdin.
//   usage: mono OutlookHost.exe <store file> <add-in assembly>, e.g. from the program folder bin/:
//          MONO_IOMAP=all xvfb-run -a mono OutlookHost.exe store.txt MiviTecAddin.dll
//   then commands on stdin: folder Kontakte / select 1 / click SMS senden / open / iclick ... / ribbon btnSendSMS / reply / close
using System;

namespace OutlookStandIn
{
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: OutlookHost <store file> <add-in assembly>");
				return 1;
			}
			Host h = new Host(args[0]);
			Console.Write(h.LoadAddIns(args[1]));
			string line;
			while (!h.Closed && (line = Console.ReadLine()) != null)
				Console.Write(h.Do(line));
			return 0;
		}
	}
}

// Stand-in for the SMS gateway web service behind MiviTec.zalladexLive.service: a SOAP 1.1
// (document/literal, namespace http://tempuri.org/) server on HttpListener with the operations
// Register, IsRegistered, SendSms and GetBalance.
//
// Start: mono SmsGateway.exe <port> <accounts data file>   (listens on http://127.0.0.1:<port>/)
// The data folder is the folder of the accounts data file. Stops on Ctrl+C, kill, or EOF on a
// redirected stdin (a pipe; not /dev/null).
//
// Accounts data file: one account a line, "account<TAB>password"; the account is the mobile
// number for lite users, the account ID ("Konto Kennung") for pro users. Blank lines and lines
// starting with '#' are skipped. It is read at each Register.
// guids.txt (data folder): GUID bindings, "guid<TAB>account" a line, the last line of a GUID wins.
// outbox.txt (data folder): one accepted message a line, fields tab-separated:
//   account, recipients (comma-separated), send date (yyyy-MM-dd HH:mm:ss, local time),
//   own-number flag (1/0), message GUID, data flag (1/0), text
// with '\' '\t' '\n' '\r' in the text written as \\ \t \n \r. A message with the non-empty
// message GUID of an earlier one replaces that line.
// Balance (billing): 0 for every account until a test sets it with a plain HTTP GET
//   http://127.0.0.1:<port>/balance?account=<account>&value=<amount, invariant culture>
// kept in memory only; credit never blocks sending. GetBalance of an unknown GUID is a SOAP fault.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace SmsGateway
{
	class Program
	{
		const string Ns = "http://tempuri.org/";
		static string _dataFile, _guidFile, _outbox;
		static Dictionary<string, string> _guids = new Dictionary<string, string>();
		static Dictionary<string, double> _balances = new Dictionary<string, double>();

		[DllImport("libc")]
		static extern int readlink(string path, byte[] buf, int size);

		static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: mono SmsGateway.exe <port> <accounts data file>");
				return 2;
			}
			_dataFile = Path.GetFullPath(args[1]);
			string folder = Path.GetDirectoryName(_dataFile);
			_guidFile = Path.Combine(folder, "guids.txt");
			_outbox = Path.Combine(folder, "outbox.txt");
			if (File.Exists(_guidFile))
				foreach (string[] f in ReadFields(_guidFile))
					_guids[f[0]] = f[1];

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
			listener.Start();
			Console.WriteLine("SmsGateway listening on http://127.0.0.1:" + args[0] + "/ with data " + _dataFile);
			Console.Out.Flush();
			if (Console.IsInputRedirected && !StdinIsDevNull())
				new Thread(() => { while (Console.In.ReadLine() != null) { } Environment.Exit(0); }) { IsBackground = true }.Start();

			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				try { Handle(ctx); }
				catch (Exception e) { Reply(ctx, 500, "text/xml; charset=utf-8", Fault(e.Message)); }
			}
		}

		static bool StdinIsDevNull()
		{
			byte[] buf = new byte[256];
			int n = readlink("/proc/self/fd/0", buf, buf.Length);
			return n > 0 && Encoding.UTF8.GetString(buf, 0, n) == "/dev/null";
		}

		static void Handle(HttpListenerContext ctx)
		{
			HttpListenerRequest req = ctx.Request;
			if (req.HttpMethod == "GET" && req.Url.AbsolutePath == "/balance")
			{
				_balances[req.QueryString["account"]] = double.Parse(req.QueryString["value"], CultureInfo.InvariantCulture);
				Reply(ctx, 200, "text/plain", "OK");
				return;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(req.InputStream);
			XmlElement body = doc.DocumentElement.ChildNodes.OfType<XmlElement>().First(e => e.LocalName == "Body");
			XmlElement op = body.ChildNodes.OfType<XmlElement>().First();
			Func<string, string> p = name => op[name, Ns] == null ? "" : op[name, Ns].InnerText;
			string result;
			switch (op.LocalName)
			{
				case "Register":
					result = Register(p("guid"), p("account"), p("password"));
					break;
				case "IsRegistered":
					result = XmlConvert.ToString(_guids.ContainsKey(p("guid")));
					break;
				case "SendSms":
					XmlElement rec = op["recipients", Ns];
					string[] recipients = rec == null ? new string[0] : rec.ChildNodes.OfType<XmlElement>().Select(e => e.InnerText.Trim()).ToArray();
					result = SendSms(p("guid"), recipients, p("text"), XmlConvert.ToBoolean(p("dataSms")),
						XmlConvert.ToDateTime(p("sendDate"), XmlDateTimeSerializationMode.Local), XmlConvert.ToBoolean(p("ownNumber")), p("messageGuid"));
					break;
				case "GetBalance":
					string account;
					if (!_guids.TryGetValue(p("guid"), out account))
						throw new Exception("Unbekannte GUID");
					double balance;
					_balances.TryGetValue(account, out balance);
					result = XmlConvert.ToString(balance);
					break;
				default:
					throw new Exception("Unbekannte Operation " + op.LocalName);
			}
			Reply(ctx, 200, "text/xml; charset=utf-8", Envelope("<" + op.LocalName + "Response xmlns=\"" + Ns + "\"><" + op.LocalName + "Result>"
				+ SecurityElement.Escape(result) + "</" + op.LocalName + "Result></" + op.LocalName + "Response>"));
		}

		static string Register(string guid, string account, string password)
		{
			if (guid.Length > 0 && ReadFields(_dataFile).Any(f => f[0] == account && f.Length > 1 && f[1] == password))
			{
				_guids[guid] = account;
				File.AppendAllText(_guidFile, guid + "\t" + account + "\n");
				return "";
			}
			return "Konto oder Passwort ist falsch.";
		}

		static string SendSms(string guid, string[] recipients, string text, bool dataSms, DateTime sendDate, bool ownNumber, string messageGuid)
		{
			string account;
			if (!_guids.TryGetValue(guid, out account))
				return "Unbekannte GUID: das Programm ist nicht registriert.";
			foreach (string r in recipients)
				if (!Regex.IsMatch(r, @"^\+?[0-9]+$"))
					return "Ungültige Empfängernummer: " + r;
			string line = string.Join("\t", account, string.Join(",", recipients), sendDate.ToString("yyyy-MM-dd HH:mm:ss"),
				ownNumber ? "1" : "0", messageGuid, dataSms ? "1" : "0",
				text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r")) + "\n";
			if (messageGuid.Length > 0 && File.Exists(_outbox))
				File.WriteAllLines(_outbox, File.ReadAllLines(_outbox).Where(l => l.Split('\t')[4] != messageGuid));
			File.AppendAllText(_outbox, line);
			return "";
		}

		static IEnumerable<string[]> ReadFields(string file)
		{
			return File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).Select(l => l.Split('\t').Select(s => s.Trim()).ToArray());
		}

		static string Envelope(string content)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ content + "</soap:Body></soap:Envelope>";
		}

		static string Fault(string message)
		{
			return Envelope("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(message) + "</faultstring><detail /></soap:Fault>");
		}

		static void Reply(HttpListenerContext ctx, int status, string contentType, string content)
		{
			byte[] bytes = new UTF8Encoding(false).GetBytes(content);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share the registry, the program folder and the proxy setting: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class CheckProxyAutTests
	{
		/// <summary>
		/// A proxy on 127.0.0.1 that answers 407 without the right Basic login, and 200 with it.
		/// </summary>
		class LoginProxy : IDisposable
		{
			TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
			string _login;
			public int Authorized;
			public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

			public LoginProxy(string user, string password)
			{
				_login = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + password));
				_listener.Start();
				new Thread(Serve) { IsBackground = true }.Start();
			}

			void Serve()
			{
				try
				{
					while (true)
						using (TcpClient client = _listener.AcceptTcpClient())
						{
							NetworkStream ns = client.GetStream();
							StreamReader sr = new StreamReader(ns, Encoding.ASCII);
							bool ok = false;
							string line;
							while (!string.IsNullOrEmpty(line = sr.ReadLine()))
								ok |= line.StartsWith("Proxy-Authorization:") && line.Substring(20).Trim() == _login;
							if (ok)
								Authorized++;
							string answer = ok ? "HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"
								: "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"test\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
							byte[] b = Encoding.ASCII.GetBytes(answer);
							ns.Write(b, 0, b.Length);
						}
				}
				catch (Exception) { }
			}

			public void Dispose()
			{
				_listener.Stop();
				WebRequest.DefaultWebProxy = new WebProxy();
			}
		}

		[Fact]
		public void ProxyLoginFromProxyTxtIsUsedCryptedAndReadBack()
		{
			string dir = Path.GetDirectoryName(Application.ExecutablePath);
			string plain = Path.Combine(dir, "proxy.txt"), crypt = Path.Combine(dir, "proxy_crypt.txt");
			File.Delete(crypt);
			using (LoginProxy proxy = new LoginProxy("anna", "geheim"))
			{
				File.WriteAllText(plain, "http://anna:geheim@127.0.0.1:" + proxy.Port);
				Dalmemex.Tools.CheckProxyAut cpa = new Dalmemex.Tools.CheckProxyAut("http://gateway.example/service.asmx", true);
				Assert.False(cpa.Cancel);
				Assert.Equal(1, proxy.Authorized);
				Assert.False(File.Exists(plain));
				Assert.DoesNotContain("geheim", File.ReadAllText(crypt));

				// a later run logs in from proxy_crypt.txt
				WebRequest.DefaultWebProxy = new WebProxy();
				new Dalmemex.Tools.CheckProxyAut("http://gateway.example/service.asmx", true);
				Assert.Equal(2, proxy.Authorized);
				Assert.Equal("anna", ((NetworkCredential)WebRequest.DefaultWebProxy.Credentials).UserName);
			}
			File.Delete(crypt);
		}

		[Fact]
		public void ProxyLoginFromTheDialogIsUsed()
		{
			string dir = Path.GetDirectoryName(Application.ExecutablePath);
			File.Delete(Path.Combine(dir, "proxy.txt"));
			File.Delete(Path.Combine(dir, "proxy_crypt.txt"));
			using (LoginProxy proxy = new LoginProxy("anna", "geheim"))
			{
				WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", proxy.Port);
				MiviTecFormsTests.OnDialog("frmProxy", f =>
				{
					MiviTecFormsTests.Get<TextBox>(f, "tbUser").Text = "anna";
					MiviTecFormsTests.Get<TextBox>(f, "tbPassword").Text = "geheim";
					MiviTecFormsTests.Get<Button>(f, "btnOk").PerformClick();
				});
				Dalmemex.Tools.CheckProxyAut cpa = new Dalmemex.Tools.CheckProxyAut("http://gateway.example/service.asmx", false);
				Assert.False(cpa.Cancel);
				Assert.Equal(1, proxy.Authorized);
			}
		}

		[Fact]
		public void UnreadableProxyCryptTxtIsDeleted()
		{
			string crypt = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "proxy_crypt.txt");
			File.WriteAllText(crypt, "kein base64!");
			WebRequest.DefaultWebProxy = new WebProxy();
			new Dalmemex.Tools.CheckProxyAut("http://gateway.example/service.asmx", true);
			Assert.False(File.Exists(crypt));
		}
	}
}

using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Dalmemex.Tools
{
	#region CheckProxyAut

	public class CheckProxyAut
	{
		public CheckProxyAut(string Url,bool DontShowDialog) : this(Url,DontShowDialog,false,false)
		{
		}

		public CheckProxyAut(string Url,bool DontShowDialog,bool ShowDomain) : this(Url,DontShowDialog,ShowDomain,false)
		{
		}


		public CheckProxyAut(string Url, bool DontShowDialog, bool bShowDomain, bool bShowSave)
		{

			// only accept certificates without validation problems.
			ServicePointManager.CertificatePolicy = new trustedCertificatePolicy();

			// only when a proxy is set
			if (GlobalProxySelection.Select != null)
			{


				bool blnBack = false;

				while (!blnBack)
				{

					_Count++;
					if (_Count > 3) 
						return;

					myWeb = new WebClient();

					string sFilePath = Path.GetDirectoryName(Application.ExecutablePath);
			
					if (File.Exists( Path.Combine(sFilePath,"proxy.txt")))
					{
						StreamReader sr = new StreamReader(Path.Combine(sFilePath,"proxy.txt"));
						string sReader = sr.ReadToEnd();
						sr.Close();

						SetProxy(sReader);
					}
					else if (File.Exists(Path.Combine(sFilePath,"proxy_crypt.txt")))
					{
						try
						{
							StreamReader sr = new StreamReader(Path.Combine(sFilePath,"proxy_crypt.txt"));
							string sReader = sr.ReadToEnd();
							sr.Close();

							// Decrypt string
							sReader = DecryptMessage(sReader, CryptPW);

							SetProxy(sReader);
						}
						catch (Exception)
						{

							File.Delete(Path.Combine(sFilePath,"proxy_crypt.txt"));
						}

			
					}
					else
					{
						
						if (_lo.User != null && _lo.User.Length > 0)
						{
							Proxy = GlobalProxySelection.Select;
							Credentials = new NetworkCredential(_lo.User,_lo.Password,_lo.Domain);
							Proxy.Credentials = Credentials;
							GlobalProxySelection.Select = Proxy;
						}
					}

					try
					{
						try
						{
							myWeb.DownloadData(Url);
						}
						catch (Exception e)
						{
							if (e.InnerException != null && e.InnerException.Message.IndexOf("(407)") > -1)
							{
								throw new WebException(e.InnerException.Message,e.InnerException, WebExceptionStatus.ProtocolError, null);
							}
							else if (e.Message != null && e.Message.IndexOf("(407)") > -1)
							{

								throw new WebException(e.Message,null,  WebExceptionStatus.ProtocolError, null);

							}
						}

						// if the proxy.txt exists then we will crypt it...
						CryptProxyTxt(sFilePath);
						
						// break out of loop..  we got our response..
						blnBack = true;
					}
					catch (WebException webEx)
					{
		
						if (webEx.Status == WebExceptionStatus.ProtocolError)
						{
							string sData = webEx.Message;

							// is proxy server
							if (sData.IndexOf("(") > -1 && sData.IndexOf(")") > -1)
							{
								// extract code
								sData = sData.Substring(sData.IndexOf("(") + 1);
								sData = sData.Substring(0,3);

								// if not 407 then something else is wrong.. get out
								if ( sData == "407")
								{
									// need to ask for credentials..


									if (!DontShowDialog)
									{
										global::CheckProxyAut.frmProxy fp = new global::CheckProxyAut.frmProxy();
										fp.ShowDomain = bShowDomain;
										fp.ShowSave = bShowSave;
										_lo = fp.GetAut(Url);


										// if cancel is pressed get out..
										if (_lo.Cancel)
										{
											Cancel = true;
											blnBack = true;
										}
										else if (fp.IsSaveChecked)
										{
											// store login in txt file...
							
											// now get current proxy server set..
											IWebProxy iProxy = GlobalProxySelection.Select;
											if (iProxy != null)
											{
												// get current proxy Uri set
												Uri myUri = iProxy.GetProxy(new Uri(Url));

												string sUser = "http://" + _lo.User + ":" + _lo.Password + "@" + myUri.Host + ":" + myUri.Port;

												// crypt...
												sUser = EncryptMessage(sUser, CryptPW);
										
												StreamWriter sw =  new StreamWriter(Path.Combine(sFilePath,"proxy_crypt.txt") ,false);
												sw.Write(sUser);
												sw.Close();
											}
										}

										fp.Dispose();
										fp = null;
									}
									else
									{
										// this will add to local..  it already has to be there..
										// might as well just check to see if there and delete if so..
										CryptProxyTxt(sFilePath);
										blnBack = true;
									}
								}
								else
									break;

							}
				
						}
						else
							break;
					}
				}
			
			}

		}

		/// <summary>
		/// Method to crypt the txt to a crypt file.
		/// </summary>
		/// <param name="sFilePath"></param>
		private void CryptProxyTxt(string sFilePath)
		{
			if (File.Exists(Path.Combine(sFilePath,"proxy.txt"))) 
			{
				StreamReader sr = new StreamReader(Path.Combine(sFilePath,"proxy.txt"));
				string sReader = sr.ReadToEnd();
				sr.Close();

				// Encrypt
				sReader = EncryptMessage(sReader,CryptPW);
				StreamWriter sw = new StreamWriter(Path.Combine(sFilePath,"proxy_crypt.txt"),false);
				sw.Write(sReader);
				sw.Close();
				File.Delete(Path.Combine(sFilePath,"proxy.txt"));
			}
		}
		
		/// <summary>
		/// Method to set the Web proxy based on URL.
		/// </summary>
		/// <param name="sUrl">
		/// A <see cref="System.String"/>
		/// </param>
		private void SetProxy(string sUrl)
		{
			Match m = regex.Match(sUrl);
			if (m.Success)
			{
				// load global _lo
				_lo.User = m.Groups["User"].Value;
				_lo.Password = m.Groups["Pass"].Value;
				_lo.Domain = m.Groups["Host"].Value;
				if (m.Groups["Port"].Value != "")
					_lo.Port = int.Parse(m.Groups["Port"].Value);

				Credentials = new NetworkCredential(_lo.User,_lo.Password,"");
				Proxy = new WebProxy(_lo.Domain,_lo.Port);
				Proxy.Credentials = Credentials;
				GlobalProxySelection.Select = Proxy;
			}
		}

		/// <summary>
		/// The method to encrypt a string.
		/// </summary>
		/// <param name="plainMessage">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="password">
		/// A <see cref="System.String"/>
		/// </param>
		/// <returns>
		/// A <see cref="System.String"/>
		/// </returns>
		private string EncryptMessage(string plainMessage, string password)
		{
			// Create crypto stuff
			TripleDESCryptoServiceProvider cryptic = 
				new TripleDESCryptoServiceProvider();
			cryptic.IV = new byte[8]; // else the IV will change on every encryption
			cryptic.Key = CryptDeriveKey(password);

			// Put plainBytes into a stream
			MemoryStream inStm = new MemoryStream(plainMessage.Length * 2);
			CryptoStream encStm = new CryptoStream(inStm, 
				cryptic.CreateEncryptor(), CryptoStreamMode.Write);
			Byte[] encoded = Encoding.UTF8.GetBytes(plainMessage);
			encStm.Write(encoded, 0, encoded.Length);
			encStm.FlushFinalBlock();
			byte[] cryptoBuffer = new byte[inStm.Length];
			inStm.Position = 0;
			inStm.Read(cryptoBuffer, 0, (int)inStm.Length);
			encStm.Close();

			return Convert.ToBase64String(cryptoBuffer);
		}
		
		/// <summary>
		/// The method to decrypt the string passed.
		/// </summary>
		/// <param name="encryptedBase64">
		/// A <see cref="System.String"/>
		/// </param>
		/// <param name="password">
		/// A <see cref="System.String"/>
		/// </param>
		/// <returns>
		/// A <see cref="System.String"/>
		/// </returns>
		private string DecryptMessage(string encryptedBase64, string password)
		{
			// Create crypto stuff
			TripleDESCryptoServiceProvider cryptic = 
				new TripleDESCryptoServiceProvider();
			cryptic.IV = new byte[8]; // else the IV will change on every encryption
			cryptic.Key = CryptDeriveKey(password);

			// Put encryptedBytes into a stream
			Byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64);
			MemoryStream inStm = new MemoryStream(encryptedBase64.Length);
			CryptoStream decStm = new CryptoStream(inStm, 
				cryptic.CreateDecryptor(), CryptoStreamMode.Write);
			decStm.Write(encryptedBytes, 0, encryptedBytes.Length);
			decStm.FlushFinalBlock();
			byte[] cryptoBuffer = new byte[inStm.Length];
			inStm.Position = 0;
			inStm.Read(cryptoBuffer, 0, (int)inStm.Length);
			decStm.Close();

			return Encoding.UTF8.GetString(cryptoBuffer);
		}

		/// <summary>
		/// The 128 bit key that CryptoAPI's CryptDeriveKey gives for RC2 over an MD5 hash of the
		/// password: the hash itself. Mono has no CryptDeriveKey, so it is computed here.
		/// </summary>
		private static byte[] CryptDeriveKey(string password)
		{
			using (MD5 md5 = MD5.Create())
				return md5.ComputeHash(new UTF8Encoding(false).GetBytes(password));
		}

		//member var...
		public bool Cancel = false;
		public ICredentials Credentials;
		public IWebProxy Proxy;
		private WebClient myWeb;
		public static Regex regex = new Regex(@"http://(?<User>.*?):(?<Pass>.*)@(?<Host>.*):(?<Port>.*)|http://(?<Host>.*):(?<Port>.*)",RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline);
		private const string CryptPW = "PROXY_CRYPT_PASSWORD_PLACEHOLDER";
		private global::CheckProxyAut.Login _lo;
		private int _Count;
	}
	#endregion


	#region trustedCertificatePolicy

	/// <summary>
	/// Certificate policy for the WebResponse object..
	/// </summary>
	public class trustedCertificatePolicy : ICertificatePolicy
	{
		public trustedCertificatePolicy()
		{
		}
    
		/// <summary>
		/// Only certificates without validation problems are accepted.
		/// </summary>
		/// <param name="sp">
		/// A <see cref="ServicePoint"/>
		/// </param>
		/// <param name="certificate">
		/// A <see cref="X509Certificate"/>
		/// </param>
		/// <param name="request">
		/// A <see cref="WebRequest"/>
		/// </param>
		/// <param name="problem">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/>
		/// </returns>
		public bool CheckValidationResult(ServicePoint sp, X509Certificate certificate, WebRequest request, int problem)
		{
			return problem == 0;
		}
	}

	#endregion
}

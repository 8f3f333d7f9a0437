/*
 * Carries proxy user, password, domain, port and a cancel flag.
 */
using System.Windows.Forms;

namespace CheckProxyAut
{
	public struct Login
	{
		public string User;
		public string Password;
		public string Domain;
		public int Port;
		public bool Cancel;
	}
}

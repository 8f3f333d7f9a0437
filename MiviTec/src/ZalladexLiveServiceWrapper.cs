/*
 * Turns keep-alive off on each request the generated service makes, so no connection is kept open
 * after a call.
 */
using System;
using System.Net;

namespace MiviTec
{
	/// <summary>
	/// Disables keep-alive on service requests
	/// </summary>
	public class ZalladexLiveServiceWrapper : MiviTec.zalladexLive.service
	{
		protected override WebRequest GetWebRequest(Uri uri)
		{
			WebRequest webRequest = base.GetWebRequest(uri);
			((HttpWebRequest)webRequest).KeepAlive=false;
			return webRequest;
		}
	}
}

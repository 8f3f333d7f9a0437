// Web reference proxy of the SMS gateway web service (SOAP 1.1, document/literal,
// namespace http://tempuri.org/); its address comes from the settings file (ServiceUrl).
namespace MiviTec.zalladexLive
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Web.Services;
	using System.Web.Services.Description;
	using System.Web.Services.Protocols;

	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	[WebServiceBinding(Name="serviceSoap", Namespace="http://tempuri.org/")]
	public class service : SoapHttpClientProtocol
	{
		public service()
		{
			this.Url = AppConfig.Current.ServiceUrl;
		}

		[SoapDocumentMethod("http://tempuri.org/Register", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public string Register(string guid, string account, string name, string sender, string password)
		{
			object[] results = this.Invoke("Register", new object[] {guid, account, name, sender, password});
			return ((string)(results[0]));
		}

		[SoapDocumentMethod("http://tempuri.org/IsRegistered", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public bool IsRegistered(string guid)
		{
			object[] results = this.Invoke("IsRegistered", new object[] {guid});
			return ((bool)(results[0]));
		}

		[SoapDocumentMethod("http://tempuri.org/SendSms", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public string SendSms(string guid, string[] recipients, string text, bool dataSms, DateTime sendDate, bool ownNumber, string messageGuid)
		{
			object[] results = this.Invoke("SendSms", new object[] {guid, recipients, text, dataSms, sendDate, ownNumber, messageGuid});
			return ((string)(results[0]));
		}

		[SoapDocumentMethod("http://tempuri.org/GetBalance", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public double GetBalance(string guid)
		{
			object[] results = this.Invoke("GetBalance", new object[] {guid});
			return ((double)(results[0]));
		}
	}
}

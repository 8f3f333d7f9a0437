namespace MiviTec
{
	/// <summary>
	/// The ad shown in the lite edition's window.
	/// </summary>
	public class CommercialHelper
	{
		private static CommercialHelper _current = new CommercialHelper();

		public static CommercialHelper Current
		{
			get{ return _current; }
		}

		/// <summary>
		/// The page the ad picture opens: key CommercialUrl of the settings file.
		/// </summary>
		public string GetCommercialURL()
		{
			return AppConfig.Current.GetValue("CommercialUrl", "");
		}
	}
}

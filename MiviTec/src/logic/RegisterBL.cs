using System;

namespace MiviTec.logic
{
	/// <summary>
	/// The registration check at start.
	/// </summary>
	public class RegisterBL
	{
		private static RegisterBL _current = new RegisterBL();

		public static RegisterBL Current
		{
			get{ return _current; }
		}

		/// <summary>
		/// With the checkregister argument, asks the gateway whether the stored GUID is still
		/// registered; if not, the local registration is cleared, so the window opens the
		/// preferences. An unreachable gateway leaves the registration as it is.
		/// </summary>
		public void CheckRegister()
		{
			UserRegOptions uro = UserRegOptions.Current;
			if(!Program.Arguments.CheckRegister || uro.Guid.Length == 0)
				return;

			bool bRegistered;
			try
			{
				bRegistered = SmsBL.Current.GetService().IsRegistered(uro.Guid);
			}
			catch(Exception ex)
			{
				LogBL.Current.Log("CheckRegister: " + ex.Message);
				return;
			}

			if(!bRegistered)
			{
				uro.Serial = "";
				uro.Name = "";
				uro.Guid = "";
			}
		}
	}
}

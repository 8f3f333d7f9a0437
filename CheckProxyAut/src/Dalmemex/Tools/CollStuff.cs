using System;
using System.Windows.Forms;

namespace Dalmemex.Tools
{
	#region CollStuff

	public class CollStuff
	{
		/// <summary>
		/// Calls the named method of a control on the control's UI thread, so a timer or worker
		/// thread may use it. bWait false posts the call and returns at once.
		/// </summary>
		public static void UseControlFunction(Control ctrl, string MethodName, object[] Args, bool bWait)
		{
			MethodInvoker mi = delegate
			{
				ctrl.GetType().GetMethod(MethodName, GetTypes(Args)).Invoke(ctrl, Args);
			};

			if (!ctrl.InvokeRequired)
				mi();
			else if (bWait)
				ctrl.Invoke(mi);
			else
				ctrl.BeginInvoke(mi);
		}

		private static Type[] GetTypes(object[] Args)
		{
			if (Args == null)
				return Type.EmptyTypes;
			Type[] types = new Type[Args.Length];
			for (int i = 0; i < Args.Length; i++)
				types[i] = Args[i].GetType();
			return types;
		}
	}

	#endregion
}

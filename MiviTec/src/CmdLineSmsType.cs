namespace MiviTec
{
	/// <summary>
	/// The kind of SMS the command line asks for (set by CmdLineArgs).
	/// </summary>
	public enum CmdLineSmsType
	{
		Normal,
		multitext,
		vCard,
		vCal
	}
}

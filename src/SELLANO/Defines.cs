namespace Ixritra.GX.CS.SELLANO
{
	/// <summary>
	/// The dummy values of the database and the settings, and the host's yes/no answers.
	/// </summary>
	public static class Defines
	{
		public const int iDUMMY = -2147483647;
		public const double rDUMMY = -1.0E+32;
		public const int iYES = 1;
		public const int iNO = 0;
	}

	/// <summary>
	/// The integer and real dummy values.
	/// </summary>
	public static class DUMMIES
	{
		public const int iINT = Defines.iDUMMY;
		public const double rREAL = Defines.rDUMMY;
	}

	/// <summary>
	/// Database symbol-list selectors.
	/// </summary>
	public static class DataBase
	{
		public enum EST
		{
			/// <summary>
			/// The channels (of real values)
			/// </summary>
			REAL = 2
		}
	}
}

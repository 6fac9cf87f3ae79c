namespace Ixritra.GX.SELLANO
{
	/// <summary>
	/// Database symbol types (the symbol-list and find selectors).
	/// </summary>
	public enum EDBSymbolType
	{
		DB_SYMBOL_LINE = 1,
		DB_SYMBOL_CHAN = 2
	}

	/// <summary>
	/// Element kinds of new channels.
	/// </summary>
	public enum EDBSymbolKind
	{
		DB_SYMBOL_REAL = 5
	}

	/// <summary>
	/// How a map document is opened.
	/// </summary>
	public enum EMAPType
	{
		MAP_TYPE_NEW = 1
	}

	/// <summary>
	/// How a map view is opened.
	/// </summary>
	public enum EMAPViewType
	{
		VIEW_DATA = 2
	}

	/// <summary>
	/// Flags of a line label: its name, and its class.
	/// </summary>
	public static class SYSConstants
	{
		public const int DB_LINE_NAME = 7;
		public const int DB_LINE_CLASS = 16;
	}
}

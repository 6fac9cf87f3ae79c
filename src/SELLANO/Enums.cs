namespace Ixritra.GX.CS.SELLANO
{
	/// <summary>
	/// Channel pair decimal enumeration for deciding which channel pairs to include in the KML layer
	/// </summary>
	public enum ChanDecimalEnum
	{
		/// <summary>
		/// Compare every channel
		/// </summary>
		High = 5,
		/// <summary>
		/// Compare every 2nd channel
		/// </summary>
		Med = 4,
		/// <summary>
		/// Compare every 3rd channel
		/// </summary>
		Low = 2
	}

	/// <summary>
	/// The ixritra database list enumeration.
	/// </summary>
	public enum DbListTypeEnum
	{
		/// <summary>
		/// Id number of Channel(s) to be output to csv
		/// </summary>
		Channel = 1,
		/// <summary>
		/// List of lines to be output to csv
		/// </summary>
		Line = 2
	}

	/// <summary>
	/// The ixritra database symbol enumeration
	/// </summary>
	public enum GdbSymbEnum
	{
		/// <summary>
		/// Values are distinct from DbListTypeEnum, so Channel and Line here are not the same
		/// numbers as there.
		/// </summary>
		Channel = 1,
		ArrayChannel = 2,
		Line = 3,
		SelectedLine = 4,
		NumericNonArrayChannel = 5
	}

	/// <summary>
	/// Instrument type enumeration, for determining instrument-specific processing parameters.
	/// </summary>
	public enum InstrumentTypeEnum
	{
		/// <summary>
		/// Numbering starts at zero, so default(InstrumentTypeEnum) is Magnetic.
		/// </summary>
		Magnetic = 0,
		EM61 = 1,
		Em61MkII = 2
	}

	/// <summary>
	/// Report type enumeration, for determining correct report criteria for formatting, coloring cells, etc
	/// </summary>
	public enum ReportTypeEnum
	{
		/// <summary>
		/// QC is zero and is therefore the default report type.
		/// </summary>
		QC = 0,
		Process = 1
	}

	/// <summary>
	/// The VSP object data type enumeration
	/// </summary>
	internal enum VspDataTypeEnum
	{
		/// <summary>
		/// No explicit values are given, so inserting or reordering members changes their numbers.
		/// </summary>
		Parameters,
		Transect,
		Target,
		COG,
		Area,
		Projection
	}

	/// <summary>
	/// The VSP units enumeration
	/// </summary>
	internal enum VspUnitEnum
	{
		/// <summary>
		/// Lower-case names are kept as they are, so name-based text conversion yields these exact
		/// spellings.
		/// </summary>
		foot,
		metre,
		inch
	}

	/// <summary>
	/// The indent levels of QC report headings (uceutils.QCReportContent)
	/// </summary>
	public enum ReportFontEnum
	{
		Heading1 = 1,
		Heading2 = 2
	}

	/// <summary>
	/// The host's yes/no values, as returned by its iFileExist, iLoaded, iIsLocked and iInteractive
	/// </summary>
	public enum BoolEnum
	{
		B_FALSE = 0,
		B_TRUE = 1
	}
}

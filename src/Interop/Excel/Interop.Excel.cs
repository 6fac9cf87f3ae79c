/*
 * Declares the Excel COM types the program drives: two enums of host constants and interfaces for
 * workbooks, a worksheet, cell ranges and their fonts. Each interface is bound to its COM type by
 * its Guid, and TypeIdentifier lets the runtime treat it as equivalent to the same type declared
 * in another assembly. A _Worksheet's Range indexer yields a Range, and that Range's Offset
 * indexer, EntireRow and Font return further objects for placing values and formatting. Most
 * properties travel as VARIANTs, so callers pass and receive plain objects.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Excel
{
	/// <summary>
	/// These values go to the host unchanged, so each member must keep its exact number; they are
	/// not in ordinal order.
	/// </summary>
	[TypeIdentifier("00020813-0000-0000-c000-000000000046", "Interop.Excel.XlBorderWeight")]
	public enum XlBorderWeight
	{
		xlHairline = 1,
		xlMedium = -4138,
		xlThick = 4,
		xlThin = 2
	}
	[TypeIdentifier("00020813-0000-0000-c000-000000000046", "Interop.Excel.XlColorIndex")]
	public enum XlColorIndex
	{
		xlColorIndexAutomatic = -4105,
		xlColorIndexNone = -4142
	}

	/// <summary>
	/// Font is dispatch-only, so each call reaches the host through its DispId rather than a vtable
	/// slot, and member order here does not matter.
	/// </summary>
	[ComImport, Guid("0002084D-0000-0000-C000-000000000046"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Font
	{
		object Bold
		{
			// Bold is typed object because it is marshalled as a VARIANT both ways; callers box a
			// bool on set and must cast the getter's result.
			[DispId(96), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(96), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		object Size
		{
			[DispId(104), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(104), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		object Underline
		{
			[DispId(106), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(106), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}

	[ComImport, TypeIdentifier, Guid("00020846-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface Range
	{
		/// <summary>
		/// Omitted LineStyle and Color reach the host as missing, while an omitted Weight sends
		/// xlThin (2) and an omitted ColorIndex sends xlColorIndexAutomatic (-4105), so
		/// r.BorderAround() sends weight 2 and color index -4105.
		/// </summary>
		[DispId(1067), MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object BorderAround([MarshalAs(UnmanagedType.Struct), In, Optional] object LineStyle, [In, Optional, DefaultParameterValue(XlBorderWeight.xlThin)] XlBorderWeight Weight, [In, Optional, DefaultParameterValue(XlColorIndex.xlColorIndexAutomatic)] XlColorIndex ColorIndex, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Color);
		object ColumnWidth
		{
			[DispId(242), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(242), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		/// <summary>
		/// EntireRow returns another Range, so calls can chain, for example setting Font.Bold on
		/// every cell of the rows this range touches.
		/// </summary>
		Range EntireRow
		{
			[DispId(247), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		Font Font
		{
			[DispId(146), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		object HorizontalAlignment
		{
			[DispId(136), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(136), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		[DispId(564), MethodImpl(MethodImplOptions.PreserveSig)]
		void Merge([MarshalAs(UnmanagedType.Struct), Optional, In] object Across);
		object MergeCells
		{
			[DispId(208), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(208), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		object NumberFormat
		{
			[DispId(193), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(193), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		/// <summary>
		/// IndexerName makes C#'s r[1, 0] call the host's Offset member (DispId 254). Both offsets
		/// are optional, and r[1, 0] gives the range shifted one row down.
		/// </summary>
		[IndexerName("Offset")]
		Range this[[Optional, In, MarshalAs(UnmanagedType.Struct)] object RowOffset, [Optional, In, MarshalAs(UnmanagedType.Struct)] object ColumnOffset]
		{
			[DispId(254), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		/// <summary>
		/// Value2 passes a cell's value as a VARIANT, so strings and numbers can both be written
		/// and read through one object-typed property.
		/// </summary>
		object Value2
		{
			[DispId(1388), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(1388), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		object VerticalAlignment
		{
			[DispId(137), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(137), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
		object WrapText
		{
			[DispId(276), MethodImpl(MethodImplOptions.PreserveSig)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(276), MethodImpl(MethodImplOptions.PreserveSig)]
			[param: In, MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}

	/// <summary>
	/// Deriving from IEnumerable lets foreach walk the workbooks, and DefaultMember names _Default
	/// as the member that late-bound callers reach without a name.
	/// </summary>
	[ComImport, TypeIdentifier, Guid("000208DB-0000-0000-C000-000000000046"), DefaultMember("_Default")]
	public interface Workbooks : IEnumerable
	{
		/// <summary>
		/// LCIDConversion(0) has the marshaller pass the current thread's locale ID as the only
		/// unmanaged argument of Close.
		/// </summary>
		[DispId(277), LCIDConversion(0)]
		void Close();
		/// <summary>
		/// Open has 15 managed parameters, and LCIDConversion(15) appends the locale ID after all
		/// of them as a 16th unmanaged argument. Only Filename is required; omitted optional
		/// arguments are sent as missing, so the host applies its own defaults.
		/// </summary>
		[DispId(1923), LCIDConversion(15)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Workbook Open([MarshalAs(UnmanagedType.BStr), In] string Filename, [MarshalAs(UnmanagedType.Struct), In, Optional] object UpdateLinks, [Optional, In, MarshalAs(UnmanagedType.Struct)] object ReadOnly, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Format, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Password, [MarshalAs(UnmanagedType.Struct), Optional, In] object WriteResPassword, [MarshalAs(UnmanagedType.Struct), Optional, In] object IgnoreReadOnlyRecommended, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Origin, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Delimiter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Editable, [MarshalAs(UnmanagedType.Struct), Optional, In] object Notify, [MarshalAs(UnmanagedType.Struct), Optional, In] object Converter, [Optional, In, MarshalAs(UnmanagedType.Struct)] object AddToMru, [Optional, MarshalAs(UnmanagedType.Struct), In] object Local, [Optional, In, MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
	}

	/// <summary>
	/// The workbook that Workbooks.Open returns. No member of it is called.
	/// </summary>
	[ComImport, TypeIdentifier, Guid("000208DA-0000-0000-C000-000000000046")]
	public interface Workbook
	{
	}

	[ComImport, TypeIdentifier, Guid("000208D8-0000-0000-C000-000000000046")]
	public interface _Worksheet
	{
		/// <summary>
		/// IndexerName maps C#'s sheet["A1"] or sheet["A1", "C3"] to the host's Range member
		/// (DispId 197). Cell1 is required; Cell2 is optional and, when given, widens the result to
		/// the rectangle between the two cells.
		/// </summary>
		[IndexerName("Range")]
		Range this[[In, MarshalAs(UnmanagedType.Struct)] object Cell1, [MarshalAs(UnmanagedType.Struct), Optional, In] object Cell2]
		{
			[DispId(197)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}

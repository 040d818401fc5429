/*
 * Declares the COM collection that a publication trail returns from its Segments property. It
 * gives a count, indexed access and foreach enumeration over PublicationTrailSegment items. It has
 * no member that adds or removes items.
 */
namespace Inventor
{
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.Guid("86128260-22B9-4841-92C2-977F78B39A96")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.ComImport()]
	public interface PublicationTrailSegments : System.Collections.IEnumerable
	{
		/// <summary>
		/// Lets a caller confirm it holds this collection kind when the object arrived untyped.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706435)]
		Inventor.ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706435)]
			get;
		}

		/// <summary>
		/// Use this to bound index loops, because the valid index range is set by the server.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706438)]
		int Count
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706438)]
			get;
		}

		/// <summary>
		/// DispId 0 makes this the default member, so late-bound callers can index the collection
		/// directly.
		/// </summary>
		[System.Runtime.InteropServices.DispId(0)]
		Inventor.PublicationTrailSegment this[[System.Runtime.InteropServices.In] int Index]
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(0)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// DispId -4 is the standard new-enum member. The custom marshaler wraps the returned
		/// IEnumVARIANT as an IEnumerator so that foreach works. The new keyword hides the
		/// inherited IEnumerable.GetEnumerator behind this marshaled one.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(-4)]
		[System.Runtime.InteropServices.TypeLibFunc(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}
}

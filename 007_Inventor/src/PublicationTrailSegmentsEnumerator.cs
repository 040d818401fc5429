/*
 * Declares the COM collection returned by a tweak's TrailSegments property. It has the same
 * members as PublicationTrailSegments and also yields PublicationTrailSegment items, but it
 * carries its own Guid, so code that handles both must treat them as distinct types.
 */
namespace Inventor
{
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.Guid("91CF45CD-E5CD-47DF-B7AA-ECCA91DC4FA0")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.ComImport()]
	public interface PublicationTrailSegmentsEnumerator : System.Collections.IEnumerable
	{
		/// <summary>
		/// Reports the collection's kind as an ObjectTypeEnum value.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706435)]
		Inventor.ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706435)]
			get;
		}

		/// <summary>
		/// Read-only, and the upper bound for indexed access.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706438)]
		int Count
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706438)]
			get;
		}

		/// <summary>
		/// Default member through DispId 0, returning each item as a typed PublicationTrailSegment.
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
		/// Restricted new-enum member. The marshaler turns the COM enumerator into an IEnumerator,
		/// which is what makes foreach over this collection possible.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(-4)]
		[System.Runtime.InteropServices.TypeLibFunc(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}
}

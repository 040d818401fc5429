/*
 * Declares the COM collection of publication trails. It gives the collection's count, indexed
 * access to each PublicationTrail and foreach enumeration, along with the host application object
 * and the object type. Unlike the single trail, it has no Parent member. Nothing in it creates or
 * removes trails; a trail is removed through its own Delete.
 */
namespace Inventor
{
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.Guid("8EB31EAC-43A6-429E-A06C-7CDC128B4996")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.ComImport()]
	public interface PublicationTrails : System.Collections.IEnumerable
	{
		/// <summary>
		/// Marshaled as IDispatch and surfaced as object, so a cast or late binding is needed.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706433)]
		object Application
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706433)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// Read-only count, used to bound loops over the indexer.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706438)]
		int Count
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706438)]
			get;
		}

		/// <summary>
		/// DispId 0 marks this as the default member. It returns a typed PublicationTrail, and the
		/// server decides which indexes are valid.
		/// </summary>
		[System.Runtime.InteropServices.DispId(0)]
		Inventor.PublicationTrail this[[System.Runtime.InteropServices.In] int Index]
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(0)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Reports what kind of collection this is, which is useful when it was received as a plain
		/// object.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706435)]
		Inventor.ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706435)]
			get;
		}

		/// <summary>
		/// DispId -4 marks the standard enumerator, which is hidden from type browsers by
		/// FRestricted. The custom marshaler adapts the COM IEnumVARIANT so foreach can walk the
		/// trails.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(-4)]
		[System.Runtime.InteropServices.TypeLibFunc(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}
}

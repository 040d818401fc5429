/*
 * Declares the .NET view of a COM dispatch object for one publication trail. Through it a caller
 * can read the trail's origin intent, its owning publication component and its segments, get a
 * reference key, and delete the trail. No member has a managed body: the runtime forwards each
 * call to the COM object through IDispatch, using the DispId on the member. The trail's segments
 * come from the Segments collection, and each segment points back to this trail through its typed
 * Parent. Deleted lets a caller read the object's state after Delete.
 */
namespace Inventor
{
	/// <summary>
	/// FHidden keeps the interface out of type browsers. FDispatchable and InterfaceIsIDispatch
	/// make calls late-bound by DispId rather than by vtable slot, so the DispIds, not the member
	/// order, must match the server.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.Guid("0D1F1D70-2997-462D-90A0-61C5D5E97C85")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.ComImport()]
	public interface PublicationTrail
	{
		/// <summary>
		/// Marshaled as a bare IDispatch, so the caller gets a plain object and must cast it or use
		/// late binding to reach its members.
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
		/// Typed as object because the owner is only known here as IDispatch, and a caller must
		/// cast it before using it.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706434)]
		object Parent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706434)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// Gives the object's kind as an ObjectTypeEnum value, so code that received this trail as
		/// a plain object can check what it holds.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706435)]
		Inventor.ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706435)]
			get;
		}

		/// <summary>
		/// The key is a SAFEARRAY of unsigned bytes passed in and out by reference: the caller
		/// supplies an array variable and reads the filled array back from it. KeyContext is
		/// optional, and C# callers that leave it out send 0.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(2130706454)]
		void GetReferenceKey([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI1)] ref byte[] ReferenceKey, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue((int)0)] int KeyContext);

		/// <summary>
		/// Marshaled as a typed interface, so it arrives as a GeometryIntent with no cast needed.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228225)]
		Inventor.GeometryIntent Origin
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228225)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Returns the owning publication component as a typed interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228226)]
		Inventor.PublicationComponent PublicationComponent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228226)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Entry point to the trail's segments; the returned collection supports Count, indexing
		/// and foreach.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228227)]
		Inventor.PublicationTrailSegments Segments
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228227)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Pairs with the Deleted flag below, which callers can read to check the object after this
		/// call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(134228228)]
		void Delete();

		/// <summary>
		/// Read-only flag, with no setter, so the state can only change through Delete or on the
		/// server side.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228229)]
		bool Deleted
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228229)]
			get;
		}
	}
}

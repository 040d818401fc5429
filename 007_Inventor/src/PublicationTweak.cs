/*
 * Declares the COM dispatch interface for a publication tweak, linking its definition, its trail
 * segments and its tweak paths. Definition is the only member in these interfaces with a setter,
 * so it can be both read and replaced. TrailSegments returns a PublicationTrailSegmentsEnumerator
 * of PublicationTrailSegment objects. Each of those segments names a PublicationTweakPath through
 * its own property, which gives a second route to the paths listed by Paths.
 */
namespace Inventor
{
	/// <summary>
	/// The attributes make every call late-bound through IDispatch by DispId.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.Guid("87A90F35-C48D-4BBB-A865-5EBBC267CBC3")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.ComImport()]
	public interface PublicationTweak
	{
		/// <summary>
		/// Returns the application object untyped, as IDispatch.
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
		/// Typed as object because the owner is only known here as IDispatch; cast it before use.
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
		/// Lets callers check the object's kind before casting a plain object to this interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706435)]
		Inventor.ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706435)]
			get;
		}

		/// <summary>
		/// The key is an in/out SAFEARRAY of bytes: pass an array variable by ref and read the
		/// result back from it. When KeyContext is left out, 0 is sent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(2130706454)]
		void GetReferenceKey([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_UI1)] ref byte[] ReferenceKey, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue((int)0)] int KeyContext);

		/// <summary>
		/// Removes the tweak on the server side.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(134222081)]
		void Delete();

		/// <summary>
		/// Read-write property; getter and setter share the same DispId, and dispatch tells them
		/// apart by call kind.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134222082)]
		Inventor.PublicationTweakDefinition Definition
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134222082)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
			// The value is passed in only, as a typed interface pointer, so nothing is copied back
			// to the caller.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134222082)]
			[param: System.Runtime.InteropServices.In]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Returns the enumerator collection type, not PublicationTrailSegments, even though both
		/// hold the same item type.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134222084)]
		Inventor.PublicationTrailSegmentsEnumerator TrailSegments
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134222084)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// This DispId is lower than the one on TrailSegments above it, but dispatch uses the
		/// number, so the order in the source has no effect.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134222083)]
		Inventor.PublicationTweakPaths Paths
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134222083)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}
	}
}

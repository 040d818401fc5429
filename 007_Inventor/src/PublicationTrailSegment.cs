/*
 * Declares the COM dispatch interface for one segment of a publication trail. A segment is reached
 * through a trail's Segments collection or through a tweak's TrailSegments. Its read-only
 * properties expose the segment's geometry, origin intent, visibility and associated tweak path,
 * and Delete removes it. Unlike the trail, its Parent is typed as PublicationTrail, so moving up
 * to the owning trail needs no cast.
 */
namespace Inventor
{
	/// <summary>
	/// The Guid is the interface identity the runtime queries on the COM object, so it must stay
	/// unchanged for casts to this interface to work.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.Guid("98BDC540-5F67-4A23-87E8-EC2072999157")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.ComImport()]
	public interface PublicationTrailSegment
	{
		/// <summary>
		/// Marshaled as IDispatch and surfaced as object, so a cast is needed to use it.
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
		/// Marshaled as a typed interface, so the result is a PublicationTrail ready to use.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706434)]
		Inventor.PublicationTrail Parent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706434)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Identifies the object's kind, which helps when a segment has been passed around as a
		/// plain object.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2130706435)]
		Inventor.ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(2130706435)]
			get;
		}

		/// <summary>
		/// Returns the PublicationTweakPath linked to this segment; PublicationTweak.Paths lists
		/// paths from the tweak's side.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228993)]
		Inventor.PublicationTweakPath PublicationTweakPath
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228993)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Removal goes through the segment itself, because its collections have no remove member.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(134228994)]
		void Delete();

		/// <summary>
		/// Comes back as an untyped IDispatch object, so the caller must test or cast it to a
		/// concrete geometry interface before use.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228995)]
		object Geometry
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228995)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// Typed GeometryIntent, unlike Geometry above, so no cast is needed.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228996)]
		Inventor.GeometryIntent Origin
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228996)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Getter only, so visibility cannot be changed through this interface.
		/// </summary>
		[System.Runtime.InteropServices.DispId(134228997)]
		bool Visible
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(134228997)]
			get;
		}
	}
}

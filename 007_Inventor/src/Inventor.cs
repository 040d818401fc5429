/*
 * Declares late-bound COM dispatch interfaces for 3D sketch constraint objects that belong to a
 * Sketch3D and reference either a SketchLine3D (through Line) or a SketchEntity3D (through
 * Entity), alongside Proxy variants of some of them. Every member is reached through IDispatch by
 * its DispId, so the numbers, not member order or names, decide which remote property or method
 * runs. The common members (Type, Application, Parent, Delete, AttributeSets, GetReferenceKey,
 * Deletable) carry the same DispIds in every interface here. Each Proxy adds NativeObject, which
 * returns the matching non-proxy interface, and ContainingOccurrence. Nothing is stored on the
 * managed side; every get or call goes to the COM object behind the runtime callable wrapper.
 */
namespace Inventor
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// ComImport with this Guid makes the interface a wrapper over an existing COM interface rather
	/// than something managed code implements. Casting a COM object to it queries for this IID, so
	/// the Guid must match the type library or the cast throws InvalidCastException.
	/// InterfaceIsIDispatch routes calls through IDispatch::Invoke with the DispIds below, so
	/// adding or reordering members here does not shift which member any call reaches.
	/// </summary>
	[ComImport()]
	[Guid("071F1650-979B-4FFC-9027-D6E15E251C99")]
	[TypeLibType(((short)(TypeLibTypeFlags.FDispatchable)))]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ParallelToXAxisConstraint3DProxy
	{
		/// <summary>
		/// The enum value comes back as the enum's underlying integer. Callers can branch on an
		/// object's kind with it, without trying a cast to each interface in turn.
		/// </summary>
		[DispId(2130706435)]
		ObjectTypeEnum Type
		{
			// These MethodImpl flags mark the accessor as having no managed body; the runtime's
			// COM interop supplies it. The DispId repeated on the accessor matches the property's
			// DispId, so the getter reaches the same dispatch member.
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(2130706435)]
			get;
		}

		/// <summary>
		/// Typed as plain object and marshaled as IDispatch, so the caller gets a late-bound
		/// reference with no static type. It must be cast to a declared interface or used through
		/// dynamic before its members can be called.
		/// </summary>
		[DispId(2130706433)]
		object Application
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[DispId(2130706433)]
			get;
		}

		/// <summary>
		/// Marshaled as an interface pointer and wrapped directly as Sketch3D, so moving from the
		/// constraint to its owning 3D sketch needs no extra cast.
		/// </summary>
		[DispId(2130706434)]
		Sketch3D Parent
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706434)]
			get;
		}

		/// <summary>
		/// Takes no arguments and returns nothing. Deletable is exposed as a separate dispatch
		/// member, so callers can read it before deciding whether to call Delete.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(83941633)]
		void Delete();

		/// <summary>
		/// Marshaled as an interface pointer, so the returned wrapper is already typed as
		/// AttributeSets rather than as a bare object.
		/// </summary>
		[DispId(2130706452)]
		AttributeSets AttributeSets
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706452)]
			get;
		}

		/// <summary>
		/// The key travels both ways as a SAFEARRAY of unsigned bytes. With ref plus In and Out,
		/// the caller's array is marshaled in and the variable is then set to the array returned by
		/// the COM side. Read the variable after the call rather than relying on the original array
		/// object being filled in place. KeyContext is an optional C# parameter, so its default of
		/// 0 is compiled into every call site that omits it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(2130706454)]
		void GetReferenceKey([In(), Out()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In()] int KeyContext = 0);

		/// <summary>
		/// A read-only bool that is fetched from the COM object on each access, so it can change
		/// between reads as the document changes.
		/// </summary>
		[DispId(83941634)]
		bool Deletable
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(83941634)]
			get;
		}

		/// <summary>
		/// Returns the referenced sketch line already typed as SketchLine3D. Its DispId differs
		/// from the Line property on ParallelToYAxisConstraint3D, so the two are distinct dispatch
		/// members despite sharing a name and type.
		/// </summary>
		[DispId(84059905)]
		SketchLine3D Line
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(84059905)]
			get;
		}

		/// <summary>
		/// Returns the non-proxy ParallelToXAxisConstraint3D interface for the object this proxy
		/// stands for. NativeObject and ContainingOccurrence use the same DispIds in every Proxy
		/// interface here, so only the declared return type tells them apart.
		/// </summary>
		[DispId(67114033)]
		ParallelToXAxisConstraint3D NativeObject
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(67114033)]
			get;
		}

		/// <summary>
		/// Returns a ComponentOccurrence wrapper. Together with NativeObject, it ties the proxy
		/// both to an underlying constraint and to an occurrence.
		/// </summary>
		[DispId(67114035)]
		ComponentOccurrence ContainingOccurrence
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(67114035)]
			get;
		}
	}

	/// <summary>
	/// Non-proxy XY-plane interface. It shares the common members and their DispIds with its proxy
	/// below, but it has no NativeObject or ContainingOccurrence, so code holding only this type
	/// cannot reach an occurrence through it. ParallelToXYPlaneConstraint3DProxy.NativeObject
	/// returns this type.
	/// </summary>
	[ComImport()]
	[Guid("879211BF-E1DA-4EC6-BB14-35A030C132E7")]
	[TypeLibType(((short)(TypeLibTypeFlags.FDispatchable)))]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ParallelToXYPlaneConstraint3D
	{
		[DispId(2130706435)]
		ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(2130706435)]
			get;
		}

		[DispId(2130706433)]
		object Application
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[DispId(2130706433)]
			get;
		}

		[DispId(2130706434)]
		Sketch3D Parent
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706434)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(83941633)]
		void Delete();

		[DispId(2130706452)]
		AttributeSets AttributeSets
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706452)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(2130706454)]
		void GetReferenceKey([In(), Out()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In()] int KeyContext = 0);

		[DispId(83941634)]
		bool Deletable
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(83941634)]
			get;
		}

		/// <summary>
		/// Typed as the general SketchEntity3D rather than SketchLine3D, so the referenced item may
		/// need a cast to a more specific sketch interface before its type-specific members can be
		/// used.
		/// </summary>
		[DispId(84060673)]
		SketchEntity3D Entity
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(84060673)]
			get;
		}
	}

	/// <summary>
	/// Proxy for the XY-plane constraint. Its Guid differs from the non-proxy's, so a COM object
	/// that answers one cast need not answer the other. Code that may receive either type should
	/// test with is or as.
	/// </summary>
	[ComImport()]
	[Guid("5224F310-1B50-480C-BDB7-DFF90F6068D9")]
	[TypeLibType(((short)(TypeLibTypeFlags.FDispatchable)))]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ParallelToXYPlaneConstraint3DProxy
	{
		[DispId(2130706435)]
		ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(2130706435)]
			get;
		}

		[DispId(2130706433)]
		object Application
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[DispId(2130706433)]
			get;
		}

		[DispId(2130706434)]
		Sketch3D Parent
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706434)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(83941633)]
		void Delete();

		[DispId(2130706452)]
		AttributeSets AttributeSets
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706452)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(2130706454)]
		void GetReferenceKey([In(), Out()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In()] int KeyContext = 0);

		[DispId(83941634)]
		bool Deletable
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(83941634)]
			get;
		}

		/// <summary>
		/// Uses the same DispId as ParallelToXYPlaneConstraint3D.Entity, so both interfaces invoke
		/// the same dispatch member by number.
		/// </summary>
		[DispId(84060673)]
		SketchEntity3D Entity
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(84060673)]
			get;
		}

		/// <summary>
		/// Returns the ParallelToXYPlaneConstraint3D interface declared above. This lets code step
		/// from the proxy to the non-proxy wrapper and use the members declared there.
		/// </summary>
		[DispId(67114033)]
		ParallelToXYPlaneConstraint3D NativeObject
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(67114033)]
			get;
		}

		[DispId(67114035)]
		ComponentOccurrence ContainingOccurrence
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(67114035)]
			get;
		}
	}

	/// <summary>
	/// Mirrors the XY-plane interface member for member. Only the Guid and the Entity DispId
	/// differ, so declarations copied between the two must have those values changed, or casts and
	/// Entity reads would reach the wrong interface or member.
	/// </summary>
	[ComImport()]
	[Guid("005E9B5E-B6E5-4670-97C6-0A6EA4B6CE2D")]
	[TypeLibType(((short)(TypeLibTypeFlags.FDispatchable)))]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ParallelToXZPlaneConstraint3D
	{
		[DispId(2130706435)]
		ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(2130706435)]
			get;
		}

		[DispId(2130706433)]
		object Application
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[DispId(2130706433)]
			get;
		}

		[DispId(2130706434)]
		Sketch3D Parent
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706434)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(83941633)]
		void Delete();

		[DispId(2130706452)]
		AttributeSets AttributeSets
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706452)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(2130706454)]
		void GetReferenceKey([In(), Out()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In()] int KeyContext = 0);

		[DispId(83941634)]
		bool Deletable
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(83941634)]
			get;
		}

		/// <summary>
		/// This DispId is specific to the XZ-plane interfaces and is shared with
		/// ParallelToXZPlaneConstraint3DProxy.Entity.
		/// </summary>
		[DispId(84061185)]
		SketchEntity3D Entity
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(84061185)]
			get;
		}
	}

	/// <summary>
	/// Proxy for the XZ-plane constraint, laid out like ParallelToXYPlaneConstraint3DProxy. It
	/// differs only in its Guid, its Entity DispId and the return type of NativeObject.
	/// </summary>
	[ComImport()]
	[Guid("205C7990-C5B5-4FE2-BE5C-D5CAC441BF9C")]
	[TypeLibType(((short)(TypeLibTypeFlags.FDispatchable)))]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ParallelToXZPlaneConstraint3DProxy
	{
		[DispId(2130706435)]
		ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(2130706435)]
			get;
		}

		[DispId(2130706433)]
		object Application
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[DispId(2130706433)]
			get;
		}

		[DispId(2130706434)]
		Sketch3D Parent
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706434)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(83941633)]
		void Delete();

		[DispId(2130706452)]
		AttributeSets AttributeSets
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706452)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(2130706454)]
		void GetReferenceKey([In(), Out()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In()] int KeyContext = 0);

		[DispId(83941634)]
		bool Deletable
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(83941634)]
			get;
		}

		[DispId(84061185)]
		SketchEntity3D Entity
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(84061185)]
			get;
		}

		/// <summary>
		/// Typed as ParallelToXZPlaneConstraint3D. The DispId is the same as in the other proxies,
		/// so the declared return type alone decides which wrapper the caller receives.
		/// </summary>
		[DispId(67114033)]
		ParallelToXZPlaneConstraint3D NativeObject
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(67114033)]
			get;
		}

		[DispId(67114035)]
		ComponentOccurrence ContainingOccurrence
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(67114035)]
			get;
		}
	}

	/// <summary>
	/// Y-axis interface without proxy members. Like ParallelToXYPlaneConstraint3D, it lacks
	/// NativeObject and ContainingOccurrence, and it exposes its geometry through Line rather than
	/// Entity.
	/// </summary>
	[ComImport()]
	[Guid("76FE6138-9B22-40E6-AE41-98AE40609A45")]
	[TypeLibType(((short)(TypeLibTypeFlags.FDispatchable)))]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ParallelToYAxisConstraint3D
	{
		[DispId(2130706435)]
		ObjectTypeEnum Type
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(2130706435)]
			get;
		}

		[DispId(2130706433)]
		object Application
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[DispId(2130706433)]
			get;
		}

		[DispId(2130706434)]
		Sketch3D Parent
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706434)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(83941633)]
		void Delete();

		[DispId(2130706452)]
		AttributeSets AttributeSets
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(2130706452)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[DispId(2130706454)]
		void GetReferenceKey([In(), Out()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In()] int KeyContext = 0);

		[DispId(83941634)]
		bool Deletable
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[DispId(83941634)]
			get;
		}

		/// <summary>
		/// Typed SketchLine3D, so unlike the Entity properties above, the result can be used as a
		/// 3D sketch line without a cast. The DispId differs from the X-axis proxy's Line, so the
		/// two are separate dispatch members.
		/// </summary>
		[DispId(84060161)]
		SketchLine3D Line
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(84060161)]
			get;
		}
	}
}

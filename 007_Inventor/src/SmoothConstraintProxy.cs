using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using stdole;

namespace Inventor
{
    /// <summary>
    /// This interface is a 'dispinterface'.
    /// </summary>
    [ComImport, GuidAttribute("22324A8F-65DF-48BC-84CD-8A3B457B6A6E")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    public interface SmoothConstraintProxy
    {
        #region Property: Type
        /// <summary>
        ///  Returns the type attribute. 
        /// </summary>
        [DispId(2130706435)]
        Inventor.ObjectTypeEnum Type
        {
            // Every member shared with SmoothConstraint keeps the same DispId, so code that calls
            // members by number treats the proxy and the native constraint alike.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706435)]
            get;
        }
        #endregion
        #region Property: Application
        /// <summary>
        ///  Returns the current Inventor application. 
        /// </summary>
        [DispId(2130706433)]
        object Application
        {
            // This is marshaled as IDispatch, so callers cast the late-bound result to the
            // application interface they use.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706433)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        #endregion
        #region Property: Parent
        /// <summary>
        ///  Returns the parent object of this object. 
        /// </summary>
        [DispId(2130706434)]
        Inventor.Sketch Parent
        {
            // Interface marshaling hands back a typed Sketch, so the owner can be used without a
            // late-bound call.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706434)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion
        #region Method: Delete
        /// <summary>
        ///  A method to delete the sketch object. 
        /// </summary>
        [DispId(83907585)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Delete() ;
        #endregion
        #region Property: AttributeSets
        /// <summary>
        ///  Returns the collection of client attribute sets defined for the current object. 
        /// </summary>
        [DispId(2130706452)]
        Inventor.AttributeSets AttributeSets
        {
            // These attribute sets are read through the proxy. Reading them from NativeObject is a
            // separate call through a different interface.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706452)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion
        #region Method: GetReferenceKey
        /// <summary>
        ///  Returns a key for this object in the specified context. 
        /// </summary>
        [DispId(2130706454)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void GetReferenceKey([In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In, Optional, DefaultParameterValue((int)0)] int KeyContext) ;
        #endregion
        #region Property: Deletable
        /// <summary>
        ///  Returns whether the sketch object can be removed from the document. 
        /// </summary>
        [DispId(83907586)]
        bool Deletable
        {
            // As on SmoothConstraint, this only reports a flag. Delete is a separate call with its
            // own DispId.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(83907586)]
            get;
        }
        #endregion
        #region Property: EntityOne
        /// <summary>
        ///  Returns the first entity of the smooth constraint. 
        /// </summary>
        [DispId(83973377)]
        Inventor.SketchEntity EntityOne
        {
            // DispId 83973377 matches EntityOne on SmoothConstraint. EntityTwo differs only by
            // ending in 8, so the order of the two entities is kept the same.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(83973377)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion
        #region Property: EntityTwo
        /// <summary>
        ///  Returns the second entity of the smooth constraint. 
        /// </summary>
        [DispId(83973378)]
        Inventor.SketchEntity EntityTwo
        {
            // This is typed as SketchEntity, so callers cast or check the type before using
            // members of a specific curve.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(83973378)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion
        #region Property: NativeObject
        /// <summary>
        ///  Returns the object from the object model that is represented by this proxy. 
        /// </summary>
        [DispId(67114033)]
        Inventor.SmoothConstraint NativeObject
        {
            // This is the way from the proxy to the SmoothConstraint it represents. The result is
            // marshaled as a typed interface, not a late-bound object.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(67114033)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion
        #region Property: ContainingOccurrence
        /// <summary>
        ///  Returns the component occurrence access path that should be used to access this proxy. 
        /// </summary>
        [DispId(67114035)]
        Inventor.ComponentOccurrence ContainingOccurrence
        {
            // Together with NativeObject, this is what the proxy adds over SmoothConstraint: the
            // occurrence path to use and the constraint it leads to.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(67114035)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion
    }
}

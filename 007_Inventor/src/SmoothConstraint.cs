using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using stdole;

namespace Inventor
{
    /// <summary>
    ///  <p>This interface is a 'dispinterface'.
    ///  </p>
    /// </summary>
    [
    System.Runtime.InteropServices.ComImport,
    System.Runtime.InteropServices.GuidAttribute("8FFF6DFE-F659-4C77-81E5-DD9B70A37D90"),
    System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable),
    System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)
    ]
    public interface SmoothConstraint
    {
        #region Property: Type

        /// <summary>
        /// <p>Returns the type attribute.</p>
        /// </summary>
        [DispId(2130706435)]
        Inventor.ObjectTypeEnum Type
        {
            // The getter repeats the property's DispId because calls on this dispinterface go
            // through IDispatch by that number. It must match the application's type library, or
            // another member runs or the call fails.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706435)]
            get;
        }
        #endregion

        #region Property: Application

        /// <summary>
        /// <p>Returns the current Inventor application.</p>
        /// </summary>
        [DispId(2130706433)]
        object Application
        {
            // This is marshaled as IDispatch, so callers get a late-bound object and must cast it
            // to the application interface they expect.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706433)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        #endregion

        #region Property: Parent

        /// <summary>
        /// <p>Returns the parent object of this object.</p>
        /// </summary>
        [DispId(2130706434)]
        Inventor.Sketch Parent
        {
            // Interface marshaling returns the owning sketch as a typed wrapper, so its members
            // can be called without late binding.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706434)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion

        #region Method: Delete

        /// <summary>
        /// <p>A method to delete the sketch object.</p>
        /// </summary>
        [DispId(83907585)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Delete();
        #endregion

        #region Property: AttributeSets

        /// <summary>
        /// <p>Returns the collection of client attribute sets defined for the current object.</p>
        /// </summary>
        [DispId(2130706452)]
        Inventor.AttributeSets AttributeSets
        {
            // This uses the same DispId as on SmoothConstraintProxy, so a call made by number
            // works on either object.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2130706452)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion

        #region Method: GetReferenceKey

        /// <summary>
        /// <p>Returns a key for this object in the specified context.</p>
        /// </summary>
        [DispId(2130706454)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void GetReferenceKey([In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)] ref byte[] ReferenceKey, [In, Optional, DefaultParameterValue((int)0)] int KeyContext) ;
        #endregion

        #region Property: Deletable

        /// <summary>
        /// <p>Returns whether the sketch object can be removed from the document.</p>
        /// </summary>
        [DispId(83907586)]
        bool Deletable
        {
            // Check this before calling Delete. The flag and the delete are separate calls with
            // different DispIds.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(83907586)]
            get;
        }
        #endregion

        #region Property: EntityOne

        /// <summary>
        /// <p>Returns the first entity of the smooth constraint.</p>
        /// </summary>
        [DispId(83973377)]
        Inventor.SketchEntity EntityOne
        {
            // EntityOne and EntityTwo differ only in DispId, 83973377 versus 83973378. Swapping
            // them would swap which curve a caller reads.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(83973377)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion

        #region Property: EntityTwo

        /// <summary>
        /// <p>Returns the second entity of the smooth constraint.</p>
        /// </summary>
        [DispId(83973378)]
        Inventor.SketchEntity EntityTwo
        {
            // This is typed as SketchEntity rather than a specific curve interface, so callers
            // cast or check the type before using curve members.
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(83973378)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        #endregion
    }
}

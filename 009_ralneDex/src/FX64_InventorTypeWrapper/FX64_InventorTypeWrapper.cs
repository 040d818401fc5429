/*
 * Lets Inventor faces and component occurrences, which are live COM objects, pass through .NET
 * serialization as a reference key plus a key context saved from the active document's
 * ReferenceKeyManager. The wrapper classes keep the live object in a non-serialized field and the
 * two byte arrays in serialized ones. Setting the object computes the arrays, and reading it or
 * finishing deserialization binds the arrays back to an object in whatever document is active at
 * that moment. The surrogate selector instead lets the raw Inventor types be serialized directly
 * through the two surrogate classes. FX64_String carries a plain name through the same
 * FX64_IInventorReference interface.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Inventor;

namespace ralneDex.FX64_InventorTypeWrapper 
{
    //FX64_InventorTypeWrapper

    //Die Wrapper-Klassen sind Container für nicht serialisierbare Inventor-Objekte.
     
    /// <summary>
    /// Ein abgeleiteter Selector für die Serialisierung und Deserialisierung von Inventor-Objekten.
    /// Registriert die Surrogates für FaceProxy und ComponentOccurrence.
    /// </summary>
    class FX64_InventorTypeSurrogateSelector : System.Runtime.Serialization.SurrogateSelector
    {
        /// <summary>
        /// Both surrogates are registered for every streaming context state, so they apply under
        /// any context; a formatter uses them only when this selector is assigned to it.
        /// </summary>
        public FX64_InventorTypeSurrogateSelector()
        {
            AddSurrogate(typeof(Inventor.FaceProxy), new StreamingContext(StreamingContextStates.All), new InventorFaceProxySerializationSurrogate());
            AddSurrogate(typeof(Inventor.ComponentOccurrence), new StreamingContext(StreamingContextStates.All), new InventorComponentOccurrenceSerializationSurrogate() );
        }
    }

    /// <summary>
    /// Only ReferenceKey and ContextData are stored. After deserialization the face is rebound in
    /// OnDeserialization, or later on the first read of InventorFaceProxy.
    /// </summary>
    [Serializable]
    public class FX64_FaceProxy : ISerializable, FX64_IInventorReference, IDeserializationCallback
    {
        #region private members

        //the inventor object
        [NonSerialized()]
        private Inventor.FaceProxy _inventorFaceProxy = null;

        //key and context array for specifying the computational node of the inventor object within the inventor object tree of a document
        private byte[] _referenceKey = null;
        private byte[] _contextData = null;
        #endregion

        #region public properties

        [XmlIgnore]
        public Inventor.FaceProxy InventorFaceProxy
        {
            get
            {
                // Binding is lazy and is tried again on every read while it yields null, for
                // example when no document is active or the arrays are empty.
                if (_inventorFaceProxy == null)
                {
                    _inventorFaceProxy = GetObjectFromKey(ReferenceKey, ContextData);
                }
                return _inventorFaceProxy;
            }
            set
            {
                _inventorFaceProxy = value;
                // The arrays are recomputed on each assignment, so a later serialization stores
                // the key of the new face.
                GetReferenceKey(_inventorFaceProxy, out _referenceKey, out _contextData);
            }
        }

        /// <summary>
        /// Setting the arrays directly does not clear a face that is already bound, so the getter
        /// keeps returning that face.
        /// </summary>
        public byte[] ReferenceKey
        {
            set { _referenceKey = value; }
            get { return _referenceKey; }
        }

        public byte[] ContextData
        {
            set { _contextData = value; }
            get { return _contextData; }
        }
        #endregion
        #region construcors
        /// <summary>
        /// Leaves both arrays null, so the face reads as null until a face or the keys are
        /// assigned.
        /// </summary>
        public FX64_FaceProxy()
        {
        }

        public FX64_FaceProxy(Inventor.FaceProxy InventorFaceProxy)
        {
            this.InventorFaceProxy = InventorFaceProxy;
        }
        #endregion

        #region internal functions
        /// <summary>
        /// Creates a new key context in the active document, writes the face's key into it and
        /// saves the context as bytes. Both outputs start as empty arrays and are filled by
        /// Inventor through ref, and exceptions from these calls reach the caller.
        /// </summary>
        internal static void GetReferenceKey(Inventor.FaceProxy InventorFaceProxy, out byte[] ReferenceKey, out byte[] ContextData)
        {
            ReferenceKey = new byte[0];
            ContextData = new byte[0];
            int invIOcontext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.CreateKeyContext();
            InventorFaceProxy.GetReferenceKey(ref ReferenceKey, invIOcontext);
            FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.SaveContextToArray(invIOcontext, ref ContextData);
        }

        internal Inventor.FaceProxy GetObjectFromKey(byte[] ReferenceKey, byte[] ContextData)
        {
            // A null document or a null or empty array yields null without calling Inventor.
            if (FX64_Utility.InvApp.ActiveDocument != null && ReferenceKey != null && ReferenceKey.Length > 0 && ContextData != null && ContextData.Length > 0)
            {
                int invIOcontext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.LoadContextFromArray(ref ContextData);
                object boundObject = null;
                object inventorObject = null;
                try
                {
                    // A failed bind is logged and turned into a null result.
                    inventorObject = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.BindKeyToObject(ref ReferenceKey, invIOcontext, out boundObject);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                    inventorObject = null;
                }
                // The cast yields null if the key binds to something that is not a face proxy.
                return inventorObject as Inventor.FaceProxy;
            }
            else
            {
                return null;
            }
        }
        #endregion

        //"Deserialisierungskonstruktor für das ISerializable Interface"
        public FX64_FaceProxy(SerializationInfo info, StreamingContext context)
        {
            // The names must match those written in GetObjectData; the live face is restored in
            // OnDeserialization, not here.
            ReferenceKey = (byte[])info.GetValue("ReferenceKey", typeof(byte[]));
            ContextData = (byte[])info.GetValue("ContextData", typeof(byte[]));
        }

        #region ISerializable Members
        /// <summary>
        /// Writes only the two arrays, which are null if neither a face nor keys were ever
        /// assigned.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
             info.AddValue("ReferenceKey", ReferenceKey);
             info.AddValue("ContextData", ContextData);
        }

        #endregion

        #region FX64_IInventorReference Members

        /// <summary>
        /// This explicit interface member triggers the same lazy binding as the public property.
        /// </summary>
        object FX64_IInventorReference.InventorObject
        {
            get { return this.InventorFaceProxy; }
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// Runs after the whole object graph is deserialized; an error is logged and leaves the
        /// face unbound, so the getter tries again on its next read.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            try
            {
	            _inventorFaceProxy = GetObjectFromKey(ReferenceKey, ContextData);
            }
            catch (Exception exp)
            {
                FX64_Utility.LogException(exp);
                _inventorFaceProxy = null;
            }
        }
        #endregion
    }



    
    /// <summary>
    /// Follows the same key-and-context scheme as FX64_FaceProxy, for a component occurrence.
    /// </summary>
    [Serializable]
    public class FX64_ComponentOccurrence : ISerializable, FX64_IInventorReference, IDeserializationCallback
    {
        #region private members

        [NonSerialized()]
        private Inventor.ComponentOccurrence _inventorComponentOccurrence = null;

        private byte[] _referenceKey = null;
        private byte[] _contextData = null;
        #endregion

        #region public members

        [XmlIgnore]
        public Inventor.ComponentOccurrence InventorComponentOccurrence
        {
            get
            {
                // Binding is lazy and is tried again while it yields null, as for faces.
                if (_inventorComponentOccurrence == null)
                {
                    _inventorComponentOccurrence = GetObjectFromKey(ReferenceKey, ContextData);
                }
                return _inventorComponentOccurrence;
            }
            set
            {
                _inventorComponentOccurrence = value;

                // Recomputes both arrays, so a later serialization stores the key of the new
                // occurrence.
                GetReferenceKey(_inventorComponentOccurrence, out _referenceKey, out _contextData);

            }
        }

        public byte[] ReferenceKey
        {
            set { _referenceKey = value; }
            get { return _referenceKey; }
        }

        public byte[] ContextData
        {
            set { _contextData = value; }
            get { return _contextData; }
        }
        #endregion

        #region constructors
        public FX64_ComponentOccurrence()
        {
        }

        public FX64_ComponentOccurrence(Inventor.ComponentOccurrence InventorComponentOccurrence)
        {
            this.InventorComponentOccurrence = InventorComponentOccurrence;
        }
        #endregion

        #region internal functions
        /// <summary>
        /// A failure of GetReferenceKey is logged, and the context is still saved. ReferenceKey
        /// then stays empty, so GetObjectFromKey later returns null instead of binding.
        /// </summary>
        internal static void GetReferenceKey(Inventor.ComponentOccurrence InventorFaceProxy, out byte[] ReferenceKey, out byte[] ContextData)
        {
            ReferenceKey = new byte[0];
            ContextData = new byte[0];
            
            int invIOcontext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.CreateKeyContext();
            try
            {
                InventorFaceProxy.GetReferenceKey(ref ReferenceKey, invIOcontext);
            }
            catch(Exception exp) 
            {
                FX64_Utility.LogException(exp);
            }
            FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.SaveContextToArray(invIOcontext, ref ContextData);
        }

        internal Inventor.ComponentOccurrence GetObjectFromKey(byte[] ReferenceKey, byte[] ContextData)
        {
            // A null document or a null or empty array yields null without calling Inventor.
            if (FX64_Utility.InvApp.ActiveDocument != null && ReferenceKey != null && ReferenceKey.Length > 0 && ContextData != null && ContextData.Length > 0)
            {
                int invIOcontext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.LoadContextFromArray(ref ContextData);
                object boundObject = null;
                object inventorObject = null;
                try
                {
                    inventorObject = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.BindKeyToObject(ref ReferenceKey, invIOcontext, out boundObject);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                    inventorObject = null;
                }
                // A failed bind has already become null; the cast also yields null for an object
                // that is not an occurrence.
                return inventorObject as Inventor.ComponentOccurrence;
            }
            else
            {
                return null;
            }
        }
        #endregion
        //"Deserialisierungskonstruktor für das ISerializable Interface"
        public FX64_ComponentOccurrence(SerializationInfo info, StreamingContext context)
        {
            // The names must match those in GetObjectData; the occurrence itself is bound in
            // OnDeserialization.
            ReferenceKey = (byte[])info.GetValue("ReferenceKey", typeof(byte[]));
            ContextData = (byte[])info.GetValue("ContextData", typeof(byte[]));
        }

        #region ISerializable Members
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ReferenceKey", ReferenceKey);
            info.AddValue("ContextData", ContextData);
        }
        #endregion

        #region FX64_IInventorReference Members

        /// <summary>
        /// This explicit interface member triggers the same lazy binding as the public property.
        /// </summary>
        object FX64_IInventorReference.InventorObject
        {
            get { return this.InventorComponentOccurrence; }
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// An error is logged and leaves the occurrence unbound, so the getter tries again on its
        /// next read.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            try
            {
                _inventorComponentOccurrence = GetObjectFromKey(ReferenceKey, ContextData);
            }
            catch (Exception exp)
            {
                FX64_Utility.LogException(exp);
                _inventorComponentOccurrence = null;
            }
        }
        #endregion
    }

    #region FX64_String

    /// <summary>
    /// Its InventorObject is the stored name string itself, so it needs no key handling to
    /// serialize.
    /// </summary>
    [Serializable]
    public class FX64_String : FX64_IInventorReference
    {
        /// <summary>
        /// Starts as an empty string, so InventorObject is never null unless null is assigned.
        /// </summary>
        private string _itemName = "";
        public string ItemName
        {
            set { _itemName = value; }
            get { return _itemName; }
        }

        public FX64_String()
        {
        }

        public FX64_String(string argItemName)
        {
            ItemName = argItemName;
        }

        #region FX64_IInventorReference Members

        public object InventorObject
        {
            get { return _itemName; }
        }

        #endregion
    }

    #endregion
   
}

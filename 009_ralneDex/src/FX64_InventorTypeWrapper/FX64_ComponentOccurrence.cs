using System;
using System.Linq;
using Inventor;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace ralneDex.FX64_InventorTypeWrapper
{
    /// <summary>
    /// Stores an Inventor ComponentOccurrence as a reference key plus its key context so it can be
    /// saved. The live COM object is never written and is rebound from the two arrays.
    /// </summary>
    [Serializable()]
    public class FX64_ComponentOccurrence : ISerializable , FX64_IInventorReference, IDeserializationCallback
    {
        /// <summary>
        /// Byte Array Information Reference Key of the ComponentOccurrence
        /// </summary>
        private byte[] _referenceKey;
        /// <summary>
        /// Byte Array Information Context Key of the ComponentOccurrence
        /// </summary>
        private byte[] _contextData;

        /// <summary>
        /// Only the byte arrays go into the stream, because GetObjectData writes nothing else. This
        /// cache is rebuilt after loading.
        /// </summary>
        [NonSerialized()]
        private ComponentOccurrence _inventorComponentOccurrence = null;
        /// <summary>
        /// Link to the associated InventorComponentOccurrence Object
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public ComponentOccurrence InventorComponentOccurrence
        {
            get
            {
                // A failed bind leaves the cache null, so every read tries to bind again.
                if (_inventorComponentOccurrence == null)
                {
                    _inventorComponentOccurrence = GetObjectFromKey(ReferenceKey, ContextData);
                }
                return _inventorComponentOccurrence;
            }
            set
            {
                // Setting the occurrence recomputes both arrays so they always describe it. A null
                // value leaves ReferenceKey empty while ContextData is still filled, and that pair
                // binds to nothing.
                _inventorComponentOccurrence = value;
                GetReferenceKey(_inventorComponentOccurrence, out _referenceKey, out _contextData);
            }
        }
        /// <summary>
        /// Returns the FX64 Object Reference Key for this object.
        /// </summary>
        public byte[] ReferenceKey {
            get
            {
                return _referenceKey;
            }
            set
            {
                // Setting the keys directly does not clear the cached occurrence, so the getter
                // keeps returning the old object until the cache is null.
                _referenceKey = value;
            }
        }
        /// <summary>
        /// Returns the FX64 Object Context Data for this object.
        /// </summary>
        public byte[] ContextData {
            get
            {
                return _contextData;
            }
            set
            {
                _contextData = value;
            }
        }

        /// <summary>
        /// Indication of if it has a proper InventorComponentOccurrence that is connected for use in the inventor Global and Assembly Order Storage
        /// </summary>
        /// <param name="InventorFaceProxy">InventorComponentOccurrence Object</param>
        /// <param name="ReferenceKey">ByteArray reference link to the ComponentOccurrence corresponding to the ReferenceKeyManager in Inventor</param>
        /// <param name="ContextData">ByteArray reference link to the ComponentOccurrence corresponding to the ReferenceKeyManager Context in Inventor</param>
        internal static void GetReferenceKey(ComponentOccurrence InventorFaceProxy, out byte[] ReferenceKey, out byte[] ContextData)
        {
            // Out parameters must be assigned, so these empty arrays are what callers get if the
            // key cannot be read.
            ReferenceKey = new byte[0];
            ContextData = new byte[0];
            // Needs an active document, because ActiveDocument is used here without a null check.
            int TestContext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.CreateKeyContext();

            // A failure reading the key is swallowed here. It leaves an empty ReferenceKey, which
            // GetObjectFromKey treats as unbound.
            try
            {
                InventorFaceProxy.GetReferenceKey(ref ReferenceKey, TestContext);
            }
            catch
            {

            }
            // The key is later bound against the context loaded from these bytes, so the two
            // arrays must be kept and restored as a pair.
            FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.SaveContextToArray(TestContext, ref ContextData);
        }

        /// <summary>
        /// Updates the InventorComponentOccurrence referenced by this node, using the saved reference keys set.
        /// </summary>
        /// <param name="ReferenceKey">ByteArray reference link to the ComponentOccurrence corresponding to the ReferenceKeyManager in Inventor</param>
        /// <param name="ContextData">ByteArray reference link to the ComponentOccurrence corresponding to the ReferenceKeyManager Context in Inventor</param>
        /// <returns>The inventor ComponentOccurrence referenced by this node, created from the reference keys</returns>
        internal ComponentOccurrence GetObjectFromKey(byte[] ReferenceKey, byte[] ContextData)
        {
            //Test that there is a Document and it has reference key information
            if (FX64_Utility.InvApp.ActiveDocument != null)
            {
                // Null or empty arrays mean there is nothing to bind, so null is returned without
                // calling Inventor.
                if (ReferenceKey != null && ReferenceKey.Length > 0 && ContextData != null && ContextData.Length > 0)
                {
                    int TestContext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.LoadContextFromArray(ref ContextData);

                    object Context;
                    object InvObject = null;
                    try
                    {
                        // Any bind failure yields null rather than an exception.
                        InvObject = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.BindKeyToObject(ref ReferenceKey, TestContext, out Context);
                    }
                    catch
                    {
                        InvObject = null;
                    }
                    // If the key binds to an object of another type, the cast gives null.
                    return InvObject as ComponentOccurrence;
                }//returns a null if the reference keys are empty or null and no have no underlining inventor object
                else return null;

            }//returns null if the active document is null
            else return null;

        }

        /// <summary>
        /// Default Constructor, Creates a FX64_ComponentOccurrence Class with no InventorComponentOcccurrence reference
        /// </summary>
        public FX64_ComponentOccurrence() { }

        /// <summary>
        /// Intialization Constructor, Creates a FX64_Optical_ComponetnOccurrence Class from the specified InventorComponentOccurrence
        /// </summary>
        /// <param name="InventorComponentOccurrence">ComponentOccurrence to initialize this object from</param>
        public FX64_ComponentOccurrence(ComponentOccurrence InventorComponentOccurrence)
        {
            //Set the inventor component occurrence reference then set the byte array reference keys to a match it
            this.InventorComponentOccurrence = InventorComponentOccurrence;
        }

        /// <summary>
        /// Deserialization Constructor for running the Serializable attribute
        /// </summary>
        /// <param name="info">Information to be deserialized</param>
        /// <param name="context">Context of the deserialized information</param>
        public FX64_ComponentOccurrence(SerializationInfo info, StreamingContext context)
        {
            // These names must match those in GetObjectData, and GetValue throws if a name is
            // absent from the stream.
            ReferenceKey = (byte[])info.GetValue("ReferenceKey", typeof(byte[]));
            ContextData = (byte[])info.GetValue("ContextData", typeof(byte[]));
        }

        /// <summary>
        /// Serialization class, adds the 
        /// </summary>
        /// <param name="info">Serializes the byte array references so that the object can be rebuilt easily in the Inventor Environment</param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the key pair is written; the occurrence itself is rebound after loading.
            info.AddValue("ReferenceKey", ReferenceKey);
            info.AddValue("ContextData", ContextData);
        }


        #region Interface Implementation
        /// <summary>
        /// Implementation of the FX64_IInventor reference interface to make all FX64_ Wrapper Types be interchangeable.
        /// </summary>
        object FX64_IInventorReference.InventorObject
        {
            get {return InventorComponentOccurrence; }
        }
        #endregion

        /// <summary>
        /// Deserialization Class
        /// </summary>
        /// <param name="sender">The Sender of the deserialization information</param>
        public void OnDeserialization(object sender)
        {
            try
            {
                // This runs once the whole graph is loaded and binds against the document that is
                // active then. On failure the cache stays null and the getter retries later.
                _inventorComponentOccurrence = GetObjectFromKey(ReferenceKey, ContextData);
            }
            catch
            {
                _inventorComponentOccurrence = null;
            }
        }
    }

}

/*
 * Lets a formatter store raw Inventor FaceProxy and ComponentOccurrence objects as two byte
 * arrays: a reference key and a saved key context from the active document's ReferenceKeyManager.
 * The selector registers one surrogate for each of the two types. When saving, a surrogate creates
 * a key context, asks the object for its key and saves the context to an array. When loading, it
 * reloads that context and binds the key back to an object. Both directions use whichever document
 * is active at that moment, so loading resolves keys against the current document.
 */
using System.Linq;
using System.Runtime.Serialization;
using Inventor;

namespace ralneDex.FX64_InventorTypeWrapper
{
    /// <summary>
    /// Hands the two surrogates below to a formatter, keyed by the Inventor interface types
    /// FaceProxy and ComponentOccurrence.
    /// </summary>
    class FX64_InventorTypeSurrogateSelector : SurrogateSelector
    {
        public FX64_InventorTypeSurrogateSelector()
            : base()
        {
            // Registered under StreamingContextStates.All, so the registration is not tied to one
            // streaming purpose such as file or clone.
            AddSurrogate(typeof(FaceProxy), new StreamingContext(StreamingContextStates.All), new InventorFaceProxySerializationSurrogate());
            AddSurrogate(typeof(ComponentOccurrence), new StreamingContext(StreamingContextStates.All), new InventorComponentOccurrenceSerializationSurrogate());
        }
    }

    internal sealed class InventorFaceProxySerializationSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            // The cast throws InvalidCastException if the formatter passes anything other than a
            // FaceProxy.
            FaceProxy Item = (FaceProxy)obj;
            byte[] ReferenceKey = new byte[0];
            byte[] ContextData = new byte[0];
            // The entry names written here must match the names read back in SetObjectData, or
            // GetValue throws on load.
            GetReferenceKey(Item, out ReferenceKey, out ContextData);
            info.AddValue("ReferenceKey", ReferenceKey);
            info.AddValue("ContextData", ContextData);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            byte[] ReferenceKey = new byte[0];
            byte[] ContextData = new byte[0];
            ReferenceKey = (byte[])info.GetValue("ReferenceKey", typeof(byte[]));
            ContextData = (byte[])info.GetValue("ContextData", typeof(byte[]));
            // The returned object, not the obj passed in, becomes the deserialized value. It is
            // null when there is no active document, either array is null or empty, binding
            // throws, or the bound object is not a FaceProxy.
            obj = GetObjectFromKey(ReferenceKey, ContextData);
            return obj;
        }

        private void GetReferenceKey(FaceProxy InventorFaceProxy, out byte[] ReferenceKey, out byte[] ContextData)
        {
            ReferenceKey = new byte[0];
            ContextData = new byte[0];
            // A new key context is made for each object, so every saved entry carries its own
            // context array; the key only resolves together with that context.
            int TestContext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.CreateKeyContext();
            InventorFaceProxy.GetReferenceKey(ref ReferenceKey, TestContext);
            FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.SaveContextToArray(TestContext, ref ContextData);
        }

        private FaceProxy GetObjectFromKey(byte[] ReferenceKey, byte[] ContextData)
        {
            //Test that there is a Document
            if (FX64_Utility.InvApp.ActiveDocument != null)
            {
                // Both arrays must be non-empty. For example, a key of length 0 skips binding and
                // returns null.
                if (ReferenceKey != null && ReferenceKey.Length > 0 && ContextData != null && ContextData.Length > 0)
                {
                    // The saved context has to be loaded first to get the context handle that
                    // BindKeyToObject needs.
                    int TestContext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.LoadContextFromArray(ref ContextData);

                    object Context;
                    object InvObject = null;
                    try
                    {
                        InvObject = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.BindKeyToObject(ref ReferenceKey, TestContext, out Context);
                    }
                    catch
                    {
                        // A key that no longer resolves in this document yields null instead of an
                        // exception.
                        InvObject = null;
                    }
                    return InvObject as FaceProxy;
                }//returns a null if the reference keys are empty or null and no have no underlining inventor object
                else return null;

            }//if the active document is null there is nothing to do
            else return null;

        }
    }

    /// <summary>
    /// Follows the face surrogate step for step, but casts to and binds back to
    /// ComponentOccurrence.
    /// </summary>
    internal sealed class InventorComponentOccurrenceSerializationSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            ComponentOccurrence Item = (ComponentOccurrence)obj;
            byte[] ReferenceKey = new byte[0];
            byte[] ContextData = new byte[0];
            GetReferenceKey(Item, out ReferenceKey, out ContextData);
            info.AddValue("ReferenceKey", ReferenceKey);
            info.AddValue("ContextData", ContextData);
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            byte[] ReferenceKey = new byte[0];
            byte[] ContextData = new byte[0];
            ReferenceKey = (byte[])info.GetValue("ReferenceKey", typeof(byte[]));
            ContextData = (byte[])info.GetValue("ContextData", typeof(byte[]));
            // Null under the same conditions as the face surrogate: no active document, an empty
            // or null array, a failed bind, or an object that is not a ComponentOccurrence.
            obj = GetObjectFromKey(ReferenceKey, ContextData);
            return obj;
        }

        private void GetReferenceKey(ComponentOccurrence InventorComponentOccurrence, out byte[] ReferenceKey, out byte[] ContextData)
        {
            ReferenceKey = new byte[0];
            ContextData = new byte[0];
            // The key context comes from the active document, so the saved key refers to the
            // occurrence as seen from that document.
            int TestContext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.CreateKeyContext();
            InventorComponentOccurrence.GetReferenceKey(ref ReferenceKey, TestContext);
            FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.SaveContextToArray(TestContext, ref ContextData);
        }

        private ComponentOccurrence GetObjectFromKey(byte[] ReferenceKey, byte[] ContextData)
        {
            //Test that there is a Document
            if (FX64_Utility.InvApp.ActiveDocument != null)
            {
                if (ReferenceKey != null && ReferenceKey.Length > 0 && ContextData != null && ContextData.Length > 0)
                {
                    int TestContext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.LoadContextFromArray(ref ContextData);

                    object Context;
                    object InvObject = null;
                    try
                    {
                        InvObject = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.BindKeyToObject(ref ReferenceKey, TestContext, out Context);
                    }
                    catch
                    {
                        InvObject = null;
                    }
                    return InvObject as ComponentOccurrence;
                }//returns a null if the reference keys are empty or null and no have no underlining inventor object
                else return null;

            }//if the active document is null there is nothing to do
            else return null;

        }
    }
}

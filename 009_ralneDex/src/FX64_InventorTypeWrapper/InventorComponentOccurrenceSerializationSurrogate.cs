/*
 * Serializes an Inventor component occurrence as its reference key and key context, both taken
 * from the active document. On reading it binds them back to an occurrence in the document that is
 * active then. FX64_InventorTypeSurrogateSelector registers it, and it writes the same two value
 * names as FX64_ComponentOccurrence.
 */
using Inventor;
using System;
using System.Runtime.Serialization;

namespace ralneDex.FX64_InventorTypeWrapper
{
    internal sealed class InventorComponentOccurrenceSerializationSurrogate: System.Runtime.Serialization.ISerializationSurrogate
    {
        public void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The cast throws for any other type; the selector registers this surrogate only for
            // ComponentOccurrence.
            ComponentOccurrence inventorComponentOccurrence = (ComponentOccurrence)obj;
            byte[] ReferenceKey = new byte[0];
            byte[] ContextData = new byte[0];
            GetReferenceKey(inventorComponentOccurrence, out ReferenceKey, out ContextData);
            info.AddValue("ReferenceKey", ReferenceKey);
            info.AddValue("ContextData", ContextData);
        }

        /// <summary>
        /// Ignores the obj the formatter passes in and returns the bound occurrence in its place,
        /// which the formatter then uses as the result. That result is null when no document is
        /// active, an array is empty or the bind fails.
        /// </summary>
        public object SetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Runtime.Serialization.ISurrogateSelector selector)
        {
            byte[] ReferenceKey = new byte[0];
            byte[] ContextData = new byte[0];

            ReferenceKey = (byte[])info.GetValue("ReferenceKey", typeof(byte[]));
            ContextData = (byte[])info.GetValue("ContextData", typeof(byte[]));
            obj = GetObjectFromKey(ReferenceKey, ContextData);
            return obj;
        }

        private void GetReferenceKey(Inventor.ComponentOccurrence InventorComponentOccurrence, out byte[] ReferenceKey, out byte[] ContextData)
        {
            ReferenceKey = new byte[0];
            ContextData = new byte[0];
            // A new key context is created for each call; any exception here stops the
            // serialization.
            int invIOcontext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.CreateKeyContext();
            InventorComponentOccurrence.GetReferenceKey(ref ReferenceKey, invIOcontext);
            FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.SaveContextToArray(invIOcontext, ref ContextData);
        }

        private Inventor.ComponentOccurrence GetObjectFromKey(byte[] ReferenceKey, byte[] ContextData)
        {
            // A null document or a null or empty array yields null without calling Inventor.
            if (FX64_Utility.InvApp.ActiveDocument != null && ReferenceKey != null && ReferenceKey.Length > 0 && ContextData != null && ContextData.Length > 0)
            {
                int invIOcontext = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.LoadContextFromArray(ref ContextData);
                object boundObject = null;
                object inventorObject = null;
                try
                {
                    // A failed bind is logged and becomes null; the cast below also yields null
                    // for an object that is not an occurrence.
                    inventorObject = FX64_Utility.InvApp.ActiveDocument.ReferenceKeyManager.BindKeyToObject(ref ReferenceKey, invIOcontext, out boundObject);
                }
                catch (Exception exp)
                {
                    FX64_Utility.LogException(exp);
                    inventorObject = null;
                }
                return inventorObject as Inventor.ComponentOccurrence;
            }
            else
            {
                return null;
            }
        }

    }
}

/*
 * Turns calls on the ApplicationEventsSink interface into calls on replaceable delegate slots, one
 * public field for each interface method. A caller creates the helper, puts a delegate in the
 * field for each event it cares about, and hands the object to whatever makes the interface calls.
 * Each interface method then passes its arguments unchanged to its slot. An empty slot makes the
 * call do nothing, so the HandlingCode the caller passed in comes back untouched. A filled slot
 * lets the handler overwrite it through an out argument. All slots and the integer cookie are
 * shared, mutable public state, which the internal constructor sets to null and zero.
 */
namespace Inventor {
    
    
        /// <summary>
        /// ClassInterfaceType.None stops .NET from generating a class interface for COM, so COM
        /// clients reach this object only through the interfaces it implements, here
        /// ApplicationEventsSink. The FHidden flag marks the type as hidden in a type library, so
        /// type browsers do not list it.
        /// </summary>
        [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
        [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
        public sealed class ApplicationEventsSink_SinkHelper : ApplicationEventsSink {
            
            /// <summary>
            /// Each slot's delegate takes the same arguments, in the same order, as the interface
            /// method that reads it, except that HandlingCode is passed as out rather than ref. A
            /// null slot means the event is ignored. These are plain public fields, not C# events,
            /// so any code holding the helper can replace or clear a handler outright. Adding a
            /// second handler means combining delegates on the field itself, for example with +=.
            /// </summary>
            public ApplicationEventsSink_OnNewDocumentEventHandler m_OnNewDocumentDelegate;
            
            /// <summary>
            /// This slot's handler gets the full file name between the document and the timing
            /// value. m_OnOpenDocumentDelegate takes the same shape but is a separate slot, so a
            /// handler set here never fires for an open.
            /// </summary>
            public ApplicationEventsSink_OnInitializeDocumentEventHandler m_OnInitializeDocumentDelegate;
            
            public ApplicationEventsSink_OnOpenDocumentEventHandler m_OnOpenDocumentDelegate;
            
            public ApplicationEventsSink_OnSaveDocumentEventHandler m_OnSaveDocumentDelegate;
            
            /// <summary>
            /// The close and terminate slots both receive the document together with its full name
            /// as a string.
            /// </summary>
            public ApplicationEventsSink_OnCloseDocumentEventHandler m_OnCloseDocumentDelegate;
            
            public ApplicationEventsSink_OnTerminateDocumentEventHandler m_OnTerminateDocumentDelegate;
            
            public ApplicationEventsSink_OnActivateDocumentEventHandler m_OnActivateDocumentDelegate;
            
            public ApplicationEventsSink_OnDeactivateDocumentEventHandler m_OnDeactivateDocumentDelegate;
            
            /// <summary>
            /// The view slots from here through m_OnDeactivateViewDelegate, plus
            /// m_OnMoveViewDelegate and m_OnResizeViewDelegate further down, take a View as their
            /// first argument instead of a document.
            /// </summary>
            public ApplicationEventsSink_OnNewViewEventHandler m_OnNewViewDelegate;
            
            public ApplicationEventsSink_OnDisplayModeChangeEventHandler m_OnDisplayModeChangeDelegate;
            
            public ApplicationEventsSink_OnCloseViewEventHandler m_OnCloseViewDelegate;
            
            public ApplicationEventsSink_OnActivateViewEventHandler m_OnActivateViewDelegate;
            
            public ApplicationEventsSink_OnDeactivateViewEventHandler m_OnDeactivateViewDelegate;
            
            /// <summary>
            /// The four web view slots and m_OnWebViewActDelegate take a WebView instead of a View.
            /// Only the act slot also receives a string naming the event.
            /// </summary>
            public ApplicationEventsSink_OnNewWebViewEventHandler m_OnNewWebViewDelegate;
            
            public ApplicationEventsSink_OnCloseWebViewEventHandler m_OnCloseWebViewDelegate;
            
            public ApplicationEventsSink_OnActivateWebViewEventHandler m_OnActivateWebViewDelegate;
            
            public ApplicationEventsSink_OnDeactivateWebViewEventHandler m_OnDeactivateWebViewDelegate;
            
            public ApplicationEventsSink_OnWebViewActEventHandler m_OnWebViewActDelegate;
            
            /// <summary>
            /// This slot carries no subject object; its handler gets only the timing, the context
            /// map and the handling code. The ready, 32-bit host restart and application option
            /// change slots have the same short shape.
            /// </summary>
            public ApplicationEventsSink_OnQuitEventHandler m_OnQuitDelegate;
            
            public ApplicationEventsSink_OnNewEditObjectEventHandler m_OnNewEditObjectDelegate;
            
            public ApplicationEventsSink_OnTranslateDocumentEventHandler m_OnTranslateDocumentDelegate;
            
            public ApplicationEventsSink_OnActiveProjectChangedEventHandler m_OnActiveProjectChangedDelegate;

            public ApplicationEventsSink_OnDocumentChangeEventHandler m_OnDocumentChangeDelegate;

            public ApplicationEventsSink_OnReadyEventHandler m_OnReadyDelegate;

            public ApplicationEventsSink_OnMigrateDocumentEventHandler m_OnMigrateDocumentDelegate;

            public ApplicationEventsSink_OnRestart32BitHostEventHandler m_OnRestart32BitHostDelegate;

            public ApplicationEventsSink_OnApplicationOptionChangeEventHandler m_OnApplicationOptionChangeDelegate;

            public ApplicationEventsSink_OnMoveApplicationWindowEventHandler m_OnMoveApplicationWindowDelegate;

            public ApplicationEventsSink_OnResizeApplicationWindowEventHandler m_OnResizeApplicationWindowDelegate;

            public ApplicationEventsSink_OnMoveViewEventHandler m_OnMoveViewDelegate;

            public ApplicationEventsSink_OnResizeViewEventHandler m_OnResizeViewDelegate;
            
            /// <summary>
            /// Nothing in this class reads this value; the constructor only sets it to zero, and it
            /// is otherwise left to outside code.
            /// </summary>
            public int m_dwCookie;
            
            /// <summary>
            /// Forwards to m_OnNewDocumentDelegate when one is set. HandlingCode arrives by ref and
            /// is passed on as out, so the handler must assign it, and whatever it assigns is what
            /// the caller sees afterwards. If the slot holds a multicast delegate, every handler
            /// runs in order and the last assignment wins: with handlers writing A and then B, the
            /// caller receives B. Nothing here catches exceptions, so a throwing handler's
            /// exception leaves this method unchanged.
            /// </summary>
            public void OnNewDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                // Calling a null delegate would throw NullReferenceException, so this test is what
                // makes an unsubscribed event a silent no-op that keeps the caller's HandlingCode.
                if ((this.m_OnNewDocumentDelegate != null)) {
                    this.m_OnNewDocumentDelegate(TheDocument, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Follows the same forwarding rule as OnNewDocument. The file name string passes
            /// through exactly as received, with no check for null or empty.
            /// </summary>
            public void OnInitializeDocument(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnInitializeDocumentDelegate != null)) {
                    this.m_OnInitializeDocumentDelegate(TheDocument, FullFileName, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Has the same argument list as OnInitializeDocument but reads its own slot, so the
            /// two events can have different handlers or none.
            /// </summary>
            public void OnOpenDocument(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnOpenDocumentDelegate != null)) {
                    this.m_OnOpenDocumentDelegate(TheDocument, FullFileName, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnSaveDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnSaveDocumentDelegate != null)) {
                    this.m_OnSaveDocumentDelegate(TheDocument, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// The name is passed to the handler as given; this method does not compare it with
            /// anything on TheDocument.
            /// </summary>
            public void OnCloseDocument(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnCloseDocumentDelegate != null)) {
                    this.m_OnCloseDocumentDelegate(TheDocument, FullDocumentName, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Has the same argument list as OnCloseDocument but dispatches to a separate slot.
            /// </summary>
            public void OnTerminateDocument(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnTerminateDocumentDelegate != null)) {
                    this.m_OnTerminateDocumentDelegate(TheDocument, FullDocumentName, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnActivateDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnActivateDocumentDelegate != null)) {
                    this.m_OnActivateDocumentDelegate(TheDocument, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnDeactivateDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnDeactivateDocumentDelegate != null)) {
                    this.m_OnDeactivateDocumentDelegate(TheDocument, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Forwards the new View to its slot when set; otherwise the caller's HandlingCode
            /// stays as it was.
            /// </summary>
            public void OnNewView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnNewViewDelegate != null)) {
                    this.m_OnNewViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Uses a View-based signature like the other view methods; whatever the handler needs
            /// to know about the mode change must come from the view or the Context map, since no
            /// mode value is passed.
            /// </summary>
            public void OnDisplayModeChange(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnDisplayModeChangeDelegate != null)) {
                    this.m_OnDisplayModeChangeDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnCloseView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnCloseViewDelegate != null)) {
                    this.m_OnCloseViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnActivateView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnActivateViewDelegate != null)) {
                    this.m_OnActivateViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnDeactivateView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnDeactivateViewDelegate != null)) {
                    this.m_OnDeactivateViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnNewWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnNewWebViewDelegate != null)) {
                    this.m_OnNewWebViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnCloseWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnCloseWebViewDelegate != null)) {
                    this.m_OnCloseWebViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnActivateWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnActivateWebViewDelegate != null)) {
                    this.m_OnActivateWebViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            public void OnDeactivateWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnDeactivateWebViewDelegate != null)) {
                    this.m_OnDeactivateWebViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// The Event string sits between the view and the timing value, and that position must
            /// match the delegate's parameter order.
            /// </summary>
            public void OnWebViewAct(WebView TheView, string Event, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnWebViewActDelegate != null)) {
                    this.m_OnWebViewActDelegate(TheView, Event, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Has no subject argument, so a handler that needs to know which object is quitting
            /// must get it from elsewhere or from the Context map.
            /// </summary>
            public void OnQuit(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnQuitDelegate != null)) {
                    this.m_OnQuitDelegate(BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// The edit object is typed only as object, so any handler that needs its members has
            /// to cast it; this method passes the reference on without inspecting it.
            /// </summary>
            public void OnNewEditObject(object Edit, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnNewEditObjectDelegate != null)) {
                    this.m_OnNewEditObjectDelegate(Edit, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Unlike most methods here, the first argument is a bool flag rather than the subject.
            /// The export document and output path follow it, and all three are forwarded in this
            /// order before the timing value.
            /// </summary>
            public void OnTranslateDocument(bool AsynchExport, _Document ExportDoc, string OutputFile, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnTranslateDocumentDelegate != null)) {
                    this.m_OnTranslateDocumentDelegate(AsynchExport, ExportDoc, OutputFile, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Forwards the DesignProject reference as received; with no handler the project change
            /// goes unobserved here.
            /// </summary>
            public void OnActiveProjectChanged(DesignProject TheProject, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnActiveProjectChangedDelegate != null)) {
                    this.m_OnActiveProjectChangedDelegate(TheProject, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            /// <summary>
            /// Here the extra data, EventType, comes after BeforeOrAfter rather than before it, as
            /// the other methods place theirs. The call keeps that order; because CommandTypesEnum
            /// and EventTimingEnum are different types, a swapped order would not compile.
            /// </summary>
            public void OnDocumentChange(_Document Document, EventTimingEnum BeforeOrAfter, CommandTypesEnum EventType, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnDocumentChangeDelegate != null)) {
                    this.m_OnDocumentChangeDelegate(Document, BeforeOrAfter, EventType, Context, out HandlingCode);
                    return;
                }
            }

            /// <summary>
            /// Has the same three-argument shape as OnQuit.
            /// </summary>
            public void OnReady(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnReadyDelegate != null)) {
                    this.m_OnReadyDelegate(BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            public void OnMigrateDocument(_Document Document, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnMigrateDocumentDelegate != null)) {
                    this.m_OnMigrateDocumentDelegate(Document, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            /// <summary>
            /// Takes no subject argument either, so handlers rely on the timing value and the
            /// Context map.
            /// </summary>
            public void OnRestart32BitHost(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnRestart32BitHostDelegate != null)) {
                    this.m_OnRestart32BitHostDelegate(BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            public void OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnApplicationOptionChangeDelegate != null)) {
                    this.m_OnApplicationOptionChangeDelegate(BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            /// <summary>
            /// The parameter named Application shares its name with its type; inside this method
            /// the name means the passed instance.
            /// </summary>
            public void OnMoveApplicationWindow(Application Application, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnMoveApplicationWindowDelegate != null)) {
                    this.m_OnMoveApplicationWindowDelegate(Application, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            public void OnResizeApplicationWindow(Application Application, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnResizeApplicationWindowDelegate != null)) {
                    this.m_OnResizeApplicationWindowDelegate(Application, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            /// <summary>
            /// Forwards to its own slot, separate from OnResizeView, so moving and resizing can be
            /// handled independently.
            /// </summary>
            public void OnMoveView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnMoveViewDelegate != null)) {
                    this.m_OnMoveViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }

            /// <summary>
            /// The last forwarding method; like every other one, it leaves HandlingCode untouched
            /// when its slot is empty.
            /// </summary>
            public void OnResizeView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode) {
                if ((this.m_OnResizeViewDelegate != null)) {
                    this.m_OnResizeViewDelegate(TheView, BeforeOrAfter, Context, out HandlingCode);
                    return;
                }
            }
            
            /// <summary>
            /// Because the constructor is internal, only code in the same assembly can create a
            /// helper. The assignments match the runtime's default field values, so a new helper
            /// starts with every slot empty and the cookie at zero. Adding an event means adding a
            /// field, a forwarding method and a line here.
            /// </summary>
            internal ApplicationEventsSink_SinkHelper() {
                // The cookie is reset first; no other member of this class changes it.
                m_dwCookie = 0;
                m_OnNewDocumentDelegate = null;
                m_OnInitializeDocumentDelegate = null;
                m_OnOpenDocumentDelegate = null;
                m_OnSaveDocumentDelegate = null;
                m_OnCloseDocumentDelegate = null;
                m_OnTerminateDocumentDelegate = null;
                m_OnActivateDocumentDelegate = null;
                m_OnDeactivateDocumentDelegate = null;
                m_OnNewViewDelegate = null;
                m_OnDisplayModeChangeDelegate = null;
                m_OnCloseViewDelegate = null;
                m_OnActivateViewDelegate = null;
                m_OnDeactivateViewDelegate = null;
                m_OnNewWebViewDelegate = null;
                m_OnCloseWebViewDelegate = null;
                m_OnActivateWebViewDelegate = null;
                m_OnDeactivateWebViewDelegate = null;
                m_OnWebViewActDelegate = null;
                m_OnQuitDelegate = null;
                m_OnNewEditObjectDelegate = null;
                m_OnTranslateDocumentDelegate = null;
                m_OnActiveProjectChangedDelegate = null;
                m_OnDocumentChangeDelegate = null;
                m_OnReadyDelegate = null;
                m_OnMigrateDocumentDelegate = null;
                m_OnRestart32BitHostDelegate = null;
                m_OnApplicationOptionChangeDelegate = null;
                m_OnMoveApplicationWindowDelegate = null;
                m_OnResizeApplicationWindowDelegate = null;
                m_OnMoveViewDelegate = null;
                m_OnResizeViewDelegate = null;
            }
        }
}

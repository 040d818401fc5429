// Stands in for the CAD system's application events (namespace Inventor): the event delegates,
// the sink interface 007's sink helper implements, the add/remove contract 007's event provider
// implements, and ApplicationEvents, whose events the stand-in and the host raise.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnNewDocumentEventHandler(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnInitializeDocumentEventHandler(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnOpenDocumentEventHandler(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnSaveDocumentEventHandler(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnCloseDocumentEventHandler(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnTerminateDocumentEventHandler(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnActivateDocumentEventHandler(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnDeactivateDocumentEventHandler(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnNewViewEventHandler(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnDisplayModeChangeEventHandler(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnCloseViewEventHandler(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnActivateViewEventHandler(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnDeactivateViewEventHandler(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnNewWebViewEventHandler(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnCloseWebViewEventHandler(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnActivateWebViewEventHandler(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnDeactivateWebViewEventHandler(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnWebViewActEventHandler(WebView TheView, string Event, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnQuitEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnNewEditObjectEventHandler(object Edit, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnTranslateDocumentEventHandler(bool AsynchExport, _Document ExportDoc, string OutputFile, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnActiveProjectChangedEventHandler(DesignProject TheProject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnDocumentChangeEventHandler(_Document Document, EventTimingEnum BeforeOrAfter, CommandTypesEnum EventType, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnReadyEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnMigrateDocumentEventHandler(_Document Document, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnRestart32BitHostEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnApplicationOptionChangeEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnMoveApplicationWindowEventHandler(Application Application, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnResizeApplicationWindowEventHandler(Application Application, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnMoveViewEventHandler(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnResizeViewEventHandler(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    /// <summary>The outgoing interface of application events (implemented by 007's sink helper).</summary>
    public partial interface ApplicationEventsSink
    {
        void OnNewDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnInitializeDocument(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnOpenDocument(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnSaveDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnCloseDocument(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnTerminateDocument(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnActivateDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnDeactivateDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnNewView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnDisplayModeChange(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnCloseView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnActivateView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnDeactivateView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnNewWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnCloseWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnActivateWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnDeactivateWebView(WebView TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnWebViewAct(WebView TheView, string Event, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnQuit(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnNewEditObject(object Edit, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnTranslateDocument(bool AsynchExport, _Document ExportDoc, string OutputFile, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnActiveProjectChanged(DesignProject TheProject, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnDocumentChange(_Document Document, EventTimingEnum BeforeOrAfter, CommandTypesEnum EventType, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnReady(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnMigrateDocument(_Document Document, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnRestart32BitHost(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnMoveApplicationWindow(Application Application, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnResizeApplicationWindow(Application Application, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnMoveView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
        void OnResizeView(View TheView, EventTimingEnum BeforeOrAfter, NameValueMap Context, ref HandlingCodeEnum HandlingCode);
    }

    /// <summary>Subscribe/unsubscribe contract of application events (implemented by 007's event provider).</summary>
    public partial interface ApplicationEventsSink_Event
    {
        void add_OnNewDocument(ApplicationEventsSink_OnNewDocumentEventHandler handler);
        void remove_OnNewDocument(ApplicationEventsSink_OnNewDocumentEventHandler handler);
        void add_OnInitializeDocument(ApplicationEventsSink_OnInitializeDocumentEventHandler handler);
        void remove_OnInitializeDocument(ApplicationEventsSink_OnInitializeDocumentEventHandler handler);
        void add_OnOpenDocument(ApplicationEventsSink_OnOpenDocumentEventHandler handler);
        void remove_OnOpenDocument(ApplicationEventsSink_OnOpenDocumentEventHandler handler);
        void add_OnSaveDocument(ApplicationEventsSink_OnSaveDocumentEventHandler handler);
        void remove_OnSaveDocument(ApplicationEventsSink_OnSaveDocumentEventHandler handler);
        void add_OnCloseDocument(ApplicationEventsSink_OnCloseDocumentEventHandler handler);
        void remove_OnCloseDocument(ApplicationEventsSink_OnCloseDocumentEventHandler handler);
        void add_OnTerminateDocument(ApplicationEventsSink_OnTerminateDocumentEventHandler handler);
        void remove_OnTerminateDocument(ApplicationEventsSink_OnTerminateDocumentEventHandler handler);
        void add_OnActivateDocument(ApplicationEventsSink_OnActivateDocumentEventHandler handler);
        void remove_OnActivateDocument(ApplicationEventsSink_OnActivateDocumentEventHandler handler);
        void add_OnDeactivateDocument(ApplicationEventsSink_OnDeactivateDocumentEventHandler handler);
        void remove_OnDeactivateDocument(ApplicationEventsSink_OnDeactivateDocumentEventHandler handler);
        void add_OnNewView(ApplicationEventsSink_OnNewViewEventHandler handler);
        void remove_OnNewView(ApplicationEventsSink_OnNewViewEventHandler handler);
        void add_OnDisplayModeChange(ApplicationEventsSink_OnDisplayModeChangeEventHandler handler);
        void remove_OnDisplayModeChange(ApplicationEventsSink_OnDisplayModeChangeEventHandler handler);
        void add_OnCloseView(ApplicationEventsSink_OnCloseViewEventHandler handler);
        void remove_OnCloseView(ApplicationEventsSink_OnCloseViewEventHandler handler);
        void add_OnActivateView(ApplicationEventsSink_OnActivateViewEventHandler handler);
        void remove_OnActivateView(ApplicationEventsSink_OnActivateViewEventHandler handler);
        void add_OnDeactivateView(ApplicationEventsSink_OnDeactivateViewEventHandler handler);
        void remove_OnDeactivateView(ApplicationEventsSink_OnDeactivateViewEventHandler handler);
        void add_OnNewWebView(ApplicationEventsSink_OnNewWebViewEventHandler handler);
        void remove_OnNewWebView(ApplicationEventsSink_OnNewWebViewEventHandler handler);
        void add_OnCloseWebView(ApplicationEventsSink_OnCloseWebViewEventHandler handler);
        void remove_OnCloseWebView(ApplicationEventsSink_OnCloseWebViewEventHandler handler);
        void add_OnActivateWebView(ApplicationEventsSink_OnActivateWebViewEventHandler handler);
        void remove_OnActivateWebView(ApplicationEventsSink_OnActivateWebViewEventHandler handler);
        void add_OnDeactivateWebView(ApplicationEventsSink_OnDeactivateWebViewEventHandler handler);
        void remove_OnDeactivateWebView(ApplicationEventsSink_OnDeactivateWebViewEventHandler handler);
        void add_OnWebViewAct(ApplicationEventsSink_OnWebViewActEventHandler handler);
        void remove_OnWebViewAct(ApplicationEventsSink_OnWebViewActEventHandler handler);
        void add_OnQuit(ApplicationEventsSink_OnQuitEventHandler handler);
        void remove_OnQuit(ApplicationEventsSink_OnQuitEventHandler handler);
        void add_OnNewEditObject(ApplicationEventsSink_OnNewEditObjectEventHandler handler);
        void remove_OnNewEditObject(ApplicationEventsSink_OnNewEditObjectEventHandler handler);
        void add_OnTranslateDocument(ApplicationEventsSink_OnTranslateDocumentEventHandler handler);
        void remove_OnTranslateDocument(ApplicationEventsSink_OnTranslateDocumentEventHandler handler);
        void add_OnActiveProjectChanged(ApplicationEventsSink_OnActiveProjectChangedEventHandler handler);
        void remove_OnActiveProjectChanged(ApplicationEventsSink_OnActiveProjectChangedEventHandler handler);
        void add_OnDocumentChange(ApplicationEventsSink_OnDocumentChangeEventHandler handler);
        void remove_OnDocumentChange(ApplicationEventsSink_OnDocumentChangeEventHandler handler);
        void add_OnReady(ApplicationEventsSink_OnReadyEventHandler handler);
        void remove_OnReady(ApplicationEventsSink_OnReadyEventHandler handler);
        void add_OnMigrateDocument(ApplicationEventsSink_OnMigrateDocumentEventHandler handler);
        void remove_OnMigrateDocument(ApplicationEventsSink_OnMigrateDocumentEventHandler handler);
        void add_OnRestart32BitHost(ApplicationEventsSink_OnRestart32BitHostEventHandler handler);
        void remove_OnRestart32BitHost(ApplicationEventsSink_OnRestart32BitHostEventHandler handler);
        void add_OnApplicationOptionChange(ApplicationEventsSink_OnApplicationOptionChangeEventHandler handler);
        void remove_OnApplicationOptionChange(ApplicationEventsSink_OnApplicationOptionChangeEventHandler handler);
        void add_OnMoveApplicationWindow(ApplicationEventsSink_OnMoveApplicationWindowEventHandler handler);
        void remove_OnMoveApplicationWindow(ApplicationEventsSink_OnMoveApplicationWindowEventHandler handler);
        void add_OnResizeApplicationWindow(ApplicationEventsSink_OnResizeApplicationWindowEventHandler handler);
        void remove_OnResizeApplicationWindow(ApplicationEventsSink_OnResizeApplicationWindowEventHandler handler);
        void add_OnMoveView(ApplicationEventsSink_OnMoveViewEventHandler handler);
        void remove_OnMoveView(ApplicationEventsSink_OnMoveViewEventHandler handler);
        void add_OnResizeView(ApplicationEventsSink_OnResizeViewEventHandler handler);
        void remove_OnResizeView(ApplicationEventsSink_OnResizeViewEventHandler handler);
    }

    /// <summary>The application's events. The stand-in raises the document events; the host raises the rest.</summary>
    public partial class ApplicationEvents
    {
        public event ApplicationEventsSink_OnNewDocumentEventHandler OnNewDocument;
        public event ApplicationEventsSink_OnInitializeDocumentEventHandler OnInitializeDocument;
        public event ApplicationEventsSink_OnOpenDocumentEventHandler OnOpenDocument;
        public event ApplicationEventsSink_OnSaveDocumentEventHandler OnSaveDocument;
        public event ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocument;
        public event ApplicationEventsSink_OnTerminateDocumentEventHandler OnTerminateDocument;
        public event ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument;
        public event ApplicationEventsSink_OnDeactivateDocumentEventHandler OnDeactivateDocument;
        public event ApplicationEventsSink_OnNewViewEventHandler OnNewView;
        public event ApplicationEventsSink_OnDisplayModeChangeEventHandler OnDisplayModeChange;
        public event ApplicationEventsSink_OnCloseViewEventHandler OnCloseView;
        public event ApplicationEventsSink_OnActivateViewEventHandler OnActivateView;
        public event ApplicationEventsSink_OnDeactivateViewEventHandler OnDeactivateView;
        public event ApplicationEventsSink_OnNewWebViewEventHandler OnNewWebView;
        public event ApplicationEventsSink_OnCloseWebViewEventHandler OnCloseWebView;
        public event ApplicationEventsSink_OnActivateWebViewEventHandler OnActivateWebView;
        public event ApplicationEventsSink_OnDeactivateWebViewEventHandler OnDeactivateWebView;
        public event ApplicationEventsSink_OnWebViewActEventHandler OnWebViewAct;
        public event ApplicationEventsSink_OnQuitEventHandler OnQuit;
        public event ApplicationEventsSink_OnNewEditObjectEventHandler OnNewEditObject;
        public event ApplicationEventsSink_OnTranslateDocumentEventHandler OnTranslateDocument;
        public event ApplicationEventsSink_OnActiveProjectChangedEventHandler OnActiveProjectChanged;
        public event ApplicationEventsSink_OnDocumentChangeEventHandler OnDocumentChange;
        public event ApplicationEventsSink_OnReadyEventHandler OnReady;
        public event ApplicationEventsSink_OnMigrateDocumentEventHandler OnMigrateDocument;
        public event ApplicationEventsSink_OnRestart32BitHostEventHandler OnRestart32BitHost;
        public event ApplicationEventsSink_OnApplicationOptionChangeEventHandler OnApplicationOptionChange;
        public event ApplicationEventsSink_OnMoveApplicationWindowEventHandler OnMoveApplicationWindow;
        public event ApplicationEventsSink_OnResizeApplicationWindowEventHandler OnResizeApplicationWindow;
        public event ApplicationEventsSink_OnMoveViewEventHandler OnMoveView;
        public event ApplicationEventsSink_OnResizeViewEventHandler OnResizeView;

        /// <summary>Calls every OnNewDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnNewDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnNewDocument == null) return result;
            foreach (ApplicationEventsSink_OnNewDocumentEventHandler handler in OnNewDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnInitializeDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnInitializeDocument(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnInitializeDocument == null) return result;
            foreach (ApplicationEventsSink_OnInitializeDocumentEventHandler handler in OnInitializeDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, FullFileName, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnOpenDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnOpenDocument(_Document TheDocument, string FullFileName, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnOpenDocument == null) return result;
            foreach (ApplicationEventsSink_OnOpenDocumentEventHandler handler in OnOpenDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, FullFileName, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnSaveDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnSaveDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnSaveDocument == null) return result;
            foreach (ApplicationEventsSink_OnSaveDocumentEventHandler handler in OnSaveDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnCloseDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnCloseDocument(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnCloseDocument == null) return result;
            foreach (ApplicationEventsSink_OnCloseDocumentEventHandler handler in OnCloseDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, FullDocumentName, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnTerminateDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnTerminateDocument(_Document TheDocument, string FullDocumentName, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnTerminateDocument == null) return result;
            foreach (ApplicationEventsSink_OnTerminateDocumentEventHandler handler in OnTerminateDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, FullDocumentName, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnActivateDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnActivateDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnActivateDocument == null) return result;
            foreach (ApplicationEventsSink_OnActivateDocumentEventHandler handler in OnActivateDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnDeactivateDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnDeactivateDocument(_Document TheDocument, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnDeactivateDocument == null) return result;
            foreach (ApplicationEventsSink_OnDeactivateDocumentEventHandler handler in OnDeactivateDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheDocument, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnNewView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnNewView(View TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnNewView == null) return result;
            foreach (ApplicationEventsSink_OnNewViewEventHandler handler in OnNewView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnDisplayModeChange handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnDisplayModeChange(View TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnDisplayModeChange == null) return result;
            foreach (ApplicationEventsSink_OnDisplayModeChangeEventHandler handler in OnDisplayModeChange.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnCloseView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnCloseView(View TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnCloseView == null) return result;
            foreach (ApplicationEventsSink_OnCloseViewEventHandler handler in OnCloseView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnActivateView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnActivateView(View TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnActivateView == null) return result;
            foreach (ApplicationEventsSink_OnActivateViewEventHandler handler in OnActivateView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnDeactivateView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnDeactivateView(View TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnDeactivateView == null) return result;
            foreach (ApplicationEventsSink_OnDeactivateViewEventHandler handler in OnDeactivateView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnNewWebView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnNewWebView(WebView TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnNewWebView == null) return result;
            foreach (ApplicationEventsSink_OnNewWebViewEventHandler handler in OnNewWebView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnCloseWebView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnCloseWebView(WebView TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnCloseWebView == null) return result;
            foreach (ApplicationEventsSink_OnCloseWebViewEventHandler handler in OnCloseWebView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnActivateWebView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnActivateWebView(WebView TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnActivateWebView == null) return result;
            foreach (ApplicationEventsSink_OnActivateWebViewEventHandler handler in OnActivateWebView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnDeactivateWebView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnDeactivateWebView(WebView TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnDeactivateWebView == null) return result;
            foreach (ApplicationEventsSink_OnDeactivateWebViewEventHandler handler in OnDeactivateWebView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnWebViewAct handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnWebViewAct(WebView TheView, string Event, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnWebViewAct == null) return result;
            foreach (ApplicationEventsSink_OnWebViewActEventHandler handler in OnWebViewAct.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, Event, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnQuit handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnQuit(EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnQuit == null) return result;
            foreach (ApplicationEventsSink_OnQuitEventHandler handler in OnQuit.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnNewEditObject handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnNewEditObject(object Edit, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnNewEditObject == null) return result;
            foreach (ApplicationEventsSink_OnNewEditObjectEventHandler handler in OnNewEditObject.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(Edit, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnTranslateDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnTranslateDocument(bool AsynchExport, _Document ExportDoc, string OutputFile, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnTranslateDocument == null) return result;
            foreach (ApplicationEventsSink_OnTranslateDocumentEventHandler handler in OnTranslateDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(AsynchExport, ExportDoc, OutputFile, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnActiveProjectChanged handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnActiveProjectChanged(DesignProject TheProject, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnActiveProjectChanged == null) return result;
            foreach (ApplicationEventsSink_OnActiveProjectChangedEventHandler handler in OnActiveProjectChanged.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheProject, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnDocumentChange handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnDocumentChange(_Document Document, EventTimingEnum BeforeOrAfter, CommandTypesEnum EventType)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnDocumentChange == null) return result;
            foreach (ApplicationEventsSink_OnDocumentChangeEventHandler handler in OnDocumentChange.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(Document, BeforeOrAfter, EventType, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnReady handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnReady(EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnReady == null) return result;
            foreach (ApplicationEventsSink_OnReadyEventHandler handler in OnReady.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnMigrateDocument handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnMigrateDocument(_Document Document, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnMigrateDocument == null) return result;
            foreach (ApplicationEventsSink_OnMigrateDocumentEventHandler handler in OnMigrateDocument.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(Document, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnRestart32BitHost handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnRestart32BitHost(EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnRestart32BitHost == null) return result;
            foreach (ApplicationEventsSink_OnRestart32BitHostEventHandler handler in OnRestart32BitHost.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnApplicationOptionChange handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnApplicationOptionChange(EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnApplicationOptionChange == null) return result;
            foreach (ApplicationEventsSink_OnApplicationOptionChangeEventHandler handler in OnApplicationOptionChange.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnMoveApplicationWindow handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnMoveApplicationWindow(Application Application, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnMoveApplicationWindow == null) return result;
            foreach (ApplicationEventsSink_OnMoveApplicationWindowEventHandler handler in OnMoveApplicationWindow.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(Application, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnResizeApplicationWindow handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnResizeApplicationWindow(Application Application, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnResizeApplicationWindow == null) return result;
            foreach (ApplicationEventsSink_OnResizeApplicationWindowEventHandler handler in OnResizeApplicationWindow.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(Application, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnMoveView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnMoveView(View TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnMoveView == null) return result;
            foreach (ApplicationEventsSink_OnMoveViewEventHandler handler in OnMoveView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

        /// <summary>Calls every OnResizeView handler; kEventCanceled from one of them is returned.</summary>
        public HandlingCodeEnum RaiseOnResizeView(View TheView, EventTimingEnum BeforeOrAfter)
        {
            HandlingCodeEnum result = HandlingCodeEnum.kEventNotHandled;
            if (OnResizeView == null) return result;
            foreach (ApplicationEventsSink_OnResizeViewEventHandler handler in OnResizeView.GetInvocationList())
            {
                HandlingCodeEnum code;
                handler(TheView, BeforeOrAfter, new NameValueMap(), out code);
                if (code == HandlingCodeEnum.kEventCanceled) result = code;
                else if (code == HandlingCodeEnum.kEventHandled && result != HandlingCodeEnum.kEventCanceled) result = code;
            }
            return result;
        }

    }
}

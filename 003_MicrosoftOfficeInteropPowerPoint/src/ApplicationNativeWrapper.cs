namespace Microsoft.Office.Interop.PowerPoint;

using Grunt.ComUtils;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "The Office interop assemblies rely on Windows-only COM types")]
internal partial class ApplicationNativeWrapper : GruntComObject, Microsoft.Office.Interop.PowerPoint.Application, _Application, EApplication_Event
{
    /// <summary>
    /// Reads the vtable pointer at the start of the COM object and skips the first seven slots,
    /// which are IUnknown's three and IDispatch's four, so the struct starts at the first
    /// _Application method. On a 64-bit process that is an offset of 7 * 8 = 56 bytes.
    /// </summary>
    private unsafe _ApplicationVTable _VTable => Unsafe.AsRef<_ApplicationVTable>((void*)(*(nint*)_self + 7 * sizeof(void*)));

    /// <summary>
    /// IID of the EApplication source interface; FindConnectionPoint uses it to locate the event
    /// connection point on the application object.
    /// </summary>
    static ApplicationNativeWrapper() => IID_EApplication = new System.Guid("914934C2-5A91-11CF-8700-00AA0060263B");

    /// <summary>
    /// Balances the reference this wrapper holds on the native object when it is collected. An
    /// advised event sink still held at that point is not unadvised here.
    /// </summary>
    ~ApplicationNativeWrapper()
    {
        base.DecreaseRefCount();
    }

    /// <summary>
    /// Creates the event connection only once. Every add accessor calls this, so the first
    /// subscription opens it and later ones reuse the sink already advised.
    /// </summary>
    private void EnsureEventSink()
    {
        // A non-null sink helper means Advise has already succeeded. m_aEventSinkHelper is
        // assigned only after the connection point is found, so a failed earlier attempt leaves it
        // null and the next add retries.
        if (m_aEventSinkHelper != null)
            return;

        // QueryInterface adds a reference to the returned pointer; a failing HRESULT is turned
        // into an exception before pUnk is used.
        int hr = System.Runtime.InteropServices.Marshal.QueryInterface(
            _self,
            in IConnectionPointContainerComWrappers.IID_IConnectionPointContainer,
            out nint pUnk);
        if (hr != 0)
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
        var ifaceIQId = IConnectionPointContainerComWrappers.GetInstance();
        // Wraps the raw IConnectionPointContainer pointer in a managed object through the
        // generated ComWrappers instance, so its methods can be called as an interface.
        object ifaceObj = ((ComWrappers)ifaceIQId).GetOrCreateObjectForComInstance(pUnk, CreateObjectFlags.None);
        m_ConnectionPointContainer = (IConnectionPointContainer)ifaceObj;

        IConnectionPoint connectionPoint = default;
        // FindConnectionPoint writes its result through the ref argument, so the local starts as
        // default and is copied into the field afterwards.
        m_ConnectionPointContainer.FindConnectionPoint(ref IID_EApplication, ref connectionPoint);
        m_ConnectionPoint = connectionPoint;

        // One managed sink object serves all events of this wrapper; each event only sets its own
        // delegate field on it.
        m_aEventSinkHelper = new EApplicationManagedWrapper();
        EApplicationComWrappers ifaceWrapper = EApplicationComWrappers.GetInstance();
        // Exposes the managed sink as a COM interface pointer that the application calls back into
        // when an event fires.
        var ifacePtr = ifaceWrapper.GetOrCreateComInterfaceForObject(m_aEventSinkHelper, CreateComInterfaceFlags.None);
        // The cookie returned by Advise is the only handle Unadvise accepts, so it must be kept
        // until the connection is released.
        hr = m_ConnectionPoint.Advise(ifacePtr, ref m_ConnectionPointCookie);
        // Advise holds its own reference when it succeeds, so the reference from
        // GetOrCreateComInterfaceForObject is released here in either case.
        System.Runtime.InteropServices.Marshal.Release(ifacePtr);

        // The HRESULT is checked only after the release so the interface pointer does not leak
        // when Advise fails. The sink helper is already assigned at that point, so a failure still
        // leaves it in place.
        if (hr != 0)
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
    }

    /// <summary>
    /// True only when every one of the 33 event delegates is null. A new event added to the sink
    /// must also be checked here, or the connection would be released while that handler is still
    /// set.
    /// </summary>
    private bool HasNoEventHandlers()
    {
        return m_aEventSinkHelper.m_WindowSelectionChangeDelegate == null
            && m_aEventSinkHelper.m_WindowBeforeRightClickDelegate == null
            && m_aEventSinkHelper.m_WindowBeforeDoubleClickDelegate == null
            && m_aEventSinkHelper.m_PresentationCloseDelegate == null
            && m_aEventSinkHelper.m_PresentationSaveDelegate == null
            && m_aEventSinkHelper.m_PresentationOpenDelegate == null
            && m_aEventSinkHelper.m_NewPresentationDelegate == null
            && m_aEventSinkHelper.m_PresentationNewSlideDelegate == null
            && m_aEventSinkHelper.m_WindowActivateDelegate == null
            && m_aEventSinkHelper.m_WindowDeactivateDelegate == null
            && m_aEventSinkHelper.m_SlideShowBeginDelegate == null
            && m_aEventSinkHelper.m_SlideShowNextBuildDelegate == null
            && m_aEventSinkHelper.m_SlideShowNextSlideDelegate == null
            && m_aEventSinkHelper.m_SlideShowEndDelegate == null
            && m_aEventSinkHelper.m_PresentationPrintDelegate == null
            && m_aEventSinkHelper.m_SlideSelectionChangedDelegate == null
            && m_aEventSinkHelper.m_ColorSchemeChangedDelegate == null
            && m_aEventSinkHelper.m_PresentationBeforeSaveDelegate == null
            && m_aEventSinkHelper.m_SlideShowNextClickDelegate == null
            && m_aEventSinkHelper.m_AfterNewPresentationDelegate == null
            && m_aEventSinkHelper.m_AfterPresentationOpenDelegate == null
            && m_aEventSinkHelper.m_PresentationSyncDelegate == null
            && m_aEventSinkHelper.m_SlideShowOnNextDelegate == null
            && m_aEventSinkHelper.m_SlideShowOnPreviousDelegate == null
            && m_aEventSinkHelper.m_PresentationBeforeCloseDelegate == null
            && m_aEventSinkHelper.m_ProtectedViewWindowOpenDelegate == null
            && m_aEventSinkHelper.m_ProtectedViewWindowBeforeEditDelegate == null
            && m_aEventSinkHelper.m_ProtectedViewWindowBeforeCloseDelegate == null
            && m_aEventSinkHelper.m_ProtectedViewWindowActivateDelegate == null
            && m_aEventSinkHelper.m_ProtectedViewWindowDeactivateDelegate == null
            && m_aEventSinkHelper.m_PresentationCloseFinalDelegate == null
            && m_aEventSinkHelper.m_AfterDragDropOnSlideDelegate == null
            && m_aEventSinkHelper.m_AfterShapeSizeChangeDelegate == null;
    }

    /// <summary>
    /// Tears down the connection once the last handler is gone, so an application with no
    /// subscribers is not calling back into managed code.
    /// </summary>
    private void ReleaseEventSinkIfUnused()
    {
        if (HasNoEventHandlers())
        {
            // Unadvise comes first, while the cookie and connection point are still valid. After
            // it the application stops calling the sink.
            m_ConnectionPoint.Unadvise(m_ConnectionPointCookie);

            m_ConnectionPointCookie = 0;

            // Clearing the helper is what makes the next EnsureEventSink open a fresh connection,
            // and what makes remove accessors return early until then.
            m_aEventSinkHelper = null;

            m_ConnectionPoint = null;

            m_ConnectionPointContainer = null;
        }
    }

    /// <summary>
    /// Each event stores exactly one delegate: add replaces any handler set earlier instead of
    /// combining with it.
    /// </summary>
    event EApplication_WindowSelectionChangeEventHandler EApplication_Event.WindowSelectionChange
    {
        add
        {
            // Must run before the assignment below, because m_aEventSinkHelper is null until the
            // first subscription.
            EnsureEventSink();
            m_aEventSinkHelper.m_WindowSelectionChangeDelegate = value;
        }

        // Remove clears the slot whatever delegate is passed, so removing any handler drops the
        // one stored.
        remove
        {
            // With no connection open there is nothing to clear or release, so removing before any
            // add does nothing.
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_WindowSelectionChangeDelegate = null;
            // Called after clearing the slot so this event no longer counts as active when the
            // check runs.
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_WindowBeforeRightClickEventHandler EApplication_Event.WindowBeforeRightClick
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_WindowBeforeRightClickDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_WindowBeforeRightClickDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_WindowBeforeDoubleClickEventHandler EApplication_Event.WindowBeforeDoubleClick
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_WindowBeforeDoubleClickDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_WindowBeforeDoubleClickDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationCloseEventHandler EApplication_Event.PresentationClose
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationCloseDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationCloseDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationSaveEventHandler EApplication_Event.PresentationSave
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationSaveDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationSaveDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationOpenEventHandler EApplication_Event.PresentationOpen
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationOpenDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationOpenDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_NewPresentationEventHandler EApplication_Event.NewPresentation
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_NewPresentationDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_NewPresentationDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationNewSlideEventHandler EApplication_Event.PresentationNewSlide
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationNewSlideDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationNewSlideDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_WindowActivateEventHandler EApplication_Event.WindowActivate
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_WindowActivateDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_WindowActivateDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_WindowDeactivateEventHandler EApplication_Event.WindowDeactivate
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_WindowDeactivateDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_WindowDeactivateDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideShowBeginEventHandler EApplication_Event.SlideShowBegin
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideShowBeginDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideShowBeginDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideShowNextBuildEventHandler EApplication_Event.SlideShowNextBuild
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideShowNextBuildDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideShowNextBuildDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideShowNextSlideEventHandler EApplication_Event.SlideShowNextSlide
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideShowNextSlideDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideShowNextSlideDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideShowEndEventHandler EApplication_Event.SlideShowEnd
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideShowEndDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideShowEndDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationPrintEventHandler EApplication_Event.PresentationPrint
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationPrintDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationPrintDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideSelectionChangedEventHandler EApplication_Event.SlideSelectionChanged
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideSelectionChangedDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideSelectionChangedDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_ColorSchemeChangedEventHandler EApplication_Event.ColorSchemeChanged
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_ColorSchemeChangedDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_ColorSchemeChangedDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationBeforeSaveEventHandler EApplication_Event.PresentationBeforeSave
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationBeforeSaveDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationBeforeSaveDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideShowNextClickEventHandler EApplication_Event.SlideShowNextClick
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideShowNextClickDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideShowNextClickDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_AfterNewPresentationEventHandler EApplication_Event.AfterNewPresentation
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_AfterNewPresentationDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_AfterNewPresentationDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_AfterPresentationOpenEventHandler EApplication_Event.AfterPresentationOpen
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_AfterPresentationOpenDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_AfterPresentationOpenDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationSyncEventHandler EApplication_Event.PresentationSync
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationSyncDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationSyncDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideShowOnNextEventHandler EApplication_Event.SlideShowOnNext
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideShowOnNextDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideShowOnNextDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_SlideShowOnPreviousEventHandler EApplication_Event.SlideShowOnPrevious
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_SlideShowOnPreviousDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_SlideShowOnPreviousDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationBeforeCloseEventHandler EApplication_Event.PresentationBeforeClose
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationBeforeCloseDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationBeforeCloseDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_ProtectedViewWindowOpenEventHandler EApplication_Event.ProtectedViewWindowOpen
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_ProtectedViewWindowOpenDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_ProtectedViewWindowOpenDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_ProtectedViewWindowBeforeEditEventHandler EApplication_Event.ProtectedViewWindowBeforeEdit
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_ProtectedViewWindowBeforeEditDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_ProtectedViewWindowBeforeEditDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_ProtectedViewWindowBeforeCloseEventHandler EApplication_Event.ProtectedViewWindowBeforeClose
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_ProtectedViewWindowBeforeCloseDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_ProtectedViewWindowBeforeCloseDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_ProtectedViewWindowActivateEventHandler EApplication_Event.ProtectedViewWindowActivate
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_ProtectedViewWindowActivateDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_ProtectedViewWindowActivateDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_ProtectedViewWindowDeactivateEventHandler EApplication_Event.ProtectedViewWindowDeactivate
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_ProtectedViewWindowDeactivateDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_ProtectedViewWindowDeactivateDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_PresentationCloseFinalEventHandler EApplication_Event.PresentationCloseFinal
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_PresentationCloseFinalDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_PresentationCloseFinalDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_AfterDragDropOnSlideEventHandler EApplication_Event.AfterDragDropOnSlide
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_AfterDragDropOnSlideDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_AfterDragDropOnSlideDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }

    event EApplication_AfterShapeSizeChangeEventHandler EApplication_Event.AfterShapeSizeChange
    {
        add
        {
            EnsureEventSink();
            m_aEventSinkHelper.m_AfterShapeSizeChangeDelegate = value;
        }

        remove
        {
            if (m_aEventSinkHelper == null)
                return;

            m_aEventSinkHelper.m_AfterShapeSizeChangeDelegate = null;
            ReleaseEventSinkIfUnused();
        }
    }
}

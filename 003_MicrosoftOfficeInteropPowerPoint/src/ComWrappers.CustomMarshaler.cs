/*
 * Maps raw COM interface pointers to managed wrapper objects, with one ComWrappers subclass per
 * dialog or control interface, 24 in all, each built to the same pattern. A caller takes the
 * shared instance from GetInstance and passes a native pointer to the runtime's
 * GetOrCreateObjectForComInstance, which calls CreateObject. CreateObject queries the pointer for
 * the class's own IID and constructs the matching NativeWrapper from the result. Every class
 * supports only this native-to-managed direction: the overrides that would build vtables for
 * managed objects or release tracked objects throw NotSupportedException. The only state in each
 * class is a lazily created singleton and a public static IID.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Wraps native objects that answer QueryInterface for IID_PPDialogs. Only the inbound path
    /// works, so callers use GetOrCreateObjectForComInstance on the instance returned by
    /// GetInstance.
    /// </summary>
    public sealed class PPDialogsComWrappers : ComWrappers
    {
        /// <summary>
        /// Holds the instance handed out by GetInstance. It is null until the first call and then
        /// reused, so every caller shares one runtime wrapper cache for this interface.
        /// </summary>
        private static PPDialogsComWrappers _instance;

        /// <summary>
        /// Reached when a managed object is exposed to COM through this instance, for example
        /// through GetOrCreateComInterfaceForObject. Throwing here makes that direction fail
        /// outright rather than produce an empty vtable.
        /// </summary>
        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        /// <summary>
        /// The runtime calls this only when asking a ComWrappers instance to release objects it
        /// tracks. This class has no release logic, so any such call ends in NotSupportedException.
        /// </summary>
        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The runtime invokes this when it needs a managed object for a native pointer that it
        /// does not already have a wrapper for through this instance. The flags parameter is not
        /// consulted, so every request gets the same kind of wrapper.
        /// </summary>
        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // Asks the native object for the PPDialogs interface. On success, hr is 0 (S_OK) and
            // iUnknownPointer holds that interface with one reference added by QueryInterface.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPDialogs, out var iUnknownPointer);
            // A failure code such as E_NOINTERFACE, which means the object lacks the interface, is
            // turned into a managed exception here. As a result, no wrapper is built around a
            // pointer that could not be obtained.
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            // Passes the queried interface pointer, the original pointer supplied by the runtime,
            // and the IID by reference. The reference that QueryInterface added travels to the
            // wrapper together with the pointer.
            return new PPDialogsNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPDialogs);
        }

        /// <summary>
        /// Private so that GetInstance is the only way to obtain an instance.
        /// </summary>
        private PPDialogsComWrappers()
        {
        }

        /// <summary>
        /// Creates the instance on the first call through ??= and returns the stored one
        /// afterwards. For example, two calls return the same reference, so wrappers created
        /// through either call share one cache.
        /// </summary>
        public static PPDialogsComWrappers GetInstance() =>
            _instance ??= new PPDialogsComWrappers();

        /// <summary>
        /// The interface ID that CreateObject requests and forwards to the wrapper. Because it is a
        /// public static field, changing it alters what every later CreateObject call queries for.
        /// </summary>
        public static Guid IID_PPDialogs = new Guid("9149349E-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Follows the same inbound-only scheme as PPDialogsComWrappers but is bound to IID_PPAlert. An
    /// object that lacks that interface cannot be wrapped through this instance, even if it
    /// implements a sibling interface.
    /// </summary>
    public sealed class PPAlertComWrappers : ComWrappers
    {
        private static PPAlertComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // QueryInterface runs before any wrapper exists, so on the throwing path the wrapper
            // constructor is never reached and nothing is created.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPAlert, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPAlertNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPAlert);
        }

        private PPAlertComWrappers()
        {
        }

        public static PPAlertComWrappers GetInstance() =>
            _instance ??= new PPAlertComWrappers();

        public static Guid IID_PPAlert = new Guid("9149349F-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Distinct from PPDialogsComWrappers because it queries a different IID. The same native
    /// pointer can therefore succeed with one class and fail with the other.
    /// </summary>
    public sealed class PPDialogComWrappers : ComWrappers
    {
        private static PPDialogComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPDialog, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            // The wrapper type created here matches the class. Passing a pointer to the wrong
            // ComWrappers instance fails at the query instead of yielding a mismatched wrapper.
            return new PPDialogNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPDialog);
        }

        private PPDialogComWrappers()
        {
        }

        public static PPDialogComWrappers GetInstance() =>
            _instance ??= new PPDialogComWrappers();

        public static Guid IID_PPDialog = new Guid("914934A0-5A91-11CF-8700-00AA0060263B");
    }


    public sealed class PPTabSheetComWrappers : ComWrappers
    {
        /// <summary>
        /// Each class keeps its own singleton field. PPTabSheetComWrappers and
        /// PPTabSheetsComWrappers therefore keep separate runtime caches, even for the same native
        /// pointer.
        /// </summary>
        private static PPTabSheetComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPTabSheet, out var iUnknownPointer);
            if (hr != 0)
            {
                // ThrowExceptionForHR maps the HRESULT to a matching .NET exception type. For
                // example, E_NOINTERFACE surfaces as InvalidCastException.
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPTabSheetNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPTabSheet);
        }

        private PPTabSheetComWrappers()
        {
        }

        public static PPTabSheetComWrappers GetInstance() =>
            _instance ??= new PPTabSheetComWrappers();

        public static Guid IID_PPTabSheet = new Guid("914934A1-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Wraps pointers that expose IID_PPControls and shares the shape of every other class in this
    /// namespace.
    /// </summary>
    public sealed class PPControlsComWrappers : ComWrappers
    {
        private static PPControlsComWrappers _instance;

        /// <summary>
        /// Throws for every obj and flags combination, so managed objects cannot be handed to
        /// native code through this class.
        /// </summary>
        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPControls, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            // Forwards externalComObject unchanged next to the queried pointer. The wrapper thus
            // receives both the pointer the runtime looked up and the interface-specific one.
            return new PPControlsNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPControls);
        }

        private PPControlsComWrappers()
        {
        }

        public static PPControlsComWrappers GetInstance() =>
            _instance ??= new PPControlsComWrappers();

        public static Guid IID_PPControls = new Guid("914934A2-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Wraps pointers queried for IID_PPTabSheets. Apart from that IID and the wrapper type, its
    /// members mirror the other classes.
    /// </summary>
    public sealed class PPTabSheetsComWrappers : ComWrappers
    {
        private static PPTabSheetsComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPTabSheets, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPTabSheetsNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPTabSheets);
        }

        private PPTabSheetsComWrappers()
        {
        }

        /// <summary>
        /// Creates the instance on demand, so no ComWrappers object exists for this interface until
        /// code asks for one.
        /// </summary>
        public static PPTabSheetsComWrappers GetInstance() =>
            _instance ??= new PPTabSheetsComWrappers();

        public static Guid IID_PPTabSheets = new Guid("914934A3-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Serves native objects that implement IID_PPControl and hands back a PPControlNativeWrapper
    /// for each.
    /// </summary>
    public sealed class PPControlComWrappers : ComWrappers
    {
        private static PPControlComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // If the object implements IID_PPControl, hr is 0, the branch is skipped and a
            // PPControlNativeWrapper is returned. If it does not, hr is a failure code and the
            // method exits by exception.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPControl, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPControlNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPControl);
        }

        private PPControlComWrappers()
        {
        }

        public static PPControlComWrappers GetInstance() =>
            _instance ??= new PPControlComWrappers();

        /// <summary>
        /// Passed by ref to the wrapper constructor, so the constructor receives a reference to
        /// this static field rather than a copy of its value.
        /// </summary>
        public static Guid IID_PPControl = new Guid("914934A4-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Serves pointers that answer to IID_PPPushButton. CreateObject returns a
    /// PPPushButtonNativeWrapper, which reaches callers of GetOrCreateObjectForComInstance typed as
    /// object.
    /// </summary>
    public sealed class PPPushButtonComWrappers : ComWrappers
    {
        private static PPPushButtonComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        /// <summary>
        /// No release behaviour is defined here, and any runtime call into this override stops with
        /// NotSupportedException.
        /// </summary>
        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPPushButton, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPPushButtonNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPPushButton);
        }

        private PPPushButtonComWrappers()
        {
        }

        public static PPPushButtonComWrappers GetInstance() =>
            _instance ??= new PPPushButtonComWrappers();

        public static Guid IID_PPPushButton = new Guid("914934A5-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Maps native toggle-button interface pointers, queried through IID_PPToggleButton, to
    /// PPToggleButtonNativeWrapper objects.
    /// </summary>
    public sealed class PPToggleButtonComWrappers : ComWrappers
    {
        private static PPToggleButtonComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// While a wrapper created here for a native object is still alive, the runtime returns it
        /// from its cache instead of calling this method again. CreateObjectFlags.UniqueInstance
        /// bypasses that cache but still arrives here, and the flags are ignored.
        /// </summary>
        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPToggleButton, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPToggleButtonNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPToggleButton);
        }

        private PPToggleButtonComWrappers()
        {
        }

        public static PPToggleButtonComWrappers GetInstance() =>
            _instance ??= new PPToggleButtonComWrappers();

        public static Guid IID_PPToggleButton = new Guid("914934A6-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Handles IID_PPBitmapButton only. It keeps its own singleton, separate from
    /// PPBitmapComWrappers even though the names overlap.
    /// </summary>
    public sealed class PPBitmapButtonComWrappers : ComWrappers
    {
        private static PPBitmapButtonComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // IID_PPBitmapButton is passed with in, so QueryInterface reads the field but cannot
            // change it.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPBitmapButton, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPBitmapButtonNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPBitmapButton);
        }

        private PPBitmapButtonComWrappers()
        {
        }

        /// <summary>
        /// Returns the one PPBitmapButtonComWrappers object and builds it on first use.
        /// </summary>
        public static PPBitmapButtonComWrappers GetInstance() =>
            _instance ??= new PPBitmapButtonComWrappers();

        public static Guid IID_PPBitmapButton = new Guid("914934A7-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Turns pointers that implement IID_PPListBox into PPListBoxNativeWrapper objects. It refuses
    /// the managed-to-native direction like its siblings.
    /// </summary>
    public sealed class PPListBoxComWrappers : ComWrappers
    {
        private static PPListBoxComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPListBox, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            // Construction happens only after a successful query, so the wrapper always starts
            // with a pointer obtained for IID_PPListBox.
            return new PPListBoxNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPListBox);
        }

        private PPListBoxComWrappers()
        {
        }

        public static PPListBoxComWrappers GetInstance() =>
            _instance ??= new PPListBoxComWrappers();

        /// <summary>
        /// The IID that this class both queries for and hands to PPListBoxNativeWrapper, keeping
        /// the two in step.
        /// </summary>
        public static Guid IID_PPListBox = new Guid("914934A8-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Wraps native objects reachable through IID_PPStrings. The shape is identical to the other
    /// classes, and only the IID and wrapper type differ.
    /// </summary>
    public sealed class PPStringsComWrappers : ComWrappers
    {
        private static PPStringsComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // The out variable receives the interface pointer only when the query succeeds, and it
            // is used only after the HRESULT check below.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPStrings, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPStringsNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPStrings);
        }

        private PPStringsComWrappers()
        {
        }

        public static PPStringsComWrappers GetInstance() =>
            _instance ??= new PPStringsComWrappers();

        public static Guid IID_PPStrings = new Guid("914934A9-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Provides PPCheckBoxNativeWrapper objects for native pointers that support IID_PPCheckBox.
    /// </summary>
    public sealed class PPCheckBoxComWrappers : ComWrappers
    {
        private static PPCheckBoxComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPCheckBox, out var iUnknownPointer);
            if (hr != 0)
            {
                // An HRESULT-derived exception propagates out of CreateObject and on to the caller
                // of GetOrCreateObjectForComInstance.
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPCheckBoxNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPCheckBox);
        }

        private PPCheckBoxComWrappers()
        {
        }

        public static PPCheckBoxComWrappers GetInstance() =>
            _instance ??= new PPCheckBoxComWrappers();

        public static Guid IID_PPCheckBox = new Guid("914934AA-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Wraps pointers that expose IID_PPRadioCluster. Use the instance from GetInstance, because
    /// the constructor is private.
    /// </summary>
    public sealed class PPRadioClusterComWrappers : ComWrappers
    {
        private static PPRadioClusterComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPRadioCluster, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            // All three constructor arguments come from this method. Two are the pointers involved
            // in the query, and the third is the static IID field by reference.
            return new PPRadioClusterNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPRadioCluster);
        }

        private PPRadioClusterComWrappers()
        {
        }

        public static PPRadioClusterComWrappers GetInstance() =>
            _instance ??= new PPRadioClusterComWrappers();

        public static Guid IID_PPRadioCluster = new Guid("914934AB-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Binds IID_PPStaticText to PPStaticTextNativeWrapper. The class cannot be subclassed, and
    /// outside code cannot create it.
    /// </summary>
    public sealed class PPStaticTextComWrappers : ComWrappers
    {
        private static PPStaticTextComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPStaticText, out var iUnknownPointer);
            if (hr != 0)
            {
                // Reached only for a nonzero hr, and at that point the PPStaticText interface was
                // not obtained.
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPStaticTextNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPStaticText);
        }

        private PPStaticTextComWrappers()
        {
        }

        public static PPStaticTextComWrappers GetInstance() =>
            _instance ??= new PPStaticTextComWrappers();

        public static Guid IID_PPStaticText = new Guid("914934AC-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Serves IID_PPEditText pointers through the same query-then-wrap sequence used across this
    /// namespace.
    /// </summary>
    public sealed class PPEditTextComWrappers : ComWrappers
    {
        private static PPEditTextComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // Queries the pointer the runtime supplied rather than assuming it already is the
            // edit-text interface. The result may therefore be a different pointer value from
            // externalComObject.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPEditText, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPEditTextNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPEditText);
        }

        private PPEditTextComWrappers()
        {
        }

        public static PPEditTextComWrappers GetInstance() =>
            _instance ??= new PPEditTextComWrappers();

        public static Guid IID_PPEditText = new Guid("914934AD-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Creates PPIconNativeWrapper objects for native pointers that implement IID_PPIcon.
    /// </summary>
    public sealed class PPIconComWrappers : ComWrappers
    {
        private static PPIconComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            // No tracked-object release support exists here, so the runtime receives
            // NotSupportedException for any such request.
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPIcon, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPIconNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPIcon);
        }

        private PPIconComWrappers()
        {
        }

        public static PPIconComWrappers GetInstance() =>
            _instance ??= new PPIconComWrappers();

        public static Guid IID_PPIcon = new Guid("914934AE-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Separate from PPBitmapButtonComWrappers, with its own IID, singleton and wrapper type. A
    /// pointer accepted by one is not automatically accepted by the other.
    /// </summary>
    public sealed class PPBitmapComWrappers : ComWrappers
    {
        private static PPBitmapComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPBitmap, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            // Returned as object, so the runtime can store it in its cache for this
            // PPBitmapComWrappers instance.
            return new PPBitmapNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPBitmap);
        }

        private PPBitmapComWrappers()
        {
        }

        public static PPBitmapComWrappers GetInstance() =>
            _instance ??= new PPBitmapComWrappers();

        public static Guid IID_PPBitmap = new Guid("914934AF-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Wraps native spinner interfaces obtained through IID_PPSpinner. Only native-to-managed
    /// wrapping is provided.
    /// </summary>
    public sealed class PPSpinnerComWrappers : ComWrappers
    {
        private static PPSpinnerComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPSpinner, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPSpinnerNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPSpinner);
        }

        private PPSpinnerComWrappers()
        {
        }

        /// <summary>
        /// Every call after the first returns the same object, so all spinner wrappers flow through
        /// one ComWrappers instance.
        /// </summary>
        public static PPSpinnerComWrappers GetInstance() =>
            _instance ??= new PPSpinnerComWrappers();

        public static Guid IID_PPSpinner = new Guid("914934B0-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Handles pointers that answer QueryInterface for IID_PPScrollBar and produces
    /// PPScrollBarNativeWrapper objects.
    /// </summary>
    public sealed class PPScrollBarComWrappers : ComWrappers
    {
        private static PPScrollBarComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // Without this query, the wrapper would receive a pointer whose interface had never
            // been checked. The query makes the interface requirement explicit before
            // construction.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPScrollBar, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPScrollBarNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPScrollBar);
        }

        private PPScrollBarComWrappers()
        {
        }

        public static PPScrollBarComWrappers GetInstance() =>
            _instance ??= new PPScrollBarComWrappers();

        public static Guid IID_PPScrollBar = new Guid("914934B1-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Maps IID_PPGroupBox pointers to PPGroupBoxNativeWrapper objects through the shared pattern.
    /// </summary>
    public sealed class PPGroupBoxComWrappers : ComWrappers
    {
        private static PPGroupBoxComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPGroupBox, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPGroupBoxNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPGroupBox);
        }

        /// <summary>
        /// The empty private constructor exists only to block construction from outside;
        /// GetInstance is the single creation point.
        /// </summary>
        private PPGroupBoxComWrappers()
        {
        }

        public static PPGroupBoxComWrappers GetInstance() =>
            _instance ??= new PPGroupBoxComWrappers();

        public static Guid IID_PPGroupBox = new Guid("914934B2-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Wraps pointers that implement IID_PPFrame. Like every class here, its vtable and release
    /// overrides throw.
    /// </summary>
    public sealed class PPFrameComWrappers : ComWrappers
    {
        private static PPFrameComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPFrame, out var iUnknownPointer);
            if (hr != 0)
            {
                // A failed frame query stops CreateObject before any wrapper is built.
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPFrameNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPFrame);
        }

        private PPFrameComWrappers()
        {
        }

        public static PPFrameComWrappers GetInstance() =>
            _instance ??= new PPFrameComWrappers();

        public static Guid IID_PPFrame = new Guid("914934B3-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Produces PPTabControlNativeWrapper objects for native pointers that support
    /// IID_PPTabControl.
    /// </summary>
    public sealed class PPTabControlComWrappers : ComWrappers
    {
        private static PPTabControlComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPTabControl, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPTabControlNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPTabControl);
        }

        private PPTabControlComWrappers()
        {
        }

        public static PPTabControlComWrappers GetInstance() =>
            _instance ??= new PPTabControlComWrappers();

        /// <summary>
        /// Changing this public static field redirects later queries and wrapper construction to
        /// whatever IID it then holds.
        /// </summary>
        public static Guid IID_PPTabControl = new Guid("914934B4-5A91-11CF-8700-00AA0060263B");
    }


    /// <summary>
    /// Wraps pointers that expose IID_PPDropDown and returns PPDropDownNativeWrapper objects.
    /// Requests for the managed-to-native direction are rejected.
    /// </summary>
    public sealed class PPDropDownComWrappers : ComWrappers
    {
        private static PPDropDownComWrappers _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            CreateComInterfaceFlags flags,
            out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        protected override object CreateObject(
            nint externalComObject,
            CreateObjectFlags flags)
        {
            // Succeeds only when the native object answers for IID_PPDropDown. Otherwise the next
            // branch throws the mapped exception.
            var hr = Marshal.QueryInterface(externalComObject, in IID_PPDropDown, out var iUnknownPointer);
            if (hr != 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return new PPDropDownNativeWrapper(
                iUnknownPointer,
                externalComObject,
                ref IID_PPDropDown);
        }

        private PPDropDownComWrappers()
        {
        }

        /// <summary>
        /// Lazily builds the one PPDropDownComWrappers object and returns it on every later call.
        /// </summary>
        public static PPDropDownComWrappers GetInstance() =>
            _instance ??= new PPDropDownComWrappers();

        /// <summary>
        /// The IID for the drop-down interface, used both in the query and in the wrapper
        /// construction above.
        /// </summary>
        public static Guid IID_PPDropDown = new Guid("914934B5-5A91-11CF-8700-00AA0060263B");
    }
}

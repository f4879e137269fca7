/*
 * Wraps native PowerPoint COM objects in managed wrapper objects, one ComWrappers subclass per
 * interface, and declares managed interfaces and enums for a set of PowerPoint objects. Every
 * wrappers class follows one pattern. GetInstance lazily creates a single shared instance.
 * CreateObject queries the incoming COM pointer for that class's interface ID, throws on a failing
 * HRESULT, and hands the queried pointer, the original pointer and the ID to a matching
 * NativeWrapper type. Both ComputeVtables and ReleaseObjects throw NotSupportedException, so the
 * classes only wrap native objects and never expose managed objects to COM. Where an interface
 * below carries a GuidAttribute, it equals the IID field of the wrappers class with the same name.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Turns an external COM pointer into a PPDropDownEditNativeWrapper. The base method
    /// ComWrappers.GetOrCreateObjectForComInstance is what calls CreateObject. The base class
    /// caches the object it returns for each COM identity, unless the caller's flags ask for a
    /// unique instance. Instances come only from GetInstance, because the constructor is private.
    /// </summary>
    public sealed class PPDropDownEditComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        /// <summary>
        /// Shared singleton, null until the first GetInstance call and reused by every later call.
        /// All wrapping through GetInstance therefore shares one ComWrappers instance and one cache
        /// of wrappers.
        /// </summary>
        private static PPDropDownEditComWrappers? _instance;

        /// <summary>
        /// The base class asks this method for vtables when projecting a managed object out to COM.
        /// Throwing here makes GetOrCreateComInterfaceForObject on this instance fail with
        /// NotSupportedException, so traffic is native-to-managed only.
        /// </summary>
        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        /// <summary>
        /// The runtime calls this only in reference-tracking scenarios. Any such call throws
        /// NotSupportedException and releases nothing.
        /// </summary>
        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Called by the base class when it has no cached wrapper for the incoming pointer. The
        /// flags argument is never read, so every call queries the pointer again and builds a fresh
        /// native wrapper.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            // Asks the incoming object for the interface named by IID_PPDropDownEdit. Under COM
            // rules a successful QueryInterface adds a reference to the returned pointer. This
            // method does not release that reference, and the pointer is handed on to the wrapper.
            int hr = Marshal.QueryInterface(externalComObject, in IID_PPDropDownEdit, out IntPtr interfacePointer);
            // ThrowExceptionForHR throws only for failure codes, meaning negative HRESULTs. For
            // example, E_NOINTERFACE (0x80004002) from an object lacking the interface becomes an
            // InvalidCastException, and no wrapper is built. A positive success code such as
            // S_FALSE (1) does not throw, so construction goes ahead.
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            // The wrapper gets the queried interface pointer, the original object pointer and the
            // interface ID. The ID is passed by ref, which is allowed because the field is static
            // and not readonly.
            return new PPDropDownEditNativeWrapper(interfacePointer, externalComObject, ref IID_PPDropDownEdit);
        }

        /// <summary>
        /// Private, so GetInstance is the only way to obtain an instance.
        /// </summary>
        private PPDropDownEditComWrappers()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every call after
        /// it.
        /// </summary>
        public static PPDropDownEditComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PPDropDownEditComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Interface ID requested in CreateObject and passed to the wrapper. The field is public,
        /// static and writable, so assigning it elsewhere changes which interface every later
        /// CreateObject call asks for.
        /// </summary>
        public static global::System.Guid IID_PPDropDownEdit = new("914934B6-5A91-11CF-8700-00AA0060263B");
    }
    /// <summary>
    /// Same pattern as PPDropDownEditComWrappers, differing only in the interface ID and in
    /// building a PPSlideMiniatureNativeWrapper.
    /// </summary>
    public sealed class PPSlideMiniatureComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        /// <summary>
        /// Null until the first GetInstance call, then the one instance handed out for
        /// PPSlideMiniature wrapping.
        /// </summary>
        private static PPSlideMiniatureComWrappers? _instance;

        /// <summary>
        /// Throws for any attempt to expose a managed object to COM through this instance.
        /// </summary>
        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Ignores flags. A negative HRESULT leaves through the exception before interfacePointer
        /// is used. On success the reference added by QueryInterface goes into the new wrapper.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_PPSlideMiniature, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new PPSlideMiniatureNativeWrapper(interfacePointer, externalComObject, ref IID_PPSlideMiniature);
        }

        private PPSlideMiniatureComWrappers()
        {
        }

        public static PPSlideMiniatureComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PPSlideMiniatureComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Interface ID requested above. Because it is a mutable public field, reassigning it
        /// redirects later queries.
        /// </summary>
        public static global::System.Guid IID_PPSlideMiniature = new("914934B7-5A91-11CF-8700-00AA0060263B");
    }
    /// <summary>
    /// Wraps native objects for PPRadioButton through a lazily created singleton, with projection
    /// to COM and object release both unsupported.
    /// </summary>
    public sealed class PPRadioButtonComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static PPRadioButtonComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Queries for IID_PPRadioButton. Failing HRESULTs throw, while success codes, including
        /// positive ones, lead to a new PPRadioButtonNativeWrapper holding both pointers.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_PPRadioButton, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new PPRadioButtonNativeWrapper(interfacePointer, externalComObject, ref IID_PPRadioButton);
        }

        private PPRadioButtonComWrappers()
        {
        }

        /// <summary>
        /// Lazy creation: the first call stores the new instance in _instance, and every later call
        /// returns it.
        /// </summary>
        public static PPRadioButtonComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PPRadioButtonComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_PPRadioButton = new("914934B8-5A91-11CF-8700-00AA0060263B");
    }
    /// <summary>
    /// Wrapping for FileDialogFileList objects. Its IID matches the GuidAttribute on the
    /// FileDialogFileList interface declared below.
    /// </summary>
    public sealed class FileDialogFileListComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static FileDialogFileListComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// An object that does not support FileDialogFileList typically answers E_NOINTERFACE. That
        /// code reaches ThrowExceptionForHR as an InvalidCastException, and no wrapper is built.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_FileDialogFileList, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new FileDialogFileListNativeWrapper(interfacePointer, externalComObject, ref IID_FileDialogFileList);
        }

        private FileDialogFileListComWrappers()
        {
        }

        public static FileDialogFileListComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FileDialogFileListComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Same GUID as the attribute on the FileDialogFileList interface in this file, so the
        /// query and the managed declaration name one interface.
        /// </summary>
        public static global::System.Guid IID_FileDialogFileList = new("914934BA-5A91-11CF-8700-00AA0060263B");
    }
    /// <summary>
    /// Wrapping for FileDialogExtension objects, the element type returned by the
    /// FileDialogExtensionList indexer and by its Add method below.
    /// </summary>
    public sealed class FileDialogExtensionComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static FileDialogExtensionComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Each call builds a new FileDialogExtensionNativeWrapper from the queried pointer. Reuse
        /// of wrappers for the same COM object comes only from the base class cache.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_FileDialogExtension, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new FileDialogExtensionNativeWrapper(interfacePointer, externalComObject, ref IID_FileDialogExtension);
        }

        private FileDialogExtensionComWrappers()
        {
        }

        public static FileDialogExtensionComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FileDialogExtensionComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Equals the GuidAttribute on the FileDialogExtension interface below.
        /// </summary>
        public static global::System.Guid IID_FileDialogExtension = new("914934BB-5A91-11CF-8700-00AA0060263B");
    }
    /// <summary>
    /// Wrapping for FileDialogExtensionList, the type returned by FileDialog.Extensions.
    /// </summary>
    public sealed class FileDialogExtensionListComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static FileDialogExtensionListComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// The flags argument, including any request for a unique instance, has no effect on what
        /// this method does. It always queries and constructs.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_FileDialogExtensionList, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new FileDialogExtensionListNativeWrapper(interfacePointer, externalComObject, ref IID_FileDialogExtensionList);
        }

        private FileDialogExtensionListComWrappers()
        {
        }

        public static FileDialogExtensionListComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FileDialogExtensionListComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Equals the GuidAttribute on the FileDialogExtensionList interface below.
        /// </summary>
        public static global::System.Guid IID_FileDialogExtensionList = new("914934BC-5A91-11CF-8700-00AA0060263B");
    }
    /// <summary>
    /// Wrapping for FileDialog objects. The interface declared below reaches its extension list and
    /// file list through the Extensions and Files properties.
    /// </summary>
    public sealed class FileDialogComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static FileDialogComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// QueryInterface for IID_FileDialog, then a FileDialogNativeWrapper built around the
        /// returned pointer and the original one.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_FileDialog, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new FileDialogNativeWrapper(interfacePointer, externalComObject, ref IID_FileDialog);
        }

        private FileDialogComWrappers()
        {
        }

        public static FileDialogComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FileDialogComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Equals the GuidAttribute on the FileDialog interface below.
        /// </summary>
        public static global::System.Guid IID_FileDialog = new("914934BD-5A91-11CF-8700-00AA0060263B");
    }
    /// <summary>
    /// Wrapping for PresenterViewWindow, following the same singleton and one-way pattern as the
    /// other wrappers classes.
    /// </summary>
    public sealed class PresenterViewWindowComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static PresenterViewWindowComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Returns a new PresenterViewWindowNativeWrapper, or throws when the object rejects
        /// IID_PresenterViewWindow with a failure code.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_PresenterViewWindow, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new PresenterViewWindowNativeWrapper(interfacePointer, externalComObject, ref IID_PresenterViewWindow);
        }

        private PresenterViewWindowComWrappers()
        {
        }

        /// <summary>
        /// Returns the one shared instance, creating it on first use.
        /// </summary>
        public static PresenterViewWindowComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PresenterViewWindowComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_PresenterViewWindow = new("CC3D66B0-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for PresenterTool, with the same query, throw and construct sequence as the other
    /// classes.
    /// </summary>
    public sealed class PresenterToolComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static PresenterToolComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// The interface pointer obtained here owns an added reference that this method never
        /// releases; it is passed to PresenterToolNativeWrapper.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_PresenterTool, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new PresenterToolNativeWrapper(interfacePointer, externalComObject, ref IID_PresenterTool);
        }

        private PresenterToolComWrappers()
        {
        }

        public static PresenterToolComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PresenterToolComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_PresenterTool = new("CC3D66B1-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for Preferences objects, with projection to COM and object release unsupported.
    /// </summary>
    public sealed class PreferencesComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static PreferencesComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Failure HRESULTs throw before any wrapper exists. Otherwise a PreferencesNativeWrapper
        /// receives both pointers and IID_Preferences.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Preferences, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new PreferencesNativeWrapper(interfacePointer, externalComObject, ref IID_Preferences);
        }

        private PreferencesComWrappers()
        {
        }

        public static PreferencesComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PreferencesComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_Preferences = new("CC3D66B2-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for SaveAsMovieSettings, built only through GetInstance.
    /// </summary>
    public sealed class SaveAsMovieSettingsComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static SaveAsMovieSettingsComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Queries IID_SaveAsMovieSettings and wraps the result. The flags argument is unused, as
        /// in every class in this file.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_SaveAsMovieSettings, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new SaveAsMovieSettingsNativeWrapper(interfacePointer, externalComObject, ref IID_SaveAsMovieSettings);
        }

        private SaveAsMovieSettingsComWrappers()
        {
        }

        public static SaveAsMovieSettingsComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SaveAsMovieSettingsComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_SaveAsMovieSettings = new("CC3D66B3-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for AutoCorrectEntry objects. Its IID matches the GuidAttribute on the
    /// AutoCorrectEntry interface below.
    /// </summary>
    public sealed class AutoCorrectEntryComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static AutoCorrectEntryComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Produces an AutoCorrectEntryNativeWrapper when the object supports the interface. For
        /// example, a negative HRESULT such as E_NOINTERFACE throws InvalidCastException instead.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_AutoCorrectEntry, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new AutoCorrectEntryNativeWrapper(interfacePointer, externalComObject, ref IID_AutoCorrectEntry);
        }

        private AutoCorrectEntryComWrappers()
        {
        }

        public static AutoCorrectEntryComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new AutoCorrectEntryComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Same GUID as the attribute on the AutoCorrectEntry interface.
        /// </summary>
        public static global::System.Guid IID_AutoCorrectEntry = new("CC3D66B4-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for FirstLetterException objects. Its IID matches the FirstLetterException
    /// interface's GuidAttribute.
    /// </summary>
    public sealed class FirstLetterExceptionComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static FirstLetterExceptionComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Queries for IID_FirstLetterException, throws on failure and returns a new
        /// FirstLetterExceptionNativeWrapper otherwise.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_FirstLetterException, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new FirstLetterExceptionNativeWrapper(interfacePointer, externalComObject, ref IID_FirstLetterException);
        }

        private FirstLetterExceptionComWrappers()
        {
        }

        public static FirstLetterExceptionComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FirstLetterExceptionComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Same GUID as the attribute on the FirstLetterException interface.
        /// </summary>
        public static global::System.Guid IID_FirstLetterException = new("CC3D66B5-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for TwoInitialCapsException objects, through a lazily created shared instance.
    /// </summary>
    public sealed class TwoInitialCapsExceptionComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static TwoInitialCapsExceptionComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Same query, throw and construct sequence, producing a
        /// TwoInitialCapsExceptionNativeWrapper.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_TwoInitialCapsException, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new TwoInitialCapsExceptionNativeWrapper(interfacePointer, externalComObject, ref IID_TwoInitialCapsException);
        }

        private TwoInitialCapsExceptionComWrappers()
        {
        }

        public static TwoInitialCapsExceptionComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new TwoInitialCapsExceptionComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_TwoInitialCapsException = new("CC3D66B6-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for GradientStop objects. Its IID matches the GradientStop interface's
    /// GuidAttribute.
    /// </summary>
    public sealed class GradientStopComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static GradientStopComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Returns a GradientStopNativeWrapper built from the queried pointer, the original pointer
        /// and IID_GradientStop.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_GradientStop, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new GradientStopNativeWrapper(interfacePointer, externalComObject, ref IID_GradientStop);
        }

        private GradientStopComWrappers()
        {
        }

        public static GradientStopComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GradientStopComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Same GUID as the attribute on the GradientStop interface below.
        /// </summary>
        public static global::System.Guid IID_GradientStop = new("CC3D66B7-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for Ruler2, with the same singleton and inbound-only behaviour as the other
    /// classes.
    /// </summary>
    public sealed class Ruler2ComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static Ruler2ComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Any negative HRESULT from the query throws. A zero or positive one yields a new
        /// Ruler2NativeWrapper.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Ruler2, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new Ruler2NativeWrapper(interfacePointer, externalComObject, ref IID_Ruler2);
        }

        private Ruler2ComWrappers()
        {
        }

        public static Ruler2ComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new Ruler2ComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_Ruler2 = new("CC3D66B8-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for TabStop2 objects, reached only through GetInstance.
    /// </summary>
    public sealed class TabStop2ComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static TabStop2ComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Builds a TabStop2NativeWrapper after a successful query for IID_TabStop2.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_TabStop2, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new TabStop2NativeWrapper(interfacePointer, externalComObject, ref IID_TabStop2);
        }

        private TabStop2ComWrappers()
        {
        }

        public static TabStop2ComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new TabStop2ComWrappers();
            }
            return _instance;
        }

        public static global::System.Guid IID_TabStop2 = new("CC3D66B9-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Wrapping for TabStops2, a separate interface ID from TabStop2 and therefore a separate
    /// singleton and cache.
    /// </summary>
    public sealed class TabStops2ComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static TabStops2ComWrappers? _instance;

        protected override unsafe ComInterfaceEntry* ComputeVtables(
            object obj,
            global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
            out int count) => throw new global::System.NotSupportedException();

        protected override void ReleaseObjects(
            global::System.Collections.IEnumerable objects)
        {
            throw new global::System.NotSupportedException();
        }

        /// <summary>
        /// Queries IID_TabStops2 and wraps the pointer in a TabStops2NativeWrapper. Failure codes
        /// surface as exceptions from ThrowExceptionForHR.
        /// </summary>
        protected override object CreateObject(
            global::System.IntPtr externalComObject,
            global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_TabStops2, out IntPtr interfacePointer);
            if (hr != 0) Marshal.ThrowExceptionForHR(hr);
            return new TabStops2NativeWrapper(interfacePointer, externalComObject, ref IID_TabStops2);
        }

        private TabStops2ComWrappers()
        {
        }

        public static TabStops2ComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new TabStops2ComWrappers();
            }
            return _instance;
        }

        /// <summary>
        /// Interface ID for TabStops2. Like every IID field here it is writable, so every later
        /// CreateObject call reads whatever value it holds at that moment.
        /// </summary>
        public static global::System.Guid IID_TabStops2 = new("CC3D66BA-B84B-4CAE-A98E-5BF944B65CB0");
    }
    /// <summary>
    /// Managed shape of an AutoCorrect entry. Its GUID is the one AutoCorrectEntryComWrappers
    /// queries for.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("CC3D66B4-B84B-4CAE-A98E-5BF944B65CB0")]
    public interface AutoCorrectEntry
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        /// <summary>
        /// Read-write string alongside the read-write Name below. AddACEntry takes a from/to pair
        /// of strings.
        /// </summary>
        string AutoCorrectValue { get; set; }

        int EntryIndex { get; }

        string Name { get; set; }

        void Delete();

        /// <summary>
        /// Takes two strings, pFrom and pTo, and returns nothing. Any result has to be observed
        /// through other members.
        /// </summary>
        void AddACEntry(string pFrom, string pTo);
    }
    /// <summary>
    /// Managed shape of a file dialog. Its GUID is the one FileDialogComWrappers queries for.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934BD-5A91-11CF-8700-00AA0060263B")]
    public interface FileDialog
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        /// <summary>
        /// Typed as FileDialogExtensionList, whose GUID matches IID_FileDialogExtensionList.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.FileDialogExtensionList Extensions { get; }

        string DefaultDirectoryRegKey { get; set; }

        string DialogTitle { get; set; }

        string ActionButtonName { get; set; }

        /// <summary>
        /// Flags in this interface use MsoTriState rather than bool, so callers pass that enum's
        /// values.
        /// </summary>
        global::Microsoft.Office.Core.MsoTriState IsMultiSelect { get; set; }

        global::Microsoft.Office.Core.MsoTriState IsPrintEnabled { get; set; }

        global::Microsoft.Office.Core.MsoTriState IsReadOnlyEnabled { get; set; }

        global::Microsoft.Office.Core.MsoTriState DirectoriesOnly { get; set; }

        global::Microsoft.Office.Interop.PowerPoint.PpFileDialogView InitialView { get; set; }

        string OnAction { get; set; }

        /// <summary>
        /// Typed as FileDialogFileList, whose GUID matches IID_FileDialogFileList.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.FileDialogFileList Files { get; }

        global::Microsoft.Office.Core.MsoTriState UseODMADlgs { get; set; }

        /// <summary>
        /// pUnk defaults to null, so callers may call Launch() with no argument.
        /// </summary>
        void Launch(object pUnk = null);
    }
    /// <summary>
    /// Managed shape of one extension entry. Its string Extensions and Description mirror the two
    /// arguments of FileDialogExtensionList.Add.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934BB-5A91-11CF-8700-00AA0060263B")]
    public interface FileDialogExtension
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        string Extensions { get; set; }

        string Description { get; set; }
    }
    /// <summary>
    /// Extension collection. It inherits from Collection and adds its own Application, Parent,
    /// indexer and Add members.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934BC-5A91-11CF-8700-00AA0060263B")]
    public interface FileDialogExtensionList : Microsoft.Office.Interop.PowerPoint.Collection
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        /// <summary>
        /// IndexerName changes only the metadata name of the indexer property from the default
        /// "Item". C# callers still write list[i].
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
        global::Microsoft.Office.Interop.PowerPoint.FileDialogExtension this[int Index] { get; }

        /// <summary>
        /// Takes an extension and a description string and returns the resulting
        /// FileDialogExtension.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.FileDialogExtension Add(string Extension, string Description);
    }
    /// <summary>
    /// File-name collection of a FileDialog, indexed by int and returning strings.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934BA-5A91-11CF-8700-00AA0060263B")]
    public interface FileDialogFileList : Microsoft.Office.Interop.PowerPoint.Collection
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        /// <summary>
        /// Renames the emitted indexer property as in FileDialogExtensionList. The element type
        /// here is string rather than an object.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
        string this[int Index] { get; }

        /// <summary>
        /// Takes the same int Index as the indexer but is an ordinary method, so it is called as
        /// DisplayName(i).
        /// </summary>
        string DisplayName(int Index);
    }
    /// <summary>
    /// Managed shape of a first-letter exception entry. Its GUID is the one
    /// FirstLetterExceptionComWrappers queries for.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("CC3D66B5-B84B-4CAE-A98E-5BF944B65CB0")]
    public interface FirstLetterException
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        int EntryIndex { get; }

        string Name { get; set; }

        void Delete();

        /// <summary>
        /// Takes a single string, unlike AutoCorrectEntry.AddACEntry, which takes a pair.
        /// </summary>
        void AddFLXEntry(string pFLx);
    }
    /// <summary>
    /// Managed shape of a gradient stop. Its GUID is the one GradientStopComWrappers queries for.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("CC3D66B7-B84B-4CAE-A98E-5BF944B65CB0")]
    public interface GradientStop
    {
        /// <summary>
        /// Typed as object here, unlike the Application properties of the other interfaces in this
        /// file, which return Application.
        /// </summary>
        object Application { get; }

        int Creator { get; }

        global::Microsoft.Office.Interop.PowerPoint.ColorFormat Color { get; }

        /// <summary>
        /// Position and Transparency are read-write floats. The code sets no range on them.
        /// </summary>
        float Position { get; set; }

        float Transparency { get; set; }
    }
    /// <summary>
    /// Values are numbered explicitly from 0 to 3, so reordering the members does not change the
    /// number each one stands for.
    /// </summary>
    public enum IppButtonsType
    {
        ppButtonsRegular = 0,
        ppButtonsFancy = 1,
        ppButtonsTextOnly = 2,
        ppButtonsNone = 3,
    }
    /// <summary>
    /// Explicit values 0, 1 and 2, fixed in the same way regardless of declaration order.
    /// </summary>
    public enum IppNavBarPlacement
    {
        ppLocationTop = 0,
        ppLocationBottom = 1,
        ppLocationPopup = 2,
    }
    /// <summary>
    /// Two explicit values, 0 and 1.
    /// </summary>
    public enum IppPageLayout
    {
        ppNormal = 0,
        ppFullScreen = 1,
    }
    /// <summary>
    /// Managed shape of an alert. Its GUID has no wrappers class in this file.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("9149349F-5A91-11CF-8700-00AA0060263B")]
    public interface PPAlert
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        int PressedButton { get; }

        string OnButton { get; set; }

        /// <summary>
        /// Type is a plain int and the three button captions are separate strings. PressedButton is
        /// read-only.
        /// </summary>
        void Run(string Title, int Type, string Text, string leftBtn, string middleBtn, string rightBtn);
    }
    /// <summary>
    /// A PPControl, so it inherits position, size, label, visibility and event-name members, and
    /// adds a resource ID and a click handler name.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934AF-5A91-11CF-8700-00AA0060263B")]
    public interface PPBitmap : Microsoft.Office.Interop.PowerPoint.PPControl
    {
        int ResourceID { get; set; }

        string OnClick { get; set; }
    }
    /// <summary>
    /// Extends PPControl with a resource ID, a pressed handler name, default and escape flags, and
    /// a Click method.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934A7-5A91-11CF-8700-00AA0060263B")]
    public interface PPBitmapButton : Microsoft.Office.Interop.PowerPoint.PPControl
    {
        int ResourceID { get; set; }

        string OnPressed { get; set; }

        global::Microsoft.Office.Core.MsoTriState IsDefault { get; set; }

        global::Microsoft.Office.Core.MsoTriState IsEscape { get; set; }

        void Click();
    }
    /// <summary>
    /// Extends PPControl. The checked state is an MsoTriState, so it is not limited to true or
    /// false by the type itself.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934AA-5A91-11CF-8700-00AA0060263B")]
    public interface PPCheckBox : Microsoft.Office.Interop.PowerPoint.PPControl
    {
        global::Microsoft.Office.Core.MsoTriState State { get; set; }

        string OnClick { get; set; }

        void Click();
    }
    /// <summary>
    /// Base shape shared by the control interfaces in this file. Position and size are floats, and
    /// the HWND property is exposed as object.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934A4-5A91-11CF-8700-00AA0060263B")]
    public interface PPControl
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        object Parent { get; }

        global::Microsoft.Office.Core.MsoTriState Enable { get; set; }

        global::Microsoft.Office.Core.MsoTriState Visible { get; set; }

        global::Microsoft.Office.Core.MsoTriState Focus { get; set; }

        string Label { get; set; }

        int HelpId { get; set; }

        float Left { get; set; }

        float Top { get; set; }

        float Width { get; set; }

        float Height { get; set; }

        /// <summary>
        /// Read-only and typed as object, so callers must cast or unbox whatever value it returns.
        /// </summary>
        object HWND { get; }

        /// <summary>
        /// OnSetFocus and OnKillFocus are read-write strings, like the other On properties in the
        /// control interfaces.
        /// </summary>
        string OnSetFocus { get; set; }

        string OnKillFocus { get; set; }

        global::Microsoft.Office.Interop.PowerPoint.Tags Tags { get; }

        string Name { get; set; }
    }
    /// <summary>
    /// Control collection. It inherits from Collection and adds an indexer and one factory method
    /// per control type.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934A2-5A91-11CF-8700-00AA0060263B")]
    public interface PPControls : Microsoft.Office.Interop.PowerPoint.Collection
    {
        global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }

        /// <summary>
        /// The index is typed object, so any value can be passed and boxed. The indexer's metadata
        /// name is DummyIndexer.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
        global::Microsoft.Office.Interop.PowerPoint.PPControl this[object Index] { get; }

        global::Microsoft.Office.Core.MsoTriState Visible { get; set; }

        /// <summary>
        /// Every Add method takes Left, Top, Width and Height floats, in that order, and returns
        /// the matching control interface.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.PPPushButton AddPushButton(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPToggleButton AddToggleButton(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPBitmapButton AddBitmapButton(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPListBox AddListBox(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPCheckBox AddCheckBox(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPRadioCluster AddRadioCluster(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPStaticText AddStaticText(float Left, float Top, float Width, float Height);

        /// <summary>
        /// The extra VerticalScrollBar parameter defaults to null, so it can be left out.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.PPEditText AddEditText(float Left, float Top, float Width, float Height, object VerticalScrollBar = null);

        global::Microsoft.Office.Interop.PowerPoint.PPIcon AddIcon(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPBitmap AddBitmap(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPSpinner AddSpinner(float Left, float Top, float Width, float Height);

        /// <summary>
        /// Takes a PpScrollBarStyle before the four position and size floats, unlike the other Add
        /// methods, which start with Left.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.PPScrollBar AddScrollBar(global::Microsoft.Office.Interop.PowerPoint.PpScrollBarStyle Style, float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPGroupBox AddGroupBox(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPDropDown AddDropDown(float Left, float Top, float Width, float Height);

        /// <summary>
        /// Returns PPDropDownEdit, the interface that PPDropDownEditComWrappers queries for by its
        /// IID.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.PPDropDownEdit AddDropDownEdit(float Left, float Top, float Width, float Height);

        /// <summary>
        /// Named AddMiniature but returns PPSlideMiniature, whose wrapping is done by
        /// PPSlideMiniatureComWrappers.
        /// </summary>
        global::Microsoft.Office.Interop.PowerPoint.PPSlideMiniature AddMiniature(float Left, float Top, float Width, float Height);

        global::Microsoft.Office.Interop.PowerPoint.PPFrame AddFrame(float Left, float Top, float Width, float Height);
    }
}

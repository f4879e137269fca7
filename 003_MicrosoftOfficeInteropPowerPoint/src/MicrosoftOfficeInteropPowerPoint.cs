/*
 * Turns raw COM interface pointers for PowerPoint objects into managed wrapper objects, and
 * declares managed interfaces describing parts of PowerPoint's object model. Each ComWrappers
 * subclass handles one interface. The runtime calls its CreateObject with an external pointer, and
 * CreateObject asks that pointer for the class's IID through QueryInterface. It throws on a
 * failure code, then hands the queried pointer, the original pointer and the IID to a matching
 * native wrapper type. Each subclass is reached through a static GetInstance that builds one
 * instance on first use and caches it in a private static field. The reverse direction, exposing
 * managed objects to COM, is not supported, because ComputeVtables and ReleaseObjects throw. The
 * interfaces carry GuidAttribute IIDs and declare the properties, indexers and methods of each
 * PowerPoint object.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Marshal = System.Runtime.InteropServices.Marshal;
    using System.Runtime.Versioning;
    using Microsoft.Vbe.Interop;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Core;
    using _MsoTriState = Microsoft.Office.Core.MsoTriState;

    #region COM Wrappers

    /// <summary>
    /// Sealed and given a private constructor, so GetInstance is the only source of an instance.
    /// That instance can be passed to ComWrappers APIs such as GetOrCreateObjectForComInstance,
    /// which calls CreateObject when the runtime has no cached managed object for the pointer.
    /// </summary>
    public sealed class ResampleMediaTasksComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        /// <summary>
        /// Holds the lazily built singleton. It is null until the first GetInstance call, and every
        /// later call reuses the stored object.
        /// </summary>
        private static ResampleMediaTasksComWrappers _instance;

        // IID_ResampleMediaTasks {BA72E554-4FF5-48F4-8215-5505F990966F}
        public static global::System.Guid IID_ResampleMediaTasks = new global::System.Guid("BA72E554-4FF5-48F4-8215-5505F990966F");

        /// <summary>
        /// The runtime calls this when a managed object must be exposed to COM. Throwing
        /// NotSupportedException means this class only wraps native objects and never produces COM
        /// pointers for managed ones. The out count is never assigned because the method exits by
        /// throwing.
        /// </summary>
        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        /// <summary>
        /// ReleaseObjects is the ComWrappers hook for releasing objects under reference-tracker
        /// support. This override throws NotSupportedException instead of releasing anything.
        /// </summary>
        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs when the runtime needs a managed object for externalComObject. It asks the native
        /// object for IID_ResampleMediaTasks and wraps the result. The flags argument is never
        /// read, so every CreateObjectFlags value takes the same path.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            // On success, QueryInterface returns S_OK and an interface pointer that carries its
            // own added reference. If the object does not implement the requested IID, it returns
            // a failure code such as E_NOINTERFACE.
            int hr = Marshal.QueryInterface(externalComObject, in IID_ResampleMediaTasks, out IntPtr pInterface);
            // S_OK (zero) is the only value that skips this branch. For a failure code,
            // ThrowExceptionForHR raises the matching managed exception, so no wrapper is built
            // around a pointer that was not obtained.
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            // The wrapper receives three things: the queried pointer, the original pointer the
            // runtime passed in, and a by-ref reference to the static IID field itself rather than
            // a copy of the Guid.
            return new ResampleMediaTasksNativeWrapper(pInterface, externalComObject, ref IID_ResampleMediaTasks);
        }

        /// <summary>
        /// Private, so outside code cannot create extra instances and must go through GetInstance.
        /// </summary>
        private ResampleMediaTasksComWrappers()
        {
        }

        /// <summary>
        /// The first call creates the instance and later calls return the cached one, so every
        /// caller of GetInstance shares the one object and its CreateObject override.
        /// </summary>
        public static ResampleMediaTasksComWrappers GetInstance()
        {
            // This is true only before the first call. Afterwards the branch is skipped and the
            // stored object is returned.
            if (_instance == null)
            {
                _instance = new ResampleMediaTasksComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Same shape as ResampleMediaTasksComWrappers, differing only in the IID it queries and the
    /// MediaBookmarkNativeWrapper it creates. A change to the wrapping steps has to be repeated in
    /// each sibling class to keep them behaving alike.
    /// </summary>
    public sealed class MediaBookmarkComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        /// <summary>
        /// Separate from every sibling's _instance field, so each ComWrappers subclass keeps its
        /// own singleton and they share no state.
        /// </summary>
        private static MediaBookmarkComWrappers _instance;

        // IID_MediaBookmark {BA72E555-4FF5-48F4-8215-5505F990966F}
        public static global::System.Guid IID_MediaBookmark = new global::System.Guid("BA72E555-4FF5-48F4-8215-5505F990966F");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Wraps a pointer only if its object answers QueryInterface for IID_MediaBookmark. Any
        /// other object is rejected by the HRESULT check before a wrapper exists.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            // The in modifier passes the static Guid by read-only reference, so QueryInterface
            // reads IID_MediaBookmark without copying it.
            int hr = Marshal.QueryInterface(externalComObject, in IID_MediaBookmark, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            // Builds a MediaBookmarkNativeWrapper around the queried pointer, keeping the original
            // pointer alongside it.
            return new MediaBookmarkNativeWrapper(pInterface, externalComObject, ref IID_MediaBookmark);
        }

        private MediaBookmarkComWrappers()
        {
        }

        /// <summary>
        /// Returns the single MediaBookmarkComWrappers object, creating it on the first call.
        /// </summary>
        public static MediaBookmarkComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new MediaBookmarkComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Handles the plural MediaBookmarks interface, separate from the singular MediaBookmark class
    /// above. The two IIDs differ, so a pointer accepted by one class's QueryInterface is not
    /// thereby accepted by the other.
    /// </summary>
    public sealed class MediaBookmarksComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static MediaBookmarksComWrappers _instance;

        // IID_MediaBookmarks {BA72E556-4FF5-48F4-8215-5505F990966F}
        public static global::System.Guid IID_MediaBookmarks = new global::System.Guid("BA72E556-4FF5-48F4-8215-5505F990966F");

        /// <summary>
        /// Throws like its siblings, so this class cannot create COM-callable wrappers for managed
        /// objects.
        /// </summary>
        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_MediaBookmarks, then returns a MediaBookmarksNativeWrapper. A failed query
        /// throws instead of returning null.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_MediaBookmarks, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new MediaBookmarksNativeWrapper(pInterface, externalComObject, ref IID_MediaBookmarks);
        }

        private MediaBookmarksComWrappers()
        {
        }

        /// <summary>
        /// Lazily creates and then reuses the one MediaBookmarksComWrappers instance.
        /// </summary>
        public static MediaBookmarksComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new MediaBookmarksComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects that implement the Coauthoring IID, using the same query-check-wrap
    /// steps as the classes above.
    /// </summary>
    public sealed class CoauthoringComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static CoauthoringComWrappers _instance;

        // IID_Coauthoring {BA72E557-4FF5-48F4-8215-5505F990966F}
        public static global::System.Guid IID_Coauthoring = new global::System.Guid("BA72E557-4FF5-48F4-8215-5505F990966F");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the IID and the wrapper type change from the sibling classes. The HRESULT handling
        /// and the argument order passed to the wrapper constructor stay identical.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Coauthoring, out IntPtr pInterface);
            // A nonzero result means the object did not hand back the Coauthoring interface, so an
            // exception is raised here rather than passing an unusable pointer on.
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new CoauthoringNativeWrapper(pInterface, externalComObject, ref IID_Coauthoring);
        }

        private CoauthoringComWrappers()
        {
        }

        /// <summary>
        /// Returns the cached CoauthoringComWrappers, creating it on the first call.
        /// </summary>
        public static CoauthoringComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CoauthoringComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects exposing the Broadcast IID into BroadcastNativeWrapper instances.
    /// </summary>
    public sealed class BroadcastComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static BroadcastComWrappers _instance;

        // IID_Broadcast {BA72E558-4FF5-48F4-8215-5505F990966F}
        public static global::System.Guid IID_Broadcast = new global::System.Guid("BA72E558-4FF5-48F4-8215-5505F990966F");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Asks externalComObject for IID_Broadcast. On S_OK it wraps the returned pointer, and on
        /// any other code it throws.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Broadcast, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new BroadcastNativeWrapper(pInterface, externalComObject, ref IID_Broadcast);
        }

        private BroadcastComWrappers()
        {
        }

        /// <summary>
        /// The first call stores a new BroadcastComWrappers, and later calls return that same
        /// object.
        /// </summary>
        public static BroadcastComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new BroadcastComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Paired with ProtectedViewWindowComWrappers below. Each queries its own IID and builds its
    /// own wrapper type, so the two classes are not interchangeable.
    /// </summary>
    public sealed class ProtectedViewWindowsComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static ProtectedViewWindowsComWrappers _instance;

        // IID_ProtectedViewWindows {BA72E559-4FF5-48F4-8215-5505F990966F}
        public static global::System.Guid IID_ProtectedViewWindows = new global::System.Guid("BA72E559-4FF5-48F4-8215-5505F990966F");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_ProtectedViewWindows and wraps the result in a
        /// ProtectedViewWindowsNativeWrapper. A failed query throws.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_ProtectedViewWindows, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new ProtectedViewWindowsNativeWrapper(pInterface, externalComObject, ref IID_ProtectedViewWindows);
        }

        private ProtectedViewWindowsComWrappers()
        {
        }

        /// <summary>
        /// Lazy singleton accessor for the plural ProtectedViewWindows wrapper factory.
        /// </summary>
        public static ProtectedViewWindowsComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ProtectedViewWindowsComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Singular counterpart of ProtectedViewWindowsComWrappers, producing
    /// ProtectedViewWindowNativeWrapper objects.
    /// </summary>
    public sealed class ProtectedViewWindowComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static ProtectedViewWindowComWrappers _instance;

        // IID_ProtectedViewWindow {BA72E55A-4FF5-48F4-8215-5505F990966F}
        public static global::System.Guid IID_ProtectedViewWindow = new global::System.Guid("BA72E55A-4FF5-48F4-8215-5505F990966F");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The same query, check and wrap sequence, keyed to IID_ProtectedViewWindow.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_ProtectedViewWindow, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new ProtectedViewWindowNativeWrapper(pInterface, externalComObject, ref IID_ProtectedViewWindow);
        }

        private ProtectedViewWindowComWrappers()
        {
        }

        /// <summary>
        /// Returns this class's own cached instance, which is distinct from the
        /// ProtectedViewWindows one.
        /// </summary>
        public static ProtectedViewWindowComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ProtectedViewWindowComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the FullSeriesCollection IID into
    /// FullSeriesCollectionNativeWrapper instances.
    /// </summary>
    public sealed class FullSeriesCollectionComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static FullSeriesCollectionComWrappers _instance;

        // IID_FullSeriesCollection {288B25A9-98EF-41E5-BEBA-F547D7169BF2}
        public static global::System.Guid IID_FullSeriesCollection = new global::System.Guid("288B25A9-98EF-41E5-BEBA-F547D7169BF2");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// QueryInterface for IID_FullSeriesCollection must return S_OK before the wrapper is
        /// constructed. Otherwise ThrowExceptionForHR raises an exception.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_FullSeriesCollection, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new FullSeriesCollectionNativeWrapper(pInterface, externalComObject, ref IID_FullSeriesCollection);
        }

        private FullSeriesCollectionComWrappers()
        {
        }

        /// <summary>
        /// Creates the FullSeriesCollectionComWrappers instance on the first call and reuses it
        /// afterwards.
        /// </summary>
        public static FullSeriesCollectionComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new FullSeriesCollectionComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the ChartCategory IID into ChartCategoryNativeWrapper
    /// instances.
    /// </summary>
    public sealed class ChartCategoryComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static ChartCategoryComWrappers _instance;

        // IID_ChartCategory {AF028401-4619-4271-AFDD-F480FA925186}
        public static global::System.Guid IID_ChartCategory = new global::System.Guid("AF028401-4619-4271-AFDD-F480FA925186");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_ChartCategory, throws on failure and otherwise wraps the queried and
        /// original pointers together.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_ChartCategory, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new ChartCategoryNativeWrapper(pInterface, externalComObject, ref IID_ChartCategory);
        }

        private ChartCategoryComWrappers()
        {
        }

        /// <summary>
        /// Lazily created, shared ChartCategoryComWrappers instance.
        /// </summary>
        public static ChartCategoryComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ChartCategoryComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the CategoryCollection IID into
    /// CategoryCollectionNativeWrapper instances.
    /// </summary>
    public sealed class CategoryCollectionComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static CategoryCollectionComWrappers _instance;

        // IID_CategoryCollection {2432F529-514B-4575-AA71-1754C74A13D6}
        public static global::System.Guid IID_CategoryCollection = new global::System.Guid("2432F529-514B-4575-AA71-1754C74A13D6");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same steps as ChartCategoryComWrappers, but keyed to IID_CategoryCollection. The two
        /// classes accept different interfaces.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_CategoryCollection, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new CategoryCollectionNativeWrapper(pInterface, externalComObject, ref IID_CategoryCollection);
        }

        private CategoryCollectionComWrappers()
        {
        }

        /// <summary>
        /// Returns the single CategoryCollectionComWrappers, building it when first requested.
        /// </summary>
        public static CategoryCollectionComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CategoryCollectionComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the ThemeVariant IID. It sits beside the separate
    /// ThemeVariants and Theme factories that follow.
    /// </summary>
    public sealed class ThemeVariantComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static ThemeVariantComWrappers _instance;

        // IID_ThemeVariant {C9195677-B4F9-4228-BFD0-40C1F77D2F6A}
        public static global::System.Guid IID_ThemeVariant = new global::System.Guid("C9195677-B4F9-4228-BFD0-40C1F77D2F6A");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_ThemeVariant and wraps the result in a ThemeVariantNativeWrapper. A nonzero
        /// HRESULT throws.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_ThemeVariant, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new ThemeVariantNativeWrapper(pInterface, externalComObject, ref IID_ThemeVariant);
        }

        private ThemeVariantComWrappers()
        {
        }

        /// <summary>
        /// Lazy singleton accessor for ThemeVariantComWrappers.
        /// </summary>
        public static ThemeVariantComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ThemeVariantComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Plural counterpart of ThemeVariantComWrappers, producing ThemeVariantsNativeWrapper objects.
    /// </summary>
    public sealed class ThemeVariantsComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static ThemeVariantsComWrappers _instance;

        // IID_ThemeVariants {9E116A3C-2C6D-4D07-93AF-8675D452FCA2}
        public static global::System.Guid IID_ThemeVariants = new global::System.Guid("9E116A3C-2C6D-4D07-93AF-8675D452FCA2");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_ThemeVariants. A pointer that only supports the singular ThemeVariant
        /// interface fails here and throws.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_ThemeVariants, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new ThemeVariantsNativeWrapper(pInterface, externalComObject, ref IID_ThemeVariants);
        }

        private ThemeVariantsComWrappers()
        {
        }

        /// <summary>
        /// Creates the ThemeVariantsComWrappers instance on the first call and then reuses it.
        /// </summary>
        public static ThemeVariantsComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ThemeVariantsComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the Theme IID into ThemeNativeWrapper instances.
    /// </summary>
    public sealed class ThemeComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static ThemeComWrappers _instance;

        // IID_Theme {D9D60EB3-D4B4-4991-9C16-75585B3346BB}
        public static global::System.Guid IID_Theme = new global::System.Guid("D9D60EB3-D4B4-4991-9C16-75585B3346BB");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_Theme, checks the HRESULT and wraps the resulting pointer with the original
        /// one.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Theme, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new ThemeNativeWrapper(pInterface, externalComObject, ref IID_Theme);
        }

        private ThemeComWrappers()
        {
        }

        /// <summary>
        /// Returns the cached ThemeComWrappers, creating it once.
        /// </summary>
        public static ThemeComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ThemeComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the SlideNavigation IID into SlideNavigationNativeWrapper
    /// instances.
    /// </summary>
    public sealed class SlideNavigationComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static SlideNavigationComWrappers _instance;

        // IID_SlideNavigation {F658E3EC-F2D3-4272-AA49-4EC155D5AA76}
        public static global::System.Guid IID_SlideNavigation = new global::System.Guid("F658E3EC-F2D3-4272-AA49-4EC155D5AA76");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_SlideNavigation. Success leads to a new wrapper, and failure leads to an
        /// exception from ThrowExceptionForHR.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_SlideNavigation, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new SlideNavigationNativeWrapper(pInterface, externalComObject, ref IID_SlideNavigation);
        }

        private SlideNavigationComWrappers()
        {
        }

        /// <summary>
        /// Lazy singleton accessor for SlideNavigationComWrappers.
        /// </summary>
        public static SlideNavigationComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SlideNavigationComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Plural counterpart of GuideComWrappers below, producing GuidesNativeWrapper objects.
    /// </summary>
    public sealed class GuidesComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static GuidesComWrappers _instance;

        // IID_Guides {1641E775-2277-46DE-A06D-8C49C3C5D5E7}
        public static global::System.Guid IID_Guides = new global::System.Guid("1641E775-2277-46DE-A06D-8C49C3C5D5E7");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_Guides and wraps the result. Objects that do not answer for this IID cause
        /// an exception.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Guides, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new GuidesNativeWrapper(pInterface, externalComObject, ref IID_Guides);
        }

        private GuidesComWrappers()
        {
        }

        /// <summary>
        /// Creates the GuidesComWrappers instance on the first call and returns the same one
        /// afterwards.
        /// </summary>
        public static GuidesComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GuidesComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the singular Guide IID into GuideNativeWrapper instances.
    /// </summary>
    public sealed class GuideComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static GuideComWrappers _instance;

        // IID_Guide {3D2F865B-E2DB-4896-BC35-6A006DF896DC}
        public static global::System.Guid IID_Guide = new global::System.Guid("3D2F865B-E2DB-4896-BC35-6A006DF896DC");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same sequence as GuidesComWrappers, keyed to IID_Guide instead of IID_Guides.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Guide, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new GuideNativeWrapper(pInterface, externalComObject, ref IID_Guide);
        }

        private GuideComWrappers()
        {
        }

        /// <summary>
        /// Returns the cached GuideComWrappers, building it when first needed.
        /// </summary>
        public static GuideComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GuideComWrappers();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Wraps native objects implementing the Model3DFormat IID into Model3DFormatNativeWrapper
    /// instances, with the same unsupported reverse direction as its siblings.
    /// </summary>
    public sealed class Model3DFormatComWrappers : global::System.Runtime.InteropServices.ComWrappers
    {
        private static Model3DFormatComWrappers _instance;

        // IID_Model3DFormat {91493483-5A91-11CF-8700-00AA0060263C}
        public static global::System.Guid IID_Model3DFormat = new global::System.Guid("91493483-5A91-11CF-8700-00AA0060263C");

        protected override unsafe global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry* ComputeVtables(object obj, 
                                                                                                                        global::System.Runtime.InteropServices.CreateComInterfaceFlags flags,
                                                                                                                        out int count) => throw new NotSupportedException();

        protected override void ReleaseObjects(global::System.Collections.IEnumerable objects)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries IID_Model3DFormat, throws for a failure code and otherwise returns the new
        /// wrapper.
        /// </summary>
        protected override object CreateObject(IntPtr externalComObject, global::System.Runtime.InteropServices.CreateObjectFlags flags)
        {
            int hr = Marshal.QueryInterface(externalComObject, in IID_Model3DFormat, out IntPtr pInterface);
            if (hr != 0)
                Marshal.ThrowExceptionForHR(hr);

            return new Model3DFormatNativeWrapper(pInterface, externalComObject, ref IID_Model3DFormat);
        }

        private Model3DFormatComWrappers()
        {
        }

        /// <summary>
        /// Lazy singleton accessor for Model3DFormatComWrappers, the last factory in this region.
        /// </summary>
        public static Model3DFormatComWrappers GetInstance()
        {
            if (_instance == null)
            {
                _instance = new Model3DFormatComWrappers();
            }

            return _instance;
        }
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// GuidAttribute gives the interface its COM IID. Members with both get and set can be changed
    /// through it, while Application, Parent, Hyperlink and SoundEffect are read-only and return
    /// related objects.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("9149348D-5A91-11CF-8700-00AA0060263B")]
    public interface ActionSetting
    {
            Application Application { get; }
            object Parent { get; }
            PpActionType Action { get; set; }
            string ActionVerb { get; set; }
            /// <summary>
            /// _MsoTriState is the alias from the using list for Microsoft.Office.Core.MsoTriState.
            /// Here and in later members it types flags that take a tri-state value instead of
            /// bool.
            /// </summary>
            _MsoTriState AnimateAction { get; set; }
            string Run { get; set; }
            string SlideShowName { get; set; }
            Hyperlink Hyperlink { get; }
            SoundEffect SoundEffect { get; }
            _MsoTriState ShowAndReturn { get; set; }
    }

    /// <summary>
    /// Derives from the PowerPoint Collection interface. Its indexer takes a PpMouseActivation
    /// value rather than a number, so the lookup key is an enum member.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("9149348C-5A91-11CF-8700-00AA0060263B")]
    public interface ActionSettings : Microsoft.Office.Interop.PowerPoint.Collection
    {
            Application Application { get; }
            object Parent { get; }
            /// <summary>
            /// IndexerName changes the indexer's underlying property name from the default Item to
            /// DummyIndexer. Each indexer in this region carries the same attribute.
            /// </summary>
            [global::System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
            ActionSetting this[PpMouseActivation Index] { get; }
    }

    /// <summary>
    /// The strings FullName, Name and Path are get-only, as is RegisteredInHKLM. Registered,
    /// AutoLoad, Loaded and DisplayAlerts are settable _MsoTriState flags.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("91493461-5A91-11CF-8700-00AA0060263B")]
    public interface AddIn
    {
            Application Application { get; }
            object Parent { get; }
            string FullName { get; }
            string Name { get; }
            string Path { get; }
            _MsoTriState Registered { get; set; }
            _MsoTriState AutoLoad { get; set; }
            _MsoTriState Loaded { get; set; }
            _MsoTriState DisplayAlerts { get; set; }
            _MsoTriState RegisteredInHKLM { get; }
    }

    [global::System.Runtime.InteropServices.GuidAttribute("91493460-5A91-11CF-8700-00AA0060263B")]
    public interface AddIns : Microsoft.Office.Interop.PowerPoint.Collection
    {
            /// <summary>
            /// Like other collections here, it repeats Application and Parent even though it also
            /// derives from Collection.
            /// </summary>
            Application Application { get; }
            object Parent { get; }
            /// <summary>
            /// The key is typed object, so the compiler accepts any value for the indexer and for
            /// Remove, and the declaration itself sets no limit on the key's type.
            /// </summary>
            [global::System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
            AddIn this[object Index] { get; }
            AddIn Add(string FileName);
            void Remove(object Index);
    }

    /// <summary>
    /// Unlike most interfaces here, Application is typed object rather than Application, so a
    /// caller has to cast it before using PowerPoint members. Creator is a plain int.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("9149347C-5A91-11CF-8700-00AA0060263B")]
    public interface Adjustments
    {
            object Application { get; }
            int Creator { get; }
            object Parent { get; }
            int Count { get; }
            /// <summary>
            /// The indexer takes an int and has a setter returning float, so single adjustment
            /// values can be read and written by position. The declaration does not bound the
            /// index.
            /// </summary>
            [global::System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
            float this[int Index] { get; set; }
    }

    /// <summary>
    /// Groups one effect accessor per kind of behavior together with Timing and Delete. Additive,
    /// Accumulate and Type are settable enum values.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934E4-5A91-11CF-8700-00AA0060263B")]
    public interface AnimationBehavior
    {
            Application Application { get; }
            object Parent { get; }
            MsoAnimAdditive Additive { get; set; }
            MsoAnimAccumulate Accumulate { get; set; }
            MsoAnimType Type { get; set; }
            MotionEffect MotionEffect { get; }
            ColorEffect ColorEffect { get; }
            ScaleEffect ScaleEffect { get; }
            RotationEffect RotationEffect { get; }
            PropertyEffect PropertyEffect { get; }
            Timing Timing { get; }
            CommandEffect CommandEffect { get; }
            FilterEffect FilterEffect { get; }
            SetEffect SetEffect { get; }
            void Delete();
    }

    /// <summary>
    /// Indexed by int and extended through Add, which takes the behavior type and an optional
    /// position.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934E3-5A91-11CF-8700-00AA0060263B")]
    public interface AnimationBehaviors : Microsoft.Office.Interop.PowerPoint.Collection
    {
            Application Application { get; }
            object Parent { get; }
            [global::System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
            AnimationBehavior this[int Index] { get; }
            /// <summary>
            /// OptionalAttribute with DefaultParameterValueAttribute(-1) lets callers omit Index,
            /// in which case -1 is passed. For example, Add(type) sends Type with Index = -1.
            /// </summary>
            AnimationBehavior Add(MsoAnimType Type, [global::System.Runtime.InteropServices.OptionalAttribute][global::System.Runtime.InteropServices.DefaultParameterValueAttribute(-1)] int Index);
    }

    /// <summary>
    /// A single point with a settable float Time, a Value typed object so any boxed value fits, and
    /// a Formula string, plus Delete.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934EB-5A91-11CF-8700-00AA0060263B")]
    public interface AnimationPoint
    {
            Application Application { get; }
            object Parent { get; }
            float Time { get; set; }
            object Value { get; set; }
            string Formula { get; set; }
            void Delete();
    }

    /// <summary>
    /// Int-indexed points with a settable Smooth tri-state flag.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934EA-5A91-11CF-8700-00AA0060263B")]
    public interface AnimationPoints : Microsoft.Office.Interop.PowerPoint.Collection
    {
            Application Application { get; }
            object Parent { get; }
            [global::System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
            AnimationPoint this[int Index] { get; }
            _MsoTriState Smooth { get; set; }
            /// <summary>
            /// Uses the same optional pattern as AnimationBehaviors.Add, so calling Add() with no
            /// argument passes Index = -1.
            /// </summary>
            AnimationPoint Add([global::System.Runtime.InteropServices.OptionalAttribute][global::System.Runtime.InteropServices.DefaultParameterValueAttribute(-1)] int Index);
    }

    /// <summary>
    /// Mixes read-only sub-objects (DimColor, SoundEffect, PlaySettings) with settable enums,
    /// numbers and tri-state flags. AnimationOrder is an int, and AdvanceTime is a float.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("9149348B-5A91-11CF-8700-00AA0060263B")]
    public interface AnimationSettings
    {
            Application Application { get; }
            object Parent { get; }
            ColorFormat DimColor { get; }
            SoundEffect SoundEffect { get; }
            PpEntryEffect EntryEffect { get; set; }
            PpAfterEffect AfterEffect { get; set; }
            int AnimationOrder { get; set; }
            PpAdvanceMode AdvanceMode { get; set; }
            float AdvanceTime { get; set; }
            PlaySettings PlaySettings { get; }
            PpTextLevelEffect TextLevelEffect { get; set; }
            PpTextUnitEffect TextUnitEffect { get; set; }
            _MsoTriState Animate { get; set; }
            _MsoTriState AnimateBackground { get; set; }
            _MsoTriState AnimateTextInReverse { get; set; }
            PpChartUnitEffect ChartUnitEffect { get; set; }
    }

    /// <summary>
    /// Uses plain bool properties rather than _MsoTriState, and declares no Application or Parent
    /// members, unlike most neighbouring interfaces.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("914934ED-5A91-11CF-8700-00AA0060263B")]
    public interface AutoCorrect
    {
            bool DisplayAutoCorrectOptions { get; set; }
            bool DisplayAutoLayoutOptions { get; set; }
    }

    /// <summary>
    /// Has no base interface and declares its own Count, Creator, Parent and Application. Its
    /// Application is typed with the fully qualified PowerPoint Application name.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("92D41A52-F07E-4CA4-AF6F-BEF486AA4E6F")]
    public interface Axes
    {
            int Count { get; }
            int Creator { get; }
            object Parent { get; }
            global::Microsoft.Office.Interop.PowerPoint.Application Application { get; }
            /// <summary>
            /// The indexer and the Item method below take the same parameters. Because the indexer
            /// is renamed DummyIndexer, its underlying property does not collide with the method
            /// named Item.
            /// </summary>
            [global::System.Runtime.CompilerServices.IndexerName("DummyIndexer")]
            global::Microsoft.Office.Interop.PowerPoint.Axis this[XlAxisType Type, [global::System.Runtime.InteropServices.OptionalAttribute][global::System.Runtime.InteropServices.DefaultParameterValueAttribute(XlAxisGroup.xlPrimary)] XlAxisGroup AxisGroup] { get; }
            /// <summary>
            /// AxisGroup defaults to XlAxisGroup.xlPrimary when omitted, so Item(type) and
            /// this[type] both pass xlPrimary as the group.
            /// </summary>
            global::Microsoft.Office.Interop.PowerPoint.Axis Item(XlAxisType Type, [global::System.Runtime.InteropServices.OptionalAttribute][global::System.Runtime.InteropServices.DefaultParameterValueAttribute(XlAxisGroup.xlPrimary)] XlAxisGroup AxisGroup);
            /// <summary>
            /// Returns a plain object. Axes declares no GetEnumerator, so foreach cannot iterate an
            /// Axes value directly, and the result of this method has to be converted before it can
            /// be enumerated.
            /// </summary>
            object _NewEnum();
    }

    #endregion
}

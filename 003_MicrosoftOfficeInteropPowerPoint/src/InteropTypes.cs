/*
 * Turns raw COM interface pointers for twenty-four interfaces, one per class, into managed wrapper
 * objects through the runtime's ComWrappers mechanism. Each class follows the same pattern: a
 * lazily created shared instance, a static interface ID, and a CreateObject override. That
 * override queries the incoming pointer for the class's ID and hands both the queried pointer and
 * the original pointer to a matching native wrapper type. The runtime calls CreateObject when a
 * caller asks an instance for a managed object for a COM pointer, for example through
 * GetOrCreateObjectForComInstance. Every class works only in that direction: the overrides for
 * exposing managed objects to COM and for releasing tracked objects throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Microsoft.Office.Interop.PowerPoint;

/// <summary>
/// Produces FileConverterNativeWrapper objects for COM pointers that support IID_FileConverter; the
/// reverse direction, managed to COM, is unavailable.
/// </summary>
public sealed class FileConverterComWrappers : ComWrappers
{
    /// <summary>
    /// Holds the one shared instance; it stays null until GetInstance is first called.
    /// </summary>
    private static FileConverterComWrappers _instance;
    /// <summary>
    /// Throwing here means this instance cannot build COM-callable wrappers for managed objects;
    /// the out count is never assigned because the method always leaves by exception.
    /// </summary>
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    /// <summary>
    /// Reached only in reference-tracker scenarios; any such call fails with NotSupportedException.
    /// </summary>
    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The ComWrappers base calls this when a managed object is needed for externalComObject; flags
    /// is never read, so every request takes the same path.
    /// </summary>
    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // On success QueryInterface writes the FileConverter interface pointer to impl and, under
        // COM reference-counting rules, adds a reference to it; an object without the interface
        // reports a failure such as E_NOINTERFACE.
        var hr = Marshal.QueryInterface(externalComObject, in IID_FileConverter, out var impl);
        // ThrowExceptionForHR throws only for failure codes (negative HRESULTs), so a nonzero
        // success code such as S_FALSE (1) falls through and the wrapper is still built.
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // impl carries the queried interface and externalComObject the pointer the caller
        // supplied; the IID is passed by ref, so the constructor receives the static field itself
        // rather than a copy.
        return new FileConverterNativeWrapper(impl, externalComObject, ref IID_FileConverter);
    }

    /// <summary>
    /// Private, so GetInstance is the only way to obtain an instance.
    /// </summary>
    private FileConverterComWrappers() { }

    /// <summary>
    /// Creates the instance on the first call and returns that same object on each later call.
    /// </summary>
    public static FileConverterComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new FileConverterComWrappers();
        }

        return _instance;
    }

    /// <summary>
    /// Public static and not readonly, so reassigning it changes the ID that both CreateObject and
    /// the wrapper receive; it must name the interface that FileConverterNativeWrapper expects.
    /// </summary>
    public static Guid IID_FileConverter = new("92D41A51-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Maps COM pointers that support IID_Axes to AxesNativeWrapper objects, using the same
/// single-direction pattern as the other classes here.
/// </summary>
public sealed class AxesComWrappers : ComWrappers
{
    private static AxesComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // If the object supports IID_Axes, hr is 0 (S_OK) and impl is set; for E_NOINTERFACE
        // (0x80004002) the check below throws InvalidCastException, the exception
        // ThrowExceptionForHR maps that code to.
        var hr = Marshal.QueryInterface(externalComObject, in IID_Axes, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Reached only after the QueryInterface check, so impl holds an interface pointer whenever
        // the HRESULT was 0.
        return new AxesNativeWrapper(impl, externalComObject, ref IID_Axes);
    }

    private AxesComWrappers() { }

    /// <summary>
    /// Sharing one instance matters because ComWrappers keeps its cache of created managed objects
    /// per instance; a second instance would build separate wrappers for the same pointer.
    /// </summary>
    public static AxesComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AxesComWrappers();
        }

        return _instance;
    }

    /// <summary>
    /// The ID requested from the COM object; every GUID in this group differs from the others, so
    /// each class asks for its own interface.
    /// </summary>
    public static Guid IID_Axes = new("92D41A52-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Builds AxisNativeWrapper objects from COM pointers; it cannot expose managed objects to native
/// code.
/// </summary>
public sealed class AxisComWrappers : ComWrappers
{
    private static AxisComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // The in modifier passes IID_Axis as a read-only reference, so QueryInterface reads the
        // static field directly.
        var hr = Marshal.QueryInterface(externalComObject, in IID_Axis, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Hands the new wrapper both the IID_Axis pointer and the caller's original pointer, along
        // with a reference to the ID field.
        return new AxisNativeWrapper(impl, externalComObject, ref IID_Axis);
    }

    private AxisComWrappers() { }

    /// <summary>
    /// The null check runs on every call; only the first call allocates.
    /// </summary>
    public static AxisComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AxisComWrappers();
        }

        return _instance;
    }

    public static Guid IID_Axis = new("92D41A53-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps pointers for IID_AxisTitle in AxisTitleNativeWrapper objects.
/// </summary>
public sealed class AxisTitleComWrappers : ComWrappers
{
    private static AxisTitleComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        // Throws for any collection of objects, including an empty one.
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // A failing HRESULT here stops creation before any AxisTitleNativeWrapper is constructed.
        var hr = Marshal.QueryInterface(externalComObject, in IID_AxisTitle, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new AxisTitleNativeWrapper(impl, externalComObject, ref IID_AxisTitle);
    }

    private AxisTitleComWrappers() { }

    /// <summary>
    /// Returns the shared instance, allocating it on first use.
    /// </summary>
    public static AxisTitleComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AxisTitleComWrappers();
        }

        return _instance;
    }

    public static Guid IID_AxisTitle = new("92D41A54-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps pointers for IID_Chart in ChartNativeWrapper objects; passing a managed object to this
/// instance's GetOrCreateComInterfaceForObject fails, because ComputeVtables throws.
/// </summary>
public sealed class ChartComWrappers : ComWrappers
{
    private static ChartComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // externalComObject must be a valid COM pointer; QueryInterface dereferences it to reach
        // its vtable.
        var hr = Marshal.QueryInterface(externalComObject, in IID_Chart, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Reached only when hr is 0 or a non-failure code.
        return new ChartNativeWrapper(impl, externalComObject, ref IID_Chart);
    }

    private ChartComWrappers() { }

    /// <summary>
    /// Callers that need consistent managed identity for the same Chart pointer should always go
    /// through this accessor.
    /// </summary>
    public static ChartComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartComWrappers();
        }

        return _instance;
    }

    public static Guid IID_Chart = new("92D41A55-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces ChartBorderNativeWrapper objects from pointers that support IID_ChartBorder.
/// </summary>
public sealed class ChartBorderComWrappers : ComWrappers
{
    private static ChartBorderComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Requests the ChartBorder interface; the result lands in impl only if the object supports
        // it.
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartBorder, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // The original pointer goes along with impl, so the wrapper can reach both the queried
        // interface and the object the caller passed in.
        return new ChartBorderNativeWrapper(impl, externalComObject, ref IID_ChartBorder);
    }

    private ChartBorderComWrappers() { }

    public static ChartBorderComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartBorderComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartBorder = new("92D41A56-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces ChartCharactersNativeWrapper objects from COM pointers that support
/// IID_ChartCharacters.
/// </summary>
public sealed class ChartCharactersComWrappers : ComWrappers
{
    private static ChartCharactersComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartCharacters, out var impl);
        // For example, an hr of 0x80004002 throws here, while 0 continues to the return.
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // The wrapper receives a ref to the public IID_ChartCharacters field instead of a local
        // copy.
        return new ChartCharactersNativeWrapper(impl, externalComObject, ref IID_ChartCharacters);
    }

    private ChartCharactersComWrappers() { }

    public static ChartCharactersComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartCharactersComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartCharacters = new("92D41A57-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps IID_ChartArea pointers in ChartAreaNativeWrapper objects, using the same singleton pattern
/// as its neighbours.
/// </summary>
public sealed class ChartAreaComWrappers : ComWrappers
{
    private static ChartAreaComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Asks the incoming object for the ChartArea interface before any wrapper exists.
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartArea, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new ChartAreaNativeWrapper(impl, externalComObject, ref IID_ChartArea);
    }

    private ChartAreaComWrappers() { }

    /// <summary>
    /// Lazily creates and then reuses the ChartArea instance.
    /// </summary>
    public static ChartAreaComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartAreaComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartArea = new("92D41A58-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces ChartColorFormatNativeWrapper objects from pointers that support IID_ChartColorFormat.
/// </summary>
public sealed class ChartColorFormatComWrappers : ComWrappers
{
    private static ChartColorFormatComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartColorFormat, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Gives the ChartColorFormat wrapper the queried interface pointer, the caller's pointer
        // and the interface ID.
        return new ChartColorFormatNativeWrapper(impl, externalComObject, ref IID_ChartColorFormat);
    }

    private ChartColorFormatComWrappers() { }

    public static ChartColorFormatComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartColorFormatComWrappers();
        }

        return _instance;
    }

    /// <summary>
    /// Must match the interface that ChartColorFormatNativeWrapper calls through, because
    /// CreateObject casts to nothing else.
    /// </summary>
    public static Guid IID_ChartColorFormat = new("92D41A59-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps IID_ChartData pointers in ChartDataNativeWrapper objects; only the COM-to-managed
/// direction works.
/// </summary>
public sealed class ChartDataComWrappers : ComWrappers
{
    private static ChartDataComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Success leaves impl holding the ChartData interface with a reference added by
        // QueryInterface.
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartData, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new ChartDataNativeWrapper(impl, externalComObject, ref IID_ChartData);
    }

    private ChartDataComWrappers() { }

    /// <summary>
    /// The first call sets _instance; later calls skip the allocation and return it.
    /// </summary>
    public static ChartDataComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartDataComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartData = new("92D41A5A-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces ChartFillFormatNativeWrapper objects from pointers that support IID_ChartFillFormat.
/// </summary>
public sealed class ChartFillFormatComWrappers : ComWrappers
{
    private static ChartFillFormatComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartFillFormat, out var impl);
        // Converts a failing HRESULT into the matching .NET exception, so callers never receive a
        // wrapper around a missing interface.
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Builds the ChartFillFormat wrapper from the two pointers and the interface ID.
        return new ChartFillFormatNativeWrapper(impl, externalComObject, ref IID_ChartFillFormat);
    }

    private ChartFillFormatComWrappers() { }

    public static ChartFillFormatComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartFillFormatComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartFillFormat = new("92D41A5B-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps IID_ChartFormat pointers in ChartFormatNativeWrapper objects.
/// </summary>
public sealed class ChartFormatComWrappers : ComWrappers
{
    private static ChartFormatComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Queries for the ChartFormat interface; the flags argument has no effect on this step.
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartFormat, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new ChartFormatNativeWrapper(impl, externalComObject, ref IID_ChartFormat);
    }

    private ChartFormatComWrappers() { }

    /// <summary>
    /// Lazy accessor; the private constructor leaves this as the only entry point.
    /// </summary>
    public static ChartFormatComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartFormatComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartFormat = new("92D41A5C-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces ChartGroupNativeWrapper objects for a single COM object exposing IID_ChartGroup.
/// </summary>
public sealed class ChartGroupComWrappers : ComWrappers
{
    private static ChartGroupComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartGroup, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // The ChartGroup wrapper gets impl, the caller's pointer and a reference to
        // IID_ChartGroup.
        return new ChartGroupNativeWrapper(impl, externalComObject, ref IID_ChartGroup);
    }

    private ChartGroupComWrappers() { }

    public static ChartGroupComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartGroupComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartGroup = new("92D41A5D-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces ChartGroupsNativeWrapper objects from pointers that support IID_ChartGroups, an ID
/// distinct from IID_ChartGroup.
/// </summary>
public sealed class ChartGroupsComWrappers : ComWrappers
{
    private static ChartGroupsComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Asks for IID_ChartGroups specifically; a pointer that supports only IID_ChartGroup would
        // fail here.
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartGroups, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new ChartGroupsNativeWrapper(impl, externalComObject, ref IID_ChartGroups);
    }

    private ChartGroupsComWrappers() { }

    public static ChartGroupsComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartGroupsComWrappers();
        }

        return _instance;
    }

    /// <summary>
    /// Differs from IID_ChartGroup, so the two classes never request the same interface.
    /// </summary>
    public static Guid IID_ChartGroups = new("92D41A5E-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps IID_ChartTitle pointers in ChartTitleNativeWrapper objects.
/// </summary>
public sealed class ChartTitleComWrappers : ComWrappers
{
    private static ChartTitleComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Any non-failure HRESULT lets creation go ahead with whatever QueryInterface wrote to
        // impl.
        var hr = Marshal.QueryInterface(externalComObject, in IID_ChartTitle, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new ChartTitleNativeWrapper(impl, externalComObject, ref IID_ChartTitle);
    }

    private ChartTitleComWrappers() { }

    /// <summary>
    /// Returns the single ChartTitle instance, creating it if _instance is still null.
    /// </summary>
    public static ChartTitleComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ChartTitleComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ChartTitle = new("92D41A5F-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces CornersNativeWrapper objects from pointers that support IID_Corners.
/// </summary>
public sealed class CornersComWrappers : ComWrappers
{
    private static CornersComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_Corners, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Creates the Corners wrapper from the queried pointer and the original pointer.
        return new CornersNativeWrapper(impl, externalComObject, ref IID_Corners);
    }

    private CornersComWrappers() { }

    public static CornersComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CornersComWrappers();
        }

        return _instance;
    }

    public static Guid IID_Corners = new("92D41A60-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps a single-label COM interface, IID_DataLabel, in DataLabelNativeWrapper objects.
/// </summary>
public sealed class DataLabelComWrappers : ComWrappers
{
    private static DataLabelComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Requests IID_DataLabel, which is distinct from the IID_DataLabels requested by the next
        // class.
        var hr = Marshal.QueryInterface(externalComObject, in IID_DataLabel, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new DataLabelNativeWrapper(impl, externalComObject, ref IID_DataLabel);
    }

    private DataLabelComWrappers() { }

    public static DataLabelComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DataLabelComWrappers();
        }

        return _instance;
    }

    public static Guid IID_DataLabel = new("92D41A61-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces DataLabelsNativeWrapper objects for pointers that support IID_DataLabels.
/// </summary>
public sealed class DataLabelsComWrappers : ComWrappers
{
    private static DataLabelsComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_DataLabels, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Passes the DataLabels interface pointer, the original pointer and a ref to the ID field
        // to the wrapper constructor.
        return new DataLabelsNativeWrapper(impl, externalComObject, ref IID_DataLabels);
    }

    private DataLabelsComWrappers() { }

    public static DataLabelsComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DataLabelsComWrappers();
        }

        return _instance;
    }

    public static Guid IID_DataLabels = new("92D41A62-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps IID_DataTable pointers in DataTableNativeWrapper objects.
/// </summary>
public sealed class DataTableComWrappers : ComWrappers
{
    private static DataTableComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // The DataTable interface pointer is written to impl only when QueryInterface succeeds.
        var hr = Marshal.QueryInterface(externalComObject, in IID_DataTable, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new DataTableNativeWrapper(impl, externalComObject, ref IID_DataTable);
    }

    private DataTableComWrappers() { }

    public static DataTableComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DataTableComWrappers();
        }

        return _instance;
    }

    public static Guid IID_DataTable = new("92D41A63-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces DisplayUnitLabelNativeWrapper objects from pointers that support IID_DisplayUnitLabel.
/// </summary>
public sealed class DisplayUnitLabelComWrappers : ComWrappers
{
    private static DisplayUnitLabelComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_DisplayUnitLabel, out var impl);
        // Throws before construction, so a failed query never reaches
        // DisplayUnitLabelNativeWrapper.
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new DisplayUnitLabelNativeWrapper(impl, externalComObject, ref IID_DisplayUnitLabel);
    }

    private DisplayUnitLabelComWrappers() { }

    /// <summary>
    /// Shared accessor; every caller gets the same DisplayUnitLabel instance and therefore the same
    /// object cache.
    /// </summary>
    public static DisplayUnitLabelComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DisplayUnitLabelComWrappers();
        }

        return _instance;
    }

    public static Guid IID_DisplayUnitLabel = new("92D41A64-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps IID_DownBars pointers in DownBarsNativeWrapper objects.
/// </summary>
public sealed class DownBarsComWrappers : ComWrappers
{
    private static DownBarsComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        var hr = Marshal.QueryInterface(externalComObject, in IID_DownBars, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Returns the DownBars wrapper to the ComWrappers base, which hands it to the caller that
        // requested it.
        return new DownBarsNativeWrapper(impl, externalComObject, ref IID_DownBars);
    }

    private DownBarsComWrappers() { }

    public static DownBarsComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DownBarsComWrappers();
        }

        return _instance;
    }

    public static Guid IID_DownBars = new("92D41A65-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces DropLinesNativeWrapper objects from COM pointers that support IID_DropLines.
/// </summary>
public sealed class DropLinesComWrappers : ComWrappers
{
    private static DropLinesComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Requests the DropLines interface from the caller's object.
        var hr = Marshal.QueryInterface(externalComObject, in IID_DropLines, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new DropLinesNativeWrapper(impl, externalComObject, ref IID_DropLines);
    }

    private DropLinesComWrappers() { }

    public static DropLinesComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DropLinesComWrappers();
        }

        return _instance;
    }

    public static Guid IID_DropLines = new("92D41A66-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Wraps IID_ErrorBars pointers in ErrorBarsNativeWrapper objects.
/// </summary>
public sealed class ErrorBarsComWrappers : ComWrappers
{
    private static ErrorBarsComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // An object lacking IID_ErrorBars returns a failure HRESULT and the next check throws.
        var hr = Marshal.QueryInterface(externalComObject, in IID_ErrorBars, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        return new ErrorBarsNativeWrapper(impl, externalComObject, ref IID_ErrorBars);
    }

    private ErrorBarsComWrappers() { }

    /// <summary>
    /// First call allocates the ErrorBars instance; later calls reuse it.
    /// </summary>
    public static ErrorBarsComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ErrorBarsComWrappers();
        }

        return _instance;
    }

    public static Guid IID_ErrorBars = new("92D41A67-F07E-4CA4-AF6F-BEF486AA4E6F");
    
}
/// <summary>
/// Produces FloorNativeWrapper objects from pointers that support IID_Floor, following the pattern
/// of every class above.
/// </summary>
public sealed class FloorComWrappers : ComWrappers
{
    private static FloorComWrappers _instance;
    protected override unsafe ComInterfaceEntry* ComputeVtables(object obj, CreateComInterfaceFlags flags, out int count) => throw new NotSupportedException();

    protected override void ReleaseObjects(IEnumerable objects)
    {
        throw new NotSupportedException();
    }

    protected override object CreateObject(nint externalComObject, CreateObjectFlags flags)
    {
        // Queries for the Floor interface; the caller's pointer itself is left unchanged.
        var hr = Marshal.QueryInterface(externalComObject, in IID_Floor, out var impl);
        if (hr != 0)
            Marshal.ThrowExceptionForHR(hr);

        // Builds the Floor wrapper only after a non-failure HRESULT.
        return new FloorNativeWrapper(impl, externalComObject, ref IID_Floor);
    }

    private FloorComWrappers() { }

    public static FloorComWrappers GetInstance()
    {
        if (_instance == null)
        {
            _instance = new FloorComWrappers();
        }

        return _instance;
    }

    /// <summary>
    /// Last interface ID in the group; like the others, it must match the interface its native
    /// wrapper uses.
    /// </summary>
    public static Guid IID_Floor = new("92D41A68-F07E-4CA4-AF6F-BEF486AA4E6F");
}

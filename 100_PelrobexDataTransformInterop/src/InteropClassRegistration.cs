using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Pelrobex.Data.Transform.Interop;

/// <summary>
/// Registers the interop classes in the running process's COM class table via
/// CoRegisterClassObject, so they can be created through CoCreateInstance.
/// </summary>
[ComVisible(false)]
public static class InteropClassRegistration
{
    private const uint CLSCTX_INPROC_SERVER = 0x1;
    private const uint REGCLS_MULTIPLEUSE = 0x1;
    private const uint REGCLS_AGILE = 0x10;

    // Fires once, the first time EnsureRegistered is called.
    private static readonly Lazy<bool> _registered = new(RegisterClasses, LazyThreadSafetyMode.ExecutionAndPublication);

    [DllImport("ole32.dll")]
    private static extern int CoRegisterClassObject(ref Guid clsid, [MarshalAs(UnmanagedType.IUnknown)] object classFactory, uint context, uint flags, out uint cookie);

    /// <summary>
    /// Registers the interop classes so CoCreateInstance can resolve them. Idempotent.
    /// </summary>
    public static void EnsureRegistered() { _ = _registered.Value; }

    /// <summary>
    /// Returns true only so Lazy has a value to cache; if a registration throws, the exception is
    /// cached and rethrown on every later EnsureRegistered call.
    /// </summary>
    private static bool RegisterClasses()
    {
        Register(
            typeof(EncDencUtilsInterop),
            () => new EncDencUtilsInterop()
        );

        return true;
    }

    private static void Register(Type classType, Func<object> create)
    {
        var clsid = classType.GUID;
        var hr = CoRegisterClassObject(
            ref clsid,
            new InteropClassFactory(create),
            CLSCTX_INPROC_SERVER,
            REGCLS_MULTIPLEUSE | REGCLS_AGILE,
            out _
        );
        Marshal.ThrowExceptionForHR(hr);
    }
}

/// <summary>
/// Class factory handed to CoRegisterClassObject: instantiates the managed type and returns the
/// requested interface. Aggregation is refused.
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
internal sealed class InteropClassFactory(Func<object> create) : IClassFactory
{
    private const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);

    public int CreateInstance(nint outer, ref Guid riid, out nint instance)
    {
        // COM callers expect a null out pointer on every failure path.
        instance = IntPtr.Zero;

        // A non-null outer unknown means the caller wants aggregation.
        if (outer != IntPtr.Zero)
        {
            return CLASS_E_NOAGGREGATION;
        }

        nint unknownInstance = Marshal.GetIUnknownForObject(create());

        try
        {
            return Marshal.QueryInterface(unknownInstance, ref riid, out instance);
        }
        finally
        {
            // QueryInterface added its own reference for the caller, so this drops only the one
            // taken by GetIUnknownForObject; skipping it would leak the instance.
            Marshal.Release(unknownInstance);
        }
    }

    /// <summary>
    /// Returns S_OK without counting locks.
    /// </summary>
    public int LockServer(bool lockServer) => 0;
}

/// <summary>
/// COM class-factory contract (IID 00000001-0000-0000-C000-000000000046), declared locally.
/// </summary>
[ComImport, ComVisible(false), Guid("00000001-0000-0000-C000-000000000046"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IClassFactory
{
    /// <summary>
    /// PreserveSig returns the HRESULT to COM as-is instead of turning it into an exception.
    /// </summary>
    [PreserveSig]
    int CreateInstance(nint outer, ref Guid riid, out nint instance);

    [PreserveSig]
    int LockServer([MarshalAs(UnmanagedType.Bool)] bool lockServer);
}

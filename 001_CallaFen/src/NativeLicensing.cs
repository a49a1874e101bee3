internal partial class NativeLicensing {
    /// <summary>
    /// The native licensing library that every job call goes to.
    /// </summary>
    private const string NativeLibrary_c = "CallaFenLicensing.dll";
    /// <summary>
    /// Allocates from the C runtime in msvcrt.dll with cdecl. Memory from here must go back through
    /// FreeMemory, the matching free, as LicenceJob.FreeJob does for the code buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "malloc", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateMemory(uint size);
    /// <summary>
    /// Counterpart of AllocateMemory; LicenceJob calls it only after FreeJob has released the job
    /// that used the buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll", EntryPoint = "free", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeMemory(void* memory);
    /// <summary>
    /// These externs are bound through DllImport to the native licensing library, so their
    /// signatures must match the native declarations exactly.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetErrorNumber(bu* job);
    /// <summary>
    /// LicenceValidator.Checkin always passes 0 as keepConnection and gets no result back.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void Checkin(bu* job, sbyte* feature, int keepConnection);
    /// <summary>
    /// Mirrors SetAttribute's parameter list: a job, an attribute number and a value pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetAttribute(bu* job, int attribute, sbyte* value);
    /// <summary>
    /// Releases the job itself. The code buffer from AllocateMemory is separate and is freed
    /// afterwards with FreeMemory.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeJob(bu* job);
    /// <summary>
    /// Callers treat 0 as success. LicenceValidator passes flags 0 for a checkout and 3 for an
    /// availability test, with 16384 as the last argument each time, and hands in the job's own
    /// code buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int Checkout(bu* job, sbyte* feature, sbyte* version, int number, int flags, bt* code, int duplicateGrouping);
    /// <summary>
    /// by is an empty struct, so callers never use it as a struct but read fields at fixed byte
    /// offsets (4, 8 and 52 in LicenceJob).
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe by* GetErrorInfo(bu* job);
    /// <summary>
    /// LicenceValidator casts the int result to its ExpireDays enum.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetExpireDays(bu* job, bw* config);
    /// <summary>
    /// May return null; LastVendorString checks for that before reading offset 620.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe bw* GetFeatureConfig(bu* job, sbyte* feature);
    /// <summary>
    /// The value is an sbyte* even for non-strings. LicenceJob passes an ANSI string, while
    /// LicenceValidator passes a retry count, the function pointer f4 and an IUnknown pointer, each
    /// cast to this type.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetAttribute(bu* job, int attribute, sbyte* value);
    /// <summary>
    /// Takes an int pointer and an item number along with the job.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetJobInfo(bu* job, int* values, int item);
    /// <summary>
    /// A null sharedJob creates an independent job. The new handle is written through the job
    /// out-pointer, and the returned int is the status LicenceJob stores in m_lastError.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateJob(bu* sharedJob, bt* code, bu** job);
    /// <summary>
    /// Returns a native char pointer that LicenceJob.ErrorShortText copies into a managed string on
    /// each read.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(NativeLibrary_c, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetErrorShortText(bu* job);
    /// <summary>
    /// Signature of the exit callback. The delegate is held in a static field so that the
    /// collector never frees it while the native pointer f4 is registered on a job.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal unsafe delegate void LicenceExitCallback(bu job, sbyte* feature, void* userData);
    /// <summary>
    /// Static initializers run in textual order, so this delegate exists before f4 is computed from
    /// it. Placing f4 first would hand null to GetFunctionPointerForDelegate, which throws.
    /// </summary>
    private static readonly unsafe LicenceExitCallback onLicenceExit_a = OnLicenceExit;
    /// <summary>
    /// Cdecl function pointer to OnLicenceExit, shared by every validator that registers the
    /// callback; it stays valid only while onLicenceExit_a is alive.
    /// </summary>
    internal static readonly unsafe void* f4 = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(onLicenceExit_a).ToPointer();
    internal static unsafe void OnLicenceExit(bu job, sbyte* feature, void* userData) {
        // userData must be the IUnknown set by the LicenceValidator constructor.
        // GetObjectForIUnknown returns the managed object, and any other object fails the cast
        // with InvalidCastException inside the native call.
        System.IntPtr validator = new System.IntPtr(userData);
        ((CallaFen.LicenceValidator)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(validator)).OnExit(new string(feature));
    }
}
/// <summary>Native licence job; only pointed to, or passed by value to the exit callback.</summary>
public struct bu {
}
/// <summary>Native vendor code buffer of a job.</summary>
public struct bt {
}
/// <summary>Native feature configuration.</summary>
public struct bw {
}
/// <summary>Native error information of a job.</summary>
public struct by {
}

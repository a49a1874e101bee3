/*
 * Wraps a native licensing job so managed code can create it, point it at a licence source and
 * read back its error state. The constructor allocates a code buffer with the C runtime allocator
 * and asks the native library for a job, optionally sharing an existing job. Only if that succeeds
 * does it set the source string, and the status of whichever native call ran last stays in
 * m_lastError. The error properties query the job again on each read. Derived classes call
 * CheckCallingSignatures before native work to reject callers whose assemblies carry a different
 * public key, and Dispose(true) releases the job and then the buffer.
 */
namespace CallaFen {
    public partial class LicenceJob : System.IDisposable {
        /// <summary>
        /// Buffer of sizeof(bt) bytes from malloc, handed to CreateJob and to the native Checkout
        /// calls, and released with free in FreeJob.
        /// </summary>
        protected unsafe bt* g_code;
        /// <summary>
        /// Native job handle, copied from the local that CreateJob writes through; it holds null
        /// unless CreateJob wrote a handle there.
        /// </summary>
        protected unsafe bu* g_lm_job;
        /// <summary>
        /// Status of the last native call the constructor made: CreateJob's result, or
        /// SetAttribute's result when CreateJob returned 0.
        /// </summary>
        protected int m_lastError;
        /// <summary>
        /// Job attribute that names the licence source: server entries such as port@host, or
        /// licence files, separated by ';'.
        /// </summary>
        private const int LicenceSourceAttribute_c = 4;
        /// <summary>
        /// Allocates the code buffer and creates the native job, sharing the job of licenceJob
        /// when one is given, then sets the licence source on it. The status of the last native
        /// call is kept in m_lastError.
        /// </summary>
        public unsafe LicenceJob(string licenceSource, LicenceJob licenceJob) {
            g_code = (bt*)NativeLicensing.AllocateMemory((uint)sizeof(bt));
            bu* job = null;
            // A null licenceJob passes a null shared job, so a fresh job is created. The handle
            // comes back through &job, and a local is needed because a field of a class cannot be
            // addressed without fixed.
            m_lastError = NativeLicensing.CreateJob(licenceJob == null ? null : licenceJob.g_lm_job, g_code, &job);
            g_lm_job = job;
            // The source is set only on a job that was created; on failure m_lastError keeps
            // CreateJob's code.
            if (m_lastError == 0) {
                // Copies the string into null-terminated unmanaged ANSI memory for the native
                // call, and the finally frees it even if SetAttribute throws.
                sbyte* source = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(licenceSource).ToPointer();
                try {
                    m_lastError = NativeLicensing.SetAttribute(g_lm_job, LicenceSourceAttribute_c, source);
                } finally {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(source));
                }
            }
        }
        /// <summary>
        /// Walks the current call stack from the innermost frame outward and passes each frame's
        /// assembly to a(), which throws on a key mismatch.
        /// </summary>
        protected void CheckCallingSignatures() {
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
            System.Reflection.Assembly ownAssembly = null;
            System.Reflection.Assembly callerAssembly = null;
            for (int frameIndex = 0; frameIndex < trace.FrameCount; frameIndex++) {
                System.Reflection.Assembly assembly = trace.GetFrame(frameIndex).GetMethod().Module.Assembly;
                // Frame 0 is this method, so its assembly becomes the own assembly.
                if (frameIndex == 0) {
                    ownAssembly = assembly;
                }
                if (ownAssembly != assembly) {
                    if (callerAssembly == null) {
                        callerAssembly = assembly;
                    } else if (callerAssembly != assembly) {
                        // A second, different outside assembly ends the walk before it is checked.
                        // For frames own, own, App, App, Framework, the first four are checked and
                        // Framework is not.
                        break;
                    }
                }
                // Frames from the own assembly pass trivially, since that key matches itself.
                this.a(assembly);
            }
        }
        /// <summary>
        /// Signature check of one assembly on the calling stack: its public key must be the one
        /// this assembly carries.
        /// </summary>
        private void a(System.Reflection.Assembly assembly) {
            // A missing public key becomes an empty array, so SequenceEqual never receives null.
            byte[] ownKey = typeof(LicenceJob).Assembly.GetName().GetPublicKey() ?? new byte[0];
            byte[] assemblyKey = assembly.GetName().GetPublicKey() ?? new byte[0];
            if (!System.Linq.Enumerable.SequenceEqual(ownKey, assemblyKey)) {
                throw new System.Security.SecurityException("Assembly " + assembly.GetName().Name + " is not signed with the key of CallaFen.");
            }
        }
        /// <summary>
        /// Frees the job before the code buffer it was created with.
        /// </summary>
        private unsafe void FreeJob() {
            NativeLicensing.FreeJob(g_lm_job);
            NativeLicensing.FreeMemory(g_code);
        }
        public unsafe int ErrorMajorNumber {
            get {
                return NativeLicensing.GetErrorNumber(g_lm_job);
            }
        }
        public unsafe string ErrorShortText {
            get {
                return new string(NativeLicensing.GetErrorShortText(g_lm_job));
            }
        }
        public unsafe int ErrorMinorNumber {
            get {
                // GetErrorInfo returns an opaque by*, so fields are read by byte offset: here the
                // int 4 bytes in.
                return *(int*)((byte*)NativeLicensing.GetErrorInfo(g_lm_job) + 4);
            }
        }
        public unsafe int ErrorSystemNumber {
            get {
                // Same pattern as ErrorMinorNumber, reading the int at byte offset 8.
                return *(int*)((byte*)NativeLicensing.GetErrorInfo(g_lm_job) + 8);
            }
        }
        public unsafe string ErrorContext {
            get {
                // At offset 52 the struct holds a char pointer, which is dereferenced and copied
                // into a managed string.
                return new string(*(sbyte**)((byte*)NativeLicensing.GetErrorInfo(g_lm_job) + 52));
            }
        }
        /// <summary>
        /// Native resources are released only when disposing is true; false releases nothing.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.FreeJob();
            }
        }
        public void Dispose() {
            Dispose(true);
            // SuppressFinalize follows the release so the object is not queued for finalization.
            System.GC.SuppressFinalize(this);
        }
    }
}

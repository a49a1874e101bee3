namespace CallaFen {
    public partial class LicenceJob : System.IDisposable {
        protected unsafe bt* g_code;
        protected unsafe bu* g_lm_job;
        protected int m_lastError;
        /// <summary>
        /// Walks the stack from the innermost frame. Frame 0 fixes this assembly, and the first
        /// foreign assembly is treated as the caller. The walk stops at the second distinct foreign
        /// assembly, so only this assembly and its direct caller are passed to a.
        /// </summary>
        protected void CheckCallingSignatures() {
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
            System.Reflection.Assembly ownAssembly = null;
            System.Reflection.Assembly callerAssembly = null;
            for (int frameIndex = 0; frameIndex < trace.FrameCount; frameIndex++) {
                System.Reflection.Assembly assembly = trace.GetFrame(frameIndex).GetMethod().Module.Assembly;
                if (frameIndex == 0) {
                    ownAssembly = assembly;
                }
                if (ownAssembly != assembly) {
                    if (callerAssembly == null) {
                        callerAssembly = assembly;
                    } else if (callerAssembly != assembly) {
                        break;
                    }
                }
                this.a(assembly);
            }
        }
        /// <summary>
        /// Releases the native job and then the code buffer. Calling this twice frees both again,
        /// so Dispose(true) must run once only.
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
        public unsafe int ErrorMinorNumber {
            get {
                // Offsets 4, 8 and 52 assume the native error struct layout for this platform.
                // Changing bitness or library build moves these fields.
                return *(int*)((byte*)NativeLicensing.GetErrorInfo(g_lm_job) + 4);
            }
        }
        public unsafe int ErrorSystemNumber {
            get {
                return *(int*)((byte*)NativeLicensing.GetErrorInfo(g_lm_job) + 8);
            }
        }
        public unsafe string ErrorContext {
            get {
                return new string(*(sbyte**)((byte*)NativeLicensing.GetErrorInfo(g_lm_job) + 52));
            }
        }
        /// <summary>
        /// Native memory is freed only when disposing is true. A finalizer path with false releases
        /// nothing.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.FreeJob();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}

/*
 * Checks licence features in and out against the native job that LicenceJob creates. Each
 * successfully checked-out feature name is recorded, so CheckinAll and disposal can return it and
 * LastVendorString can look up the latest one. When the retry count is not -1, the constructor
 * registers NativeLicensing's exit callback together with a COM IUnknown for this object, and
 * through that pointer the callback reaches OnExit and raises ExitEvent. The checkout,
 * availability and checkin methods first run CheckCallingSignatures, then marshal names to ANSI
 * strings that are freed in finally blocks. Disposing checks everything back in before the base
 * class frees the job.
 */
namespace CallaFen {
    public class LicenceValidator : LicenceJob {
        /// <summary>
        /// Named results of GetExpireDaysOfLastCheckout; the cast there keeps any other native
        /// value as a plain number of this enum type.
        /// </summary>
        public enum ExpireDays {
            AlreadyExpired = -10,
            NeverExpires = 3650000,
            NotAvailable = -42,
        }
        /// <summary>
        /// Every feature name whose Checkout returned 0, in order and with duplicates; nothing in
        /// this class removes names, Checkin included.
        /// </summary>
        private System.Collections.Generic.List<string> checkedOutFeatures;
        /// <summary>
        /// Raised by OnExit when the native library calls back through
        /// NativeLicensing.OnLicenceExit.
        /// </summary>
        public event System.EventHandler ExitEvent;
        public unsafe LicenceValidator(string pLicenceSource, int pRetryCount, LicenceJob pLicenseJob) : base(pLicenceSource, pLicenseJob) {
            bool constructed = false;
            try {
                // The retry count travels in the pointer-sized value slot itself, not in memory it
                // points to.
                NativeLicensing.SetAttribute(g_lm_job, 9, (sbyte*)pRetryCount);
                // With -1 the native side gets neither the callback pointer nor this object for
                // this job.
                if (pRetryCount != -1) {
                    NativeLicensing.SetAttribute(g_lm_job, 101, (sbyte*)NativeLicensing.f4);
                    // This IUnknown pointer stands for this object, so OnLicenceExit can turn the
                    // userData it receives back into this validator.
                    System.IntPtr unknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(this);
                    NativeLicensing.SetAttribute(g_lm_job, 105, (sbyte*)unknown.ToPointer());
                }
                checkedOutFeatures = new System.Collections.Generic.List<string>();
                constructed = true;
            } finally {
                // If any step threw before the flag was set, the caller never gets the object, so
                // the job and buffer are freed here.
                if (!constructed) {
                    base.Dispose(true);
                }
            }
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool Checkout(string feature, string version, int number) {
            CheckCallingSignatures();
            sbyte* featureName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(feature).ToPointer();
            sbyte* versionName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(version).ToPointer();
            try {
                // Flag 0 is the real checkout, and only a zero result records the name, so
                // CheckinAll returns just what was taken. Two successful checkouts of one name are
                // recorded twice.
                if (NativeLicensing.Checkout(g_lm_job, featureName, versionName, number, 0, g_code, 16384) == 0) {
                    checkedOutFeatures.Add(feature);
                    return true;
                }
                return false;
            } finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(featureName));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(versionName));
            }
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool CheckAvailabilty(string feature, string version, int number) {
            CheckCallingSignatures();
            sbyte* featureName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(feature).ToPointer();
            sbyte* versionName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(version).ToPointer();
            try {
                // Same native call with flag 3 instead of 0. The name is not recorded, so
                // CheckinAll never returns it.
                return NativeLicensing.Checkout(g_lm_job, featureName, versionName, number, 3, g_code, 16384) == 0;
            } finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(featureName));
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(versionName));
            }
        }
        public unsafe void Checkin(string feature) {
            CheckCallingSignatures();
            sbyte* featureName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(feature).ToPointer();
            try {
                // The name stays in checkedOutFeatures after this call.
                NativeLicensing.Checkin(g_lm_job, featureName, 0);
            } finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(featureName));
            }
        }
        public void CheckinAll() {
            CheckCallingSignatures();
            // Each Checkin repeats the signature check, and a throw stops the loop with later
            // names still out.
            for (int index = 0; index < checkedOutFeatures.Count; index++) {
                Checkin(checkedOutFeatures[index]);
            }
        }
        public unsafe ExpireDays GetExpireDaysOfLastCheckout(string feature) {
            sbyte* featureName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(feature).ToPointer();
            try {
                // Looks up the feature's config on the job, then asks the native library for its
                // expiry days.
                bw* config = NativeLicensing.GetFeatureConfig(g_lm_job, featureName);
                return (ExpireDays)NativeLicensing.GetExpireDays(g_lm_job, config);
            } finally {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(featureName));
            }
        }
        public unsafe string LastVendorString {
            get {
                // Uses the most recently recorded name; with none recorded the index is -1 and
                // List throws ArgumentOutOfRangeException.
                sbyte* featureName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(checkedOutFeatures[checkedOutFeatures.Count - 1]).ToPointer();
                try {
                    bw* config = NativeLicensing.GetFeatureConfig(g_lm_job, featureName);
                    if (config != null) {
                        // The vendor string pointer sits at byte offset 620 of the opaque config;
                        // a null config or a null pointer yields null.
                        sbyte* vendorString = *(sbyte**)((byte*)config + 620);
                        if (vendorString != null) {
                            return new string(vendorString);
                        }
                    }
                    return null;
                } finally {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(featureName));
                }
            }
        }
        internal void OnExit(string feature) {
            System.EventArgs args = new System.EventArgs();
            // The handler is copied first, so an unsubscribe on another thread between the test
            // and the call cannot cause a NullReferenceException.
            System.EventHandler handler = ExitEvent;
            if (handler != null) {
                handler.Invoke(this, args);
            }
        }
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                // The finally frees the job even when a checkin or signature check throws.
                try {
                    CheckinAll();
                } finally {
                    base.Dispose(true);
                }
            } else {
                // The finalizer path skips CheckinAll and calls the base with false, which
                // releases nothing.
                base.Dispose(false);
            }
        }
    }
}

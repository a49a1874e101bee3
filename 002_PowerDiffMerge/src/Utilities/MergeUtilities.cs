using System;
using System.IO;

namespace Utilities
{
    /// <summary>
    /// Helpers shared by the parts of PowerDiffMerge.
    /// </summary>
    public static class MergeUtilities
    {
        private const string CompanyFolder_c = "Belnetia";
        private const string ProductFolder_c = "PowerDiff";

        /// <summary>
        /// Get the user's application data folder of the product, e.g.
        /// C:\Users\name\AppData\Roaming\Belnetia\PowerDiff. The folder is not created here.
        /// </summary>
        public static string getApplicationFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                CompanyFolder_c, ProductFolder_c);
        }
    }
}

/*
 * Validates the product licence through a CallaFen validator and keeps the licence source string
 * in the registry. On first use, checkOutLicence reads the source from the registry. It then
 * verifies the validator assembly's strong-name signature and public key, and checks out the basic
 * feature for the major.minor version. Finally it probes the classification feature to set the
 * licence type that isClassificationLicence reports. The validator, the source string and the
 * licence type are static, so all callers share them; they are replaced on each checkout, and
 * checkInAll calls CheckinAll on the current validator.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CallaFen;
using Microsoft.Win32;

namespace PowerDiffMerge
{
    namespace Licence
    {
        static class LicenceManager
        {
            private const string FieldTestVendorString_c          = "Fieldtest";
            private const string ProductBasicFeature_c            = "PowerDiffMerge";
            private const string ProductClassificationFeature_c   = "PowerDiffMergeClassification";
            private enum PowerDiffLicType
            {
                CommonLicence = 0,
                ClassificationLicence = 1
            };

            /// <summary>
            /// Only a checkOutLicence call that gets past the basic feature updates this, so a
            /// failed checkout leaves the previous value.
            /// </summary>
            private static PowerDiffLicType currentLicType_a = PowerDiffLicType.CommonLicence;
            private const string PowerDiffRootPathKey_c = @"SOFTWARE\Belnetia\PowerDiff";
            private const string RegistryLicenceName_c = "licence";
            static private CallaFen.LicenceValidator  licenceValidator_a;
            /// <summary>
            /// Null means not loaded yet, and checkOutLicence then reads it from the registry; an
            /// empty value means no licence is configured.
            /// </summary>
            static private string                       licenceSourceString_a;

            [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
            private static extern bool StrongNameSignatureVerificationEx(string wszFilePath, bool fForceVerification, ref bool pfWasVerified);

            /// <summary>
            /// Compare the given public key with the allowed one (stored in reverse byte order).
            /// Both keys must have the same size.
            /// </summary>
            /// <param name="pPublicKey"></param>
            /// <returns></returns>
            static private bool comparePublicKey(byte[] pPublicKey)
            {
                 // Placeholder for the allowed public key (reverse byte order)
                 byte[] allowedPublicKey = new byte[]
                 {
                     0x00,0x00,0x00,0x00,
                 };

               // Keys of different length never match. The given key is walked forwards while the
               // allowed key is walked backwards, so for a 4-byte key given[0] is compared with
               // allowed[3], given[1] with allowed[2], and so on. The first mismatch returns
               // false.
               if (pPublicKey.Length == allowedPublicKey.Length)
               {

                   int Ipuplicekey = 0;
                   int IallowedPublicKey = allowedPublicKey.Length - 1;
                   while (Ipuplicekey < pPublicKey.Length)
                   {
                       if (pPublicKey[Ipuplicekey] != allowedPublicKey[IallowedPublicKey])
                           return (false);
                       IallowedPublicKey--;
                       Ipuplicekey++;
                   }
                   return (true);

               }

               return (false);
            }

           /// <summary>
           /// Before any checkout, or after one that found no classification feature, this returns
           /// false.
           /// </summary>
           public static bool isClassificationLicence()
           {
               if (currentLicType_a == PowerDiffLicType.ClassificationLicence)
               {
                   return true;
               }
               else
               {
                   return false;
               }
            }
            /// <summary>
            /// The getter maps an unloaded (null) source to an empty string; setting it to null
            /// makes the next checkout reload it from the registry.
            /// </summary>
            static public  string                     LicenceSourceString
            {
               get
               {
                  if (licenceSourceString_a == null)
                     return("");
                  return(licenceSourceString_a);
               }
               set
               {
                  licenceSourceString_a = value;
               }
            }

            /// <summary>
            /// Returns true only when the basic feature was checked out, with strDescription
            /// holding the validity text; on false it holds the reason. A missing classification
            /// feature does not fail the call, it only sets the licence type to CommonLicence.
            /// </summary>
            static public  bool       checkOutLicence(out string strDescription)
            {
               bool                   bValidLicence = false;
               string                 strError;

               // Get licence source from the registry if it was not done before
               if (licenceSourceString_a == null)
               {
                   licenceSourceString_a = LicenceManager.getLicenceSourceFromRegistry();
               }

               // Configuration Problem?
               if (licenceSourceString_a == "")
               {
                   // getLicenceSourceFromRegistry never returns null, so after loading, an empty
                   // string is the only sign that no source was found.
                   strDescription = "Empty licence string!";
                   return(false);
               }

               // Check in if already checked out
               if (licenceValidator_a != null)
                  licenceValidator_a.CheckinAll();

               // Create new validator
               licenceValidator_a = new LicenceValidator(licenceSourceString_a, 5, null);

               // Est ce que ma soft a cette licence pour l'application et ma version de la soft
               string versionString= Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
               // Verify that CallaFen is signed through a SN. A malicious user could change the dll and resign it with his own key!.
               bool bWasVerified = false;
               // Check the licence.
               strError = "";
               if (StrongNameSignatureVerificationEx(Assembly.GetAssembly(licenceValidator_a.GetType()).Location, true, ref bWasVerified) == false ||
                     comparePublicKey(Assembly.GetAssembly(licenceValidator_a.GetType()).GetName().GetPublicKey()) == false ||
                     licenceValidator_a.Checkout(LicenceManager.ProductBasicFeature_c, versionString, 1) == false)
               {
                  // The error text is read from the validator as its short text, a comma and its
                  // major error number.
                  strError += licenceValidator_a.ErrorShortText + ", " + licenceValidator_a.ErrorMajorNumber;
               }
               else
               {
                  bValidLicence = true;
               }

               strDescription = "";
               // A licence whose vendor string is the field-test value is rejected after checkout,
               // so the feature is checked back in before the call fails.
               if(bValidLicence == true && FieldTestVendorString_c == licenceValidator_a.LastVendorString)
               {
                  strError = "Fieldtest licence not supported for this version of PowerDiffMerge.";
                  bValidLicence = false;
                  licenceValidator_a.Checkin(ProductBasicFeature_c);
               }
               if (false == bValidLicence)
               {
                  // The description uses the file product version, which can differ from the
                  // major.minor string used for the checkout.
                  strDescription += "No valid licence found for feature PowerDiffMerge Version " + ProductVersion + "\r\n" + strError;
                  return(false);
               }

               // Expire days
               CallaFen.LicenceValidator.ExpireDays expireDays = licenceValidator_a.GetExpireDaysOfLastCheckout(ProductBasicFeature_c);
               // From here the basic licence is valid, and the expiry text is appended after the
               // version line.
               strDescription += "Licence is valid for PowerDiffMerge Version " + ProductVersion + "\r\n";
               strDescription += getStrForValidityDuration(expireDays);

                              // The classification feature is only probed: a successful checkout
                              // is checked in at once, and only the licence type is kept.
                              bool isCheckoutProLicenceGood = licenceValidator_a.Checkout(LicenceManager.ProductClassificationFeature_c, versionString, 1);
                     if(isCheckoutProLicenceGood==true)
                     {
                         licenceValidator_a.Checkin(ProductClassificationFeature_c);
                         currentLicType_a = PowerDiffLicType.ClassificationLicence;
                     }
                     else
                     {
                         currentLicType_a = PowerDiffLicType.CommonLicence;
                     }

               return(true);
            }

            /// <summary>
            /// Get product version as string
            /// </summary>
            private static string ProductVersion
            {
                get
                {
                    // This is read from the executable's file version resource, not from the
                    // assembly version.
                    FileVersionInfo ver = FileVersionInfo.GetVersionInfo(
                        Assembly.GetExecutingAssembly().Location);
                    return ver.ProductVersion;
                }
            }

            /*
             * Final Checkin
             */
            static public void checkInAll()
            {
               // Does nothing when no checkout has been attempted yet.
               if (licenceValidator_a != null)
                  licenceValidator_a.CheckinAll();
            }

            /*
             * Return the license stored in the current user's registry
             */
            internal static string getLicenceSourceFromRegistry()
            {
               // The current user's key is read first; if the key is missing or the value is
               // empty, the same path under the local machine hive is tried.
               string path = getLicencePathKey();
               string licenceString = string.Empty;
               // Any exception, including a non-string registry value failing the cast, yields an
               // empty string, so callers never receive null.
               try
               {
                   RegistryKey sharedReg = Registry.CurrentUser.OpenSubKey(path, false);
                   if (sharedReg != null)
                   {
                       licenceString = (string)sharedReg.GetValue(RegistryLicenceName_c);
                   }
                   if (string.IsNullOrEmpty(licenceString))
                   {
                       // Fallback to old HKLM licence respository
                       sharedReg = Registry.LocalMachine.OpenSubKey(path, false);
                       if (sharedReg != null)
                           licenceString = (string)sharedReg.GetValue(RegistryLicenceName_c);
                   }
               }
               catch
               {
                   licenceString = string.Empty;
               }
               return licenceString ?? string.Empty;
            }

            private static string getLicencePathKey() {
                // The path comes from the Windows Forms per-user application data key, dropping
                // the hive name and the last segment. For a name of HKEY_CURRENT_USER\A\B\C this
                // returns A\B.
                RegistryKey appDataRegistry = Application.UserAppDataRegistry;
                if (appDataRegistry != null) {
                    string appDataRegistryName = appDataRegistry.Name;

                    // Get the first and the last occurences of the back-slash
                    int firstOccurence = appDataRegistryName.IndexOf('\\');
                    int lastOccurence = appDataRegistryName.LastIndexOf('\\');

                    // Only if the string contains at least two back-slashes
                    if (firstOccurence < lastOccurence) {
                        return appDataRegistryName.Substring(firstOccurence + 1, lastOccurence - firstOccurence - 1);
                    }
                }
                // Used when there is no app data key or when its name has fewer than two
                // back-slashes.
                return PowerDiffRootPathKey_c;
            }

            /*
             * Set the license in the current user's registry
             */
            public static void setLicenceSourceToRegistry(string licenceSource)
            {
                string path = getLicencePathKey();
                // The key is opened writable. If it does not exist it is created and then
                // reopened, and the value is written only when that reopening succeeds.
                RegistryKey sharedReg = Registry.CurrentUser.OpenSubKey(path, true);
                if (sharedReg == null)
                {
                    Registry.CurrentUser.CreateSubKey(path);
                    sharedReg = Registry.CurrentUser.OpenSubKey(path, true);
                }
                if (sharedReg != null)
                    sharedReg.SetValue(RegistryLicenceName_c, licenceSource);
            }

            /// ***********************************************************************
            /// Convert the expire days i.e. number of days from today until when the licence is valid
            /// into a string
            ///
            /// ***********************************************************************
            private static string getStrForValidityDuration(LicenceValidator.ExpireDays expireDays)
            {
                switch(expireDays)
                {
                    case LicenceValidator.ExpireDays.AlreadyExpired:
                        return "Licence has already expired";
                    case LicenceValidator.ExpireDays.NeverExpires:
                        return "Licence never expires";
                    case LicenceValidator.ExpireDays.NotAvailable:
                        // Reports the error of the validator's most recent operation.
                        return "Error: " + licenceValidator_a.ErrorShortText + ", " + licenceValidator_a.ErrorMajorNumber ;
                    default:
                        // Any other enum value is taken as a day count from today, so a value of
                        // 30 gives the date thirty days ahead, written as month/day/year without
                        // zero padding.
                        DateTime dtExpire = DateTime.Today.AddDays(Convert.ToDouble((int) expireDays));
                        return "Licence is valid till " + dtExpire.Month+"/"+ dtExpire.Day + "/" + dtExpire.Year + ".";
				}

			}
		}
	}
}

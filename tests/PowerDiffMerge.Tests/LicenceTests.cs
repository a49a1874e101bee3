/*
 * Checks the licence checks only through what the validator, the licence manager and the licence
 * dialog expose. A checkout against a server source fails and keeps its error details. A call made
 * through reflection is refused with a SecurityException. An empty source or a server source makes
 * checkOutLicence fail with a description. The dialog shows the source stored in the registry.
 * Several tests write the licence source to the current user's registry, so each dialog test
 * relies on the value it stores just before.
 */
using System;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using CallaFen;
using PowerDiffMerge.Licence;
using Xunit;

namespace PowerDiffMerge.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void validatorCheckoutIsRefusedWithTheErrorOfTheJob()
        {
            using (var validator = new LicenceValidator("27000@localhost", 5, null))
            {
                Assert.False(validator.Checkout("PowerDiffMerge", "1.0", 1));

                // After the failed checkout, the validator keeps the error: a non-zero major
                // number, a short text holding "refused", and the source string as the context.
                Assert.NotEqual(0, validator.ErrorMajorNumber);
                Assert.Contains("refused", validator.ErrorShortText);
                Assert.Equal("27000@localhost", validator.ErrorContext);
                // After that failure, the availability check and the expire days give the failed
                // answers too, and reading the last vendor string throws.
                Assert.False(validator.CheckAvailabilty("PowerDiffMerge", "1.0", 1));
                Assert.Equal(LicenceValidator.ExpireDays.NotAvailable, validator.GetExpireDaysOfLastCheckout("PowerDiffMerge"));
                Assert.Throws<ArgumentOutOfRangeException>(() => validator.LastVendorString);
            }
        }

        [Fact]
        public void validatorRefusesACallerSignedWithAnotherKey()
        {
            using (var validator = new LicenceValidator("27000@localhost", -1, null))
            {
                // Called through reflection, the first foreign assembly on the stack is mscorlib,
                // whose public key is not CallaFen's.
                var exception = Assert.Throws<TargetInvocationException>(() => typeof(LicenceValidator).GetMethod("Checkout")
                    .Invoke(validator, new object[] { "PowerDiffMerge", "1.0", 1 }));
                // Invoke wraps any exception the method throws in TargetInvocationException, so
                // the SecurityException is found as the inner exception.
                Assert.IsType<SecurityException>(exception.InnerException);
            }
        }

        [Fact]
        public void checkOutLicenceFailsOnAnEmptySource()
        {
            // LicenceSourceString is static, so each test sets it just before the call it checks.
            LicenceManager.LicenceSourceString = "";

            string description;
            Assert.False(LicenceManager.checkOutLicence(out description));
            Assert.Equal("Empty licence string!", description);
        }

        [Fact]
        public void checkOutLicenceFailsOnAServerSourceWithTheErrorTextAndNumber()
        {
            LicenceManager.LicenceSourceString = "27000@localhost";

            string description;
            Assert.False(LicenceManager.checkOutLicence(out description));
            // The expected start fixes the feature name and the four part version, followed by
            // CRLF.
            Assert.StartsWith("No valid licence found for feature PowerDiffMerge Version 1.0.0.0\r\n", description);
            // The description must end on a line of text, a comma and an integer that may be
            // negative, e.g. "refused, -15".
            Assert.Matches(@"\r\n.+, -?\d+$", description);
        }

        [Fact]
        public void licenceSourceIsStoredInTheCurrentUsersRegistry()
        {
            // The source holds a server part and a file part, separated by a semicolon; it must
            // come back unchanged.
            LicenceManager.setLicenceSourceToRegistry("27000@localhost;/lic/a.lic");

            Assert.Equal("27000@localhost;/lic/a.lic", LicenceManager.getLicenceSourceFromRegistry());
        }

        [Fact]
        public void dialogSplitsTheStoredSourceIntoServerAndFileAndKeepsOkDisabled()
        {
            // The dialog reads this stored value when it is shown, and the test expects it split
            // at the semicolon into the server box and the file box.
            LicenceManager.setLicenceSourceToRegistry(@"27000@localhost;C:\lic\a.lic");

            using (var dialog = new LicenceDialog())
            {
                // Show rather than ShowDialog, so the test keeps running and can read the controls
                // while the form is open.
                dialog.Show();

                Assert.Equal("27000@localhost", control<TextBox>(dialog, "licSourceServerTextBox").Text);
                Assert.Equal(@"C:\lic\a.lic", control<TextBox>(dialog, "licSourceFileTextBox").Text);
                Assert.True(control<RadioButton>(dialog, "licSourceServerRadioButton").Checked);
                // With the server source selected, the info box shows the text of the failed
                // checkout, and OK stays disabled.
                Assert.StartsWith("No valid licence found", control<TextBox>(dialog, "licenceInfoTextBox").Text);
                Assert.False(control<Button>(dialog, "okButton").Enabled);
                dialog.Close();
            }
        }

        [Fact]
        public void dialogReportsAMissingSource()
        {
            // An empty stored source must give the two line message and leave OK disabled.
            LicenceManager.setLicenceSourceToRegistry("");

            using (var dialog = new LicenceDialog())
            {
                dialog.Show();

                Assert.Equal("Licence entry not valid.\r\nServer does not exist.", control<TextBox>(dialog, "licenceInfoTextBox").Text);
                Assert.False(control<Button>(dialog, "okButton").Enabled);
                dialog.Close();
            }
        }

        /// <summary>
        /// The controls are private fields of the form, read by reflection under their field names;
        /// if a control is renamed, GetField returns null and the GetValue call throws.
        /// </summary>
        private static T control<T>(LicenceDialog dialog, string name)
        {
            return (T)typeof(LicenceDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        }
    }
}

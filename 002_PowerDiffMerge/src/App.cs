/*
 * Starts the WPF application by checking the licence, setting up logging, culture and number
 * formatting, and registering the merge, file and dialog services in the shared ServiceRuntime
 * registry. initApp triggers the licence check; it shows a licence dialog through the lazy static
 * initialiser of LicenceGetter and exits the process when no licence is granted. OnStartup then
 * runs in a fixed order: logging, exception handlers, culture, service registration, GUI
 * information, then the converter and PDF reader checks that read from the registry or settings.
 * OnExit stops the extensions and the merge service, then saves the user settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using Common.Logging;
using ExtensionRegistry;
using MergeContract;
using MergeContract.Session;
using MergeImpl;
using MergeImpl.FileTuples;
using MergeImpl.UndoRedoEntities;
using PowerDiffBaseContract.ExternalFileIF;
using PowerDiffBaseContract.StmBase.ChartFileIF;
using PowerDiffBaseImpl.BaseChartFile;
using PowerDiffBaseImpl.ExternalFile;
using PowerDiffConvert;
using PowerDiffMerge.Licence;
using PowerDiffMerge.Logging;
using PowerDiffMergeGUI;
using PowerDiffMergeGUI.Util;
using MergeImpl.Session;
using Utilities.TextDiff;
using Utilities;
using MergeContract.FileTuples;

namespace PowerDiffMerge
{
    public partial class App : Application
    {
        /// <summary>
        /// Shared by every handler and culture helper; set in OnStartup, and in its catch block
        /// too, so later steps always have a logger.
        /// </summary>
        private static ILog logger;

        /// <summary>
        /// Created by registerExtensions during startup and shut down again in OnExit.
        /// </summary>
        private ExtensionRegistryService extensionRegistry;
        /// <summary>
        /// Static so OnExit can stop the same instance that registerMergeService started and
        /// registered.
        /// </summary>
        private static MergeService mergeService;

        /// <summary>
        /// Any failure of the licence check, including the user cancelling the dialog, ends the
        /// process with exit code 1 after an Info log entry.
        /// </summary>
        internal static void initApp()
        {
            try
            {
                getLicence();
            }
            catch (Exception unexpectedException)
            {
                LogManager.GetCurrentClassLogger().Info("No valid licence found -> exit application", unexpectedException);
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// The licence dialog runs inside a static field initialiser, so its exceptions reach this
        /// method wrapped in a TypeInitializationException. Every failure leaves here as an
        /// InvalidLicenceException.
        /// </summary>
        private static void getLicence()
        {
            try
            {
                LicenceGetter.checkLicence();
            }
            catch (TypeInitializationException typeInitException)
            {
                // An InvalidLicenceException thrown by LicenceCheck is unwrapped and rethrown
                // unchanged. Any other inner cause is logged as fatal and replaced by a generic
                // licence error.
                if (typeInitException.InnerException is InvalidLicenceException)
                {
                    throw typeInitException.InnerException;
                }
                logException(typeInitException, "Unexpected error getting Licence.");
                throw new InvalidLicenceException("Error getting Licence.");
            }
            catch (Exception unexpectedException)
            {
                logException(unexpectedException, "Unexpected error getting Licence.");
                throw new InvalidLicenceException("Error getting Licence.");
            }
        }

        private static void logException(Exception exception, string message)
        {
            LogManager.GetCurrentClassLogger().Fatal(message, exception);
        }

        /// <summary>
        /// Decides the culture in initCultureSettings: en-GB when this returns true, otherwise
        /// en-US.
        /// </summary>
        private static bool isRalsaroLicence()
        {
            return LicenceManager.isClassificationLicence();
        }
        
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // configure logging using log4net
                string executingAssemblyPath = Assembly.GetExecutingAssembly().CodeBase;
                // CodeBase is a file URI; going through UriBuilder and unescaping turns it into a
                // file system path, for example with %20 turned back into spaces, before ".config"
                // is appended to name the log configuration file.
                UriBuilder uriBuilder = new UriBuilder(executingAssemblyPath);
                string path = Uri.UnescapeDataString(uriBuilder.Path);
                string configurationFile = path + ".config";
                LoggingAdapter.initializeLogging(configurationFile, MergeUtilities.getApplicationFolder());

                // OnStartup runs on the UI thread, so this scheduler queues dialog tasks onto the
                // WPF dispatcher; it has to be captured here, while that synchronization context
                // is current.
                DialogService.DisplayScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                logger = LogManager.GetCurrentClassLogger();

                AssemblyName assemblyName = typeof(App).Assembly.GetName();
                logger.InfoFormat("Started {0} in Version {1}", assemblyName.Name, assemblyName.Version);
            }
            catch (Exception exception)
            {
                // A logging failure is only written to the console, and startup continues with the
                // steps below, which still get a logger.
                Console.Error.Write("Could not initialize Logger properly, because of an exception:");
                Console.Error.WriteLine(exception);
                logger = LogManager.GetCurrentClassLogger();
            }

            // Exceptions from these steps are logged as fatal and not rethrown. base.OnStartup,
            // which raises the Startup event, is then skipped.
            try
            {
                // Both events are routed to the overloads of handleUnobservedTasks below, which
                // log them.
                TaskScheduler.UnobservedTaskException += handleUnobservedTasks;
                AppDomain.CurrentDomain.UnhandledException += handleUnobservedTasks;

                // Culture has to be set before the GUI is built, because WPF elements take their
                // default Language from the metadata overridden there.
                initCultureSettings();

                // The registry must be filled before checkPowerDiffConvert, which looks up the
                // converter service in it.
                registerServices();
                initGUI();

                checkPowerDiffConvert();
                checkPdfApplication();

                base.OnStartup(e);
            }
            catch (Exception exception)
            {
                logger.Fatal(exception);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            shutdownServices();

            PowerDiffMergeGUI.Properties.Settings.Default.Save();

            base.OnExit(e);
        }

        /// <summary>
        /// Handles AppDomain.UnhandledException. The runtime may still end the process after this
        /// event, so the handler only logs.
        /// </summary>
        private void handleUnobservedTasks(object sender, UnhandledExceptionEventArgs e)
        {
            logger.Error("An unexpected error happened. Please start PowerDiffMerge anew");
            var exception = (Exception) e.ExceptionObject;
            logger.Fatal("An exception occurred: ", exception);
        }

        /// <summary>
        /// SetObserved marks the task exception as handled, so the runtime's unobserved-exception
        /// policy does not escalate it after logging.
        /// </summary>
        private void handleUnobservedTasks(object sender, UnobservedTaskExceptionEventArgs e)
        {
            logger.Error("An unexpected error happened. Please start PowerDiffMerge anew");
            logger.Fatal("An exception occurred: ", e.Exception);
            e.SetObserved();
        }

        private static void initCultureSettings()
        {
            string culture = "en-US";
            if (isRalsaroLicence())
            {
                culture = "en-GB";
                logger.Info("Using the Ralsaro language");
            }
            else
            {
                logger.Info("Using the standard language");
            }

            // Both the formatting culture and the UI culture of the startup thread are set, so
            // number formatting and resource lookup follow the same language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            // Runs after the culture is chosen, because it rebuilds that culture and then changes
            // its separators.
            initDecimalSeparators();

            // The WPF Language for elements and text elements comes from the same culture tag, so
            // bindings and text format numbers as the thread does.
            XmlLanguage specificLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            // OverrideMetadata may be called only once per type, so this method must run just once
            // per process.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), 
                new FrameworkPropertyMetadata(specificLanguage));
			FrameworkContentElement.LanguageProperty.OverrideMetadata(typeof (TextElement), 
				new FrameworkPropertyMetadata(specificLanguage));
        }

        /// <summary>
        /// Forces a comma as decimal separator and a period as group separator for either language;
        /// with these, 1234.5 formatted with "N1" reads "1.234,5".
        /// </summary>
        private static void initDecimalSeparators()
        {
            // A CultureInfo built from its name can be changed, so the thread cultures are rebuilt
            // before their NumberFormat is edited.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.IetfLanguageTag);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);

            var cultureInfoNumberFormat = Thread.CurrentThread.CurrentCulture.NumberFormat;
            cultureInfoNumberFormat.NumberDecimalSeparator = ",";
            cultureInfoNumberFormat.NumberGroupSeparator = ".";

            var uiInfoNumberFormat = Thread.CurrentThread.CurrentUICulture.NumberFormat;
            uiInfoNumberFormat.NumberDecimalSeparator = ",";
            uiInfoNumberFormat.NumberGroupSeparator = ".";
        }

        /// <summary>
        /// Asks the converter to run its setup when SetupComplete is false. A KeyNotFoundException
        /// from the registry lookup is logged as a warning, and startup goes on without it.
        /// </summary>
        private void checkPowerDiffConvert()
        {
            try
            {
                ServiceRuntime.IServiceRegistry serviceRegistry = ServiceRuntime.ServiceRegistry.getInstance();
                ServiceRuntime.IServiceReference<PowerDiffConvert.IPowerDiffConvert> PDCServiceReference = 
                    serviceRegistry.getServiceReference<PowerDiffConvert.IPowerDiffConvert>();
                PowerDiffConvert.IPowerDiffConvert powerDiffConvert = serviceRegistry.getService<PowerDiffConvert.IPowerDiffConvert>(PDCServiceReference);
                if (!powerDiffConvert.SetupComplete)
                {
                    powerDiffConvert.setupPowerDiffConvert();
                }
            }
            catch (KeyNotFoundException)
            {
                logger.Warn("Cannot display the PowerDiffConvert settings dialog");    
            }
        }

        /// <summary>
        /// Searches for an application handling the "pdf" extension only while no reader path is
        /// stored, so a path set by the user is kept; OnExit saves the path.
        /// </summary>
        private void checkPdfApplication()
        {
            if(string.IsNullOrEmpty(PowerDiffMergeGUI.Properties.Settings.Default.PathToPdfReader))
            {
                PowerDiffMergeGUI.Properties.Settings.Default.PathToPdfReader = ApplicationSearcher.getApplicationForExtension("pdf");
            }
        }

        /// <summary>
        /// Copies product, support, version and company details from the assembly information into
        /// the ApplicationInformation singleton for the GUI to show.
        /// </summary>
        private static void initGUI()
        {
            ApplicationInformation applicationInformation = ApplicationInformation.getInstance();

            applicationInformation.AssemblyProduct = PowerDiffMerge.Properties.AssemblyInfoProperties.AssemblyProduct;
            applicationInformation.AssemblyProductPhone = PowerDiffMerge.Properties.AssemblyInfoProperties.AssemblyProductPhone;
            applicationInformation.AssemblyProductSupport = PowerDiffMerge.Properties.AssemblyInfoProperties.AssemblyProductSupport;
            applicationInformation.AssemblyVersion = PowerDiffMerge.Properties.AssemblyInfoProperties.AssemblyVersion;

            applicationInformation.AssemblyCompany = PowerDiffMerge.Properties.AssemblyInfoProperties.AssemblyCompany;
            applicationInformation.AssemblyCompanyAddress = PowerDiffMerge.Properties.AssemblyInfoProperties.AssemblyCompanyAddress;
            applicationInformation.AssemblyCompanyWebaddress = PowerDiffMerge.Properties.AssemblyInfoProperties.AssemblyCompanyWebaddress;
        }

        /// <summary>
        /// Each service is created and registered once here. Extensions come last, after every
        /// other service is already in the registry.
        /// </summary>
        private void registerServices()
        {
            ServiceRuntime.IServiceRegistry serviceRegistry = ServiceRuntime.ServiceRegistry.getInstance();
            registerChartFileFactory(serviceRegistry);
            registerWorkspaceManager(serviceRegistry);
            registerChartFileMergeFactory(serviceRegistry);
            registerExternalFileFactory(serviceRegistry);
            registerDeltaChartFileMergeFactory(serviceRegistry);
            registerExternalFileMergeFactory(serviceRegistry);
            registerMergeService(serviceRegistry);
            registerMergeProtocol(serviceRegistry);
            registerPowerDiffConvert(serviceRegistry);
            registerDialogService(serviceRegistry);
            registerLongTextMergeService(serviceRegistry);
            registerExtensions(serviceRegistry);
        }
 
        /// <summary>
        /// Extensions are shut down before the merge service is stopped.
        /// </summary>
        private void shutdownServices()
        {
            shutdownExtensions();
            mergeService.stop();
        }

        private void shutdownExtensions()
        {
            extensionRegistry.shutdown();
        }

        private void registerExtensions(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            extensionRegistry = new ExtensionRegistryService(serviceRegistry);
            extensionRegistry.init();
        }

        private void registerChartFileFactory(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            // factory to create Chart file instances.
            var chartFileFactory = new StmChartFileFactory();
            serviceRegistry.registerService<IStmChartFileFactory>(chartFileFactory, null);
        }

        private void registerExternalFileFactory(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            // factory to create External file instances.
            var externalFileFactory = new ExternalFileFactory();
            serviceRegistry.registerService<IExternalFileFactory>(externalFileFactory, null);
        }

        private static void registerWorkspaceManager(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            var workspaceManager = new WorkspaceManager();
            serviceRegistry.registerService<IWorkspaceManager>(workspaceManager, null);
        }

        /// <summary>
        /// One started instance is registered under both IMergeService and IFileTupleService, so
        /// both lookups return the same object.
        /// </summary>
        private static void registerMergeService(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            mergeService = new MergeService(null);
            mergeService.start();
            serviceRegistry.registerService<IMergeService>(mergeService, null);
            serviceRegistry.registerService<IFileTupleService>(mergeService, null);
        }

        /// <summary>
        /// Two factories share the same list of file types from the settings. The registration
        /// properties tell them apart by merge type: the baseline-aware one is tagged "Aware", the
        /// delta one "DeltaMerge".
        /// </summary>
        private static void registerExternalFileMergeFactory(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            // factories to merge External file instances, baseline aware and delta.
            StringCollection externalFiles = PowerDiffMergeGUI.Properties.Settings.Default.MergableExternalFiles;
            // The StringCollection from the settings is copied into a plain string array to serve
            // as the SupportedFileTypes property value.
            var stringArray = new string[externalFiles.Count];
            externalFiles.CopyTo(stringArray, 0);

            var externalBaselinedFileMergeFactory = new ExternalFileMergeFactory(new BaselineAwareDifferenceStatusFileBehavior<IExternalFile>());

            var baselinedPropertiesDictionary = new Dictionary<string, object>
            {
                {"IFileMergeFactory.SupportedFileTypes", stringArray},
                {"IFileMergeFactory.SupportedMergeTypes", new[] {"IFileMergeFactory.MergeType.Aware"}}
            };
            serviceRegistry.registerService<IFileMergeFactory>(externalBaselinedFileMergeFactory, baselinedPropertiesDictionary);

            var externalDeltaFileMergeFactory = new ExternalFileMergeFactory(new DeltaDifferenceStatusFileBehavior<IExternalFile>());
            var deltaPropertiesDictionary = new Dictionary<string, object>
            {
                {"IFileMergeFactory.SupportedFileTypes", stringArray},
                {"IFileMergeFactory.SupportedMergeTypes", new[] {"IFileMergeFactory.MergeType.DeltaMerge"}}
            };
            serviceRegistry.registerService<IFileMergeFactory>(externalDeltaFileMergeFactory, deltaPropertiesDictionary);
        }

        /// <summary>
        /// The delta factory is wrapped in UndoableChartFileMergeFactory and tagged "DeltaMerge";
        /// it reads the same Statemate file list as the baseline-aware chart factory below.
        /// </summary>
        private static void registerDeltaChartFileMergeFactory(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            // factory to merge Statemate Chart file instances, and associated Main Chart file instance.
            var chartFileDeltaMergeFactory = new UndoableChartFileMergeFactory(new DeltaChartFileMergeFactory());

            var chartFileMergeFactoryProperty = new Dictionary<string, object>();
            StringCollection chartFiles = PowerDiffMergeGUI.Properties.Settings.Default.MergableStatemateFiles;
            var stringArray = new string[chartFiles.Count];
            chartFiles.CopyTo(stringArray, 0);
            chartFileMergeFactoryProperty.Add("IFileMergeFactory.SupportedFileTypes", stringArray);
            chartFileMergeFactoryProperty.Add("IFileMergeFactory.SupportedMergeTypes", new[] { "IFileMergeFactory.MergeType.DeltaMerge" });
            
            serviceRegistry.registerService<IFileMergeFactory>(chartFileDeltaMergeFactory, chartFileMergeFactoryProperty);
        }

        /// <summary>
        /// Same setup as the delta chart factory, but it wraps ChartFileMergeFactory and is tagged
        /// with the "Aware" merge type.
        /// </summary>
        private static void registerChartFileMergeFactory(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            // factory to merge Statemate Chart file instances, and associated Main Chart file instance.
            var chartFileMergeFactory = new UndoableChartFileMergeFactory(new ChartFileMergeFactory());

            var chartFileMergeFactoryProperty = new Dictionary<string, object>();
            StringCollection chartFiles = PowerDiffMergeGUI.Properties.Settings.Default.MergableStatemateFiles;
            var stringArray = new string[chartFiles.Count];
            chartFiles.CopyTo(stringArray, 0);
            chartFileMergeFactoryProperty.Add("IFileMergeFactory.SupportedFileTypes", stringArray);
            chartFileMergeFactoryProperty.Add("IFileMergeFactory.SupportedMergeTypes", new[] { "IFileMergeFactory.MergeType.Aware" });
            
            serviceRegistry.registerService<IFileMergeFactory>(chartFileMergeFactory, chartFileMergeFactoryProperty);
        }

        private void registerMergeProtocol(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            // merge protocol
            var mergeProtocol = new MergeProtocolImpl.MergeProtocol();
            serviceRegistry.registerService<MergeProtocolContract.IMergeProtocol>(mergeProtocol, null);
        }

        private void registerDialogService(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            // dialog service
            var dialogService = new DialogService();
            serviceRegistry.registerService<IDialogService>(dialogService, null);
        }

        /// <summary>
        /// Registered under the generic interface closed over WordDiffResult, so lookups must use
        /// exactly that type argument.
        /// </summary>
        private void registerLongTextMergeService(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            var longTextMergeService = new LongTextMergeService();
            serviceRegistry.registerService<ILongTextMergeService<WordDiffResult>>(longTextMergeService, null);
        }

        private void registerPowerDiffConvert(ServiceRuntime.IServiceRegistry serviceRegistry)
        {
            var powerDiffConvert = new PowerDiffConvert.PowerDiffConvert();
            serviceRegistry.registerService<PowerDiffConvert.IPowerDiffConvert>(powerDiffConvert, null);
        }

        /// <summary>
        /// Thrown for every licence failure; getLicence and LicenceCheck turn other exceptions into
        /// this type before they leave.
        /// </summary>
        internal class InvalidLicenceException : Exception
        {
            internal InvalidLicenceException()
            {
            }

            internal InvalidLicenceException(string strDescription) : base(strDescription)
            {
            }
        }

        /// <summary>
        /// The licence dialog runs when this class is first used, because the static field below is
        /// initialised then. If the dialog fails, the type stays unusable, and any later use throws
        /// TypeInitializationException again.
        /// </summary>
        private static class LicenceGetter
        {
            /// <summary>
            /// Using the static field here is what triggers the licence dialog on first call; this
            /// method throws if the field holds null.
            /// </summary>
            internal static void checkLicence()
            {
                if (licenceCheck == null)
                {
                    throw new InvalidLicenceException("Error getting Licence.");
                }
            }

            private static readonly LicenceCheck licenceCheck = new LicenceCheck();

            private class LicenceCheck
            {
                /// <summary>
                /// Shows the licence dialog modally. Any result other than OK checks in all
                /// licences and throws, so a declined dialog ends as an InvalidLicenceException.
                /// </summary>
                internal LicenceCheck()
                {
                    try
                    {
                        System.Windows.Forms.DialogResult exitDialogResult = new LicenceDialog().ShowDialog();
                        if (exitDialogResult != System.Windows.Forms.DialogResult.OK)
                        {
                            LicenceManager.checkInAll();
                            throw new InvalidLicenceException();
                        }
                    }
                    catch (InvalidLicenceException)
                    {
                        // Rethrown as is so the cancel case is not logged as an unexpected error
                        // by the general catch below.
                        throw;
                    }
                    catch (Exception unexpectedException)
                    {
                        logException(unexpectedException, "Error getting Licence.");
                        throw new InvalidLicenceException("Error getting Licence.");
                    }
                }

                /// <summary>
                /// Returns all licences when the instance is finalized. The instance is held by a
                /// static readonly field, so it stays alive as long as that field.
                /// </summary>
                ~LicenceCheck()
                {
                    LicenceManager.checkInAll();
                }
            }
        }
    }
}

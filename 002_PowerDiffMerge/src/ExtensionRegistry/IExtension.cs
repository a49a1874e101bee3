using ServiceRuntime;

namespace ExtensionRegistry
{
    /// <summary>
    /// An extension of PowerDiffMerge, found in an assembly of the Extensions folder beside the
    /// program. It is created when the program starts and shut down when it ends.
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Start the extension
        /// </summary>
        /// <param name="serviceRegistry">registry of the application's services</param>
        void init(IServiceRegistry serviceRegistry);

        /// <summary>
        /// Stop the extension
        /// </summary>
        void shutdown();
    }
}

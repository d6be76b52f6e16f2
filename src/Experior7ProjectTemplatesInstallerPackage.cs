using System.Runtime.InteropServices;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Shell;
using Task = System.Threading.Tasks.Task;

namespace Experior7ProjectTemplatesInstaller
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    ///
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell. These attributes tell the pkgdef creation
    /// utility what data to put into .pkgdef file.
    ///
    /// To get loaded into VS, the package must be referred by &lt;Asset Type="Microsoft.VisualStudio.VsPackage" ...&gt; in .vsixmanifest file.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    [Guid(PackageGuidString)]
    public sealed class Experior7ProjectTemplatesInstallerPackage : AsyncPackage
    {
        /// <summary>
        /// The GUID of the package.
        /// </summary>
        public const string PackageGuidString = "ff8d30e5-91e3-46a9-84a8-abd5e4e5abf9";

        #region Package Members

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token to monitor for initialization cancellation, which can occur when VS is shutting down.</param>
        /// <param name="progress">A provider for progress updates.</param>
        /// <returns>A task representing the async work of package initialization, or an already completed task if there is none. Do not return null from this method.</returns>
        protected override async Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            // The package is registered with background loading allowed, so this method may start
            // on a thread-pool thread, and any work that touches user-interface services has to
            // come after this await. When Visual Studio shuts down during initialization, the
            // token is cancelled and the switch ends with an OperationCanceledException rather
            // than reaching the main thread. Nothing else runs here, so completing the switch is
            // all that initialization does. Removing it would leave the method with no awaits,
            // which the compiler flags for an async method. It would still return a completed
            // task, never null.
            // When initialized asynchronously, the current thread may be a background thread at this point.
            await this.JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        }

        #endregion
    }
}

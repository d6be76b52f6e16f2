/*
 * Checks that loading the package reports initialization ending on the main thread, and that an
 * already-cancelled token makes loading throw an OperationCanceledException or a subclass of it.
 */
using System;
using System.Threading;
using VisualStudio;
using Xunit;

namespace Experior7ProjectTemplatesInstaller.Tests
{
    public class PackageTests
    {
        [Fact]
        public void InitializationEndsOnTheMainThread()
        {
            Assert.True(MainThread.LoadPackage(CancellationToken.None));
        }

        [Fact]
        public void ShutdownDuringLoadingCancelsInitialization()
        {
            Assert.ThrowsAny<OperationCanceledException>(() => MainThread.LoadPackage(new CancellationToken(true)));
        }
    }
}

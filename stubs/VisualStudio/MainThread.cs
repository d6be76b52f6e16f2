// A stand-in for Visual Studio: its main thread loads the package in the background, as the shell does, and reports where initialization ended.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Experior7ProjectTemplatesInstaller;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Threading;

namespace VisualStudio
{
    public sealed class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public static bool LoadPackage(CancellationToken shutdown)
        {
            var mainThread = new MainThread();
            SetSynchronizationContext(mainThread);
            var context = new JoinableTaskContext();
            typeof(ThreadHelper).GetField("_joinableTaskContextCache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, context);
            var package = new Experior7ProjectTemplatesInstallerPackage();
            var initialize = typeof(AsyncPackage).GetMethod("InitializeAsync", BindingFlags.NonPublic | BindingFlags.Instance);
            Task<bool> ended = null;
            var loader = new Thread(() => ended = ((Task)initialize.Invoke(package, new object[] { shutdown, null })).ContinueWith(
                initialization =>
                {
                    // The queue stops taking work once initialization ends, so the loop below
                    // returns and any later Post throws, whereas the Visual Studio main thread
                    // keeps running for the life of the process.
                    mainThread.queue.CompleteAdding();
                    initialization.GetAwaiter().GetResult();
                    return context.IsOnMainThread;
                },
                TaskContinuationOptions.ExecuteSynchronously));
            loader.Start();
            loader.Join();
            foreach (var work in mainThread.queue.GetConsumingEnumerable())
            {
                work();
            }

            return ended.GetAwaiter().GetResult();
        }

        public static int Main(string[] args)
        {
            try
            {
                Console.WriteLine("Package initialized, main thread: " + LoadPackage(new CancellationToken(args.Contains("--shutdown"))));
                return 0;
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("Package initialization canceled");
                return 1;
            }
        }
    }
}

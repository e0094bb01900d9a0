using System;
using System.Reflection;
using Xunit;

// The locks are one global flag, and Mono's Windows Forms and GDI+ are not safe across threads: run the
// test classes one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PmxEditor.Tests
{
    /// <summary>
    /// The program keeps its two licence locks closed. A test of code behind them opens them for
    /// itself, through the private flag, and closes them again when it is done.
    /// </summary>
    public sealed class Locks : IDisposable
    {
        public Locks()
        {
            Set(false);
        }

        public void Dispose()
        {
            Set(true);
        }

        static void Set(bool locked)
        {
            foreach (var name in new[] { "PmxEditor.PmxEditorLibClass", "PmxLib.PmxLibClass" })
            {
                typeof(PmxS).Assembly.GetType(name).GetField("m_lock", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, locked);
            }
        }
    }
}

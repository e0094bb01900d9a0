/*
 * Keeps a process-wide stack of event handlers and runs them when the current application domain
 * unloads or the process exits. The static constructor creates the lock and then the single
 * instance, and the instance constructor subscribes one callback to both events. AddHandler pushes
 * under the lock, and the callback walks the stack under the same lock, so handlers run newest
 * first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace NativeRuntime {
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Prepares the handler ahead of time so it can later run from the unload callback, then
        /// pushes it while holding the shared lock.
        /// </summary>
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Set by Monitor.Enter only once the lock is really held, so the finally block
            // releases only a lock it owns.
            bool lockTaken = false;
                    RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                        RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                        RuntimeHelpers.PrepareDelegate(handler);
                        Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                            Monitor.Exit(@lock);
                }
            }
        }
                
        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created before the instance so it exists before any handler can be added
            // through the instance.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        
        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
                    RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                        RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Enumerating a Stack yields the most recently pushed item first, so handlers run
                // in reverse order of registration.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                            Monitor.Exit(@lock);
                }
            }
        }
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;
    }
}

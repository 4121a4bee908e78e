// Stand-in for the C++/CLI runtime's module startup (msvcm): its state, the init stages, the unload
// registration, the module-load errors, the at-exit lock handle and the two at-exit lists' callbacks.
using System;
using System.Runtime.InteropServices;

namespace PageMaster
{
    /// <summary>
    /// Tracks the C++/CLI module's startup with static flags and progress states. It runs the init
    /// stages in order, setting a load-failure message before each one, then registers unload
    /// handlers. Each at-exit list runs from its last callback to its first, under the at-exit
    /// lock, and is then freed. RunExitList returns false when the lock cannot be taken or the list
    /// is empty, and then the lock's reference is kept.
    /// </summary>
    internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gcroot { }

    internal partial class Module1
    {
        internal static uint __native_dllmain_reason = uint.MaxValue;
        internal static uint __native_vcclrit_reason = uint.MaxValue;
        internal static __enative_startup_state __native_startup_state;
        internal static bool DefaultDomainInitialized, DefaultDomainEntered, DefaultDomainInitializedNative, IsDefaultDomain, DefaultDomainOwnsNative;
        internal static int Initialized, Uninitialized, DefaultDomainRefCount, __exit_list_size, AtExitLockHandle, AtExitLockRefCount;
        internal static CrtImplementationDetails.Progress.State InitializedVtables, InitializedNative, InitializedPerProcess, InitializedPerAppDomain;
        internal static unsafe void* __onexitbegin_m, __onexitend_m;
        internal static unsafe void* __onexitbegin_app_domain, __onexitend_app_domain;
        internal static int __exit_list_size_app_domain;

        internal static bool IsDefaultAppDomain() { return AppDomain.CurrentDomain.IsDefaultAppDomain(); }

        /// <summary>
        /// Fixed at true here, so the native stage runs its at-exit setup unless it has already
        /// run. The runtime's version reports whether the module has native initializers.
        /// </summary>
        internal static bool HasNative() { return true; }

        internal static unsafe void InitializeDefaultDomain()
        {
            // Calls the callback in the current domain. The runtime's version makes this call
            // inside the default app domain.
            DoNothing(null);
            DefaultDomainInitialized = true;
            DefaultDomainEntered = true;
        }

        /// <summary>Runs the init stages in order, each with its own load-failure message.</summary>
        internal static unsafe void RunInitializationStages(CrtImplementationDetails.LanguageSupport* ls)
        {
            IsDefaultDomain = IsDefaultAppDomain();
            AssignGcRoot((gcroot*)ls, "The C++ module failed to load during vtable initialization.\n");
            // Started and Completed are set back to back because this stage, like the per-process
            // one, runs nothing here. The runtime's versions run the module's initializer tables
            // between the two states.
            InitializedVtables = CrtImplementationDetails.Progress.State.Started;
            InitializedVtables = CrtImplementationDetails.Progress.State.Completed;
            if (IsDefaultDomain)
            {
                InitializeDefaultAppDomain(ls);
            }
            AssignGcRoot((gcroot*)ls, "The C++ module failed to load during native initialization.\n");
            InitializedNative = CrtImplementationDetails.Progress.State.Started;
            if (HasNative() && !DefaultDomainInitializedNative)
            {
                if (__native_startup_state == __enative_startup_state.__initializing)
                {
                    throw new InvalidOperationException("The native code of the module is already being initialized.");
                }
                __native_startup_state = __enative_startup_state.__initializing;
                _initatexit_m();
                __native_startup_state = __enative_startup_state.__initialized;
                DefaultDomainInitializedNative = true;
                DefaultDomainOwnsNative = true;
            }
            InitializedNative = CrtImplementationDetails.Progress.State.Completed;
            AssignGcRoot((gcroot*)ls, "The C++ module failed to load during process initialization.\n");
            InitializedPerProcess = CrtImplementationDetails.Progress.State.Started;
            InitializedPerProcess = CrtImplementationDetails.Progress.State.Completed;
            AssignGcRoot((gcroot*)ls, "The C++ module failed to load during appdomain initialization.\n");
            InitializedPerAppDomain = CrtImplementationDetails.Progress.State.Started;
            _initatexit_app_domain();
            InitializedPerAppDomain = CrtImplementationDetails.Progress.State.Completed;
            Initialized = 1;
            RegisterUnloadEvents(ls);
        }

        internal static unsafe void CallUninitializeDefaultDomain()
        {
            UninitializeDefaultDomain(null);
        }

        internal static void AddUnloadHandler(EventHandler handler)
        {
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        internal static void ThrowModuleLoadException(string message, Exception inner)
        {
            throw new CrtImplementationDetails.ModuleLoadException(message, inner);
        }

        internal static void ThrowNestedModuleLoadException(Exception inner, Exception nested)
        {
            throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", inner, nested);
        }

        internal static void SetAtExitLockHandle(object @lock)
        {
            AtExitLockHandle = (int)GCHandle.ToIntPtr(GCHandle.Alloc(@lock));
        }

        internal static object GetAtExitLockObject()
        {
            object handle = GetAtExitLockHandle();
            return handle == null ? null : ((GCHandle)handle).Target;
        }

        internal static void FreeAtExitLockHandle()
        {
            object handle = GetAtExitLockHandle();
            if (handle != null)
            {
                ((GCHandle)handle).Free();
                AtExitLockHandle = 0;
            }
        }

        /// <summary>No pointer encoding on this platform: pointers are kept as they are.</summary>
        internal static unsafe void* _encode_pointer(void* ptr) { return ptr; }

        /// <summary>Runs the app domain's at-exit list from its last entry to its first, frees it and gives back its reference on the lock.</summary>
        internal static unsafe void _app_exit_callback()
        {
            if (RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain))
            {
                RemoveRefAtExitLock();
            }
        }

        internal static unsafe void _exit_callback()
        {
            if (RunExitList(ref __onexitbegin_m, ref __onexitend_m))
            {
                ReleaseAtExitLock();
            }
        }

        internal static unsafe bool RunExitList(ref void* begin, ref void* end)
        {
            if (!TryEnterAtExitLock())
            {
                return false;
            }
            try
            {
                IntPtr* first = (IntPtr*)begin, last = (IntPtr*)end;
                begin = end = null;
                if (first == null)
                {
                    return false;
                }
                while (--last >= first)
                {
                    if (*last != IntPtr.Zero)
                    {
                        ((delegate*<void>)*last)();
                    }
                }
                Marshal.FreeHGlobal((IntPtr)first);
                return true;
            }
            finally
            {
                TryExitAtExitLock();
            }
        }

        /// <summary>The CRT's flush on exit: standard output is all it holds here.</summary>
        internal static void _cexit()
        {
            Console.Out.Flush();
        }
    }
}

namespace PageMaster.CrtImplementationDetails
{
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }
    internal class ThisModule { }
    internal static class Progress { internal enum State { Uninitialized, Started, Completed } }
    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message, Exception inner) : base(message, inner) { }
    }
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal Exception NestedException;
        internal ModuleLoadExceptionHandlerException(string message, Exception inner, Exception nested) : base(message, inner) { NestedException = nested; }
    }
}

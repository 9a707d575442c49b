using System;
using System.Runtime.InteropServices;

// Start-up and exit state of the native helpers, and the members of Module1 that its own
// start-up code calls.
internal partial class Module1
{
    internal static bool ProcessInitialized, UninitializationPending, InitializedDefaultDomain, NativeStartupDone;
    internal static int AppDomainCount;
    internal static uint __exit_list_size_process;
    internal static unsafe delegate*<void>* __onexitbegin_process;
    internal static unsafe delegate*<void>* __onexitend_process;
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;

    // Runs the exit functions registered for this application domain, last first.
    internal static unsafe void _app_exit_callback()
    {
        RunExitList(__onexitbegin_app_domain, __onexitend_app_domain);
    }

    // Runs the exit functions registered for the process, last first.
    internal static unsafe void _exit_callback()
    {
        RunExitList(__onexitbegin_process, __onexitend_process);
    }

    private static unsafe void RunExitList(delegate*<void>* begin, delegate*<void>* end)
    {
        if (begin == null)
        {
            return;
        }
        for (delegate*<void>* p = end - 1; p >= begin; p--)
        {
            if (*p != null)
            {
                (*p)();
            }
        }
    }

    // Per-domain start-up still to do.
    internal static bool IsNotInitialized()
    {
        return Initialized == 0;
    }

    // Native start-up belongs to the default domain.
    internal static bool IsInDefaultDomain()
    {
        return IsDefaultDomain;
    }

    internal static void MarkDefaultDomain()
    {
        IsDefaultDomain = true;
        InitializedDefaultDomain = true;
    }

    internal static unsafe void MarkInitialized(CrtImplementationDetails.LanguageSupport* support)
    {
        InitializedVtables = CrtImplementationDetails.Progress.State.Completed;
        InitializedPerProcess = CrtImplementationDetails.Progress.State.Completed;
        InitializedPerAppDomain = CrtImplementationDetails.Progress.State.Completed;
        Initialized = 1;
        ProcessInitialized = true;
        UninitializationPending = true;
    }

    internal static void MarkUninitialized()
    {
        UninitializationPending = false;
        Initialized = 0;
    }

    // Keeps the lock object behind __lock_handle.
    internal static unsafe void AllocateLockHandle(object value)
    {
        __lock_handle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static unsafe object GetLockObject()
    {
        return __lock_handle == null ? null : GCHandle.FromIntPtr(new IntPtr(__lock_handle)).Target;
    }

    internal static unsafe void FreeLockHandle()
    {
        if (__lock_handle == null)
        {
            return;
        }
        GCHandle.FromIntPtr(new IntPtr(__lock_handle)).Free();
        __lock_handle = null;
    }

    // Reads one XSEQ section as ReadTmev reads a TMEV: tag, u32 size, its bytes.
    internal static unsafe int ReadXseq(XSEQ* @this, sbyte* data, int length)
    {
        memset(@this, 0, 57);
        int ptr = 4;
        ((int*)@this)[0] = *(int*)(data + ptr);
        ptr = ptr + 4;
        ((int*)@this)[1] = (int)(@new((uint)(((int*)@this)[0])));
        memcpy((void*)(((int*)@this)[1]), data + ptr, (uint)(((int*)@this)[0]));
        return ptr + ((int*)@this)[0];
    }
}

internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal struct GcRoot { public int handle; }

internal struct _EXCEPTION_POINTERS { }

namespace CrtImplementationDetails
{
    internal class Progress
    {
        internal enum State { NotStarted, Started, Completed }
    }

    internal struct LanguageSupport { public GcRoot root; }

    internal class ThisModule { }
}

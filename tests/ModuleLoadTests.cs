/*
 * Drives Module1's load and unload steps directly and checks the counters, startup state, exit
 * lists and at-exit lock they leave behind. The load tests start from FreshModule, which puts the
 * shared static state back to its unloaded values. They then construct a LanguageSupport, run
 * InitializeLanguageSupport, and destruct it at the end. The unload test appends a callback to
 * both exit lists and raises the domain-unload handler twice. The lock test drains any leftover
 * references before it counts its own.
 */
using System;
using Xunit;

namespace PageMaster.Tests;

public unsafe class ModuleLoadTests
{
    /// <summary>
    /// Number of times CountExit has run; FreshModule sets it back to zero.
    /// </summary>
    static int s_exitCalls;
    static void CountExit() { s_exitCalls++; }

    /// <summary>
    /// Module1 keeps this state in statics shared by every test in the class, so each load test
    /// resets the initialized flags, default-domain flags, reference count and native startup state
    /// to known unloaded values before it asserts on them.
    /// </summary>
    static void FreshModule()
    {
        Module1.ResetInitialized();
        Module1.ResetUninitialized();
        Module1.DefaultDomainInitializedNative = Module1.DefaultDomainOwnsNative = false;
        Module1.DefaultDomainRefCount = 0;
        Module1.__native_startup_state = __enative_startup_state.__uninitialized;
        s_exitCalls = 0;
    }

    [Fact]
    public void StartInitializesAndUnloadRunsTheExitCallbacksOnce()
    {
        FreshModule();
        CrtImplementationDetails.LanguageSupport support;
        Module1.ConstructLanguageSupport(&support);
        Module1.InitializeLanguageSupport(&support);

        Assert.Equal(1, Module1.Initialized);
        Assert.Equal(1, Module1.DefaultDomainRefCount);
        // Viewed as a gcroot, the support object still holds the message for the stage that
        // registers the unload events once a load has succeeded.
        Assert.Equal("The C++ module failed to load during registration for the unload events.\n", Module1.GetGcRootTarget((gcroot*)&support));
        Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
        // The app-domain exit list starts with room for 32 entries and none used, so its begin and
        // end pointers are equal.
        Assert.Equal(32, Module1.__exit_list_size_app_domain);
        Assert.True(Module1.__onexitbegin_app_domain == Module1.__onexitend_app_domain);
        // Appends CountExit to each list by storing its address in the slot at the end pointer and
        // then advancing that pointer by one IntPtr, so each list holds one entry.
        delegate*<void> countExit = &CountExit;
        *(IntPtr*)Module1.__onexitend_app_domain = (IntPtr)countExit;
        Module1.__onexitend_app_domain = (IntPtr*)Module1.__onexitend_app_domain + 1;
        *(IntPtr*)Module1.__onexitend_m = (IntPtr)countExit;
        Module1.__onexitend_m = (IntPtr*)Module1.__onexitend_m + 1;

        Module1.OnDomainUnload(null, EventArgs.Empty);
        // The second unload leaves the count at 2 (one call per list), which shows that a repeated
        // unload runs neither list again.
        Module1.OnDomainUnload(null, EventArgs.Empty);

        Assert.Equal(2, s_exitCalls);
        Assert.Equal(0, Module1.DefaultDomainRefCount);
        Assert.False(Module1.DefaultDomainOwnsNative);
        Assert.Equal(__enative_startup_state.__uninitialized, Module1.__native_startup_state);
        // Unloading also drops the at-exit lock's references to zero and frees the lock.
        Assert.Equal(0, Module1.AtExitLockRefCount);
        Assert.False(Module1.IsAtExitLockInitialized());
        Module1.DestructLanguageSupport(&support);
    }

    [Fact]
    public void AFailedStageCleansUpAndRaisesTheLoadErrorWithThatStagesMessage()
    {
        FreshModule();
        // Marking native startup as already in progress makes the native-initialization stage
        // fail, and the load error then carries that stage's message.
        Module1.__native_startup_state = __enative_startup_state.__initializing;
        CrtImplementationDetails.LanguageSupport* support = stackalloc CrtImplementationDetails.LanguageSupport[1];
        Module1.ConstructLanguageSupport(support);

        var error = Assert.Throws<CrtImplementationDetails.ModuleLoadException>(() => Module1.InitializeLanguageSupport(support));

        Assert.Equal("The C++ module failed to load during native initialization.\n", error.Message);
        Assert.IsType<InvalidOperationException>(error.InnerException);
        // Both counters are back at 0 after the throw, so the stages that had already run were
        // undone.
        Assert.Equal(0, Module1.DefaultDomainRefCount);
        Assert.Equal(0, Module1.Initialized);
        Module1.DestructLanguageSupport(support);
    }

    [Fact]
    public void TheAtExitLockIsTakenOnlyOnceCreatedAndFreedWithItsLastReference()
    {
        while (Module1.IsAtExitLockInitialized()) Module1.RemoveRefAtExitLock();
        // With no references left the lock does not exist, and TryEnter returns false instead of
        // creating it.
        Assert.False(Module1.TryEnterAtExitLock());

        // Two add-refs and one remove-ref leave one reference, so the lock still exists at the
        // check below, and ReleaseAtExitLock then frees it.
        Module1.AddRefAtExitLock();
        Module1.AddRefAtExitLock();
        Assert.True(Module1.TryEnterAtExitLock());
        Assert.True(Module1.TryExitAtExitLock());
        Module1.RemoveRefAtExitLock();
        Assert.True(Module1.IsAtExitLockInitialized());
        Module1.ReleaseAtExitLock();

        Assert.False(Module1.IsAtExitLockInitialized());
        // Exiting a lock that has been freed returns false.
        Assert.False(Module1.TryExitAtExitLock());
    }
}

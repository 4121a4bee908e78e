/*
 * Static helpers for a module that mixes managed and native code. They track DllMain and
 * default-domain state, and they start and stop language support through a GC handle kept in
 * native memory. They also manage a reference-counted at-exit lock and its exit lists, and give
 * thin accessors to native objects by reading and writing fields at fixed byte offsets, with the
 * offsets computed by 32-bit pointer arithmetic. InitializeLanguageSupport raises
 * DefaultDomainRefCount before RunInitializationStages. OnDomainUnload and CleanupOnFailure each
 * lower that count, and only the caller that brings it to zero runs CallUninitializeDefaultDomain.
 * EnterAtExitLock and ExitAtExitLock do not check that the lock exists, so AddRefAtExitLock or
 * InitializeAtExitLock must run before them.
 */
namespace PageMaster;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsInDllMain()
 {
  // A reason of uint.MaxValue means no DllMain notification is recorded; any other value counts as
  // being inside DllMain.
  return __native_dllmain_reason != uint.MaxValue;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsInProcessAttach()
 {
  return __native_dllmain_reason == 1;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsInProcessDetach()
 {
  return __native_dllmain_reason == 0;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsInVcclrit()
 {
  return __native_vcclrit_reason != uint.MaxValue;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsSafeForManagedCode()
 {
  // Managed code is allowed outside DllMain, inside the vcclrit path, or when the DllMain reason
  // is neither 1 nor 0, the two values tested by IsInProcessAttach and IsInProcessDetach. For
  // example, a reason of 2 gives true.
  return __native_dllmain_reason == uint.MaxValue || __native_vcclrit_reason != uint.MaxValue || (__native_dllmain_reason != 1 && __native_dllmain_reason != 0);
 }
 unsafe internal static int DoNothing(void* cookie)
 {
  // Has the same cookie-taking callback shape as UninitializeDefaultDomain, but ignores the cookie
  // and returns 0.
  GC.KeepAlive(int.MaxValue);
  return 0;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool NeedsInitialization()
 {
  // Initialization is needed in two cases. The first is a default app domain that is not yet
  // initialized. The second is a module with native code whose native side the default domain has
  // not set up while the native startup state is still uninitialized.
  return (IsDefaultAppDomain() && !DefaultDomainInitialized) || (HasNative() && !DefaultDomainInitializedNative && __native_startup_state == __enative_startup_state.__uninitialized);
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool NeedsUninitialization()
 {
  return DefaultDomainEntered;
 }
 unsafe internal static void ResetInitialized()
 {
  Initialized = 0;
 }
 unsafe internal static void ResetUninitialized()
 {
  Uninitialized = 0;
 }
 unsafe internal static void ResetDefaultDomainFlag()
 {
  IsDefaultDomain = false;
 }
 unsafe internal static void ResetVtablesProgress()
 {
  InitializedVtables = CrtImplementationDetails.Progress.State.Uninitialized;
 }
 unsafe internal static void ResetNativeProgress()
 {
  InitializedNative = CrtImplementationDetails.Progress.State.Uninitialized;
 }
 unsafe internal static void ResetPerProcessProgress()
 {
  InitializedPerProcess = CrtImplementationDetails.Progress.State.Uninitialized;
 }
 unsafe internal static void ResetPerAppDomainProgress()
 {
  InitializedPerAppDomain = CrtImplementationDetails.Progress.State.Uninitialized;
 }
 unsafe internal static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* languageSupport)
 {
  // The message stored in the GC root is the text that ThrowModuleLoadException reads back through
  // GetGcRootTarget if a later step fails. Each stage therefore stores its own message before it
  // does its work.
  AssignGcRoot((gcroot*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
  InitializeDefaultDomain();
 }
 [DebuggerStepThrough] unsafe internal static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* languageSupport)
 {
  AssignGcRoot((gcroot*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
  // OnDomainUnload is the handler that runs the guarded teardown when the unload event fires.
  AddUnloadHandler(new EventHandler(OnDomainUnload));
 }
 unsafe internal static void CallAppExitCallback()
 {
  _app_exit_callback();
 }
 /// <summary>
 /// The C runtime exit path runs and the startup state is reset only when DefaultDomainOwnsNative is set; DefaultDomainOwnsNative is then
 /// cleared so a second call does not repeat it.
 /// </summary>
 unsafe internal static int UninitializeDefaultDomain(void* cookie)
 {
  _exit_callback();
  DefaultDomainInitialized = false;
  if (DefaultDomainOwnsNative)
  {
   _cexit();
   __native_startup_state = __enative_startup_state.__uninitialized;
   DefaultDomainOwnsNative = false;
  }
  DefaultDomainInitializedNative = false;
  return 0;
 }
 /// <summary>
 /// Interlocked.Exchange on Uninitialized lets only the first unload notification run the exit work; later
 /// calls, or calls made before Initialized is set, do nothing.
 /// </summary>
 [PrePrepareMethod, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)] unsafe internal static void OnDomainUnload(object source, EventArgs arguments)
 {
  if (Initialized != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0)
  {
   // Only the caller that brings DefaultDomainRefCount to zero runs CallUninitializeDefaultDomain, so with several references the final
   // teardown happens once.
   bool should_call_exit_callback = Interlocked.Decrement(ref DefaultDomainRefCount) == 0;
   // The app exit callback runs on the first unload even when other references remain; only the
   // uninitialize step waits for the count to reach zero.
   _app_exit_callback();
   if (should_call_exit_callback)
   {
    CallUninitializeDefaultDomain();
   }
  }
 }
 /// <summary>
 /// Repeats the teardown from OnDomainUnload for a failed load. If that teardown throws, the new
 /// exception is wrapped together with the original load failure by ThrowNestedModuleLoadException.
 /// </summary>
 [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough] unsafe internal static void CleanupOnFailure(CrtImplementationDetails.LanguageSupport* languageSupport, Exception innerException)
 {
  try
  {
   bool should_call_exit_callback = Interlocked.Decrement(ref DefaultDomainRefCount) == 0;
   CallAppExitCallback();
   if (should_call_exit_callback)
   {
    CallUninitializeDefaultDomain();
   }
  }
  catch (Exception exception)
  {
   ThrowNestedModuleLoadException(innerException, exception);
  }
  catch
  {
   ThrowNestedModuleLoadException(innerException, null);
  }
 }
 /// <summary>
 /// The reference count DefaultDomainRefCount is raised inside an empty try with the work in finally, so an
 /// asynchronous abort cannot land between the increment and setting has_cleanup. Cleanup then runs
 /// only if the count was actually raised.
 /// </summary>
 [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)] unsafe internal static void InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* languageSupport)
 {
  bool has_cleanup = false;
  RuntimeHelpers.PrepareConstrainedRegions();
  try
  {
   AssignGcRoot((gcroot*)languageSupport, "The C++ module failed to load.\n");
   RuntimeHelpers.PrepareConstrainedRegions();
   try
   {
   }
   finally
   {
    Interlocked.Increment(ref DefaultDomainRefCount);
    has_cleanup = true;
   }
   // Runs only after the reference is counted, so any exception from the stages reaches the
   // handlers with has_cleanup set.
   RunInitializationStages(languageSupport);
  }
  catch (Exception exception)
  {
   // Cleanup is skipped when the failure came before the increment, so DefaultDomainRefCount is never decremented
   // without a matching increment.
   if (has_cleanup)
   {
    CleanupOnFailure(languageSupport, exception);
   }
   // The GC root still holds the message from the last stage that started, so the thrown exception
   // names where loading failed.
   ThrowModuleLoadException(GetGcRootTarget((gcroot*)languageSupport), exception);
  }
  catch
  {
   if (has_cleanup)
   {
    CleanupOnFailure(languageSupport, null);
   }
   ThrowModuleLoadException(GetGcRootTarget((gcroot*)languageSupport), null);
  }
 }
 unsafe internal static CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* languageSupport)
 {
  ConstructGcRoot((gcroot*)languageSupport);
  return languageSupport;
 }
 unsafe internal static void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport* languageSupport)
 {
  DestructGcRoot((gcroot*)languageSupport);
 }
 [DebuggerStepThrough] unsafe internal static gcroot* ConstructGcRoot(gcroot* root)
 {
  // GCHandle.Alloc(null) makes a handle with no target. Its value is stored as a 32-bit int in the
  // first word of the root, where AssignGcRoot, GetGcRootTarget and DestructGcRoot read it back.
  IntPtr gcHandle = (IntPtr) GCHandle.Alloc(null);
  *(int*) root = (int) gcHandle;
  return root;
 }
 [DebuggerStepThrough] unsafe internal static void DestructGcRoot(gcroot* root)
 {
  // After Free the stored word is zeroed, so the root no longer refers to the released handle.
  IntPtr gcHandle = new IntPtr(*(int*) root);
  ((GCHandle)gcHandle).Free();
  *(int*) root = 0;
 }
 [DebuggerStepThrough] unsafe internal static gcroot* AssignGcRoot(gcroot* root, string message)
 {
  IntPtr gcHandle = new IntPtr(*(int*) root);
  GCHandle handle = (GCHandle)gcHandle;
  // Only the handle's target changes; the handle value stored in the root stays the same.
  handle.Target = message;
  return root;
 }
 unsafe internal static string GetGcRootTarget(gcroot* root)
 {
  IntPtr gcHandle = new IntPtr(*(int*) root);
  return (String)((GCHandle)gcHandle).Target;
 }
 [DebuggerStepThrough] unsafe internal static ValueType GetAtExitLockHandle()
 {
  // A stored handle value of 0 means no lock, and the method returns null. Otherwise it returns
  // the handle boxed as a ValueType.
  if (AtExitLockHandle != 0)
  {
   IntPtr gcHandle = new IntPtr(AtExitLockHandle);
   return GCHandle.FromIntPtr(gcHandle);
  }
  return null;
 }
 [DebuggerStepThrough] unsafe internal static void SetAtExitLock(object @lock)
 {
  AtExitLockHandle = 0;
  SetAtExitLockHandle(@lock);
 }
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsAtExitLockInitialized()
 {
  return GetAtExitLockObject() != null;
 }
 [DebuggerStepThrough] unsafe internal static void AddRefAtExitLock()
 {
  // The first reference creates a new lock object and resets the count to 0 before the increment,
  // so the count is 1 after that call.
  if (!IsAtExitLockInitialized())
  {
   object @lock = new object();
   AtExitLockHandle = 0;
   SetAtExitLockHandle(@lock);
   AtExitLockRefCount = 0;
  }
  AtExitLockRefCount = AtExitLockRefCount + 1;
 }
 [DebuggerStepThrough] unsafe internal static void RemoveRefAtExitLock()
 {
  // When the count drops to zero the handle is freed, and the next AddRefAtExitLock creates a new
  // lock. For example, two adds followed by two removes give the counts 2, 1 and then 0, and the
  // handle is freed.
  AtExitLockRefCount = AtExitLockRefCount - 1;
  if (AtExitLockRefCount == 0)
  {
   FreeAtExitLockHandle();
  }
 }
 [DebuggerStepThrough] unsafe internal static void EnterAtExitLock()
 {
  // Precondition: the lock exists. A null object passed to Monitor.Enter throws
  // ArgumentNullException.
  Monitor.Enter(GetAtExitLockObject());
 }
 [DebuggerStepThrough] unsafe internal static void ExitAtExitLock()
 {
  Monitor.Exit(GetAtExitLockObject());
 }
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool TryEnterAtExitLock()
 {
  bool result = false;
  // The Try variants skip the monitor call when no lock exists and return false.
  if (IsAtExitLockInitialized())
  {
   Monitor.Enter(GetAtExitLockObject());
   result = true;
  }
  return result;
 }
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool TryExitAtExitLock()
 {
  bool result = false;
  if (IsAtExitLockInitialized())
  {
   Monitor.Exit(GetAtExitLockObject());
   result = true;
  }
  return result;
 }
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool InitializeAtExitLock()
 {
  // Adds a reference, which creates the lock when none exists, then reports whether the lock
  // object is now present.
  AddRefAtExitLock();
  return IsAtExitLockInitialized();
 }
 [DebuggerStepThrough] unsafe internal static void ReleaseAtExitLock()
 {
  // Does the same work as RemoveRefAtExitLock.
  AtExitLockRefCount = AtExitLockRefCount - 1;
  if (AtExitLockRefCount == 0)
  {
   FreeAtExitLockHandle();
  }
 }
 [DebuggerStepThrough] unsafe internal static int _initatexit_m()
 {
  // Returns 0 when the lock could not be set up. _initatexit_app_domain returns 1 in every case.
  int result = 0;
  if (InitializeAtExitLock())
  {
   // 128 bytes hold 32 entries of 4 bytes each, which matches the list size of 32 set below and
   // the size of a 32-bit function pointer.
   IntPtr block = Marshal.AllocHGlobal(128);
   // The begin pointer is kept encoded by _encode_pointer, and the end pointer starts equal to it.
   __onexitbegin_m = (delegate*<void>*)_encode_pointer(block.ToPointer());
   __onexitend_m = __onexitbegin_m;
   __exit_list_size = 32;
   result = 1;
  }
  return result;
 }
 [DebuggerStepThrough] unsafe internal static int _initatexit_app_domain()
 {
  if (InitializeAtExitLock())
  {
   IntPtr block = Marshal.AllocHGlobal(128);
   __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
   __onexitend_app_domain = __onexitbegin_app_domain;
   __exit_list_size_app_domain = 32;
  }
  return 1;
 }
 [DebuggerStepThrough] unsafe internal static ModuleHandle GetThisModuleHandle()
 {
  return typeof (CrtImplementationDetails.ThisModule).Module.ModuleHandle;
 }
 [DebuggerStepThrough] unsafe internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
 {
  ModuleHandle moduleHandle = GetThisModuleHandle();
  // The incoming pointer value is treated as a metadata token. It is resolved against this module
  // and turned into a callable function pointer.
  RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
  IntPtr functionPointer = methodHandle.GetFunctionPointer();
  return (delegate*<void*>)functionPointer.ToPointer();
 }
 /// <summary>
 /// Waits at most 1000 polls of 10 ms (about 10 seconds) to take the flag at offset 60 in one atomic
 /// step, then sets it whether or not it was taken.
 /// </summary>
 unsafe internal static void LockCallList(CallList* callList)
 {
  {
   int tries = 0;
   // The loop ends as soon as the compare-exchange finds 0 and stores 1, or after 1000 sleeps of
   // 10 ms.
   while (System.Threading.Interlocked.CompareExchange(ref *(int*)((int)callList + 60), 1, 0) != 0 && tries < 1000)
   {
    Sleep(10);
    tries = tries + 1;
   }
  }
  *(int*)((int)callList + 60) = 1;
 }
 /// <summary>
 /// Releases the flag with a plain store of 0.
 /// </summary>
 unsafe internal static void UnlockCallList(CallList* callList)
 {
  *(int*)((int)callList + 60) = 0;
 }
 unsafe internal static void SetMaxPages(CallList* callList, int maxPages)
 {
  *(int*)((int)callList + 64) = maxPages;
 }
 unsafe internal static void SetLogFile(CallList* callList, CLogFile* logFile)
 {
  *(CLogFile**)((int)callList + 56) = logFile;
 }
 unsafe internal static int GetDeviceCounter(CallList* callList, CDevice* device, int** counter)
 {
  // A null device returns 0 and leaves counter untouched. Otherwise the address of the device
  // field at byte 296 is written into *counter and the method returns 1.
  if (device == null)
  {
   return 0;
  }
  *(int*)counter = (int) device + 296;
  return 1;
 }
 unsafe internal static int CheckDn(CallList* callList, DNStru* dn)
 {
  return 0;
 }
 unsafe internal static void* DeleteString(ATL.CStringT* str, uint flags)
 {
  // Bit 0 of flags decides whether the memory is freed after destruction; without it only the
  // destructor runs. The pointer is returned either way, and the Delete*Engine, DeleteBstrData,
  // DeleteClient and DeleteFactory methods follow the same rule.
  CString_Destroy(str);
  if ((flags & 1) != 0)
  {
   delete(str);
  }
  return str;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool StringNotEqual(ATL.CStringT* str, sbyte* psz)
 {
  return CString_Compare(str, psz) != 0;
 }
 unsafe internal static void DumpObject(CObject* obj, CDumpContext* dumpContext)
 {
 }
 unsafe internal static void AssertValidObject(CObject* obj)
 {
 }
 unsafe internal static void SerializeObject(CObject* obj, CArchive* archive)
 {
 }
 unsafe internal static int IsPtrListEmpty(CPtrList* list)
 {
  // The element count is read from byte 12. A count of 0 yields 1; anything else yields 0.
  return *(int*)((int)list + 12) == 0 ? 1 : 0;
 }
 unsafe internal static int GetPtrListCount(CPtrList* list)
 {
  return *(int*)((int)list + 12);
 }
 unsafe internal static int PostWindowMessage(CWnd* window, uint message, uint wParam, int lParam)
 {
  // The native window handle is read from byte 32 of the CWnd, the same offset used by
  // EnableControl, GetClientRectangle and RedrawControl.
  return PostMessageA(*(int*)((int)window + 32), message, wParam, lParam);
 }
 unsafe internal static ATL.CTime* ConstructTime(ATL.CTime* time, long value)
 {
  *(long*)time = value;
  return time;
 }
 unsafe internal static ATL.CTime* InitCurrentTime(ATL.CTime* time)
 {
  // _time64(null) returns the current time in seconds since the Unix epoch, and that value is
  // stored as the time.
  ConstructTime(time, _time64(null));
  return time;
 }
 unsafe internal static void FreeMemory(void* memory)
 {
  delete(memory);
 }
 unsafe internal static void* AllocateMemory(uint size)
 {
  return @new(size);
 }
 unsafe internal static ATL.CTime* ConstructTime(ATL.CTime* time)
 {
  *(long*) time = 0;
  return time;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool StringEqual(ATL.CStringT* str1, ATL.CStringT* str2)
 {
  // str2 is compared through its character buffer, so this overload and the sbyte* overload share
  // one comparison path.
  return CString_Compare(str1, CString_GetString((ATL.CSimpleStringT*)str2)) == 0;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool StringEqual(ATL.CStringT* str1, sbyte* str2)
 {
  return CString_Compare(str1, str2) == 0;
 }
 unsafe internal static ATL.CStringT* GetStringAt(CStringList* list, __POSITION* position)
 {
  // The position is the node pointer itself. A null position throws an invalid-argument exception;
  // otherwise the string sits at byte 8 of the node.
  CStringList.CNode* __this = (CStringList.CNode*) position;
  if (__this == null)
  {
   AfxThrowInvalidArgException();
  }
  return (ATL.CStringT*)((int) __this + 8);
 }
 unsafe internal static void** GetNextPtr(CPtrList* list, __POSITION** rPosition)
 {
  // Reads the current node from *rPosition and advances *rPosition to the link held in the node's
  // first word. It returns the address of the data at byte 8, so iteration starts at
  // GetPtrListHead and calls this method until the position becomes null.
  CPtrList.CNode* __this = (CPtrList.CNode*)*(int*) rPosition;
  if (__this == null)
  {
   AfxThrowInvalidArgException();
  }
  *(int*) rPosition = *(int*) __this;
  return (void**)((int) __this + 8);
 }
 unsafe internal static __POSITION* GetPtrListHead(CPtrList* list)
 {
  // The head position is stored at byte 4 of the list.
  return (__POSITION*)*(int*)((int)list + 4);
 }
 /// <summary>
 /// E_OUTOFMEMORY becomes a memory exception; every other HRESULT becomes an OLE exception.
 /// </summary>
 unsafe internal static void ThrowHResult(int hr)
 {
  // E_OUTOFMEMORY is compared by value, so only that exact HRESULT takes the memory-exception
  // path.
  if (hr == E_OUTOFMEMORY)
  {
   AfxThrowMemoryException();
  }
  else
  {
   AfxThrowOleException(hr);
  }
 }
 unsafe internal static void* DeleteTapEngine(CPageEngineTAP* engine, uint flags)
 {
  DestructTapEngine(engine);
  if ((flags & 1) != 0)
  {
   delete(engine);
  }
  return engine;
 }
 unsafe internal static void* DeleteSmtpEngine(CPageEngineSMTP* engine, uint flags)
 {
  DestructSmtpEngine(engine);
  if ((flags & 1) != 0)
  {
   delete(engine);
  }
  return engine;
 }
 unsafe internal static void* DeleteSnppEngine(CPageEngineSNPP* engine, uint flags)
 {
  DestructSnppEngine(engine);
  if ((flags & 1) != 0)
  {
   delete(engine);
  }
  return engine;
 }
 unsafe internal static void* DeleteWctpEngine(CPageEngineWCTP* engine, uint flags)
 {
  DestructWctpEngine(engine);
  if ((flags & 1) != 0)
  {
   delete(engine);
  }
  return engine;
 }
 unsafe internal static void SetThreadLogFile(CallThread* callThread, CLogFile* logFile)
 {
  // The CallThread is treated as a CallList, so its log file uses the same field at byte 56 that
  // SetLogFile writes.
  SetLogFile((CallList*) callThread, logFile);
 }
 unsafe internal static void SetPauseFlag(CallThread* callThread, int pause)
 {
  *(int*)((int)callThread + 108) = pause;
 }
 unsafe internal static void StopCallThread(CallThread* callThread)
 {
  // Returns at once when the field at byte 76 is 0. Otherwise it sets the field at byte 80 to 1
  // and polls every 100 ms until another thread sets byte 76 back to 0.
  if (*(int*)((int)callThread + 76) == 0)
  {
   return;
  }
  *(int*)((int)callThread + 80) = 1;
  while (*(int*)((int)callThread + 76) != 0)
  {
   Sleep(100);
  }
 }
 unsafe internal static void SetMessageList(CallThread* callThread, MessageList* messageList)
 {
  *(MessageList**)((int)callThread + 112) = messageList;
 }
 unsafe internal static void SetModemList(CallThread* callThread, CModemList* modemList)
 {
  *(CModemList**)((int)callThread + 116) = modemList;
 }
 unsafe internal static void SetRetries(CallThread* callThread, int retries)
 {
  *(int*)((int)callThread + 84) = retries;
 }
 unsafe internal static void QueueMessage(CallThread* callThread, MessageQueueStru* message, ATL.CStringT* csRecipient, CXTPReportControl* pCtrlQueue, int fFinalPart)
 {
  // Queues through the CallList routine by reinterpreting the thread pointer, as SetThreadLogFile
  // does.
  CallListQueueMessage((CallList*) callThread, message, csRecipient, pCtrlQueue, fFinalPart);
 }
 unsafe internal static void* DeleteSmppEngine(CPageEngineSMPP* engine, uint flags)
 {
  DestructSmppEngine(engine);
  if ((flags & 1) != 0)
  {
   delete(engine);
  }
  return engine;
 }
 unsafe internal static ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* span, int days, int hours, int minutes, int seconds)
 {
  *(long*)span = seconds + ((minutes + (hours + days * 24L) * 60L) * 60L);
  return span;
 }
 unsafe internal static ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* span)
 {
  *(long*) span = 0;
  return span;
 }
 unsafe internal static int GetStringListCount(CStringList* list)
 {
  return *(int*)((int)list + 12);
 }
 unsafe internal static AFX_MSGMAP* GetChildViewMessageMap(CChildView* view)
 {
  return GetChildViewThisMessageMap();
 }
 unsafe internal static int PreCreateChildView(CChildView* view, tagCREATESTRUCTA* cs)
 {
  // If the base PreCreateWindow fails, 0 is returned before any field changes. Otherwise bit 512
  // is set in the field at byte 44, the mask -8388609 clears bit 23 of the field at byte 32, and a
  // newly registered window class is stored at byte 40.
  if (CWnd_PreCreateWindow((CWnd*)view, cs) == 0)
  {
   return 0;
  }
  *(int*)((int)cs + 44) = *(int*)((int)cs + 44) | 512;
  *(int*)((int)cs + 32) = *(int*)((int)cs + 32) & -8388609;
  *(int*)((int)cs + 40) = AfxRegisterWndClass(11, LoadCursorA(null, 32512), 6, null);
  return 1;
 }
 unsafe internal static int OnCreateChildView(CChildView* view, tagCREATESTRUCTA* cs)
 {
  // A result of -1 from the default handler passes through as failure; any other result becomes 0.
  if (OnCreateDefault((CWnd*)view, cs) == -1)
  {
   return -1;
  }
  return 0;
 }
 unsafe internal static void EnableControl(CWnd* control)
 {
  EnableWindow(*(int*)((int)control + 32), 1);
 }
 unsafe internal static void DisableControl(CWnd* control)
 {
  EnableWindow(*(int*)((int)control + 32), 0);
 }
 unsafe internal static void DoDataExchange(CWnd* window, CDataExchange* pDX)
 {
 }
 unsafe internal static void OnSizeDefault(CWnd* window, uint type, int cx, int cy)
 {
  CWnd_Default(window);
 }
 unsafe internal static int OnCreateDefault(CWnd* window, tagCREATESTRUCTA* cs)
 {
  return CWnd_Default(window);
 }
 unsafe internal static void GetClientRectangle(CWnd* window, tagRECT* rect)
 {
  GetClientRect(*(int*)((int)window + 32), rect);
 }
 unsafe internal static int PlaceCall(CModemList* modemList, CallStru* call)
 {
  int hr;
  // Makes up to 3 attempts and waits 5 seconds before each retry. The attempts left after the
  // decrement (2, 1, then 0) are passed to ModemListDial. A null call, or a zero at byte 16, gives
  // CallBad, which ends the loop at once. Only CallLineBusy and CallModemsBusy lead to a retry,
  // and the last result is returned whatever it is.
  int tries = 3;
  do
  {
   if (tries != 3)
   {
    Sleep(5000);
   }
   tries = tries - 1;
   if (call == null)
   {
    hr = CallBad;
   }
   else if (*(int*)((int)call + 16) == 0)
   {
    hr = CallBad;
   }
   else
   {
    hr = ModemListDial(modemList, *(int*)((int)call + 12), *(int*)((int)call + 36), *(int*)((int)call + 44), *(int*)((int)call + 40), *(int*)((int)call + 48), *(int*)((int)call + 16), tries);
   }
   if (hr != CallLineBusy && hr != CallModemsBusy)
   {
    break;
   }
  }
  while (tries > 0);
  return hr;
 }
 unsafe internal static _bstr_t.Data_t* ConstructBstrData(_bstr_t.Data_t* data, sbyte* psz)
 {
  *(int*)((int)data + 4) = 0;
  *(int*)((int)data + 8) = 1;
  *(int*)data = (int)ConvertStringToBSTR(psz);
  return data;
 }
 unsafe internal static char** GetBstrBuffer(_bstr_t.Data_t* data)
 {
  return (char**)data;
 }
 unsafe internal static char* GetBstrWideString(_bstr_t* bstr)
 {
  // A null data pointer yields null instead of a buffer.
  return *(int*)bstr != 0 ? *GetBstrBuffer(*(_bstr_t.Data_t**)bstr) : null;
 }
 unsafe internal static void FreeBstrData(_bstr_t.Data_t* data)
 {
  if (*(int*)data != 0)
  {
   SysFreeString(*(int*)data);
  }
  if (*(int*)((int)data + 4) != 0)
  {
   delete_array(*(int*)((int)data + 4));
  }
 }
 unsafe internal static void DestructBstrData(_bstr_t.Data_t* data)
 {
  FreeBstrData(data);
 }
 unsafe internal static void* DeleteBstrData(_bstr_t.Data_t* data, uint flags)
 {
  DestructBstrData(data);
  if ((flags & 1) != 0)
  {
   delete(data);
  }
  return data;
 }
 unsafe internal static uint ReleaseBstrData(_bstr_t.Data_t* data)
 {
  // The count is decremented atomically, and the data is deleted only when it reaches zero. The
  // remaining count is returned.
  uint _result = (uint)InterlockedDecrement((int*)((int)data + 8));
  if (_result == 0)
  {
   _bstr_t.Data_t* __this = data;
   if (__this != null)
   {
    DeleteBstrData(__this, 1);
   }
  }
  return _result;
 }
 unsafe internal static void FreeBstr(_bstr_t* bstr)
 {
  if (*(int*)bstr != 0)
  {
   // Drops this _bstr_t's reference and clears its pointer, so a second FreeBstr does nothing.
   ReleaseBstrData(*(_bstr_t.Data_t**)bstr);
   *(int*)bstr = 0;
  }
 }
 unsafe internal static void DestructBstr(_bstr_t* bstr)
 {
  FreeBstr(bstr);
 }
 unsafe internal static void* AllocateObject(uint size)
 {
  return @new(size);
 }
 unsafe internal static AFX_MSGMAP* GetCheckBoxMessageMap(CColoredCheckBox* checkBox)
 {
  return GetCheckBoxThisMessageMap();
 }
 unsafe internal static void OnCheckBoxMouseMove(CColoredCheckBox* checkBox, uint flags, CPoint point)
 {
  ReleaseCapture();
  // Bit 0 of flags is tested here. When it is set and this box's state at byte 84 differs from the
  // shared m_ccbGlobalState, the box takes that state and redraws; the default handler runs either
  // way.
  if ((flags & 1) != 0 && *(int*)((int)checkBox + 84) != m_ccbGlobalState)
  {
   *(int*)((int)checkBox + 84) = m_ccbGlobalState;
   RedrawControl((CWnd*)checkBox, null, null, 261);
  }
  DefaultMouseMoveHandler((CWnd*)checkBox, flags, point);
 }
 unsafe internal static void OnCheckBoxClick(CColoredCheckBox* checkBox, uint flags, CPoint point)
 {
  ReleaseCapture();
  // Any nonzero state becomes 0 and 0 becomes 1. The new state is copied to the shared
  // m_ccbGlobalState, which later mouse moves with bit 0 set copy into other check boxes.
  if (*(int*)((int)checkBox + 84) != 0)
  {
   *(int*)((int)checkBox + 84) = 0;
  }
  else
  {
   *(int*)((int)checkBox + 84) = 1;
  }
  RedrawControl((CWnd*)checkBox, null, null, 261);
  m_ccbGlobalState = *(int*)((int)checkBox + 84);
  DefaultClickHandler((CWnd*)checkBox, flags, point);
 }
 unsafe internal static void SetCheckState(CColoredCheckBox* checkBox, int state)
 {
  // Redraws only when the state actually changes.
  if (*(int*)((int)checkBox + 84) != state)
  {
   *(int*)((int)checkBox + 84) = state;
   RedrawControl((CWnd*)checkBox, null, null, 261);
  }
 }
 unsafe internal static int GetCheckState(CColoredCheckBox* checkBox)
 {
  return *(int*)((int)checkBox + 84);
 }
 unsafe internal static void DefaultClickHandler(CWnd* window, uint flags, CPoint point)
 {
  CWnd_Default(window);
 }
 unsafe internal static void DefaultMouseMoveHandler(CWnd* window, uint flags, CPoint point)
 {
  CWnd_Default(window);
 }
 unsafe internal static int RedrawControl(CWnd* window, tagRECT* lpRectUpdate, CRgn* prgnUpdate, uint flags)
 {
  return RedrawWindow(*(int*)((int)window + 32), lpRectUpdate, (HRGN__*)GetSafeGdiHandle((CGdiObject*)prgnUpdate), flags);
 }
 unsafe internal static CBitmap* FromBitmapHandle(HBITMAP__* hBitmap)
 {
  return (CBitmap*)CGdiObject_FromHandle(hBitmap);
 }
 unsafe internal static void* GetSafeGdiHandle(CGdiObject* gdiObject)
 {
  // A null object yields null; otherwise the handle is read from byte 4 of the object.
  return gdiObject != null ? (void*)*(int*)((int)gdiObject + 4) : null;
 }
 unsafe internal static CBitmap* SelectBitmap(CDC* dc, CBitmap* bitmap)
 {
  return (CBitmap*)CDC_SelectObject(*(int*)((int)dc + 4), GetSafeGdiHandle((CGdiObject*)bitmap));
 }
 unsafe internal static int GetObject(void* handle, int count, void* buffer)
 {
  return GetObjectA(handle, count, buffer);
 }
 unsafe internal static int GetGdiObjectData(CGdiObject* gdiObject, int count, void* buffer)
 {
  return GetObject((void*)*(int*)((int)gdiObject + 4), count, buffer);
 }
 unsafe internal static int QueryGdiObjectData(CGdiObject* gdiObject, int count, void* buffer)
 {
  return GetGdiObjectData(gdiObject, count, buffer);
 }
 unsafe internal static int LoadBitmapResource(CBitmap* bitmap, uint resourceId)
 {
  // The resource id is narrowed to ushort both for finding the resource module and for loading the
  // bitmap, and the loaded handle is attached to the CBitmap.
  return CGdiObject_Attach((CGdiObject*)bitmap, LoadBitmapA(AfxFindResourceHandle((ushort)resourceId, 2), (ushort)resourceId));
 }
 unsafe internal static CObject* ConstructObject(CObject* obj)
 {
  return obj;
 }
 unsafe internal static void DestructObject(CObject* obj)
 {
 }
 unsafe internal static CPoint* ConstructPoint(CPoint* point)
 {
  return point;
 }
 unsafe internal static CSize* ConstructSize(CSize* size)
 {
  return size;
 }
 unsafe internal static IPMClient* ConstructClientInterface(IPMClient* client)
 {
  AsUnknown((IUnknown*)client);
  return client;
 }
 unsafe internal static uint AddRefClient(CPMClient* client)
 {
  *(int*)((int)client + 4) = *(int*)((int)client + 4) + 1;
  return (uint)(*(int*)((int)client + 4));
 }
 unsafe internal static uint ReleaseClient(CPMClient* client)
 {
  *(int*)((int)client + 4) = *(int*)((int)client + 4) - 1;
  if (*(int*)((int)client + 4) != 0)
  {
   return (uint)(*(int*)((int)client + 4));
  }
  CPMClient* __this = client;
  if (__this != null)
  {
   DeleteClient(__this, 1);
  }
  return 0;
 }
 unsafe internal static void* DeleteClient(CPMClient* client, uint flags)
 {
  DestructClient(client);
  if ((flags & 1) != 0)
  {
   delete(client);
  }
  return client;
 }
 /// <summary>
 /// The first call measures the length including the terminator; the buffer gets one extra byte.
 /// The ANSI copy is passed to CString_Assign and then freed.
 /// </summary>
 unsafe internal static void BstrToString(CPMClient* client, char** bstr, ATL.CStringT* str)
 {
  // The first call only measures, and its result includes the terminator. For example, a
  // 5-character string gives a total of 6, so the buffer gets 7 bytes.
  int total = WideCharToMultiByte(0, 0, *(void**)bstr, -1, (byte*)0, 0, (byte*)0, (int*)0);
  sbyte* ansi = (sbyte*)malloc((uint)(total + 1));
  WideCharToMultiByte(0, 0, *(void**)bstr, -1, ansi, total, (byte*)0, (int*)0);
  CString_Assign(str, ansi);
  free(ansi);
 }
 unsafe internal static void StringToBstr(CPMClient* client, ATL.CStringT* str, char** bstr)
 {
  // The length is in wide characters including the terminator, so the buffer size is total * 2
  // bytes. SysAllocString copies the text, so the temporary buffer can be freed afterward.
  int total = MultiByteToWideChar(0, 0, CString_GetString((ATL.CSimpleStringT*)str), -1, (ushort*)0, 0);
  char* wide = (char*)malloc((uint)total * 2u);
  MultiByteToWideChar(0, 0, CString_GetString((ATL.CSimpleStringT*)str), -1, wide, total);
  *(int*)bstr = (int)SysAllocString(wide);
  free(wide);
 }
 unsafe internal static uint AddRefFactory(CFactoryClient* factory)
 {
  *(int*)((int)factory + 4) = *(int*)((int)factory + 4) + 1;
  return (uint)(*(int*)((int)factory + 4));
 }
 unsafe internal static uint ReleaseFactory(CFactoryClient* factory)
 {
  *(int*)((int)factory + 4) = *(int*)((int)factory + 4) - 1;
  if (*(int*)((int)factory + 4) != 0)
  {
   return (uint)(*(int*)((int)factory + 4));
  }
  CFactoryClient* __this = factory;
  if (__this != null)
  {
   DeleteFactory(__this, 1);
  }
  return 0;
 }
 unsafe internal static void* DeleteFactory(CFactoryClient* factory, uint flags)
 {
  DestructFactory(factory);
  if ((flags & 1) != 0)
  {
   delete(factory);
  }
  return factory;
 }
 unsafe internal static int LockServer(CFactoryClient* factory, int fLock)
 {
  // Adjusts the shared g_cServerLocks counter and always returns 0, the S_OK code.
  if (fLock != 0)
  {
   g_cServerLocks = g_cServerLocks + 1;
  }
  else
  {
   g_cServerLocks = g_cServerLocks - 1;
  }
  return 0;
 }
 unsafe internal static int IsEqualGUID(_GUID* guid1, _GUID* guid2)
 {
  // Compares all 16 bytes of the two GUIDs and returns 1 when they match, 0 otherwise.
  return memcmp(guid1, guid2, 16) == 0 ? 1 : 0;
 }
 unsafe internal static int GuidsEqual(_GUID* guid1, _GUID* guid2)
 {
  return IsEqualGUID(guid1, guid2);
 }
 unsafe internal static IUnknown* AsUnknown(IUnknown* unknown)
 {
  return unknown;
 }
 unsafe internal static uint FormatMessage(uint flags, void* source, uint messageId, uint languageId, sbyte* buffer, uint size, sbyte** arguments)
 {
  // Calls the ANSI FormatMessage variant, so buffer and arguments are byte strings.
  return FormatMessageA(flags, source, messageId, languageId, buffer, size, arguments);
 }
 unsafe internal static int DispatchMessage(tagMSG* msg)
 {
  return DispatchMessageA(msg);
 }
 unsafe internal static ATL.IAtlStringMgr* GetStringManager()
 {
  return AfxGetStringManager();
 }
}

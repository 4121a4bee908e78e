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
 /// <summary>
 /// Managed code may run when not inside DllMain, when running under vcclrit, or when DllMain's
 /// reason is neither attach (1) nor detach (0).
 /// </summary>
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsSafeForManagedCode()
 {
  return __native_dllmain_reason == uint.MaxValue || __native_vcclrit_reason != uint.MaxValue || (__native_dllmain_reason != 1 && __native_dllmain_reason != 0);
 }
 unsafe internal static int DoNothing(void* cookie)
 {
  GC.KeepAlive((object) int.MaxValue);
  return 0;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool NeedsInitialization()
 {
  return (ezz() && !asg) || (faa() && !asi && __native_startup_state == __enative_startup_state.__uninitialized);
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool NeedsUninitialization()
 {
  return ash;
 }
 unsafe internal static void ResetInitialized()
 {
  ary = 0;
 }
 unsafe internal static void ResetUninitialized()
 {
  arn = 0;
 }
 unsafe internal static void ResetDefaultDomainFlag()
 {
  art = false;
 }
 unsafe internal static void ResetVtablesProgress()
 {
  asb = d.Progress.State.Uninitialized;
 }
 unsafe internal static void ResetNativeProgress()
 {
  arw = d.Progress.State.Uninitialized;
 }
 unsafe internal static void ResetPerProcessProgress()
 {
  ase = d.Progress.State.Uninitialized;
 }
 unsafe internal static void ResetPerAppDomainProgress()
 {
  arq = d.Progress.State.Uninitialized;
 }
 unsafe internal static void InitializeDefaultAppDomain(d.LanguageSupport* param0)
 {
  AssignGcRoot((n*)param0, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
  fad();
 }
 [DebuggerStepThrough] unsafe internal static void RegisterUnloadEvents(d.LanguageSupport* param0)
 {
  AssignGcRoot((n*)param0, "The C++ module failed to load during registration for the unload events.\n");
  iby(new EventHandler(OnDomainUnload));
 }
 unsafe internal static void CallAppExitCallback()
 {
  _app_exit_callback();
 }
 /// <summary>
 /// The C runtime exit path runs and the startup state is reset only when asr is set; asr is then
 /// cleared so a second call does not repeat it.
 /// </summary>
 unsafe internal static int UninitializeDefaultDomain(void* cookie)
 {
  _exit_callback();
  asg = false;
  if (asr)
  {
   _cexit();
   __native_startup_state = __enative_startup_state.__uninitialized;
   asr = false;
  }
  asi = false;
  return 0;
 }
 /// <summary>
 /// Interlocked.Exchange on arn lets only the first unload notification run the exit work; later
 /// calls, or calls made before ary is set, do nothing.
 /// </summary>
 [PrePrepareMethod, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)] unsafe internal static void OnDomainUnload(object source, EventArgs arguments)
 {
  if (ary != 0 && Interlocked.Exchange(ref arn, 1) == 0)
  {
   // Only the caller that brings asj to zero runs fau, so with several references the final
   // teardown happens once.
   bool should_call_exit_callback = Interlocked.Decrement(ref asj) == 0;
   _app_exit_callback();
   if (should_call_exit_callback)
   {
    fau();
   }
  }
 }
 /// <summary>
 /// Undoes the reference taken in InitializeLanguageSupport after a failed load; an error raised
 /// while cleaning up is passed on together with the load error.
 /// </summary>
 [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough] unsafe internal static void CleanupOnFailure(d.LanguageSupport* param0, Exception innerException)
 {
  try
  {
   bool should_call_exit_callback = Interlocked.Decrement(ref asj) == 0;
   CallAppExitCallback();
   if (should_call_exit_callback)
   {
    fau();
   }
  }
  catch (Exception exception)
  {
   ibx(innerException, exception);
  }
  catch
  {
   ibx(innerException, null);
  }
 }
 /// <summary>
 /// The reference count on asj is raised inside an empty try with the work in finally, so an
 /// asynchronous abort cannot land between the increment and setting has_cleanup. Cleanup then runs
 /// only if the count was actually raised.
 /// </summary>
 [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)] unsafe internal static void InitializeLanguageSupport(d.LanguageSupport* param0)
 {
  bool has_cleanup = false;
  RuntimeHelpers.PrepareConstrainedRegions();
  try
  {
   AssignGcRoot((n*)param0, "The C++ module failed to load.\n");
   RuntimeHelpers.PrepareConstrainedRegions();
   try
   {
   }
   finally
   {
    Interlocked.Increment(ref asj);
    has_cleanup = true;
   }
   far(param0);
  }
  catch (Exception exception)
  {
   // Cleanup is skipped when the failure came before the increment, so asj is never decremented
   // without a matching increment.
   if (has_cleanup)
   {
    CleanupOnFailure(param0, exception);
   }
   // The handle was given the load-failure message earlier, so the error raised here carries the
   // text for the stage that failed.
   ibv(GetGcRootTarget((n*)param0), exception);
  }
  catch
  {
   if (has_cleanup)
   {
    CleanupOnFailure(param0, null);
   }
   ibv(GetGcRootTarget((n*)param0), null);
  }
 }
 unsafe internal static d.LanguageSupport* ConstructLanguageSupport(d.LanguageSupport* param0)
 {
  ConstructGcRoot((n*)param0);
  return param0;
 }
 unsafe internal static void DestructLanguageSupport(d.LanguageSupport* param0)
 {
  DestructGcRoot((n*)param0);
 }
 /// <summary>
 /// The GCHandle is stored in the first four bytes of the native object, which assumes a 32-bit
 /// process; DestructGcRoot must free it exactly once.
 /// </summary>
 [DebuggerStepThrough] unsafe internal static n* ConstructGcRoot(n* param0)
 {
  IntPtr gch_ = (IntPtr) GCHandle.Alloc(null);
  *(int*) param0 = (int) gch_;
  return param0;
 }
 [DebuggerStepThrough] unsafe internal static void DestructGcRoot(n* param0)
 {
  IntPtr gch_ = new IntPtr(*(int*) param0);
  ((GCHandle)gch_).Free();
  *(int*) param0 = 0;
 }
 /// <summary>
 /// Reuses the existing handle so the failure message can be read back with GetGcRootTarget when an
 /// error is reported.
 /// </summary>
 [DebuggerStepThrough] unsafe internal static n* AssignGcRoot(n* param0, string param1)
 {
  IntPtr gch_ = new IntPtr(*(int*) param0);
  GCHandle handle = (GCHandle)gch_;
  handle.Target = param1;
  return param0;
 }
 unsafe internal static string GetGcRootTarget(n* param0)
 {
  IntPtr gch_ = new IntPtr(*(int*) param0);
  return (String)((GCHandle)gch_).Target;
 }
 [DebuggerStepThrough] unsafe internal static ValueType GetAtExitLockHandle()
 {
  if (asy != 0)
  {
   IntPtr intptr_ = new IntPtr(asy);
   return (ValueType)GCHandle.FromIntPtr(intptr_);
  }
  return null;
 }
 [DebuggerStepThrough] unsafe internal static void SetAtExitLock(object param0)
 {
  asy = 0;
  fbh(param0);
 }
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool IsAtExitLockInitialized()
 {
  return fbi() != null;
 }
 /// <summary>
 /// The first caller creates the lock object and resets the count to zero before the count is
 /// incremented. Each call must be paired with RemoveRefAtExitLock or ReleaseAtExitLock.
 /// </summary>
 [DebuggerStepThrough] unsafe internal static void AddRefAtExitLock()
 {
  if (!IsAtExitLockInitialized())
  {
   object @lock = new object();
   asy = 0;
   fbh(@lock);
   asz = 0;
  }
  asz = asz + 1;
 }
 [DebuggerStepThrough] unsafe internal static void RemoveRefAtExitLock()
 {
  asz = asz - 1;
  if (asz == 0)
  {
   fbj();
  }
 }
 [DebuggerStepThrough] unsafe internal static void EnterAtExitLock()
 {
  Monitor.Enter(fbi());
 }
 [DebuggerStepThrough] unsafe internal static void ExitAtExitLock()
 {
  Monitor.Exit(fbi());
 }
 /// <summary>
 /// Returns false and takes no lock when the lock was never created. Callers must only exit when
 /// this returned true.
 /// </summary>
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool TryEnterAtExitLock()
 {
  bool result = false;
  if (IsAtExitLockInitialized())
  {
   Monitor.Enter(fbi());
   result = true;
  }
  return result;
 }
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool TryExitAtExitLock()
 {
  bool result = false;
  if (IsAtExitLockInitialized())
  {
   Monitor.Exit(fbi());
   result = true;
  }
  return result;
 }
 [DebuggerStepThrough] [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool InitializeAtExitLock()
 {
  AddRefAtExitLock();
  return IsAtExitLockInitialized();
 }
 [DebuggerStepThrough] unsafe internal static void ReleaseAtExitLock()
 {
  asz = asz - 1;
  if (asz == 0)
  {
   fbj();
  }
 }
 /// <summary>
 /// Allocates 128 bytes for 32 four-byte slots and stores the start pointer in encoded form; begin
 /// and end start out equal, so the list is empty. Returns 0, with nothing allocated, if the lock
 /// could not be set up.
 /// </summary>
 [DebuggerStepThrough] unsafe internal static int _initatexit_m()
 {
  bool tmp4_1 = true;
  int result = 0;
  if (InitializeAtExitLock() == tmp4_1)
  {
   IntPtr intptr_ = Marshal.AllocHGlobal(128);
   asw = (delegate*<void>*)_encode_pointer(intptr_.ToPointer());
   asx = asw;
   asv = 32;
   result = 1;
  }
  return result;
 }
 /// <summary>
 /// Works like _initatexit_m, but returns 1 even when the lock could not be set up.
 /// </summary>
 [DebuggerStepThrough] unsafe internal static int _initatexit_app_domain()
 {
  bool tmp4_1 = true;
  if (InitializeAtExitLock() == tmp4_1)
  {
   IntPtr intptr_ = Marshal.AllocHGlobal(128);
   __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intptr_.ToPointer());
   __onexitend_app_domain = __onexitbegin_app_domain;
   __exit_list_size_app_domain = 32;
  }
  return 1;
 }
 [DebuggerStepThrough] unsafe internal static ModuleHandle GetThisModuleHandle()
 {
  return typeof (d.ThisModule).Module.ModuleHandle;
 }
 [DebuggerStepThrough] unsafe internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
 {
  ModuleHandle moduleHandle = GetThisModuleHandle();
  RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
  IntPtr intptr_ = methodHandle.GetFunctionPointer();
  return (delegate*<void*>)intptr_.ToPointer();
 }
 /// <summary>
 /// Waits at most 1000 polls of 10 ms (about 10 seconds) to take the flag at offset 60 in one atomic
 /// step, then sets it whether or not it was taken.
 /// </summary>
 unsafe internal static void LockCallList(CallList* param0)
 {
  {
   int tries = 0;
   while (System.Threading.Interlocked.CompareExchange(ref *(int*)((int)param0 + 60), 1, 0) != 0 && tries < 1000)
   {
    Sleep(10);
    tries = tries + 1;
   }
  }
  *(int*)((int)param0 + 60) = 1;
 }
 unsafe internal static void UnlockCallList(CallList* param0)
 {
  *(int*)((int)param0 + 60) = 0;
 }
 unsafe internal static void SetMaxPages(CallList* param0, int param1)
 {
  *(int*)((int)param0 + 64) = param1;
 }
 unsafe internal static void SetLogFile(CallList* param0, CLogFile* param1)
 {
  *(CLogFile**)((int)param0 + 56) = param1;
 }
 /// <summary>
 /// Returns 0 and leaves the output untouched when the device is null; otherwise it returns 1 and
 /// writes the address of the counter at offset 296.
 /// </summary>
 unsafe internal static int GetDeviceCounter(CallList* param0, CDevice* param1, int** param2)
 {
  if (param1 == null)
  {
   return 0;
  }
  *(int*)param2 = (int) param1 + 296;
  return 1;
 }
 unsafe internal static int CheckDn(CallList* param0, DNStru* param1)
 {
  return 0;
 }
 /// <summary>
 /// Bit 0 of the flags means free the memory after destruction; without it, only the destructor
 /// runs. The engine, client and factory delete helpers follow the same rule.
 /// </summary>
 unsafe internal static void* DeleteString(ATL.cf* param0, uint param1)
 {
  ihk(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool StringNotEqual(ATL.cf* param0, sbyte* param1)
 {
  return igt(param0, param1) != 0;
 }
 unsafe internal static void DumpObject(CObject* param0, CDumpContext* param1)
 {
 }
 unsafe internal static void AssertValidObject(CObject* param0)
 {
 }
 unsafe internal static void SerializeObject(CObject* param0, CArchive* param1)
 {
 }
 unsafe internal static int IsPtrListEmpty(CPtrList* param0)
 {
  return *(int*)((int)param0 + 12) == 0 ? 1 : 0;
 }
 unsafe internal static int GetPtrListCount(CPtrList* param0)
 {
  return *(int*)((int)param0 + 12);
 }
 unsafe internal static int PostWindowMessage(CWnd* param0, uint param1, uint param2, int param3)
 {
  return PostMessageA(*(int*)((int)param0 + 32), param1, param2, param3);
 }
 unsafe internal static ATL.CTime* ConstructTime(ATL.CTime* param0, long param1)
 {
  *(long*)param0 = param1;
  return param0;
 }
 unsafe internal static ATL.CTime* InitCurrentTime(ATL.CTime* param0)
 {
  ConstructTime(param0, _time64(null));
  return param0;
 }
 unsafe internal static void FreeMemory(void* param0)
 {
  delete(param0);
 }
 unsafe internal static void* AllocateMemory(uint param0)
 {
  return @new(param0);
 }
 unsafe internal static ATL.CTime* ConstructTime(ATL.CTime* param0)
 {
  *(long*) param0 = 0;
  return param0;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool StringEqual(ATL.cf* param0, ATL.cf* param1)
 {
  return igt(param0, ihe((ATL.eg*)param1)) == 0;
 }
 [return: MarshalAs(UnmanagedType.U1)] unsafe internal static bool StringEqual(ATL.cf* param0, sbyte* param1)
 {
  return igt(param0, param1) == 0;
 }
 unsafe internal static ATL.cf* GetStringAt(CStringList* param0, __POSITION* param1)
 {
  CStringList.CNode* __this = (CStringList.CNode*) param1;
  if (__this == null)
  {
   AfxThrowInvalidArgException();
  }
  return (ATL.cf*)((int) __this + 8);
 }
 /// <summary>
 /// Advances the position to the next node, whose link is the node's first field, and returns the
 /// address of the data at offset 8. A null position throws.
 /// </summary>
 unsafe internal static void** GetNextPtr(CPtrList* param0, __POSITION** param1)
 {
  CPtrList.CNode* __this = (CPtrList.CNode*)*(int*) param1;
  if (__this == null)
  {
   AfxThrowInvalidArgException();
  }
  *(int*) param1 = *(int*) __this;
  return (void**)((int) __this + 8);
 }
 unsafe internal static __POSITION* GetPtrListHead(CPtrList* param0)
 {
  return (__POSITION*)*(int*)((int)param0 + 4);
 }
 /// <summary>
 /// The value -2147024882 is E_OUTOFMEMORY and becomes a memory exception; every other HRESULT
 /// becomes an OLE exception.
 /// </summary>
 unsafe internal static void ThrowHResult(int param0)
 {
  if (param0 == -2147024882)
  {
   AfxThrowMemoryException();
  }
  else
  {
   AfxThrowOleException(param0);
  }
 }
 unsafe internal static void* DeleteTapEngine(CPageEngineTAP* param0, uint param1)
 {
  fma(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 unsafe internal static void* DeleteSmtpEngine(CPageEngineSMTP* param0, uint param1)
 {
  fkd(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 unsafe internal static void* DeleteSnppEngine(CPageEngineSNPP* param0, uint param1)
 {
  fla(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 unsafe internal static void* DeleteWctpEngine(CPageEngineWCTP* param0, uint param1)
 {
  fmw(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 unsafe internal static void SetThreadLogFile(CallThread* param0, CLogFile* param1)
 {
  SetLogFile((CallList*) param0, param1);
 }
 unsafe internal static void SetPauseFlag(CallThread* param0, int param1)
 {
  *(int*)((int)param0 + 108) = param1;
 }
 /// <summary>
 /// Does nothing if the running flag at offset 76 is already zero. Otherwise it sets the stop
 /// request at offset 80 and polls every 100 ms with no timeout until the thread clears offset 76.
 /// </summary>
 unsafe internal static void StopCallThread(CallThread* param0)
 {
  if (*(int*)((int)param0 + 76) == 0)
  {
   return;
  }
  *(int*)((int)param0 + 80) = 1;
  while (*(int*)((int)param0 + 76) != 0)
  {
   Sleep(100);
  }
 }
 unsafe internal static void SetMessageList(CallThread* param0, MessageList* param1)
 {
  *(MessageList**)((int)param0 + 112) = param1;
 }
 unsafe internal static void SetModemList(CallThread* param0, CModemList* param1)
 {
  *(CModemList**)((int)param0 + 116) = param1;
 }
 unsafe internal static void SetRetries(CallThread* param0, int param1)
 {
  *(int*)((int)param0 + 84) = param1;
 }
 unsafe internal static void QueueMessage(CallThread* param0, MessageQueueStru* param1, ATL.cf* param2, CXTPReportControl* param3, int param4)
 {
  fcy((CallList*) param0, param1, param2, param3, param4);
 }
 unsafe internal static void* DeleteSmppEngine(CPageEngineSMPP* param0, uint param1)
 {
  fjd(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 /// <summary>
 /// The result is in seconds: ((days*24 + hours)*60 + minutes)*60 + seconds. For example, 1 day, 2
 /// h, 3 min and 4 s gives 93784. The day term is widened to long before multiplying, so large day
 /// counts do not overflow int.
 /// </summary>
 unsafe internal static ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* param0, int param1, int param2, int param3, int param4)
 {
  *(long*)param0 = param4 + ((param3 + (param2 + param1 * 24L) * 60L) * 60L);
  return param0;
 }
 unsafe internal static ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* param0)
 {
  *(long*) param0 = 0;
  return param0;
 }
 unsafe internal static int GetStringListCount(CStringList* param0)
 {
  return *(int*)((int)param0 + 12);
 }
 unsafe internal static AFX_MSGMAP* GetChildViewMessageMap(CChildView* param0)
 {
  return ffb();
 }
 /// <summary>
 /// Only changes the create parameters when the base PreCreateWindow succeeds. It adds an extended
 /// style bit, clears one style bit, and registers a window class with the standard arrow cursor.
 /// </summary>
 unsafe internal static int PreCreateChildView(CChildView* param0, tagCREATESTRUCTA* param1)
 {
  if (ika((CWnd*)param0, param1) == 0)
  {
   return 0;
  }
  *(int*)((int)param1 + 44) = *(int*)((int)param1 + 44) | 512;
  *(int*)((int)param1 + 32) = *(int*)((int)param1 + 32) & -8388609;
  *(int*)((int)param1 + 40) = (int)AfxRegisterWndClass(11, LoadCursorA(null, (ushort)32512), 6, null);
  return 1;
 }
 unsafe internal static int OnCreateChildView(CChildView* param0, tagCREATESTRUCTA* param1)
 {
  if (OnCreateDefault((CWnd*)param0, param1) == -1)
  {
   return -1;
  }
  return 0;
 }
 unsafe internal static void EnableControl(CWnd* param0)
 {
  EnableWindow(*(int*)((int)param0 + 32), 1);
 }
 unsafe internal static void DisableControl(CWnd* param0)
 {
  EnableWindow(*(int*)((int)param0 + 32), 0);
 }
 unsafe internal static void DoDataExchange(CWnd* param0, CDataExchange* param1)
 {
 }
 unsafe internal static void OnSizeDefault(CWnd* param0, uint param1, int param2, int param3)
 {
  ijv(param0);
 }
 unsafe internal static int OnCreateDefault(CWnd* param0, tagCREATESTRUCTA* param1)
 {
  return ijv(param0);
 }
 unsafe internal static void GetClientRectangle(CWnd* param0, tagRECT* param1)
 {
  GetClientRect(*(int*)((int)param0 + 32), param1);
 }
 /// <summary>
 /// At most three attempts, with a 5 second pause before the second and third. Only the two
 /// busy-style results are retried; any other result, success included, returns at once. A null
 /// call or a zero field at offset 16 fails without dialing.
 /// </summary>
 unsafe internal static int PlaceCall(CModemList* param0, CallStru* param1)
 {
  int hr;
  int tries = 3;
  do
  {
   if (tries != 3)
   {
    Sleep(5000);
   }
   tries = tries - 1;
   if (param1 == null)
   {
    hr = -1073740816;
   }
   else if (*(int*)((int)param1 + 16) == 0)
   {
    hr = -1073740816;
   }
   else
   {
    // The remaining-tries count is passed along: 2 on the first attempt, then 1, then 0 on the
    // last.
    hr = fgd(param0, *(int*)((int)param1 + 12), *(int*)((int)param1 + 36), *(int*)((int)param1 + 44), *(int*)((int)param1 + 40), *(int*)((int)param1 + 48), *(int*)((int)param1 + 16), tries);
   }
   if (hr != -1073740819 && hr != -1073740818)
   {
    break;
   }
  }
  while (tries > 0);
  return hr;
 }
 unsafe internal static _bstr_t.Data_t* ConstructBstrData(_bstr_t.Data_t* param0, sbyte* param1)
 {
  *(int*)((int)param0 + 4) = 0;
  *(int*)((int)param0 + 8) = 1;
  *(int*)param0 = (int)ikf(param1);
  return param0;
 }
 unsafe internal static char** GetBstrBuffer(_bstr_t.Data_t* param0)
 {
  return (char**)param0;
 }
 unsafe internal static char* GetBstrWideString(_bstr_t* param0)
 {
  return *(int*)param0 != 0 ? *GetBstrBuffer(*(_bstr_t.Data_t**)param0) : null;
 }
 /// <summary>
 /// Frees the wide BSTR and, separately, the narrow copy at offset 4 if one was created.
 /// </summary>
 unsafe internal static void FreeBstrData(_bstr_t.Data_t* param0)
 {
  if (*(int*)param0 != 0)
  {
   SysFreeString(*(int*)param0);
  }
  if (*(int*)((int)param0 + 4) != 0)
  {
   ihn(*(int*)((int)param0 + 4));
  }
 }
 unsafe internal static void DestructBstrData(_bstr_t.Data_t* param0)
 {
  FreeBstrData(param0);
 }
 unsafe internal static void* DeleteBstrData(_bstr_t.Data_t* param0, uint param1)
 {
  DestructBstrData(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 /// <summary>
 /// Deletes the data block when the interlocked count reaches zero. The count starts at 1 in
 /// ConstructBstrData.
 /// </summary>
 unsafe internal static uint ReleaseBstrData(_bstr_t.Data_t* param0)
 {
  uint _result = (uint)InterlockedDecrement((int*)((int)param0 + 8));
  if (_result == 0)
  {
   _bstr_t.Data_t* __this = param0;
   if (__this != null)
   {
    DeleteBstrData(__this, 1);
   }
  }
  return _result;
 }
 unsafe internal static void FreeBstr(_bstr_t* param0)
 {
  if (*(int*)param0 != 0)
  {
   ReleaseBstrData(*(_bstr_t.Data_t**)param0);
   *(int*)param0 = 0;
  }
 }
 unsafe internal static void DestructBstr(_bstr_t* param0)
 {
  FreeBstr(param0);
 }
 unsafe internal static void* AllocateObject(uint param0)
 {
  return @new(param0);
 }
 unsafe internal static AFX_MSGMAP* GetCheckBoxMessageMap(CColoredCheckBox* param0)
 {
  return fgw();
 }
 /// <summary>
 /// Copies the shared state only while the left button is held (MK_LBUTTON), so dragging across
 /// checkboxes sets each one to the state of the last checkbox clicked.
 /// </summary>
 unsafe internal static void OnCheckBoxMouseMove(CColoredCheckBox* param0, uint param1, CPoint param2)
 {
  ReleaseCapture();
  if ((param1 & 1) != 0 && *(int*)((int)param0 + 84) != m_ccbGlobalState)
  {
   *(int*)((int)param0 + 84) = m_ccbGlobalState;
   RedrawControl((CWnd*)param0, null, null, 261);
  }
  DefaultMouseMoveHandler((CWnd*)param0, param1, param2);
 }
 /// <summary>
 /// Toggles between 0 and 1 and records the new value as the shared state used by
 /// OnCheckBoxMouseMove.
 /// </summary>
 unsafe internal static void OnCheckBoxClick(CColoredCheckBox* param0, uint param1, CPoint param2)
 {
  ReleaseCapture();
  if (*(int*)((int)param0 + 84) != 0)
  {
   *(int*)((int)param0 + 84) = 0;
  }
  else
  {
   *(int*)((int)param0 + 84) = 1;
  }
  RedrawControl((CWnd*)param0, null, null, 261);
  m_ccbGlobalState = *(int*)((int)param0 + 84);
  DefaultClickHandler((CWnd*)param0, param1, param2);
 }
 /// <summary>
 /// Redraws only when the value actually changes.
 /// </summary>
 unsafe internal static void SetCheckState(CColoredCheckBox* param0, int param1)
 {
  if (*(int*)((int)param0 + 84) != param1)
  {
   *(int*)((int)param0 + 84) = param1;
   RedrawControl((CWnd*)param0, null, null, 261);
  }
 }
 unsafe internal static int GetCheckState(CColoredCheckBox* param0)
 {
  return *(int*)((int)param0 + 84);
 }
 unsafe internal static void DefaultClickHandler(CWnd* param0, uint param1, CPoint param2)
 {
  ijv(param0);
 }
 unsafe internal static void DefaultMouseMoveHandler(CWnd* param0, uint param1, CPoint param2)
 {
  ijv(param0);
 }
 unsafe internal static int RedrawControl(CWnd* param0, tagRECT* param1, CRgn* param2, uint param3)
 {
  return RedrawWindow(*(int*)((int)param0 + 32), param1, (HRGN__*)GetSafeGdiHandle((CGdiObject*)param2), param3);
 }
 unsafe internal static CBitmap* FromBitmapHandle(HBITMAP__* param0)
 {
  return (CBitmap*)ikg((void*)param0);
 }
 unsafe internal static void* GetSafeGdiHandle(CGdiObject* param0)
 {
  return param0 != null ? (void*)*(int*)((int)param0 + 4) : null;
 }
 unsafe internal static CBitmap* SelectBitmap(CDC* param0, CBitmap* param1)
 {
  return (CBitmap*)ikh(*(int*)((int)param0 + 4), GetSafeGdiHandle((CGdiObject*)param1));
 }
 unsafe internal static int GetObject(void* param0, int param1, void* param2)
 {
  return GetObjectA(param0, param1, param2);
 }
 unsafe internal static int GetGdiObjectData(CGdiObject* param0, int param1, void* param2)
 {
  return GetObject((void*)*(int*)((int)param0 + 4), param1, param2);
 }
 unsafe internal static int QueryGdiObjectData(CGdiObject* param0, int param1, void* param2)
 {
  return GetGdiObjectData(param0, param1, param2);
 }
 unsafe internal static int LoadBitmapResource(CBitmap* param0, uint param1)
 {
  return iki((CGdiObject*)param0, (void*)LoadBitmapA((void*)AfxFindResourceHandle((ushort)param1, 2), (ushort)param1));
 }
 unsafe internal static CObject* ConstructObject(CObject* param0)
 {
  return param0;
 }
 unsafe internal static void DestructObject(CObject* param0)
 {
 }
 unsafe internal static CPoint* ConstructPoint(CPoint* param0)
 {
  return param0;
 }
 unsafe internal static CSize* ConstructSize(CSize* param0)
 {
  return param0;
 }
 unsafe internal static IPMClient* ConstructClientInterface(IPMClient* param0)
 {
  AsUnknown((IUnknown*)param0);
  return param0;
 }
 unsafe internal static uint AddRefClient(CPMClient* param0)
 {
  *(int*)((int)param0 + 4) = *(int*)((int)param0 + 4) + 1;
  return (uint)(*(int*)((int)param0 + 4));
 }
 /// <summary>
 /// When the count reaches zero the object is deleted and 0 is returned. The count is not changed
 /// atomically, so use from several threads is not protected.
 /// </summary>
 unsafe internal static uint ReleaseClient(CPMClient* param0)
 {
  *(int*)((int)param0 + 4) = *(int*)((int)param0 + 4) - 1;
  if (*(int*)((int)param0 + 4) != 0)
  {
   return (uint)(*(int*)((int)param0 + 4));
  }
  CPMClient* __this = param0;
  if (__this != null)
  {
   DeleteClient(__this, 1);
  }
  return 0;
 }
 unsafe internal static void* DeleteClient(CPMClient* param0, uint param1)
 {
  fib(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 /// <summary>
 /// The first call measures the length including the terminator; the buffer gets one extra byte.
 /// The ANSI copy is passed to igz and then freed.
 /// </summary>
 unsafe internal static void BstrToString(CPMClient* param0, char** param1, ATL.cf* param2)
 {
  int total = WideCharToMultiByte(0, 0, *(void**)param1, -1, (byte*)0, 0, (byte*)0, (int*)0);
  sbyte* ansi = (sbyte*)malloc((uint)(total + 1));
  WideCharToMultiByte(0, 0, *(void**)param1, -1, ansi, total, (byte*)0, (int*)0);
  igz(param2, ansi);
  free((void*)ansi);
 }
 /// <summary>
 /// The length from the first call includes the terminator, and the buffer is sized at two bytes
 /// per character. The temporary buffer is freed after SysAllocString.
 /// </summary>
 unsafe internal static void StringToBstr(CPMClient* param0, ATL.cf* param1, char** param2)
 {
  int total = MultiByteToWideChar(0, 0, ihe((ATL.eg*)param1), -1, (ushort*)0, 0);
  char* wide = (char*)malloc((uint)total * 2u);
  MultiByteToWideChar(0, 0, ihe((ATL.eg*)param1), -1, wide, total);
  *(int*)param2 = (int)SysAllocString(wide);
  free((void*)wide);
 }
 unsafe internal static uint AddRefFactory(CFactoryClient* param0)
 {
  *(int*)((int)param0 + 4) = *(int*)((int)param0 + 4) + 1;
  return (uint)(*(int*)((int)param0 + 4));
 }
 unsafe internal static uint ReleaseFactory(CFactoryClient* param0)
 {
  *(int*)((int)param0 + 4) = *(int*)((int)param0 + 4) - 1;
  if (*(int*)((int)param0 + 4) != 0)
  {
   return (uint)(*(int*)((int)param0 + 4));
  }
  CFactoryClient* __this = param0;
  if (__this != null)
  {
   DeleteFactory(__this, 1);
  }
  return 0;
 }
 unsafe internal static void* DeleteFactory(CFactoryClient* param0, uint param1)
 {
  fhy(param0);
  if ((param1 & 1) != 0)
  {
   delete((void*)param0);
  }
  return (void*)param0;
 }
 /// <summary>
 /// Nonzero locks and zero unlocks. The counter is changed without synchronization, and the method
 /// always returns 0.
 /// </summary>
 unsafe internal static int LockServer(CFactoryClient* param0, int param1)
 {
  if (param1 != 0)
  {
   g_cServerLocks = g_cServerLocks + 1;
  }
  else
  {
   g_cServerLocks = g_cServerLocks - 1;
  }
  return 0;
 }
 unsafe internal static int IsEqualGUID(_GUID* param0, _GUID* param1)
 {
  return memcmp(param0, param1, 16) == 0 ? 1 : 0;
 }
 unsafe internal static int GuidsEqual(_GUID* param0, _GUID* param1)
 {
  return IsEqualGUID(param0, param1);
 }
 unsafe internal static IUnknown* AsUnknown(IUnknown* param0)
 {
  return param0;
 }
 unsafe internal static uint FormatMessage(uint param0, void* param1, uint param2, uint param3, sbyte* param4, uint param5, sbyte** param6)
 {
  return FormatMessageA(param0, param1, param2, param3, param4, param5, param6);
 }
 unsafe internal static int DispatchMessage(tagMSG* param0)
 {
  return DispatchMessageA(param0);
 }
 unsafe internal static ATL.IAtlStringMgr* GetStringManager()
 {
  return AfxGetStringManager();
 }
}

/*
 * Static helpers for an MFC-style Windows program. Each takes a raw pointer to a native object and
 * reads or writes its fields at fixed byte offsets. They cover dialog data exchange and message
 * maps, menu, window, rectangle and progress-control wrappers, group membership lists, BSTR and
 * string conversion, checked integer arithmetic, and setters and text filters for MessageList.
 * Apart from reading g_hMainWindow, the methods keep no state of their own, so every offset must
 * match the layout of the type the pointer is cast from. CLogFile and MessageList are guarded by a
 * busy flag taken with a compare-and-swap loop and cleared by a plain store, so each Lock must
 * come before its use and be followed by Unlock.
 */
using System;

namespace PageMaster
{
    internal partial class Module1
    {
        /// <summary>
        /// Runs the base dialog initialisation first so the controls exist, then calls
        /// TAPProps_OnCheckClicked once so the enabled state of the child at offset 140 matches the
        /// stored value from the start. Returning 1 leaves default focus handling to the dialog
        /// manager.
        /// </summary>
        public static unsafe int TAPProps_OnInitDialog(CDlgTAPProps* dialog)
        {
            PageMaster.Module1.CDialog_OnInitDialog((PageMaster.CDialog*)dialog);
            PageMaster.Module1.TAPProps_OnCheckClicked(dialog);

            return 1;

        }

        public static unsafe void TAPProps_OnCheckClicked(CDlgTAPProps* dialog)
        {
            // UpdateData with 1 copies control contents into the member fields first, so the int
            // at offset 132 reflects the controls as they are now rather than when the dialog
            // opened.
            PageMaster.Module1.CWnd_UpdateData((CWnd*)dialog, 1);

            // A nonzero value at offset 132 enables the child window embedded at offset 140 and
            // zero disables it. The window object lives inside the dialog object rather than being
            // pointed to.
            if (*((int*)((int)dialog + 132)) != 0)
            {
                PageMaster.Module1.CWnd_EnableWindow((CWnd*)((int)dialog + 140),1);
            }
            else
            {
                PageMaster.Module1.CWnd_EnableWindow((CWnd*)((int)dialog + 140), 0);
            }

        }

        /// <summary>
        /// Every GetRuntimeClass here returns CDialog's runtime class rather than one of its own,
        /// so runtime type checks see these dialogs only as CDialog.
        /// </summary>
        public static unsafe PageMaster.CRuntimeClass* ValidatePassword_GetRuntimeClass()
        {
            return PageMaster.Module1.RuntimeClassCDialog();
        }

        public static unsafe void ValidatePassword_DoDataExchange(PageMaster.CDlgValidatePassword* dialog, PageMaster.CDataExchange* pDX)
        {

            // The base exchange runs before the dialog's own bindings. Control 1028 is bound
            // twice: as text into the string at offset 116 and as a control object at offset 120,
            // so both refer to the same child control.
            PageMaster.Module1.DoDataExchange((CWnd*)dialog, pDX);

            PageMaster.Module1.DDX_Text(pDX, 1028,(ATL.CStringT*)((int)dialog + 116));
            PageMaster.Module1.DDX_Control(pDX, 1028, (CWnd*)((int)dialog + 120));
        }

        /// <summary>
        /// Returns the class-wide map from ValidatePassword_GetThisMessageMap, the same for every
        /// instance.
        /// </summary>
        public static unsafe PageMaster.AFX_MSGMAP* ValidatePassword_GetMessageMap(PageMaster.CDlgValidatePassword* dialog)
        {
            return PageMaster.Module1.ValidatePassword_GetThisMessageMap();
        }

        public static unsafe PageMaster.CRuntimeClass* ViewDevices_GetRuntimeClass()
        {
            return PageMaster.Module1.RuntimeClassCDialog();
        }

        public static unsafe void ViewDevices_DoDataExchange(CDlgViewDevices *dialog, CDataExchange *pDX)
        {

            PageMaster.Module1.DoDataExchange((CWnd*)dialog, pDX);

            // Binds control 1011 to the object at offset 120 and 1012 to the object at offset
            // 1232. These offsets must match the dialog layout that
            // ViewDevices_PreTranslateMessage and ViewDevices_GetField2540 also rely on.
            PageMaster.Module1.DDX_Control(pDX, 1011, (CWnd*)((int)dialog + 120));
            PageMaster.Module1.DDX_Control(pDX, 1012, (CWnd*)((int)dialog + 1232));
        }

        public static unsafe AFX_MSGMAP *ViewDevices_GetMessageMap(CDlgViewDevices *dialog)
        {
            return PageMaster.Module1.ViewDevices_GetThisMessageMap();
        }

        /// <summary>
        /// Empty body: the base OnOK is not reached through this handler.
        /// </summary>
        public static unsafe void ViewDevices_OnOK(CDlgViewDevices *dialog)
        {

        }

        /// <summary>
        /// Reads the int stored at byte offset 2540 of the dialog as is.
        /// </summary>
        public static unsafe int ViewDevices_GetField2540(CDlgViewDevices* dialog)
        {
            return *((int*)((int)dialog + 2540));
        }

        /// <summary>
        /// Destructor-with-flag pattern: the object is always destroyed, but its memory is freed
        /// only when bit 0 of flags is set. This lets the same entry serve both stack or embedded
        /// objects and heap objects.
        /// </summary>
        public static unsafe void *ServiceProvider_Delete(CServiceProvider *provider,System.UInt32 flags)
        {
            System.IntPtr result;

            PageMaster.Module1.ServiceProvider_Destruct(provider);

            if ((flags & 1) != 0)
            {
                PageMaster.Module1.delete(provider);
            }

            result = (IntPtr)((void*)provider);

            return (void *)result;
        }

        /// <summary>
        /// For messages whose code at offset 4 is 256, the key in wParam (offset 8) is tagged with
        /// flag bits for held modifier keys. The result is looked up in the table pointed to at
        /// offset 2532, and a hit is sent to the dialog as message 1025 with the found entry as
        /// lParam. The base PreTranslateMessage still runs afterwards and its result is returned,
        /// so a matched key is not swallowed here.
        /// </summary>
        public static unsafe int ViewDevices_PreTranslateMessage(CDlgViewDevices *dialog,tagMSG* pMsg)
        {
            int result;
            uint wParam;
            uint keyCode;
            CMessage *msg;

            if (*((int*)((int)pMsg + 4)) == 256)
            {
                wParam = *((uint*)((int)pMsg + 8));

                keyCode = wParam;

                // GetKeyState sets its high bit (32768) while a key is down. Codes 160 and 161
                // both set bit 28 (268435456), and 162 and 163 both set bit 29 (536870912), so the
                // two keys of each pair act alike. For example, wParam 65 with 162 held becomes
                // 536870977.
                if ((PageMaster.Module1.GetKeyState(160) & 32768) != 0)
                {
                    keyCode = keyCode | 268435456;
                }

                if ((PageMaster.Module1.GetKeyState(161) & 32768) != 0)
                {
                    keyCode = keyCode | 268435456;
                }

                if ((PageMaster.Module1.GetKeyState(162) & 32768) != 0)
                {
                    keyCode = keyCode | 536870912;
                }

                if ((PageMaster.Module1.GetKeyState(163) & 32768) != 0)
                {
                    keyCode = keyCode | 536870912;
                }

                // A null result means no entry matches this key and flag combination, and nothing
                // is sent.
                msg =  PageMaster.Module1.ViewDevices_LookupShortcut(*((void**)((int)dialog + 2532)), keyCode);

                if (msg != null)
                {
                    // SendMessage is synchronous, so the handler for 1025 has finished with msg
                    // before the base PreTranslateMessage runs.
                    PageMaster.Module1.CWnd_SendMessage((CWnd*)dialog, 1025, 0, msg);

                }
            }

            result = PageMaster.Module1.CDialog_PreTranslateMessage((CDialog *)dialog, pMsg);

            return result;
        }

        /// <summary>
        /// Empty body: the base OnCancel is not reached through this handler.
        /// </summary>
        public static unsafe void ViewDevices_OnCancel(CDlgViewDevices *dialog)
        {

        }

        /// <summary>
        /// Returns true only when CString_Compare reports str strictly after other; equal strings
        /// give false. The SByte* overload further down behaves the same way against a raw string.
        /// </summary>
        public static unsafe System.Boolean StringGreater(ATL.CStringT *str,ATL.CStringT *other)
        {
            System.Boolean result;

            if (PageMaster.Module1.CString_Compare(str, PageMaster.Module1.CString_GetString((ATL.CSimpleStringT *)other)) > 0)
            {
                 result = true;
            }
            else
            {
                result =false;
            }
            return result;
        }

        public static unsafe CMenu *Menu_GetSubMenu(CMenu *menu, System.Int32 nPos)
        {
            CMenu *result;

            // The menu handle lives at offset 4 of the CMenu. The submenu handle from GetSubMenu
            // is wrapped by CMenu_FromHandle before being returned.
            result = PageMaster.Module1.CMenu_FromHandle(PageMaster.Module1.GetSubMenu(*((int *)((int)menu + 4)), nPos));

            return result;
        }

        public static unsafe UInt32 Menu_EnableMenuItem(CMenu *menu, UInt32 nIDEnableItem, UInt32 nEnable)
        {
            // Passes the handle at offset 4 straight to EnableMenuItem; its return value is cast
            // to uint unchanged.
            return (uint)PageMaster.Module1.EnableMenuItem(*((int *)((int)menu + 4)), nIDEnableItem, nEnable);
        }

        public static unsafe int Menu_LoadMenu(CMenu *menu, UInt32 nIDResource)
        {
            int result;

            // The resource ID is cut to its low 16 bits. It is used both to find the module
            // holding the resource (type argument 4) and as the menu name for LoadMenuA. The
            // loaded handle is attached to this CMenu and the attach result is returned.
            result = PageMaster.Module1.CMenu_Attach(menu, PageMaster.Module1.LoadMenuA(PageMaster.Module1.AfxFindResourceHandle((ushort)nIDResource, 4), (ushort)nIDResource));

            return result;
        }

        /// <summary>
        /// The window handle sits at offset 32. Unlike the other Wnd_ helpers here, this one
        /// accepts a null window and returns null instead of reading through it.
        /// </summary>
        public static unsafe HWND__ *Wnd_GetSafeHwnd(CWnd *window)
        {
            HWND__ *result;

            if (window == null)
            {
                result = null;
            }
            else
            {
                result = *((HWND__ **)((int)window + 32));
            }

            return result;
        }

        /// <summary>
        /// The low 16 bits become the first int and the high 16 bits the second, each sign-extended
        /// through short. For example, dwSize 131071 gives -1 and 1.
        /// </summary>
        public static unsafe CSize *Size_Construct(CSize *size, UInt32 dwSize)
        {
            *((int*)size) = (short)(dwSize & 65535);
            *((int*)((int)size + 4)) = (short)((dwSize >> 16) & 65535);

            return size;
        }

        /// <summary>
        /// Bottom (offset 12) minus top (offset 4); Rect_Width is right (8) minus left (0). Neither
        /// normalises, so an inverted rectangle yields a negative size: top 50 and bottom 20 give
        /// -30.
        /// </summary>
        public static unsafe int Rect_Height(CRect *rect)
        {
            return *(int*)((int)rect + 12) - *(int*)((int)rect + 4);
        }

        public static unsafe int Rect_Width(CRect *rect)
        {
            return *(int*)((int)rect + 8) - *(int*)rect;

        }

        public static unsafe CRuntimeClass *ViewScheduledMessages_GetRuntimeClass()
        {
            return PageMaster.Module1.RuntimeClassCDialog();
        }

        public static unsafe void ViewScheduledMessages_DoDataExchange(CDlgViewScheduledMessages *dialog, CDataExchange *pDX)
        {
            PageMaster.Module1.DoDataExchange((CWnd*)dialog, pDX);

    // Binds control 1081 to the control object at offset 120 after the base exchange.
    PageMaster.Module1.DDX_Control(pDX, 1081, (CWnd *)((int)dialog+120));
        }

        public static unsafe AFX_MSGMAP *ViewScheduledMessages_GetMessageMap(CDlgViewScheduledMessages *dialog)
        {
            return PageMaster.Module1.ViewScheduledMessages_GetThisMessageMap();
        }

        /// <summary>
        /// The notification is read as a report-record-item structure whose column pointer sits at
        /// offset 12. Only notifications that carry a column trigger a redraw, and pResult is left
        /// as the caller set it.
        /// </summary>
        public static unsafe void ViewScheduledMessages_OnReportClick(CDlgViewScheduledMessages *dialog,tagNMHDR *pNotifyStruct, System.Int32 *pResult)
        {
            CXTPReportColumn *pColumn;

            XTP_NM_REPORTRECORDITEM* item = (XTP_NM_REPORTRECORDITEM*)pNotifyStruct;

            pColumn = *((CXTPReportColumn **)((int)item + 12));

            if (pColumn != null)
            {
                PageMaster.Module1.ViewScheduledMessages_Redraw(dialog);
            }
        }

        public static unsafe void Wnd_UpdateWindow(CWnd *window)
        {
            // Reads the handle at offset 32 without the null check that Wnd_GetSafeHwnd has, so
            // window must not be null.
            PageMaster.Module1.UpdateWindow(*((int *)((int)window + 32)));
        }

        public static unsafe CRuntimeClass *WCTPProps_GetRuntimeClass()
        {
            return PageMaster.Module1.RuntimeClassCDialog();
        }

        public static unsafe void WCTPProps_DoDataExchange(CDlgWCTPProps *dialog, CDataExchange *pDX)
        {
            // Seven controls map to 4-byte fields from offset 116 to 140. Controls 1013, 1008,
            // 1009 and 1010 exchange strings, 1012 and 1014 exchange unsigned numbers through int
            // fields, and 1011 exchanges a check state.
            PageMaster.Module1.DoDataExchange((CWnd *)dialog, pDX);
            PageMaster.Module1.DDX_Text(pDX,1013,((ATL.CStringT *)((int)dialog+116)));
            PageMaster.Module1.DDX_TextUnsigned(pDX, 1012, (int *)((int)dialog + 120));
            PageMaster.Module1.DDX_Check(pDX, 1011, (int *)((int)dialog + 124));
            PageMaster.Module1.DDX_Text(pDX, 1008, ((ATL.CStringT*)((int)dialog + 128)));
            PageMaster.Module1.DDX_Text(pDX, 1009, ((ATL.CStringT*)((int)dialog + 132)));
            PageMaster.Module1.DDX_Text(pDX, 1010, ((ATL.CStringT*)((int)dialog + 136)));
            PageMaster.Module1.DDX_TextUnsigned(pDX, 1014, (int*)((int)dialog + 140));
        }

        public static unsafe AFX_MSGMAP *WCTPProps_GetMessageMap(CDlgWCTPProps *dialog)
        {
            return PageMaster.Module1.WCTPProps_GetThisMessageMap();
        }

        public static unsafe Guid GroupToManagedGuid(CGroup * group,  _GUID* guid)
        {
            Guid result;
            
            Guid guid1;

            // _GUID is laid out as one 32-bit value, two 16-bit values and eight bytes, the same
            // split the Guid constructor takes. The fields are therefore copied one to one with no
            // byte reordering.
            guid1 = new Guid((uint)(*((int*)guid)), *(ushort*)((int)guid + 4), *(ushort*)((int)guid + 6), *((byte*)((int)guid + 8)), *((byte*)((int)guid + 9)), *((byte*)((int)guid + 10)), *((byte*)((int)guid + 11)), *((byte*)((int)guid + 12)), *((byte*)((int)guid + 13)), *((byte*)((int)guid + 14)), *((byte*)((int)guid + 15)));

            result = guid1;

            return result;
        }

        public static unsafe int GroupContains(CGroup *group, CDevice *pDevice)
        {
            int result;

            // Offset 52 holds the device pointer list and offset 56 the group pointer list.
            // Membership is tested by pointer identity with CPtrList_Find from the head, and the
            // answer is returned as 1 or 0.
            if (PageMaster.Module1.CPtrList_Find(*((CPtrList**)((int)group + 52)), pDevice, 0)!=null)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        public static unsafe int GroupContains(CGroup *group, CGroup *pGroup)
        {
            int result;

            if (PageMaster.Module1.CPtrList_Find(*((CPtrList **)((int)group + 56)), pGroup, 0) != null)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        public static unsafe void GroupRemoveDevice(CGroup *group,CDevice *pDevice)
        {

            __POSITION* pos;

            // Only the first matching position is removed, and a pointer not in the list leaves
            // the list unchanged.
            pos = PageMaster.Module1.CPtrList_Find(*((CPtrList**)((int)group + 52)), pDevice, 0);

            if (pos != null)
            {
                PageMaster.Module1.CPtrList_RemoveAt(*((CPtrList **)((int)group + 52)), pos);
            }

        }

        public static unsafe void GroupRemoveGroup(CGroup* group, CGroup* pGroup)
        {
            __POSITION* pos;

            pos = PageMaster.Module1.CPtrList_Find(*((CPtrList**)((int)group + 56)), pGroup, 0);

            if (pos != null)
            {
                PageMaster.Module1.CPtrList_RemoveAt(*((CPtrList**)((int)group + 56)), pos);
            }
        }

        public static unsafe void GroupAddDevice(CGroup* group,CDevice *pDevice)
        {
            // Adds only when the pointer is not already present, so adds made through here keep
            // each device pointer at most once.
            if (PageMaster.Module1.CPtrList_Find(*((CPtrList **)((int)group + 52)), pDevice, 0) == null)
            {
                PageMaster.Module1.CPtrList_AddTail(*((void**)((int)group + 52)), pDevice);
            }
        }

        public static unsafe void GroupAddDevice(CGroup* group, ATL.CStringT *csGUID)
        {
            // This overload uses the string list at offset 44, not the pointer list at 52, and
            // looks the text up by its characters before adding. GroupAddGroup does the same with
            // the list at offset 48.
            if (PageMaster.Module1.CStringList_Find(*((void**)((int)group + 44)), PageMaster.Module1.CString_GetString((ATL.CSimpleStringT *)csGUID),0) == null)
            {
                PageMaster.Module1.CStringList_AddTail(*((void**)((int)group + 44)), csGUID);
            }
        }

        public static unsafe void GroupAddGroup(CGroup* group, ATL.CStringT* csGUID)
        {
            if (PageMaster.Module1.CStringList_Find(*((void**)((int)group + 48)), PageMaster.Module1.CString_GetString((ATL.CSimpleStringT*)csGUID), 0) == null)
            {
                PageMaster.Module1.CStringList_AddTail(*((void**)((int)group + 48)), csGUID);
            }
        }


        /// <summary>
        /// The CComBSTR is a single pointer-size field holding the BSTR. GetBstr reads that field,
        /// and GetAddress hands out the field's own address so a callee can store a new BSTR into
        /// it. Nothing here frees a value already stored.
        /// </summary>
        public static unsafe char *ComBSTR_GetBstr(ATL.CComBSTR *bstr)
        {
            return (char *)*(void**)bstr;
        }

        public static unsafe char** ComBSTR_GetAddress(ATL.CComBSTR *bstr)
        {
            return (char**)bstr;
        }

        public static unsafe void ComBSTR_Destroy(ATL.CComBSTR *bstr)
        {
            // SysFreeString accepts a null BSTR, so destroying a CComBSTR that never received a
            // string does nothing.
            PageMaster.Module1.SysFreeString(*((int*)bstr));
        }

        /// <summary>
        /// Sets the field to null so a later ComBSTR_Destroy has nothing to free.
        /// </summary>
        public static unsafe ATL.CComBSTR* ComBSTR_Construct(ATL.CComBSTR *bstr)
        {
            ATL.CComBSTR* result;

            *((uint*)bstr) = 0;

            result = bstr;

            return result;
        }

        public static unsafe void GroupListRemoveAll(CGroupList *groupList)
        {
            // Removes groups one by one until the list reports empty, so GroupListRemoveGroup must take each group
            // off the list or the loop never ends.
            while (PageMaster.Module1.GetPtrListHead((CPtrList*)groupList) != null)
            {
                PageMaster.Module1.GroupListRemoveGroup(groupList, (PageMaster.CGroup*)(*PageMaster.Module1.PtrListGetHead((CPtrList*)groupList)));
            }
        }



        
        public static unsafe void LogFile_Lock(CLogFile *logFile)
        {
            int tries;

            tries = 0;

            // Waits up to 6000 × 10 ms, about 60 seconds, to take the busy flag in one atomic step. After
            // the timeout the flag is taken anyway, so a stuck holder cannot block logging forever.
            while (System.Threading.Interlocked.CompareExchange(ref *((System.Int32 *)((int)logFile + 4)), 1, 0) != 0 && tries < 6000)
            {
                PageMaster.Module1.Sleep(10);
                tries++;
            }

            *((System.Int32 *)((int)logFile + 4)) = 1;
        }

        /// <summary>
        /// Clears the busy flag that LogFile_Lock sets; every LogFile_Lock must be paired with this call.
        /// </summary>
        public static unsafe void LogFile_Unlock(CLogFile *logFile)
        {
            *((System.Int32 *)((int)logFile + 4)) = 0;
        }

        /// <summary>
        /// The server name string lives at offset 8, just after the busy flag at offset 4 that
        /// LogFile_Lock uses.
        /// </summary>
        public static unsafe void LogFile_SetServerName(CLogFile *logFile, ATL.CStringT *pserver_name)
        {
            PageMaster.Module1.CString_Assign((ATL.CStringT*)((int)logFile + 8), pserver_name);
        }

        public static unsafe bool StringGreater(ATL.CStringT *str, System.SByte *psz)
        {
            System.Boolean result;

            if (PageMaster.Module1.CString_Compare(str, psz) > 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public static unsafe ATL.COleDateTime *OleDateTime_GetCurrentTime(ATL.COleDateTime* dateTime)
        {
            
            // _time64 gives whole seconds since the Unix epoch, which are converted to local time,
            // so sub-second precision is lost. Year through second are then passed to the
            // component overload of OleDateTime_Construct.
            System.DateTime now = System.DateTimeOffset.FromUnixTimeSeconds(PageMaster.Module1._time64(null)).LocalDateTime;
            PageMaster.Module1.OleDateTime_Construct(dateTime, now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            
            return dateTime;
        }

        public static unsafe int DeleteFile(System.SByte* lpFileName)
        {
            // Passes the name to DeleteFileA unchanged and returns its nonzero or zero result as
            // is.
            return PageMaster.Module1.DeleteFileA(lpFileName);
        }

        public static unsafe CRuntimeClass *MainFrame_GetRuntimeClass()
        {
            // The main frame reports CFrameWnd's runtime class.
            return PageMaster.Module1.RuntimeClassCFrameWnd();

        }

        public static unsafe AFX_MSGMAP* MainFrame_GetMessageMap(CMainFrame *frame)
        {
            return PageMaster.Module1.MainFrame_GetThisMessageMap();
        }

        public static unsafe int MainFrame_PreCreateWindow(CMainFrame *frame,tagCREATESTRUCTA *cs)
        {
            int result;
            uint style;

            // A base failure (0) is passed straight back, leaving cs as the base set it. On
            // success the field at offset 44 loses its 512 bit, since 4294966783 is every bit
            // except 512. Offset 40 then receives a class name registered by AfxRegisterWndClass
            // with all arguments zero.
            if (PageMaster.Module1.CFrameWnd_PreCreateWindow((CFrameWnd*)frame, cs) == 0)
            {
                result= 0;
            }
            else
            {
                style = *((uint *)((int)cs+44));
                *((uint *)((int)cs+44)) = style & 4294966783;
                *((int*)((int)cs + 40)) = PageMaster.Module1.AfxRegisterWndClass(0, 0, 0, 0);
                result= 1;
            }
            return result;
        }

        public static unsafe void MainFrame_OnSetFocus(CMainFrame *frame,CWnd *pOldWnd)
        {
            // Focus is handed on to the window pointed to at offset 236 of the frame.
            PageMaster.Module1.CWnd_SetFocus(*((void** )((int)frame+236)));
        }

        public static unsafe void PrintDialog_Destroy(CPrintDialog* dialog)
        {

            PageMaster.Module1.CCommonDialog_Destroy((CCommonDialog*)dialog);
        }

        public static unsafe void MainFrame_OnFindEditChange(CMainFrame *frame)
        {
            // Sends message 1027 with wParam 1 to the frame itself. The call is synchronous, so
            // the reaction finishes before this handler returns.
            PageMaster.Module1.CWnd_SendMessage((CWnd *)frame, 1027, 1,0);
        }

        public static unsafe int MainFrame_OnQueryEndSession(CMainFrame *frame)
        {
            // Always answers 1, agreeing to end the session; nothing is checked or saved here.
            return 1;
        }

        public static unsafe void MainFrame_OnEndSession(CMainFrame *frame,int bEnding)
        {

            PageMaster.Module1.CFrameWnd_OnEndSession((CFrameWnd*)frame, bEnding);
        }

        /// <summary>
        /// Reads the first pointer-size word of b and returns it typed as ISSCProtector*.
        /// </summary>
        public static unsafe ISSCProtector *gze(PageMaster.iv *b)
        {
            ISSCProtector *result;


            result = (ISSCProtector *)*(void **)b;

            return result;

        }

        /// <summary>
        /// Stores the four edges in order left, top, right, bottom at offsets 0, 4, 8 and 12, the
        /// layout Rect_Width and Rect_Height read.
        /// </summary>
        public static unsafe CRect *Rect_Construct(CRect *rect,int left,int top,int right,int bottom)
        {
            CRect *result;

            result = rect;

            *((int*)rect) = left;
            *((int*)((int)rect + 4)) = top;
            *((int*)((int)rect + 8)) = right;
            *((int*)((int)rect + 12)) = bottom;

            return result;
        }

        /// <summary>
        /// An empty manager has a null head; each node that AtlSafeAllocBufferManager_Allocate
        /// creates is pushed onto this head.
        /// </summary>
        public static unsafe ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager *AtlSafeAllocBufferManager_Construct(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager *manager)
        {
            *((void** )manager) = null;

            return manager;

        }

        /// <summary>
        /// Pairs with CrtAllocator_Allocate: memory obtained from malloc there goes back through
        /// free here.
        /// </summary>
        public static unsafe void CrtAllocator_Free(void *p)
        {
            PageMaster.Module1.free(p);
        }

        public static unsafe int AtlMultiply(int *piResult,int iLeft,int iRight)
        {
            Int64 product;

            int result;

            // Multiplies in 64 bits so the exact product is known before checking that it fits in
            // Int32. 65536 × 65536 = 4294967296 is too large, so the negative error code is
            // returned and *piResult is not written. 3 × -4 writes -12 and returns 0.
            product=((Int64)iLeft * (Int64)iRight);
            
            if (product > Int32.MaxValue || product < Int32.MinValue)
            {
                result = -2147024809;
            }
            else
            {
                 *piResult = (int)product;
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Either pointer being null returns null without touching anything. Otherwise the first
        /// wide char is zeroed so lpw holds an empty string even if conversion fails. Length -1
        /// converts through the terminator, nChars is the capacity of lpw in wide chars, and a zero
        /// return from MultiByteToWideChar gives null.
        /// </summary>
        public static unsafe char *AtlA2WHelper(char *lpw, System.SByte *lpa, int nChars, System.UInt32 acp)
        {
            int converted;
            char *result;

            if (lpw != null && lpa != null)
            {
                *(short*)lpw = 0;
                converted=PageMaster.Module1.MultiByteToWideChar(acp, 0, lpa, -1, lpw, nChars);
                if (converted != 0)
                {
                    result = lpw;
                }
                else
                {
                    result = null;
                }

            }
            else
            {
                result = null;
            }

            return result;



        }

        public static unsafe void *CrtAllocator_Allocate(System.UInt32 nBytes)
        {
            return PageMaster.Module1.malloc(nBytes);
        }

        public static unsafe System.Int32 AtlAdd(System.UInt32 *ptResult,System.UInt32 tLeft, System.UInt32 tRight)
        {
  System.Int32 result;

  // 4294967295 - tLeft is the room left before UInt32 wraps, so the test cannot overflow itself.
  // With tLeft 4294967290 the room is 5: tRight 10 returns the error code without writing, while
  // tRight 5 writes 4294967295.
  if ( 4294967295 - tLeft >= tRight )
  {
    *ptResult = tLeft + tRight;
    result = 0;
  }
  else
  {
    result = -2147024809;
  }
  return result;
        }

        public static unsafe void *AtlSafeAllocBufferNode_GetData(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode *node)
        {
            void *result;

            // Each node starts with an 8-byte header whose first word is the link to the next
            // node; caller data begins right after it.
            result = (void* )((int)node + 8);
            return result;
        }

        public static unsafe void* AtlSafeAllocBufferManager_Allocate(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager *manager, System.UInt32 nRequestedSize)
        {
            System.UInt32 nBytes;
            void *result;
            ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode *node;

            // The requested size is combined with 8 through SafeAllocaTotalSize before allocating; a failed
            // combine or allocation returns null.
            nBytes = PageMaster.Module1.SafeAllocaTotalSize(nRequestedSize, 8);
            node = (ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode *)PageMaster.Module1.CrtAllocator_Allocate(nBytes);

            // A failed allocation returns null and leaves the list unchanged. Otherwise the node
            // is linked in front of the current head and becomes the new head, forming a singly
            // linked list rooted in the manager's first word. The caller receives the data
            // address, not the node.
            if (node == null)
            {
                result = null;
            }
            else
            {
                *((void** )node) = *((void**)manager);
                *((void** )manager) = node;
                result = PageMaster.Module1.AtlSafeAllocBufferNode_GetData(node);
            }

            return result;
        }

        public static unsafe ATL.COleDateTime *OleDateTime_Construct(ATL.COleDateTime *dateTime, _SYSTEMTIME *systimeSrc)
        {
            ATL.COleDateTime* result;
            int converted;

            ATL.COleDateTime.DateTimeStatus status;

            converted=PageMaster.Module1.OleDateTime_ConvertSystemTimeToVariantTime(dateTime, systimeSrc);

            // A nonzero conversion result marks the date valid (0); failure marks it invalid (1).
            // The double value is whatever OleDateTime_ConvertSystemTimeToVariantTime left.
            if (converted != 0)
            {
                status = ATL.COleDateTime.DateTimeStatus.valid;
            }
            else
            {
                status = ATL.COleDateTime.DateTimeStatus.invalid;
            }


            *((int* )((int)dateTime + 8)) = (int)(status);

            result = dateTime;

            return result;
        }

        public static unsafe void OleDateTime_SetStatus(ATL.COleDateTime *dateTime, ATL.COleDateTime.DateTimeStatus status)
        {
            *((int*)((int)dateTime + 8)) = (int)(status); 

        }

        /// <summary>
        /// The default value is 0.0 with status 0, the status the other constructor uses for a
        /// valid date.
        /// </summary>
        public static unsafe ATL.COleDateTime *OleDateTime_Construct(ATL.COleDateTime *dateTime)
        {

            *((double *)dateTime) = 0;
            *((int*)((int)dateTime + 8)) = 0;

            return dateTime;
        }

        public static unsafe void MessageList_Lock(PageMaster.MessageList *messageList)
        {
            int tries;

            tries = 0;

            // Waits up to 1000 × 10 ms, about 10 seconds, to take the list's busy flag at offset 84 in
            // one atomic step, then takes it regardless.
            while (System.Threading.Interlocked.CompareExchange(ref *((System.Int32 *)((int)messageList + 84)), 1, 0) != 0 && tries < 1000)
            {
                PageMaster.Module1.Sleep(10);
                tries++;
            }

            *((System.Int32 *)((int)messageList + 84)) = 1;
        }

        /// <summary>
        /// Releases the flag set by MessageList_Lock; MessageList_Lock and MessageList_Unlock must be paired.
        /// </summary>
        public static unsafe void MessageList_Unlock(PageMaster.MessageList* messageList)
        {
            *((System.Int32*)((int)messageList + 84)) = 0;
        }

        /// <summary>
        /// The folder pointer at 76, address book at 80, log file at 68 and queue control at 136
        /// are stored as given. The server name at 72, the page format and separator at 56 and 88,
        /// and the prefix and area code at 120 and 124 go through CString_Assign. None of these
        /// setters takes MessageList_Lock.
        /// </summary>
        public static unsafe void MessageList_SetMtsOutFolder(PageMaster.MessageList* messageList, IMAPIFolder *pMtsOutFolder)
        {
            *((void **)((int)messageList + 76)) = pMtsOutFolder;
        }

        public static unsafe void MessageList_SetAddressBook(MessageList *messageList, IAddrBook *plpAdrBook)
        {
            *((void **)((int)messageList + 80)) = plpAdrBook;
        }

        public static unsafe void MessageList_SetLogFile(MessageList *messageList, CLogFile *plog_file)
        {
            *((void** )((int)messageList + 68)) = plog_file;
        }

        public static unsafe void MessageList_SetServerName(MessageList* messageList, System.SByte *pserver_name)
        {
            PageMaster.Module1.CString_Assign((ATL.CStringT*)((int)messageList + 72), pserver_name);
        }

        public static unsafe void MessageList_SetQueueControl(MessageList *messageList, CXTPReportControl *pCtrlQueue)
        {
            *((void** )((int)messageList + 136)) = pCtrlQueue;
        }

        /// <summary>
        /// pfNDR and pfBadTimeAutoResubmit are stored as ints at offsets 60 and 64, between the
        /// format string at 56 and the separator at 88.
        /// </summary>
        public static unsafe void MessageList_SetPageOptions(MessageList* messageList, ATL.CStringT *pcsPageFormat, ATL.CStringT *pseparator, System.Int32 pfNDR, System.Int32 pfBadTimeAutoResubmit)
        {
            PageMaster.Module1.CString_Assign((ATL.CStringT*)((int)messageList + 56), pcsPageFormat);
            *((System.Int32*)((int)messageList + 60)) = pfNDR;
            *((System.Int32*)((int)messageList + 64)) = pfBadTimeAutoResubmit;
            PageMaster.Module1.CString_Assign((ATL.CStringT*)((int)messageList + 88), pseparator);
        }

        public static unsafe void MessageList_SetPrefixAndAreaCode(MessageList *messageList, ATL.CStringT *pprefix, ATL.CStringT *parea_code)
        {
            
            PageMaster.Module1.CString_Assign((ATL.CStringT*)((int)messageList + 120), pprefix);
            PageMaster.Module1.CString_Assign((ATL.CStringT*)((int)messageList + 124), parea_code);
        }

        /// <summary>
        /// The message text is the string pointed to at offset 24. Each call replaces every
        /// occurrence of one negative, high-bit char value with a positive one. No replacement
        /// value is itself a source value, so the order of the calls does not change the result and
        /// no character is replaced twice.
        /// </summary>
        public static unsafe void MessageList_ReplaceAccentedChars(MessageList *messageList,PageMaster.MessageQueueStru* message)
        {
            void *text;

            text = *((void **)((int)message + 24));

            PageMaster.Module1.CString_Replace(text, -6, 117);
            PageMaster.Module1.CString_Replace(text, -7, 117);
            PageMaster.Module1.CString_Replace(text, -5, 117);
            PageMaster.Module1.CString_Replace(text, -4, 117);
            PageMaster.Module1.CString_Replace(text, -3, 121);
            PageMaster.Module1.CString_Replace(text, -1, 121);
            PageMaster.Module1.CString_Replace(text, -10, 111);
            PageMaster.Module1.CString_Replace(text, -11, 111);
            PageMaster.Module1.CString_Replace(text, -12, 111);
            PageMaster.Module1.CString_Replace(text, -13, 111);
            PageMaster.Module1.CString_Replace(text, -14, 111);
            PageMaster.Module1.CString_Replace(text, -15, 110);
            PageMaster.Module1.CString_Replace(text, -17, 105);
            PageMaster.Module1.CString_Replace(text, -18, 105);
            PageMaster.Module1.CString_Replace(text, -19, 105);
            PageMaster.Module1.CString_Replace(text, -20, 105);
            PageMaster.Module1.CString_Replace(text, -21, 101);
            PageMaster.Module1.CString_Replace(text, -22, 101);
            PageMaster.Module1.CString_Replace(text, -23, 101);
            PageMaster.Module1.CString_Replace(text, -24, 101);
            PageMaster.Module1.CString_Replace(text, -27, 97);
            PageMaster.Module1.CString_Replace(text, -28, 97);
            PageMaster.Module1.CString_Replace(text, -29, 97);
            PageMaster.Module1.CString_Replace(text, -30, 97);
            PageMaster.Module1.CString_Replace(text, -31, 97);
            PageMaster.Module1.CString_Replace(text, -32, 97);
            PageMaster.Module1.CString_Replace(text, -35, 89);
            PageMaster.Module1.CString_Replace(text, -36, 85);
            PageMaster.Module1.CString_Replace(text, -37, 85);
            PageMaster.Module1.CString_Replace(text, -38, 85);
            PageMaster.Module1.CString_Replace(text, -39, 85);
            PageMaster.Module1.CString_Replace(text, -42, 79);
            PageMaster.Module1.CString_Replace(text, -43, 79);
            PageMaster.Module1.CString_Replace(text, -44, 79);
            PageMaster.Module1.CString_Replace(text, -45, 79);
            PageMaster.Module1.CString_Replace(text, -46, 79);
            PageMaster.Module1.CString_Replace(text, -47, 78);
            PageMaster.Module1.CString_Replace(text, -48, 68);
            PageMaster.Module1.CString_Replace(text, -49, 73);
            PageMaster.Module1.CString_Replace(text, -50, 73);
            PageMaster.Module1.CString_Replace(text, -51, 73);
            PageMaster.Module1.CString_Replace(text, -52, 73);
            PageMaster.Module1.CString_Replace(text, -53, 69);
            PageMaster.Module1.CString_Replace(text, -54, 69);
            PageMaster.Module1.CString_Replace(text, -55, 69);
            PageMaster.Module1.CString_Replace(text, -56, 69);
            PageMaster.Module1.CString_Replace(text, -57, 67);
            PageMaster.Module1.CString_Replace(text, -59, 65);
            PageMaster.Module1.CString_Replace(text, -60, 65);
            PageMaster.Module1.CString_Replace(text, -61, 65);
            PageMaster.Module1.CString_Replace(text, -62, 65);
            PageMaster.Module1.CString_Replace(text, -63, 65);
            PageMaster.Module1.CString_Replace(text, -58, 65);
            PageMaster.Module1.CString_Replace(text, -64, 65);
        }
        
        public static unsafe void MessageList_AppendTextWithoutControlChars(MessageList *messageList,MessageQueueStru* message,System.SByte *pMessage)
        {
            SByte ch;
            Int32 i;

            i = 0;

            while (i < (int)PageMaster.Module1.strlen(pMessage))
            {
                ch = *((System.SByte *)((int)pMessage + i));

                // Characters are signed, so bytes of 128 and above read as negative and pass the
                // second test; only values 14 to 31 are dropped. For example, bytes 72, 27, 10
                // append 72 and 10. strlen is evaluated again on every pass of the loop.
                if ( ch >= 32 || ch <= 13 )
                {
                    PageMaster.Module1.CString_AppendChar(*((void **)((int)message + 24)), ch);
                }

                i++;
            }
        }

        public static unsafe void MessageList_MakeNumericText(MessageList *messageList, MessageQueueStru* message)
        {
                      SByte ch;
            Int32 iPos;

            iPos = 0;

            while (iPos < PageMaster.Module1.CString_GetLength(*((void**)((int)message + 24))))
            {
                ch = PageMaster.Module1.CString_GetAt(*((void**)((int)message + 24)),iPos);

                // Only codes 48–57, 42 and 35 are appended, in their original order and with
                // repeats kept, so text "a1*2#" adds "1*2#". The target string at offset 28 is not
                // cleared first, so these characters are added after its existing content.
                if((ch >= 48 && ch <= 57 || ch == 42 || ch == 35))
                {
                    PageMaster.Module1.CString_AppendChar((void*)*((int*)((int)message + 28)), ch);
                }

                iPos++;
            }

        }

        public static unsafe Int64 TimeSpan_GetTimeSpan(ATL.CTimeSpan *span)
        {
            // The span is a single 64-bit count at offset 0, returned as is.
            return *((Int64*)span);
        }

        /// <summary>
        /// Stores the report control and the cancel-event pointer as given in the first two pointer
        /// fields.
        /// </summary>
        public static unsafe CMessageProcessor *MessageProcessor_Construct(CMessageProcessor *processor,CXTPReportControl *pCtrlQueue,void **phCancelEvent)
        {
        
            *((void**)processor) = pCtrlQueue;
            *((void**)((int)processor + 4)) = phCancelEvent;

            // COM is initialised per processor as apartment-threaded (0); MessageProcessor_Destroy must run on the same
            // thread to balance it.
            PageMaster.Module1.CoInitializeEx(null, 0);

            return processor;
        }

        public static unsafe void MessageProcessor_Destroy(CMessageProcessor *processor)
        {
            // Balances the CoInitializeEx call made in MessageProcessor_Construct.
            PageMaster.Module1.CoUninitialize();
        }

        public static unsafe void MessageProcessor_BstrToString(CMessageProcessor *processor,char **pStringIn,ATL.CStringT *csStringOut)
        {


            System.SByte *pString;
            Int32 nNumChars;

            // The first call, with a null buffer, returns the size needed including the
            // terminator, and one extra byte is allocated on top. The second call fills the
            // buffer, CString_Assign takes the text, and the temporary buffer is freed.
            nNumChars =  PageMaster.Module1.WideCharToMultiByte(0,0,*((void**)pStringIn),-1,null,0,null,null);
            pString = (System.SByte *)malloc((uint)(nNumChars+1));

            nNumChars = PageMaster.Module1.WideCharToMultiByte(0, 0, *((void**)pStringIn), -1, pString, nNumChars, null, null);

            PageMaster.Module1.CString_Assign(csStringOut, pString);

            PageMaster.Module1.free(pString);

        }

        public static unsafe void MessageProcessor_StringToBstr(CMessageProcessor *processor,ATL.CStringT *csStringIn,char **pStringOut)
        {
            char* pString;
            Int32 nNumChars;

            // The same two-pass sizing: nNumChars includes the terminator and each wide char takes
            // 2 bytes, so "abc" needs 4 chars and 8 bytes. SysAllocString builds the BSTR stored
            // into *pStringOut through a 32-bit store; the caller then owns that BSTR, while the
            // temporary buffer is freed here.
            nNumChars = PageMaster.Module1.MultiByteToWideChar(0, 0, (PageMaster.Module1.CString_GetString((ATL.CSimpleStringT*)csStringIn)), -1, null, 0);
            pString = (char *)malloc((uint)(nNumChars*2));

            PageMaster.Module1.MultiByteToWideChar(0, 0, (PageMaster.Module1.CString_GetString((ATL.CSimpleStringT *)csStringIn)), -1, pString, nNumChars);
        
            *((int*)pStringOut) = (int)PageMaster.Module1.SysAllocString(pString);


            PageMaster.Module1.free(pString);

        }

        public static unsafe int ProgressCtrl_SetPos(CProgressCtrl* progress, int nPos)
        {
            int iResult;

            // The control's window handle is read from offset 32 and SendMessage's result is
            // returned unchanged; StepIt and SetStep do the same.
            iResult = PageMaster.Module1.SendMessage((HWND__*)*((void**)((int)progress + 32)), 1026, (uint)nPos, 0);
            
            return iResult;
        }

        public static unsafe void PtrList_SetAt(CPtrList *list, __POSITION *pos, void *newElement)
        {
            CPtrList.CNode *pNode;

            pNode = (CPtrList.CNode *)pos;

            if (pNode==null)
            {
                // The position is the list node itself; a null position throws here before any
                // write.
                PageMaster.Module1.AfxThrowInvalidArgException();
            }
            *((void** )((int)pNode + 8)) = newElement;

        }

        public static unsafe int ProgressCtrl_StepIt(CProgressCtrl* progress)
        {
            int iResult;

            iResult = PageMaster.Module1.SendMessage((HWND__*)*((void**)((int)progress + 32)), 1029, 0, 0);

            return iResult;
        }

        public static unsafe int ProgressCtrl_SetStep(CProgressCtrl *progress,int nStep)
        {
            return PageMaster.Module1.SendMessage((HWND__*)*((void**)((int)progress + 32)), 1028, (uint)nStep, 0);
        }

        public static unsafe void ProgressCtrl_SetRange(CProgressCtrl* progress,short nLower,short nUpper)
        {
            // Each bound is cast to ushort before packing, so a negative bound keeps 16 bits
            // instead of sign-extending over the upper word. Lower 0 with upper 100 packs to
            // 6553600, and lower -1 puts 65535 in the low word.
            PageMaster.Module1.SendMessage((HWND__*)*((void **)((int)progress + 32)), 1025, 0, (int)((uint)(ushort)nLower | (uint)(ushort)nUpper << 16));
        }

        public static unsafe IClassFactory *ClassFactory_Construct(IClassFactory *factory)
        {
            // Runs the IUnknown base construction on the same object and returns it for chaining.
            PageMaster.Module1.IUnknown_Construct((IUnknown*)factory);

            return factory;
        }

        public static unsafe PageMaster.AFX_MSGMAP *App_GetMessageMap(PageMaster.CPageMasterApp *app)
        {
            return PageMaster.Module1.App_GetThisMessageMap();
        }

        /// <summary>
        /// Same destroy-then-maybe-free pattern as ServiceProvider_Delete. The pointer is returned
        /// even when its memory was freed, so it must not be dereferenced then.
        /// </summary>
        public static unsafe void *CallThread_Delete(PageMaster.CallThread *callThread,System.UInt32 flags)
        {
            System.IntPtr result;

            PageMaster.Module1.CallThread_Destruct(callThread);

            if ((flags & 1) != 0)
            {
                PageMaster.Module1.delete(callThread);
            }

            result = (IntPtr)((void*)callThread);

            return (void *)result;
        }

        /// <summary>
        /// LogFile_Destruct runs in every case; memory is freed only when bit 0 of flags is set.
        /// </summary>
        public static unsafe void *LogFile_Delete(PageMaster.CLogFile *logFile,System.UInt32 flags)
        {
            System.IntPtr result;

            PageMaster.Module1.LogFile_Destruct(logFile);

            if ((flags & 1) != 0)
            {
                PageMaster.Module1.delete(logFile);
            }

            result = (IntPtr)((void*)logFile);

            return (void *)result;
        }

        public static unsafe void App_OnAppExit(PageMaster.CPageMasterApp *app)
        {
            // PostMessageA queues the message and returns without waiting, so the main window
            // handles it after the current handler finishes.
            PageMaster.Module1.PostMessageA(PageMaster.Module1.g_hMainWindow, 274, 61536, 0);
        }

        public static unsafe void App_LogEvent(CPageMasterApp* app,System.Diagnostics.EventLogEntryType  eventType, System.UInt32 event_id, params string[] asInsertStrings)
        {
            // The event source is registered under the Application log on first use. The event is
            // then written with category 0, the given type and id, and the insert strings.
            if(!System.Diagnostics.EventLog.SourceExists("PageMaster"))
            System.Diagnostics.EventLog.CreateEventSource("PageMaster", "Application");


            // log an event in the event viewer


            System.Diagnostics.EventLog.WriteEvent("PageMaster", new System.Diagnostics.EventInstance(event_id, 0, eventType), asInsertStrings);


        }

        public static unsafe int App_WriteRegistryValue(CPageMasterApp* app, int bAllUsers, System.SByte* pSubKey, System.SByte *pValueName, System.SByte *pValue)
        {
            int iRet;

            // A nonzero bAllUsers picks the App_OpenMachineKey/App_WriteMachineValue pair, and zero picks App_OpenUserKey/App_WriteUserValue. In each pair the
            // first call takes the key and value name and the second writes the value, whose
            // result is returned.
            if (bAllUsers != 0)
            {
                PageMaster.Module1.App_OpenMachineKey(app, pSubKey, pValueName);
                iRet = PageMaster.Module1.App_WriteMachineValue(app, pSubKey, pValueName, pValue);
            }
            else
            {
                PageMaster.Module1.App_OpenUserKey(app, pSubKey, pValueName);
                iRet = PageMaster.Module1.App_WriteUserValue(app, pSubKey, pValueName, pValue);
            }

            return iRet;
        }

        /// <summary>
        /// Copies the first pointer-size word of cp into b, calls fxf on b, and returns b.
        /// </summary>
        public static unsafe PageMaster.iv *fwz(PageMaster.iv *b, PageMaster.iv *cp)
        {
            PageMaster.iv *result;

            *((void** )b) = *((void **)cp);

            fxf(b);

            result = (iv* )b;

            return result;
        }

        public static unsafe _GUID *GetApplicationGuid()
        {
            return PageMaster.Module1.UuidOfApplication();
        }

        /// <summary>
        /// The four state hooks have empty bodies and OnWorkspaceIdle returns 0, so no workspace
        /// state is loaded or saved through them.
        /// </summary>
        public static unsafe void WinAppEx_PreLoadState(PageMaster.CWinAppEx *app)
        {

        }

        public static unsafe void WinAppEx_LoadCustomState(PageMaster.CWinAppEx* app)
        {

        }

        public static unsafe void WinAppEx_PreSaveState(PageMaster.CWinAppEx *app)
        {

        }

        public static unsafe void WinAppEx_SaveCustomState(CWinAppEx* app)
        {

        }

        public static unsafe int WinAppEx_OnWorkspaceIdle(CWinAppEx* app, CWnd* pWnd)
        {
            return 0;
        }

        public static unsafe HICON__ *Wnd_SetIcon(CWnd *window,HICON__ *hIcon,int bBigIcon)
        {
            HICON__ *result;

            // The icon handle goes in lParam and bBigIcon in wParam, and SendMessage's result is
            // reinterpreted as an icon handle.
            result = (HICON__*)PageMaster.Module1.SendMessage((HWND__*)*((void **)((int)window + 32)), 128, (uint)bBigIcon, (int)hIcon);
            return result;
        }

        public static unsafe int Wnd_IsIconic(CWnd *window)
        {
            // Passes the handle at offset 32 to IsIconic; a nonzero result means the window is
            // minimised.
            return PageMaster.Module1.IsIconic(*((void **)((int)window + 32)));
        }

        public static unsafe CWnd *Wnd_GetLastActivePopup(CWnd *window)
        {
            // GetLastActivePopup can return the window's own handle when it has no active popup,
            // and whichever handle comes back is wrapped by CWnd_FromHandle.
            return PageMaster.Module1.CWnd_FromHandle(PageMaster.Module1.GetLastActivePopup(*((void **)((int)window + 32))));
        }

        public static unsafe CWnd *Wnd_FindWindow(System.SByte *lpszClassName, System.SByte *lpszWindowName)
        {
            // FindWindowA treats a null name as matching any value. A failed search passes a null
            // handle on to CWnd_FromHandle.
            return PageMaster.Module1.CWnd_FromHandle(PageMaster.Module1.FindWindowA(lpszClassName, lpszWindowName));
        }

        public static unsafe void PDMList_RemoveAll(CPDMList *list)
        {
            void *deleted;

            CMessage *pMessage;
            // Removes from the head until the list reports empty. Each non-null message is passed
            // to Message_Destroy with flag 1, null entries are simply dropped, and the destroy
            // result is not used.
            while (PageMaster.Module1.IsPtrListEmpty((CPtrList*)list) == 0)
            {
                CMessage* msg = (CMessage*)PageMaster.Module1.CPtrList_RemoveHead((CPtrList*)list);
                pMessage = msg;

                if (pMessage != null)
                {
                    deleted = PageMaster.Module1.Message_Destroy(pMessage, 1);
                }
                else
                {
                    deleted = null;
                }
            }
        }

        public static unsafe void PDMList_RemoveMessage(CPDMList *list, CMessage *pMessage)
        {

            CMessage *msg;
            __POSITION *position;
            void *deleted;

            // A message not found in the list is left untouched. A found one is removed and then
            // destroyed, so pMessage must not be used after this call in that case.
            position = PageMaster.Module1.CPtrList_Find((CPtrList*)list, pMessage, 0);
            
            if(position != null)
            {

                PageMaster.Module1.CPtrList_RemoveAt((CPtrList*)list, position);

                msg = pMessage;
                if (msg != null)
                {
                    deleted = PageMaster.Module1.Message_Destroy(msg, 1);
                }
                else
                {
                    deleted = null;
                }
            }
        }

        public static unsafe void PMEXServiceList_RemoveService(CPMEXServiceList *serviceList, ServicelistStru *entry)
        {
            __POSITION *position;
            ATL.CStringT *text;

            // The entry is removed from the list if present. The rest of the method runs whether
            // or not it was found: the string pointers at offsets 8 through 36 are deleted when
            // non-null, and the entry is freed.
            position= PageMaster.Module1.CPtrList_Find((CPtrList*)serviceList, entry, 0);

            if (position != null)
            {
                PageMaster.Module1.CPtrList_RemoveAt((CPtrList*)serviceList, position);
            }

            // The int at offset 32 of the list drops to a removed id that is at least 1 and
            // smaller than it. With that int at 5, removing id 3 sets 3, while id 7 or id 0 leaves
            // 5.
            if( entry->service_id >= 1 && entry->service_id < *((int *)((int)serviceList + 32)))
            {
                *((int*)((int)serviceList + 32)) = entry->service_id;
            }

            text = *((ATL.CStringT **)((int)entry + 8));

            if (text != null)
            {
                PageMaster.Module1.DeleteString(text, 1);
            }

            text = *((ATL.CStringT** )((int)entry + 12));
            if (text != null)
            {
             PageMaster.Module1.DeleteString(text, 1);
            }

            text = *((ATL.CStringT** )((int)entry + 16));
            if (text != null)
            {
               PageMaster.Module1.DeleteString(text, 1);
            }

            text = *((ATL.CStringT** )((int)entry + 20));
            if (text != null)
            {
                PageMaster.Module1.DeleteString(text, 1);
            }

            text = *((ATL.CStringT** )((int)entry + 24));

            if (text != null)
            {
                PageMaster.Module1.DeleteString(text, 1);
            }

            text = *((ATL.CStringT** )((int)entry + 28));

            if (text != null)
            {
                PageMaster.Module1.DeleteString(text, 1);
            }

            text = *((ATL.CStringT** )((int)entry + 32));

            if (text != null)
            {
                PageMaster.Module1.DeleteString(text, 1);
            }

            text = *((ATL.CStringT** )((int)entry + 36));

            if (text != null)
            {
                PageMaster.Module1.DeleteString(text, 1);
            }

            // entry must not be used after this call.
            PageMaster.Module1.free(entry);

        }
    }
}

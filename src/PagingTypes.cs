// The program's call list, call thread, modems, paging engines and log file, sized for their offsets.
//   CallList (a CPtrList of CallStru*, head +4 tail +8 count +12): +56 CLogFile*, +60 lock flag, +64 pages a device may take (0: no limit).
//   CallThread (a CallList): +76 running, +80 stop asked, +84 retries of a failed call, +108 paused, +112 MessageList*, +116 CModemList*.
//   CallStru: +0 queue report, +4 CDevice*, +8 final part, +12 message id, +16 phone, +20 retries made, +36 pin, +40 password,
//     +44 text, +48 longest text (0: any); the strings are the call's own copies.
//   MessageQueueStru: +0 message id, +4 CDevice*, +8 pin, +12 phone, +16 password, +20 longest text, +24 CString* text, +28 CString* numeric text.
//   CModemList (a CPtrList of modem handles): +32 tries left of the call being dialled.
//   CLogFile: +4 busy flag, +8 server name (CString), +12 file path.
//   An engine: +0 status (the last reply code), +36 connection handle (-1: closed). SNPP: +336 retry limit, +340 server port,
//     +344 server address (CString), +352 server name (CString), +356 CLogFile*. WCTP: +48 retry limit, +52 gateway port,
//     +56 gateway address (CString).
//   CServiceProvider: +0 name (CString).
using System.Runtime.InteropServices;

namespace PageMaster;

[StructLayout(LayoutKind.Sequential, Size = 16)] internal unsafe struct CLogFile { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CMessageProcessor { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal unsafe struct CModemList { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineSMPP { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineSMTP { }
[StructLayout(LayoutKind.Sequential, Size = 360)] internal unsafe struct CPageEngineSNPP { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineTAP { }
[StructLayout(LayoutKind.Sequential, Size = 60)] internal unsafe struct CPageEngineWCTP { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal unsafe struct CServiceProvider { }
[StructLayout(LayoutKind.Sequential, Size = 68)] internal unsafe struct CallList { }
[StructLayout(LayoutKind.Sequential, Size = 52)] internal unsafe struct CallStru { }
[StructLayout(LayoutKind.Sequential, Size = 120)] internal unsafe struct CallThread { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal unsafe struct MessageQueueStru { }

// The program's call list, call thread, modems, paging engines and log file, sized for their offsets.
using System.Runtime.InteropServices;

namespace PageMaster;

[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CLogFile { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal unsafe struct CMessageProcessor { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CModemList { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineSMPP { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineSMTP { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineSNPP { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineTAP { }
[StructLayout(LayoutKind.Sequential, Size = 256)] internal unsafe struct CPageEngineWCTP { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal unsafe struct CServiceProvider { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal unsafe struct CallList { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal unsafe struct CallStru { }
[StructLayout(LayoutKind.Sequential, Size = 128)] internal unsafe struct CallThread { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal unsafe struct MessageQueueStru { }

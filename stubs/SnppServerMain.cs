// The start of the stand-in SNPP server (stubs/SnppServer.cs), built alone by stubs/SnppServer.csproj:
// SnppServer.exe PORT PIN... serves on 127.0.0.1:PORT and prints each page it accepts or refuses.
#if SNPP_SERVER_MAIN
using System.Linq;

namespace PageMaster;

internal static class SnppServerMain
{
    private static void Main(string[] args)
    {
        SnppServer.RunSnppServer(int.Parse(args[0]), args.Skip(1).ToArray());
    }
}
#endif

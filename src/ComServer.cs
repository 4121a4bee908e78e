namespace PageMaster;

// The program's own COM server pieces: the server lock count, the teardown of the client object and
// of its class factory, and the application's GUID.
internal partial class Module1
{
    /// <summary>Locks taken through IClassFactory::LockServer.</summary>
    internal static int g_cServerLocks;

    private static readonly unsafe _GUID* s_applicationGuid = NewGuid("15B62B19-A2B0-4E61-AC86-1D034F36CC4D");

    /// <summary>
    /// CPMClient's destructor. The client owns nothing beyond its reference count at +4, which has
    /// reached zero when it runs.
    /// </summary>
    internal static unsafe void DestructClient(CPMClient* client)
    {
    }

    /// <summary>CFactoryClient's destructor: the factory, too, owns only its reference count.</summary>
    internal static unsafe void DestructFactory(CFactoryClient* factory)
    {
    }

    /// <summary>The application's GUID, one fixed value for the life of the process.</summary>
    internal static unsafe _GUID* UuidOfApplication() => s_applicationGuid;
}

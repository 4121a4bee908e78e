namespace PageMaster;

internal partial class Module1
{
    /// <summary>The program's start: the module loads as the C++/CLI runtime loads it.</summary>
    internal static unsafe int Main(string[] args)
    {
        d.LanguageSupport languageSupport;
        ConstructLanguageSupport(&languageSupport);
        InitializeLanguageSupport(&languageSupport);
        return 0;
    }
}

// Stand-in for the ads SDK's manager: it holds whether it was set up; no ad is ever on offer.
public static class AdManager
{
    public static bool IsStaticInitialized { get; private set; }
    public static bool IsInitialized { get; private set; }

    public static void InitStatic()
    {
        IsStaticInitialized = true;
    }

    public static void Init()
    {
        IsInitialized = true;
    }
}

// Stand-in for the native utilities plug-in (activity spinner): it holds whether the spinner is shown.
public static class EtceteraWrapper
{
    public static bool IsActivityViewShown { get; private set; }

    public static void ShowActivityView()
    {
        IsActivityViewShown = true;
    }

    public static void HideActivityView()
    {
        IsActivityViewShown = false;
    }
}

// Stand-ins for the plug-in manager's data types that the game's declarations name.
public enum PMGameState
{
    main_menu,
    gameplay,
    store
}

public enum PMDeviceType
{
    Unknown
}

public enum PMFunctionality
{
}

public enum PMFBSite
{
}

public enum PMCalendarUnit
{
}

public enum PMVideoAvailability
{
}

public class PMCrossPromoApplication
{
}

public class PMPush
{
}

public class PMFacebookInfo
{
}

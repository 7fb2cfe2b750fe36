// Stand-in for the consent SDK's manager (GDPR consent and the user's region). The service that
// locates the user is not reached, so no region is known and the user is not taken to be in the EU.
public class ConsentManager
{
    private static ConsentManager instance;

    public static ConsentManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ConsentManager();
            return instance;
        }
    }

    /// <summary>Whether the user is in the EU, where consent is asked before ads.</summary>
    public bool IsUE()
    {
        return false;
    }
}

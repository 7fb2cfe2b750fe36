namespace IAP
{
    /// <summary>
    /// The items the game itself keeps for the player, apart from the store's products. The scenes
    /// name them on the commands that use them; no script names one.
    /// </summary>
    public enum GameItemID
    {
    }
}

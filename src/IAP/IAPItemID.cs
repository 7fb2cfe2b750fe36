namespace IAP
{
    /// <summary>
    /// The store's product ids; the names are the ids the store knows them by.
    /// </summary>
    public enum IAPItemID
    {
        iap_level_Kids,
        iap_level_Fun,
        iap_level_Baby,
        iap_level_all,
        iap_deluxe,
        iap_unlimited_chances,
        iap_more_time,
        iap_skip_level
    }
}

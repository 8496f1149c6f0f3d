namespace Pet
{
    /// <summary>
    /// Names of the events that are built from a type; the name is the enum's name.
    /// </summary>
    public enum AnalitycsEventType
    {
        ShopItemBuy
    }
}

namespace TalviRa.Messages.Enumerations
{
    /// <summary>
    /// The key an envelope is addressed with. 0 to 99 are the server's keys (see
    /// MessageFactory.IsForServer); every other key is 100 or more.
    /// </summary>
    public enum KeyID : ushort
    {
        KEY_ID_NONE = 0,
        NotAvailable = KEY_ID_NONE,
        Public = 100,
        AdminApp = 101,
        Duo = 102,
    }
}

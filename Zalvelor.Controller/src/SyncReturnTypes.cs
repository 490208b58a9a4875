namespace Zalvelor.Controller
{
    // Do not change name and value of these fields
    public enum SyncReturnType
    {
        /// <summary>
        /// Names and values must stay fixed; the order sets the numeric values.
        /// </summary>
        Success,
        InvalidUserNamePassword,
        CanceledByUser,
        Error
    }
    
    // Do not change name and value of these fields
    public enum SyncType
    {
        /// <summary>
        /// Names and values must stay fixed; new members go at the end.
        /// </summary>
        Syncml, Outlook, Gmail, Yahoo, Plaxo, MemoToo
    }
}

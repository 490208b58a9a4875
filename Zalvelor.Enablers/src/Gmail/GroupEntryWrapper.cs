namespace Zalvelor.Enablers.Google
{
    /// <summary>
    /// One Google Contacts group, known to the import by its title.
    /// </summary>
    public class GroupEntryWrapper
    {
        private readonly string title;

        public GroupEntryWrapper(string title)
        {
            this.title = title;
        }

        public string Title
        {
            get { return title; }
        }
    }
}

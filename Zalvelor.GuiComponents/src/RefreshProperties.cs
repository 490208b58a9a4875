namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Pass additional wizard properties for contaol when showing.
    /// </summary>
    public class RefreshProperties
    {
        /// <summary>
        /// Refresh as if it is the first page.
        /// </summary>
        public bool IsFirst;

        /// <summary>
        /// Refresh as if it is the last page.
        /// </summary>
        public bool IsLast;

        /// <summary>
        /// Enable Next button.
        /// </summary>
        public bool IsNextEnabled;

        /// <summary>
        /// Enable Back button.
        /// </summary>
        public bool IsBackEnabled;

        /// <summary>
        /// Enable Quit button.
        /// </summary>
        public bool IsQuitEnabled;

        /// <summary>
        /// Sets title.
        /// </summary>
        public string Title;

        /// <summary>
        /// Image on wizard.
        /// </summary>
        public bool IsImageVisible;
    }
}

using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// GUI that provides username and pasword for Plaxo sync.
    /// </summary>
    public class UserNamePasswordPlaxo : UserNamePassword, IPlaxoConnectionProperties
    {
        public UserNamePasswordPlaxo(IBackgroundJobController backgroundJobController, ISyncControllerFactory syncControllerFactory,
            ISourceSpecificsContainer sourceSpecificsContainer)
            : base(backgroundJobController, syncControllerFactory, sourceSpecificsContainer[SourceType.Plaxo])
        {
            UserNameCaption = "Plaxo username";
        }

        public override string Title
        {
            get { return IsEditMode ? "Edit Plaxo source" : "Create new Plaxo source"; }
        }
    }
}

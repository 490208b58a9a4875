using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents.GuiForms
{
    /// <summary>
    /// GUI that provides username and pasword for MemoToo sync.
    /// </summary>
    public class UserNamePasswordMemoToo : UserNamePassword, IMemoTooConnectionProperties
    {
        public UserNamePasswordMemoToo(IBackgroundJobController backgroundJobController, ISyncControllerFactory syncControllerFactory,
            ISourceSpecificsContainer sourceSpecificsContainer)
            : base(backgroundJobController, syncControllerFactory, sourceSpecificsContainer[SourceType.MemoToo])
        {
            UserNameCaption = "MemoToo login";
        }

        public override string Title
        {
            get { return IsEditMode ? "Edit MemoToo source" : "Create new MemoToo source"; }
        }
    }
}

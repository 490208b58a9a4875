/*
 * Result of a folder peek. By default the name is empty and both flags are false.
 */
namespace Zalvelor.Enablers.Outlook
{
    public class PeakFolderReturn
    {
        public string FolderName = string.Empty;

        public bool WasSelected = false;

        public bool IsCorrectType = false;
    }
}

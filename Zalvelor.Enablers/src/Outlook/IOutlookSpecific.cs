/*
 * Contract for peeking at a folder and reading the contacts under a folder path.
 */
using System.Collections.Generic;

namespace Zalvelor.Enablers.Outlook
{
    public interface IOutlookSpecific
    {
        PeakFolderReturn PeekFolder();

        List<OutlookContact> GetContacts(string folderPath);
    }
}

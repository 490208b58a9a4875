/*
 * Shell-level helpers: opening URLs, help, the site and the converters page, opening the log, and
 * modal error, yes/no and info message boxes.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents
{
    public interface IShellHelper
    {
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        void OpenUrl(string urlString);
        void OpenUrl(Uri uri);
        void OpenHelp();
        void OpenSite();
        void OpenInternationalConvertersUrl();
        string SiteUrl { get; }
        void OpenLog();
        void ShowErrorMessageBox(string message);
        bool ShowQuestionYesNoMessageBox(string message);
        void ShowInfoMessageBox(string message);
    }
}

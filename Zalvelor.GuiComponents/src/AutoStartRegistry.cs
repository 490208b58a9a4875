/*
 * Autostart is on exactly when the named value exists under the current user's Run key. Reading
 * checks only that the value is present, whatever it holds.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Starts the program with the user's session through the current user's Run entry, with the
    /// autostart argument.
    /// </summary>
    public class AutoStartRegistry : IAutoStart
    {
        private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string ValueName = "Zalvelor";

        public bool Enabled
        {
            get
            {
                // OpenSubKey returns null when the key is missing, which reads as disabled.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKeyPath))
                {
                    return key != null && key.GetValue(ValueName) != null;
                }
            }
            set
            {
                // CreateSubKey opens the key or creates it, so enabling also works on a profile
                // that has no Run key yet.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKeyPath))
                {
                    if (value)
                    {
                        // The executable path is quoted so that spaces in it stay part of the
                        // path, and the autostart argument follows after a space.
                        key.SetValue(ValueName, string.Format(Constants.LogFormatProvider, "\"{0}\" {1}",
                            Application.ExecutablePath, Constants.AutoStartCommandLine));
                    }
                    else
                    {
                        // false suppresses the error when the value is absent, so disabling twice
                        // is harmless.
                        key.DeleteValue(ValueName, false);
                    }
                }
            }
        }
    }
}

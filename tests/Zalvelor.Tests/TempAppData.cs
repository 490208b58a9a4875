using System;
using System.IO;

namespace Zalvelor.Tests
{
    /// <summary>
    /// Points the user's application-data folder (Mono reads XDG_CONFIG_HOME) at a fresh folder for
    /// the whole test process, so that no test touches the user's own files.
    /// </summary>
    internal static class TempAppData
    {
        public static readonly string Folder = Create();

        private static string Create()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Zalvelor.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            return folder;
        }
    }
}

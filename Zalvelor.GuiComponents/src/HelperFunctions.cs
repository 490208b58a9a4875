#region

using System;
using System.Text;
using System.IO;
using Environment = System.Environment;

#endregion


namespace Zalvelor.GuiComponents
{
    public static class HelperFunctions
    {
        /// <summary>
        /// Returns directory of application`s data. 
        /// </summary>
        /// <param name="subdirectory">Subdirectory for getting.</param>
        /// <param name="fileName">Name of file.</param>
        /// <returns></returns>
        public static string GetFileNameInAppDataSubdirectory(string subdirectory, string fileName)
        {
            string dataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string connectionRoot = Path.Combine(dataDirectory, subdirectory);
            // Example: subdirectory "App" and file "s.xml" give "%APPDATA%\App\s.xml".
            return Path.Combine(connectionRoot, fileName);
        }

        /// <summary>
        /// Builds a short eight-character hash from selected characters of a GUID.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GuidToHash(Guid value)
        {
            // Guid.ToString() uses format "D", 36 characters, so indexes 2 to 33 are always in
            // range.
            var valGuid = value.ToString().ToCharArray();
            var sb = new StringBuilder();
            // Index 31 is used twice, so the 8 characters come from only 7 positions. Index 9 is a
            // character right after the first hyphen, not the hyphen itself.
            sb.Append(valGuid[3]).Append(valGuid[31]).Append(valGuid[9]).Append(valGuid[20]).Append(valGuid[2]).Append(valGuid[33]).
                    Append(valGuid[31]).Append(valGuid[17]);
            return sb.ToString();
        }
    }
}

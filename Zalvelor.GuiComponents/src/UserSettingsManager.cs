#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using log4net;
using Zalvelor.Globals;

#endregion


namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Get or saves settings into fileName
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class UserSettingsManager<T> where T : IUserSettings, new()
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly object internalSyncObject = new object();

        public string FilePath { private get; set; }

        public UserSettingsManager(string subdirectory)
        {
            // Reads attribute of type parameter <T> in runtime. 
            // It is supposed that only UserSettingsAttribute is declared on  user-defined settings.
            // So fileName of appropriate settings can be get.
            object[] attributes = typeof(T).GetCustomAttributes(typeof(UserSettingsAttribute), false);
            // The file name comes from the type's UserSettingsAttribute; without one, construction
            // fails.
            if (attributes.Length < 1)
            {
                throw new ZalvelorApplicationException(string.Format(Constants.LogFormatProvider, "No UserSettingsAttribute is found for type {0}", typeof(T)));
            }

            var attribute = (UserSettingsAttribute)attributes[0];
            FilePath = HelperFunctions.GetFileNameInAppDataSubdirectory(subdirectory, attribute.SettingsFileName);
        }

        /// <summary>
        /// Loads user settings from file.
        /// </summary>
        /// <returns>User settings from file or empty settings, if file is not exist, then returns initial settings.</returns>

        public T Load()
        {
            log.DebugFormat("Loading settings from: {0}", FilePath);

            // A missing file yields new T() without logging an error; a corrupt file also yields
            // new T(), with an error logged.
            return !File.Exists(FilePath) ? new T() : LoadSettingsFromFileOrEmptyOnError();
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private T LoadSettingsFromFileOrEmptyOnError()
        {
            T result;
            try
            {
                var xSerializer = new XmlSerializer(typeof(T));
                using (TextReader reader = File.OpenText(FilePath))
                {
                    result = (T)xSerializer.Deserialize(reader);
                    reader.Close();
                }
            }
            catch (Exception exception)
            {
                log.ErrorFormat("An error occurs during loading settings of {0} from {1}. Empty settings will be created instead. Error: {2}", 
                    typeof(T),
                    FilePath,
                    exception);
                result = new T();
            }
            return result;
        }


        /// <summary>
        /// Saves the settings to file.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void Save(T settings)
        {
            log.DebugFormat("Saving settings to: {0}", FilePath);

            var xSerializer = new XmlSerializer(typeof(T));
            // File.CreateText overwrites the whole file. An exception during Serialize can leave
            // it truncated, and the next Load then falls back to defaults.
            using (TextWriter wt = CreateFile())
            {
                xSerializer.Serialize(wt, settings);
                wt.Close();
            }
        }

        /// <summary>
        /// Saves and loads the settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public T SaveAndLoad(T settings)
        {
            Save(settings);
            // Reloading returns what was actually written, or defaults if the file cannot be read
            // back.
            return Load();
        }

        public TextWriter CreateFile()
        {
            string path = Path.GetDirectoryName(FilePath);
            TextWriter result;
            // The lock is static, so it is shared by all managers with the same T, and it covers
            // only directory creation and opening the file, not the write itself.
            lock (internalSyncObject)
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                result = File.CreateText(FilePath);
            }
            return result;
        }
    }
}

using System;
using System.Windows.Forms;
using log4net.Config;
using Zalvelor.Globals;
using Zalvelor.GuiComponents;

namespace Zalvelor
{
    /// <summary>
    /// Starts the program: log4net from App.config, the runtime flags from the arguments, the
    /// container, then the first window.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Start argument that switches to the fake sync configuration and the fake licence.
        /// </summary>
        public const string FakeModeCommandLine = "fake";

        [STAThread]
        public static void Main(string[] args)
        {
            XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var runtimeSettings = new RuntimeSettings
            {
                IsAutoStart = Array.IndexOf(args, Constants.AutoStartCommandLine) >= 0,
                IsInFakeMode = Array.IndexOf(args, FakeModeCommandLine) >= 0,
                IsTrayBarMinimizationSupported = true
            };

            using (var container = WindsorHelper.InitContainer(runtimeSettings))
            {
                var guiHelper = container.Resolve<IGuiHelper>();
                guiHelper.Init();
                guiHelper.OpenFirstWindow();
            }
        }
    }
}

/*
 * Plain holder for three runtime flags: auto start, whether minimizing to the tray bar is
 * supported, and fake mode. Each property reads and writes its own backing field with no checks,
 * and all start false.
 */
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents
{
    public class RuntimeSettings
    {
        private bool isAutoStart;
        private bool isTraybarMinimizationSupported;
        private bool isInFakeMode;

        public bool IsInFakeMode
        {
            get { return isInFakeMode; }
            set { isInFakeMode = value; }
        }

        public bool IsTrayBarMinimizationSupported
        {
            get { return isTraybarMinimizationSupported; }
            set { isTraybarMinimizationSupported = value; }
        }

        public bool IsAutoStart
        {
            get { return isAutoStart; }
            set { isAutoStart = value; }
        }
    }
}

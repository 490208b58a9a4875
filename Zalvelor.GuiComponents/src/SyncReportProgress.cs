/*
 * Carries one sync progress line: its text and the colour the log view shows it in. Both values
 * can be changed after construction.
 */
using System.Drawing;

namespace Zalvelor.GuiComponents
{
    public class SyncReportProgress
    {
        private Color color;
        private string message;

        public SyncReportProgress(Color color, string message)
        {
            this.color = color;
            this.message = message;
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }
}

/*
 * Mirrors the Windows Forms members a controller needs, such as size, location, caption, window
 * state, visibility and dialog result, so that a controller can drive a view through this
 * interface rather than through a concrete form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IViewBase : IBaseControl
    {
        Size Size { get; set; }
        Size MinimumSize { get; set; }
        Point Location { get; set; }
        string Text { get; set; }
        void Close();
        DialogResult ShowDialog();
        FormWindowState WindowState { get; set; }
        bool ShowInTaskbar { get; set; }
        bool Visible { get; set; }
        FormStartPosition StartPosition { get; set; }
        bool Focused { get; }
        void Activate();
        DialogResult DialogResult { get; set; }
    }
}

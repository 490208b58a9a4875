/*
 * Minimal control contract with show, hide and docking, extended by both views and wizard pages.
 */
using System.Windows.Forms;

namespace Zalvelor.GuiComponents
{
    public interface IBaseControl
    {
        void Show();
        void Hide();
        DockStyle Dock { get; set; }
    }
}

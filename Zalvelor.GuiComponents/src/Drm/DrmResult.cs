/*
 * Lists the license outcomes that a license check can report, including an unknown state.
 */
using System.Diagnostics.CodeAnalysis;
using log4net;

namespace Zalvelor.GuiComponents.Drm
{
    public enum DrmResult
    {
        Unknown, Trial, Purchased, SkypeNotRunning
    }
}

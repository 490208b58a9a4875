/*
 * Describes a license service front end: its initialization status and exception, service
 * availability, and per-title license validity and type.
 */
using System;

namespace Zalvelor.GuiComponents.Drm
{
    public interface IDrmComClientFrontEnd
    {
        bool WasSuccessfullyInitialized { get; }

        bool IsServiceAvailable { get; }

        Exception InitializationException { get; }

        bool IsLicenseValid(string titleId);

        int LicenseType(string titleId);
    }
}

/*
 * Wraps a licensing client object that is created in the constructor. If creating it throws, the
 * exception is logged at Debug level and kept, and callers learn the outcome from
 * WasSuccessfullyInitialized and InitializationException. The remaining members forward directly
 * to the client.
 */
using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using log4net;
using lorbeTo;

namespace Zalvelor.GuiComponents.Drm
{
    public class DrmComClientFrontEnd : IDrmComClientFrontEnd
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IDRMClientV2 drmClient;
        private readonly bool wasSuccessfullyInitialized;
        private readonly Exception initializationException;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public DrmComClientFrontEnd()
        {
            // When this fails, drmClient stays null and wasSuccessfullyInitialized stays false.
            // IsServiceAvailable, IsLicenseValid and LicenseType dereference drmClient, so they
            // need a successful initialization first.
            try
            {
                drmClient = new DRMClientV2Class();
                wasSuccessfullyInitialized = true;
            }
            catch (Exception exc)
            {
                initializationException = exc;
				log.Debug("Can not create DRMClientV2. ", initializationException);
            }
        }

        public bool WasSuccessfullyInitialized
        {
            get { return wasSuccessfullyInitialized; }
        }

        public Exception InitializationException
        {
            get { return initializationException; }
        }

        public bool IsServiceAvailable
        {
            get { return drmClient.IsServiceAvailable; }
        }

        public bool IsLicenseValid(string titleId)
        {
            return drmClient.get_IsLicenseValid(titleId);
        }

		public int LicenseType(string titleId)
        {
            return drmClient.get_LicenseType(titleId);
        }

    }
}

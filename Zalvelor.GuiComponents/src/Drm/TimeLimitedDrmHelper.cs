/*
 * Wraps another DRM helper with a trial window. Until the given moment, every license request
 * reports Purchased without asking the wrapped helper; after it, each request is passed through to
 * that helper.
 */
using System;
using System.Reflection;
using log4net;

namespace Zalvelor.GuiComponents.Drm
{
    public class TimeLimitedDrmHelper : IDrmHelper
    {
        #region Logger
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        #endregion
        private readonly IDrmHelper realHelper;
        private readonly
            DateTime dateBeforeValid;

        public TimeLimitedDrmHelper(IDrmHelper realHelper, DateTime dateBeforeValid)
        {
            this.realHelper = realHelper;
            this.dateBeforeValid = dateBeforeValid;
        }

        public IDrmHelper RealHelper
        {
            get { return realHelper; }
        }

        public DateTime DateBeforeValid
        {
            get { return dateBeforeValid; }
        }

        public DrmResult GetLicense()
        {
            log.InfoFormat("TimeLimited DRM is used. Expiration date is: {0}", dateBeforeValid);
            // The comparison uses local time and includes the end point. A date whose time is
            // midnight therefore ends the window at the start of that day.
            if (DateTime.Now <= dateBeforeValid)
            {
                log.Info("Time trial was not expired, return purhcased result ");
                return DrmResult.Purchased;
            }
            else
            {
                return realHelper.GetLicense();
            }
        }
    }
}

using SKYPE4COMLib;

namespace Zalvelor.Skype
{
	public partial class SkypeHelper
	{
		/// <summary>
		/// Each subscribe must be matched by one unsubscribe, or the handlers pile up on the COM
		/// object.
		/// </summary>
		private void SetEvents(bool subscribe)
		{
			var events = (_ISkypeEvents_Event)skype;
			if (subscribe)
			{
				events.AttachmentStatus += AttachmentStatusEvent;
			}
			else
			{
				events.AttachmentStatus -= AttachmentStatusEvent;
			}
		}
	}
}

namespace Zalvelor.Globals
{
	/// <summary>
	/// Class that could be used for cancelling Zalvelor contacts import/export.
	/// </summary>
	public class CancelCheck
	{
		/// <summary>
		/// When this is false, CheckCancel never throws, even after Cancel has been called.
		/// </summary>
		readonly bool useCancelation;
		bool isCanceled;

		/// <summary>
		/// Initializes the <b>Cancel Check</b> object.
		/// </summary>
		/// <param name="useCancelation"><b>True</b> - use cancelation, <b>false</b> - don't use the check.</param>
		public CancelCheck(bool useCancelation)
		{
			this.useCancelation = useCancelation;
		}

		/// <summary>
		/// Change the state so that after the call to <b>CheckCancel</b> a <b>ZalvelorCancelException</b> will be thrown.
		/// </summary>
		public void Cancel()
		{
			// This only records the request. The running import or export stops at its next
			// CheckCancel call, and cancellation cannot be undone.
			isCanceled = true;
		}

		/// <summary>
		/// If during the check the class were canceled a <b>ZalvelorCancelException</b> will be thrown.
		/// </summary>
		public void CheckCancel()
		{
			// Both conditions must hold for the call to throw.
			if (useCancelation && isCanceled)
			{
				// This throws with no message. Callers should tell it apart from other
				// ZalvelorApplicationException errors by its type.
				throw new ZalvelorCancelException();
			}
		}
	}
}

/*
 * Parses the text reply of a Skype command into an error flag, code and description. It throws
 * SkypeReplyException when the reply lacks the expected token layout.
 */
using System;
using Zalvelor.Globals;

namespace Zalvelor.Skype
{
	public class SkypeCommandReply
	{
		private static readonly char[] splitChars = new [] { ' ' };

		private const string ErrorCommandId = "ERROR";

		private bool isError;
		public bool IsError
		{
			get { return isError; }
		}

		private int errorCode;
		public int ErrorCode
		{
			get { return errorCode; }
		}

		private string errorDescription;
		public string ErrorDescription
		{
			get { return errorDescription; }
		}

		public SkypeCommandReply(string skypeApiResponse)
		{
			// At most two parts keeps everything after the first space together, so 'TAG ERROR 31
			// Some text' gives 'TAG' and 'ERROR 31 Some text'.
			var parts = skypeApiResponse.Split(splitChars, 2);

			if (parts.Length != 2)
			{
				throw new SkypeReplyException(string.Format(Constants.LogFormatProvider, "Invalid command response: {0}", skypeApiResponse));		// Error: Valid command e.g.: "USERSTATUS ONLINE"
			}

			// A second part starting with ERROR in any letter case marks an error; other replies
			// leave IsError false and the code and description at their defaults.
			if (parts[1].StartsWith(ErrorCommandId, StringComparison.OrdinalIgnoreCase) )
			{
				isError = true;		// error

				// The four-way split gives prefix, ERROR, code and the rest, so the example yields
				// code 31 and description 'Some text' with its spaces kept; a reply with no
				// description text throws here.
				var errorParts = skypeApiResponse.Split(splitChars, 4);
				if (errorParts.Length != 4)
				{
					throw new SkypeReplyException(string.Format(Constants.LogFormatProvider, "Invalid error command response: {0}", skypeApiResponse)); // Error: ERROR :/:NoError:/:No error)
				}

				if (!int.TryParse(errorParts[2], out errorCode))
				{
					throw new SkypeReplyException(string.Format(Constants.LogFormatProvider, "Invalid error code in response: {0}", skypeApiResponse)); // Error: ERROR :/:NoError:/:No error)
				}

				this.errorDescription = errorParts[3];
			}
		}

		public override string ToString()
		{
			if (IsError)
			{
				return string.Format(Constants.LogFormatProvider, "SkypeCommand reply: ErrorCode=[{0}], ErrorDescription=[{1}]", ErrorCode, ErrorDescription);
			}

            return "TODO: add this functionality to class SkypeCommandReply";
		}
	}
}

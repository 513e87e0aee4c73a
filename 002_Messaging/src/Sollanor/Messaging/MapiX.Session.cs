using System;

namespace Sollanor.Messaging
{
	public partial class MapiX
	{
		public void Logon(string profile, string password, int flags)
		{
		}

		public void Logoff()
		{
		}

		public EmailMessage[] GetEmailMessages(int count)
		{
			return new EmailMessage[0];
		}

		public void Finalize()
		{
		}
	}
}

/*
 * Holds one mail message as plain public fields, with the sender and recipient as nested
 * name-and-address pairs, and ToString shows only the subject.
 */
using System;

namespace Sollanor.Messaging
{
    public class EmailMessage
    {
		// message properties
		public int EntryID;
		/// <summary>
		/// This is an unmanaged pointer, so reading it needs unsafe code.
		/// </summary>
		public unsafe ENTRYID *PtrEntryID;
		public string MsgID;	
		public string Subject;
		public string Body;
		public string HtmlBody;
		public EmailAddress From;
		public EmailAddress To;

		// messages encoding
		public bool Unread;
		public bool HtmlFormat;

        // misc
        public DateTime CreationTime;
        public DateTime ReceivedTime;

        // indicates
        public bool PendingRemoval;

        public override string ToString() {
            // Returns the subject as it is, so the result is null when Subject is unset.
            return(Subject);
        }

        public class EmailAddress
        {
            public string Name; // property PR_DISPLAY_NAME
            public string Address; // property PR_EMAIL_ADDRESS
        }
    }
}

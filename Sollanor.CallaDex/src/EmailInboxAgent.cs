/*
 * Polls a MAPI mailbox on a background thread and raises NewEmailFound for each unread message
 * while a handler is attached. OnStart launches the thread and OnStop aborts it. The thread waits
 * a random delay, then calls Process every Interval seconds for as long as the agent is Running.
 * Each OnProcess logs on, reads the messages and logs off, even when reading throws.
 */
using System;
using System.Threading;
using Sollanor.Messaging;

namespace Sollanor.CallaDex
{
	/// <summary>
	/// Summary description for EmailInboxAgent.
	/// </summary>
	public class EmailInboxAgent : InformationAgent
	{
		private int interval;
		private Thread thread = null;
		public event NewEmail NewEmailFound;

		public EmailInboxAgent()
		{
			interval = 60;
			Name = "Email inbox information source";
		}

		public int Interval
		{
			get
			{
				return interval;
			}
			set
			{
				interval = value;
			}
		}

		public override void OnStart()
		{
			thread = new Thread(new ThreadStart(TimerThread));
			// Polling never keeps the program from ending.
			thread.IsBackground = true;
			thread.Start();
		}

		public override void OnStop()
		{
			if (thread != null)
			{
				thread.Abort();
				thread = null;
			}
		}

		public override void OnProcess()
		{
			Sollanor.Messaging.MapiX mapi = new MapiX();
			mapi.Logon();

			try
			{
				foreach (EmailMessage em in mapi.GetEmailMessages(0))
				{
					if (em.Unread && NewEmailFound != null)
						NewEmailFound(em);
				}
			}
			finally
			{
				mapi.Logoff();
			}
		}

		private void TimerThread()
		{
			while (Running)
			{
				try 
				{
					// Gives a random start offset of just under one Interval. With Interval 60,
					// Next returns 0 to 999, so the sleep is at most 59,940 ms.
					System.Threading.Thread.Sleep(Interval * new Random(DateTime.Now.Second).Next(0, 1000));
					while (Running)
					{
						Process();
						// Interval is in seconds, so it is multiplied by 1000 for Sleep.
						System.Threading.Thread.Sleep(Interval * 1000);
					}
				} 
				catch (ThreadAbortException) 
				{ 
					break; 
				}
			}
		}
	}

	public delegate void NewEmail(EmailMessage em);
}

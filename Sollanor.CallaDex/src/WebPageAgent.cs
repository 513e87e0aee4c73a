/*
 * Polls one URL on a background thread and raises NewWebPageFound when the loaded page body
 * differs from the previous load. OnStart launches TimerThread and hooks the browser's
 * DocumentComplete to OnNavigateOk. Each pass calls Process, and OnProcess navigates the browser
 * to Url. OnNavigateOk compares the body's innerHTML with oldSource, the only state kept between
 * passes, and then stores the new HTML. OnStop aborts the thread and unhooks the handler.
 */
using System;
using System.Threading;
using Sollanor.Internet;
using mshtml;

namespace Sollanor.CallaDex
{
	public class WebPageAgent : InformationAgent
	{
		public event NewWebPage NewWebPageFound;

		/// <summary>
		/// Poll delay in seconds: TimerThread sleeps interval*1000 ms between passes, so the
		/// default 10 waits 10000 ms.
		/// </summary>
		int interval = 10; //default
		public string Url = "";

		Thread thread = null;
		string oldSource;
		WebBrowser browser = new WebBrowser();
		
		public WebPageAgent()
		{
			Name = "Web page information source";
			Start();
		}

		public WebPageAgent(string url)
		{
			Name = "Web page information source";
			Url = url;
			Start();
		}


		override public void OnProcess()
		{
			browser.Navigate(Url);
		}

		/// <summary>
		/// Called on navigation complete for WebBrowser object
		/// Checks if the new WebPage is different from prev one (on this Url) and calls event
		/// </summary>
		void OnNavigateOk()
		{
			if (oldSource!=null)
			{
				if (!browser.Document.body.innerHTML.Equals(oldSource) && NewWebPageFound != null)
				{
					NewWebPageFound(browser.Document);
				}
				
			}
			else if (NewWebPageFound != null) //OldSource = not set at first pass
			{
				NewWebPageFound(browser.Document);
			}

			oldSource = browser.Document.body.innerHTML;

	
		}

		/// <summary>
		/// Gets or sets the interval to poll.
		/// </summary>
		/// <value>The interval.</value>
		public int Interval
		{
			set
			{
				interval = value;
			}
			get
			{
				return interval;
			}

		}


		override public void OnStart()
		{
			thread = new Thread(new ThreadStart(this.TimerThread));
			// Polling never keeps the program from ending.
			thread.IsBackground = true;
			thread.Start();
			browser.DocumentComplete += new WebBrowser.WebBrowserEventHandler(this.OnNavigateOk);
			
		}

		override public void OnStop()
		{
			if (thread != null)
			{
				thread.Abort();
				thread = null;
			}
			browser.DocumentComplete -= new WebBrowser.WebBrowserEventHandler(this.OnNavigateOk);
		}

		/// <summary>
		/// First it sleeps interval times a random 0–999 ms, seeded by the current second; with
		/// interval 10 that is at most 9990 ms. Exceptions from a pass are swallowed so polling
		/// continues, and only a ThreadAbortException leaves the loop.
		/// </summary>
		void TimerThread() 
		{
			// wait a little so more sources tend to
			// be desynced
			Thread.Sleep( (interval)*((new System.Random( System.DateTime.Now.Second )).Next(0, 1000)));
			
			while (Running) 
			{
				try 
				{
					while (Running)
					{
					    try
						{
							
							Process();
						}
						catch
						{
							
						}
						Thread.Sleep(interval*1000);
						
					}
				
				}
				catch (ThreadAbortException)
				{ break; }
			}

		} // end TimerThread





	} //WebPageAgent

	public delegate void NewWebPage(IHTMLDocument2 document);
} //namespace

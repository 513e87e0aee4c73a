using System.Threading;
using mshtml;
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class NavigateHtml : Function
	{
		public string URL;

		public NavigateHtml() : 
			base(typeof(Explorer), typeof(Explorer))
		{ 
		}

		public override void Run()
		{
			NavigateThread();
		}

		private void NavigateThread()
		{
			// Monitor will wait until Lock is released before executing code
			lock(this)
			{
				// Get the input object
				Explorer exp = (Explorer) Input;

				// Subscribe to Document complete event before navigating
				exp.DocumentComplete += new Sollanor.Internet.Explorer.ExplorerEventHandler(OnDocumentComplete);
				exp.NavigateError += new Sollanor.Internet.Explorer.ExplorerEventHandler(OnNavigateError);

				// Initiate navigation
				exp.Navigate(URL);

				// Release lock and wait for lock to pulse
					try
					{
						Monitor.Wait(this);
					}
					catch(System.Threading.SynchronizationLockException)
					{
					}
					catch(System.Threading.ThreadInterruptedException)
					{
					}
			}
		}
		
		private void OnDocumentComplete()
		{
			// Monitor will wait until Lock is released before executing code
			lock(this)
			{
				// Get the input object
				Explorer exp = (Explorer) Input;

				// Unsubscribe from DocumentComplete event
				exp.DocumentComplete -= new Sollanor.Internet.Explorer.ExplorerEventHandler(OnDocumentComplete);
				exp.NavigateError -= new Sollanor.Internet.Explorer.ExplorerEventHandler(OnNavigateError);

				// Pass input to output
				Output = Input;

				// Pulse waiting thread
				Monitor.Pulse(this);
			}
		}
		
		private void OnNavigateError()
		{
			// Monitor will wait until Lock is released before executing code
			lock(this)
			{
				// Get the input object
				Explorer exp = (Explorer) Input;

				// Unsubscribe from DocumentComplete event
				exp.DocumentComplete -= new Sollanor.Internet.Explorer.ExplorerEventHandler(OnDocumentComplete);
				exp.NavigateError -= new Sollanor.Internet.Explorer.ExplorerEventHandler(OnNavigateError);

				// No page, so no output
				Output = null;

				// Pulse waiting thread
				Monitor.Pulse(this);
			}
		}
	}
}

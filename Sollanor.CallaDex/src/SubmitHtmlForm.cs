/*
 * Submits the first form on the Explorer's page whose name equals FormName, or simply the first
 * form when FormName is null, and blocks until the page is reported loaded or a navigation error
 * arrives. TestElement subscribes both handlers, submits, and waits on this object's monitor.
 * Whichever handler fires unsubscribes both and pulses. Only OnFormSubmitted sets Output, passing
 * the Explorer through.
 */
using mshtml;
using Sollanor.Internet;

namespace Sollanor.CallaDex
{
	public class SubmitHtmlForm : Function
	{
		public string FormName = null;

		public SubmitHtmlForm()
		{
			InputType = typeof(Explorer);
			OutputType = typeof(Explorer);
		}

		private bool TestElement(IHTMLElement elem)
		{
			if (elem is IHTMLFormElement)
			{
				IHTMLFormElement form = (IHTMLFormElement) elem;
				if (FormName == null || form.name == FormName)
				{
					Explorer exp = (Explorer) Input;
					exp.DocumentComplete +=
						new Sollanor.Internet.Explorer.ExplorerEventHandler(OnFormSubmitted);
					exp.NavigateError += 
						new Sollanor.Internet.Explorer.ExplorerEventHandler(OnError);
					form.submit();
					// Wait releases the lock taken in Run so a handler can enter. A lock-state or
					// interrupt exception is swallowed, and the scan still ends.
					try
					{
						System.Threading.Monitor.Wait(this);
					}
					catch(System.Threading.SynchronizationLockException)
					{
					}
					catch(System.Threading.ThreadInterruptedException)
					{
					}
					// Returning true stops Run's loop after one form, whether a page loaded or an
					// error came.
					return true;
				}
			}
			return false;
		}

		public override void Run()
		{
			// TestElement waits on the monitor for the submitted page, so the lock is held here.
			lock(this)
			{
				Explorer exp = (Explorer) Input;
				foreach (IHTMLElement elem in exp.Document2.all)
				{
					if (TestElement(elem))
					{
						break;
					}
				}
			}
		}

		private void OnError()
		{
			lock(this)
			{
				Explorer exp = (Explorer) Input;
				// Unsubscribing with a new delegate works because delegates to the same method on
				// the same instance compare equal.
				exp.DocumentComplete -=
					new Sollanor.Internet.Explorer.ExplorerEventHandler(OnFormSubmitted);
				exp.NavigateError -= 
					new Sollanor.Internet.Explorer.ExplorerEventHandler(OnError);
				System.Threading.Monitor.Pulse(this);
			}
		}

		private void OnFormSubmitted()
		{
			lock(this)
			{
				Explorer exp = (Explorer) Input;
				exp.DocumentComplete -=
					new Sollanor.Internet.Explorer.ExplorerEventHandler(OnFormSubmitted);
				exp.NavigateError -= 
					new Sollanor.Internet.Explorer.ExplorerEventHandler(OnError);
				Output = Input;
				System.Threading.Monitor.Pulse(this);
			}
		}
	}
}

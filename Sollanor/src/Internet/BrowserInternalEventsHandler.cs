/*
 * Relays a loaded MSHTML document to an EventHandlerClass and re-raises form-submit, click and
 * input-change notifications as .NET events. Each On method passes its arguments to subscribers
 * and does nothing when none are attached.
 */
using mshtml;
using WebControlVB6;

namespace Sollanor.Internet
{
	public class BrowserInternalEventsHandler
	{
		public delegate void FormSubmitHandler(string formName);
		public delegate void ElementClickHandler(string url);
		public delegate void InputChangeHandler(string inputName, string newText);
		public event FormSubmitHandler FormSubmit;
		public event ElementClickHandler ElementClick;
		public event InputChangeHandler InputChange;
		private EventHandlerClass handler = new EventHandlerClass();

		public BrowserInternalEventsHandler()
		{
			this.handler.ElementClicked += new ElementClickedEventHandler(this.OnElementClick);
			this.handler.FormSubmit += new FormSubmitEventHandler(this.OnFormSubmit);
			this.handler.InputTextChanged += new InputTextChangedEventHandler(this.OnInputChange);
		}

		/// <summary>
		/// Passes the document by reference, as EventHandlerClass.Process takes it.
		/// </summary>
		public void Process(IHTMLDocument doc)
		{
			this.handler.Process(ref doc);
		}

		public void OnFormSubmit(string formName)
		{
			if (FormSubmit!=null)
			{
				FormSubmit(formName);
			}
		}

		public void OnElementClick(string url)
		{
			if (ElementClick != null)
			{
				ElementClick(url);
			}
		}

		public void OnInputChange(string inputName, string newText)
		{
			if (InputChange!=null)
			{
				InputChange(inputName, newText);
			}
		}
	}
}

/*
 * Stand-in for the page event hook (WebControlVB6), which this machine lacks. Process hooks a
 * page of the mshtml stand-in and tells its listeners of each element click (the link's address
 * or the element's name), form submit (the form's name) and input change (name, new text).
 */
using mshtml;

namespace WebControlVB6
{
	public delegate void ElementClickedEventHandler(string elementName);
	public delegate void FormSubmitEventHandler(string formName);
	public delegate void InputTextChangedEventHandler(string inputName, string newText);

	public class EventHandlerClass
	{
		public event ElementClickedEventHandler ElementClicked;
		public event FormSubmitEventHandler FormSubmit;
		public event InputTextChangedEventHandler InputTextChanged;

		public void Process(ref IHTMLDocument doc)
		{
			HTMLDocumentClass page = doc as HTMLDocumentClass;
			if (page == null)
				return;
			page.ElementClicked += new HTMLElementHandler(this.OnClick);
			page.FormSubmitted += new HTMLElementHandler(this.OnSubmit);
			page.InputChanged += new HTMLInputHandler(this.OnInput);
		}

		private void OnClick(IHTMLElement element)
		{
			if (ElementClicked == null)
				return;
			if (element is IHTMLAnchorElement)
				ElementClicked(((IHTMLAnchorElement)element).href);
			else if (element is IHTMLInputElement)
				ElementClicked(((IHTMLInputElement)element).name);
			else
				ElementClicked(element.tagName);
		}

		private void OnSubmit(IHTMLElement form)
		{
			if (FormSubmit != null)
				FormSubmit(((IHTMLFormElement)form).name);
		}

		private void OnInput(IHTMLInputElement input, string newText)
		{
			if (InputTextChanged != null)
				InputTextChanged(input.name, newText);
		}
	}
}

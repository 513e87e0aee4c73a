/*
 * Hands each loaded document, by reference, to an EventHandlerClass. Its callbacks take element,
 * form or input names and new text, and each becomes the step that does it again, kept in order
 * in Functions.
 */
using mshtml;
using WebControlVB6;

namespace Sollanor.CallaDex
{
	public class InternetRecorder
	{
		private EventHandlerClass eventHandler = new EventHandlerClass();
		public FunctionCollection Functions = new FunctionCollection();

		public InternetRecorder()
		{
			this.eventHandler.ElementClicked += new ElementClickedEventHandler(this.OnElementClicked);
			this.eventHandler.FormSubmit += new FormSubmitEventHandler(this.OnFormSubmit);
			this.eventHandler.InputTextChanged += new InputTextChangedEventHandler(this.OnInputTextChanged);
		}

		public void Process(IHTMLDocument doc)
		{
			this.eventHandler.Process(ref doc);
		}

		private void OnElementClicked(string elementName)
		{
			FollowHtmlLink step = new FollowHtmlLink();
			step.LinkText = elementName;
			this.Functions.Add(step);
		}

		private void OnFormSubmit(string formName)
		{
			SubmitHtmlForm step = new SubmitHtmlForm();
			step.FormName = formName;
			this.Functions.Add(step);
		}

		private void OnInputTextChanged(string inputName, string newText)
		{
			FillHtmlInput step = new FillHtmlInput();
			step.InputName = inputName;
			step.NewText = newText;
			this.Functions.Add(step);
		}
	}
}

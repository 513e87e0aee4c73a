/*
 * Hands each loaded document, by reference, to an EventHandlerClass. Its callbacks take element,
 * form or input names and new text.
 */
using mshtml;
using WebControlVB6;

namespace Sollanor.CallaDex
{
	public class InternetRecorder
	{
		private EventHandlerClass eventHandler;

		public void Process(IHTMLDocument doc)
		{
			this.eventHandler.Process(ref doc);
		}

		private void OnElementClicked(string elementName)
		{

		}

		private void OnFormSubmit(string formName)
		{
		
		}

		private void OnInputTextChanged(string inputName, string newText)
		{
			
		}
	}
}

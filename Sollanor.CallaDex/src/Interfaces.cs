/*
 * Declares empty InformationSource subclasses for data sources to harvest, plus an empty
 * Interfaces class; none of them adds fields or behavior.
 */
using System.Security.Cryptography;


namespace Sollanor.CallaDex
{
// data source to harvest
public class WebSite : InformationSource
{
	public WebSite() {}
	
}

public class EmailInbox2 : InformationSource
{
	public EmailInbox2(){}
}


public class WebPage2 : InformationSource
{
	public WebPage2(){}
}
	public class Interfaces
	{
		public Interfaces()
		{
		}
	}
}

namespace Sollanor.CallaDex.Web
{
	public delegate void Acted();

	/// <summary>
	/// Acts on the page of an embedded browser and tells when it is done.
	/// </summary>
	public interface IWebAgent
	{
		event Acted Acted;
		void Act(Sollanor.Internet.WebBrowser browser);
	}
}

/*
 * Stand-in for Microsoft's MSHTML page model (mshtml), which this machine lacks. A page is parsed
 * with HtmlAgilityPack, and each element answers the interfaces that follow its tag. Clicks,
 * submits and input changes are told to the document's listeners, so that a browser stand-in can
 * load the new page and a recorder can hear them.
 */
using System;
using System.Collections;
using System.Text;
using HtmlAgilityPack;

namespace mshtml
{
	public interface IHTMLDocument
	{
	}

	public interface IHTMLDocument2 : IHTMLDocument
	{
		IHTMLElementCollection all { get; }
		IHTMLElement body { get; }
		string url { get; }
		void write(params object[] psarray);
		void close();
	}

	public interface IHTMLDocument3
	{
	}

	public interface HTMLDocument : IHTMLDocument2, IHTMLDocument3
	{
	}

	public interface IHTMLElement
	{
		string innerText { get; set; }
		string innerHTML { get; set; }
		/// <summary>
		/// MSHTML also lets outerHTML be set, which replaces the element; this stub only reads it.
		/// </summary>
		string outerHTML { get; }
		string tagName { get; }
		object children { get; }
		object all { get; }
		void click();
	}

	public interface IHTMLDOMNode
	{
		IHTMLDOMNode removeNode(bool fDeep);
	}

	public interface IHTMLElementCollection : IEnumerable
	{
		int length { get; }
		object tags(object tagName);
	}

	public interface IHTMLAnchorElement
	{
		string href { get; }
	}

	public interface IHTMLInputElement
	{
		string name { get; }
		string type { get; }
		string value { get; set; }
	}

	public interface IHTMLFormElement
	{
		string name { get; }
		void submit();
	}

	public interface IHTMLHtmlElement {}
	public interface IHTMLHeadElement {}
	public interface IHTMLBodyElement {}
	public interface IHTMLTable {}
	public interface IHTMLTableRow {}
	public interface IHTMLFrameElement {}

	public delegate void HTMLNavigateHandler(string url, string postData);
	public delegate void HTMLElementHandler(IHTMLElement element);
	public delegate void HTMLInputHandler(IHTMLInputElement input, string newText);

	public class HTMLDocumentClass : HTMLDocument
	{
		private StringBuilder written = new StringBuilder();
		private HtmlDocument html = new HtmlDocument();
		private Hashtable wrappers = new Hashtable();
		private string address = "about:blank";

		/// <summary>A link was clicked or a form submitted: the browser loads this page.</summary>
		public event HTMLNavigateHandler NavigateRequested;
		public event HTMLElementHandler ElementClicked;
		public event HTMLElementHandler FormSubmitted;
		public event HTMLInputHandler InputChanged;

		public HTMLDocumentClass()
		{
			html.LoadHtml("<html><head></head><body></body></html>");
		}

		/// <summary>Builds the page model of a page loaded from the given address.</summary>
		public HTMLDocumentClass(string source, string url)
		{
			address = url;
			Load(source);
		}

		private void Load(string source)
		{
			html = new HtmlDocument();
			html.LoadHtml(source);
			wrappers.Clear();
			HtmlNode root = html.DocumentNode.SelectSingleNode("//html");
			if (root == null)
			{
				root = HtmlNode.CreateNode("<html></html>");
				foreach (HtmlNode child in Snapshot(html.DocumentNode.ChildNodes))
				{
					child.Remove();
					root.AppendChild(child);
				}
				html.DocumentNode.AppendChild(root);
			}
			if (root.SelectSingleNode("head") == null)
				root.PrependChild(html.CreateElement("head"));
			if (root.SelectSingleNode("body") == null)
			{
				HtmlNode newBody = html.CreateElement("body");
				foreach (HtmlNode child in Snapshot(root.ChildNodes))
				{
					if (child.Name != "head")
					{
						child.Remove();
						newBody.AppendChild(child);
					}
				}
				root.AppendChild(newBody);
			}
		}

		/// <summary>A copy of the child list, to move the children while going through them.</summary>
		internal static ArrayList Snapshot(HtmlNodeCollection nodes)
		{
			ArrayList copy = new ArrayList();
			foreach (HtmlNode n in nodes)
				copy.Add(n);
			return copy;
		}

		public IHTMLElementCollection all
		{
			get { return new HTMLElementCollection(this, html.DocumentNode.Descendants()); }
		}

		public IHTMLElement body
		{
			get { return Wrap(html.DocumentNode.SelectSingleNode("//body")); }
		}

		public string url
		{
			get { return address; }
		}

		public void write(params object[] psarray)
		{
			foreach (object o in psarray)
				written.Append(o);
		}

		public void close()
		{
			Load(written.ToString());
			written = new StringBuilder();
		}

		/// <summary>The element object of a node; the same node always gives the same object.</summary>
		internal HTMLElement Wrap(HtmlNode node)
		{
			if (node == null)
				return null;
			HTMLElement e = (HTMLElement)wrappers[node];
			if (e == null)
			{
				switch (node.Name)
				{
					case "a": e = new HTMLAnchorElement(this, node); break;
					case "input": e = new HTMLInputElement(this, node); break;
					case "form": e = new HTMLFormElement(this, node); break;
					case "html": e = new HTMLHtmlElement(this, node); break;
					case "head": e = new HTMLHeadElement(this, node); break;
					case "body": e = new HTMLBodyElement(this, node); break;
					case "table": e = new HTMLTable(this, node); break;
					case "tr": e = new HTMLTableRow(this, node); break;
					case "frame": case "iframe": e = new HTMLFrameElement(this, node); break;
					default: e = new HTMLElement(this, node); break;
				}
				wrappers[node] = e;
			}
			return e;
		}

		internal string Resolve(string link)
		{
			try
			{
				return new Uri(new Uri(address), link).ToString();
			}
			catch (UriFormatException)
			{
				return link;
			}
		}

		internal void OnClick(HTMLElement element)
		{
			if (ElementClicked != null)
				ElementClicked(element);
		}

		internal void OnSubmit(HTMLFormElement form, string target, string postData)
		{
			if (FormSubmitted != null)
				FormSubmitted(form);
			Navigate(target, postData);
		}

		internal void OnInput(HTMLInputElement input, string newText)
		{
			if (InputChanged != null)
				InputChanged(input, newText);
		}

		internal void Navigate(string target, string postData)
		{
			if (NavigateRequested != null)
				NavigateRequested(target, postData);
		}
	}

	/// <summary>
	/// Each collection is a copy of the elements taken when it is made, so later additions or
	/// removals do not show in it, unlike MSHTML, whose collections are live.
	/// </summary>
	public class HTMLElementCollection : IHTMLElementCollection
	{
		private ArrayList elements = new ArrayList();

		internal HTMLElementCollection(HTMLDocumentClass doc, IEnumerable nodes)
		{
			foreach (HtmlNode node in nodes)
				if (node.NodeType == HtmlNodeType.Element)
					elements.Add(doc.Wrap(node));
		}

		private HTMLElementCollection(ArrayList elements)
		{
			this.elements = elements;
		}

		public int length
		{
			get { return elements.Count; }
		}

		public object tags(object tagName)
		{
			ArrayList found = new ArrayList();
			foreach (HTMLElement e in elements)
				if (String.Compare(e.tagName, tagName.ToString(), true) == 0)
					found.Add(e);
			return new HTMLElementCollection(found);
		}

		public IEnumerator GetEnumerator()
		{
			return elements.GetEnumerator();
		}
	}

	public class HTMLElement : IHTMLElement, IHTMLDOMNode
	{
		internal HTMLDocumentClass doc;
		internal HtmlNode node;

		private static readonly string[] blocks = {"address", "blockquote", "body", "center", "dd", "div", "dl", "dt", "form",
			"h1", "h2", "h3", "h4", "h5", "h6", "hr", "html", "li", "ol", "p", "pre", "table", "title", "tr", "ul"};

		internal HTMLElement(HTMLDocumentClass doc, HtmlNode node)
		{
			this.doc = doc;
			this.node = node;
		}

		internal string Attribute(string name)
		{
			return node.GetAttributeValue(name, null);
		}

		/// <summary>The text as the page shows it: a block element or a br ends its line.</summary>
		public string innerText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				AppendText(node, sb);
				StringBuilder text = new StringBuilder();
				foreach (string line in sb.ToString().Split('\n'))
				{
					string trimmed = line.Trim();
					if (trimmed.Length == 0)
						continue;
					if (text.Length > 0)
						text.Append("\r\n");
					text.Append(trimmed);
				}
				return text.ToString();
			}
			set
			{
				node.RemoveAllChildren();
				node.AppendChild(node.OwnerDocument.CreateTextNode(HtmlDocument.HtmlEncode(value)));
			}
		}

		private static void AppendText(HtmlNode n, StringBuilder sb)
		{
			if (n.NodeType == HtmlNodeType.Text)
			{
				string t = HtmlEntity.DeEntitize(n.InnerText);
				foreach (char c in t)
				{
					bool space = Char.IsWhiteSpace(c);
					if (!space)
						sb.Append(c);
					else if (sb.Length > 0 && sb[sb.Length - 1] != ' ' && sb[sb.Length - 1] != '\n')
						sb.Append(' ');
				}
				return;
			}
			if (n.NodeType != HtmlNodeType.Element || n.Name == "script" || n.Name == "style" || n.Name == "head")
				return;
			if (n.Name == "br")
			{
				sb.Append('\n');
				return;
			}
			bool block = Array.IndexOf(blocks, n.Name) >= 0;
			if (block)
				sb.Append('\n');
			foreach (HtmlNode child in n.ChildNodes)
				AppendText(child, sb);
			if (block)
				sb.Append('\n');
			else if (n.Name == "td" || n.Name == "th")
				sb.Append(' ');
		}

		public string innerHTML
		{
			get { return node.InnerHtml; }
			set { node.InnerHtml = value; }
		}

		public string outerHTML
		{
			get { return node.OuterHtml; }
		}

		public string tagName
		{
			get { return node.Name.ToUpper(); }
		}

		public object children
		{
			get { return new HTMLElementCollection(doc, node.ChildNodes); }
		}

		public object all
		{
			get { return new HTMLElementCollection(doc, node.Descendants()); }
		}

		public virtual void click()
		{
			doc.OnClick(this);
		}

		public IHTMLDOMNode removeNode(bool fDeep)
		{
			if (!fDeep)
				foreach (HtmlNode child in HTMLDocumentClass.Snapshot(node.ChildNodes))
					node.ParentNode.InsertBefore(child, node);
			node.Remove();
			return this;
		}

		/// <summary>The address that a frame loads, or null.</summary>
		public string Source
		{
			get { return Attribute("src") == null ? null : doc.Resolve(Attribute("src")); }
		}

		/// <summary>The form that holds this element, or null.</summary>
		internal HTMLFormElement Form
		{
			get
			{
				for (HtmlNode n = node.ParentNode; n != null; n = n.ParentNode)
					if (n.Name == "form")
						return (HTMLFormElement)doc.Wrap(n);
				return null;
			}
		}
	}

	public class HTMLAnchorElement : HTMLElement, IHTMLAnchorElement
	{
		internal HTMLAnchorElement(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}

		public string href
		{
			get
			{
				string link = Attribute("href");
				return link == null ? null : doc.Resolve(HtmlEntity.DeEntitize(link));
			}
		}

		public override void click()
		{
			base.click();
			if (href != null)
				doc.Navigate(href, null);
		}
	}

	public class HTMLInputElement : HTMLElement, IHTMLInputElement
	{
		internal HTMLInputElement(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}

		public string name
		{
			get { return Attribute("name"); }
		}

		public string type
		{
			get { string t = Attribute("type"); return t == null ? "text" : t.ToLower(); }
		}

		public string value
		{
			get { string v = Attribute("value"); return v == null ? "" : HtmlEntity.DeEntitize(v); }
			// This setter writes the value attribute and raises InputChanged. In MSHTML, setting
			// value from code changes only the current value, leaves the attribute as it was, and
			// fires no change event.
			set
			{
				node.SetAttributeValue("value", HtmlDocument.HtmlEncode(value));
				doc.OnInput(this, value);
			}
		}

		public override void click()
		{
			base.click();
			if (type == "submit" && Form != null)
				Form.submit();
		}
	}

	public class HTMLFormElement : HTMLElement, IHTMLFormElement
	{
		internal HTMLFormElement(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}

		public string name
		{
			get { return Attribute("name"); }
		}

		/// <summary>Sends the named inputs to the form's action, by GET or POST as its method says.</summary>
		public void submit()
		{
			StringBuilder data = new StringBuilder();
			// Only input elements are sent here, unlike a browser, which also sends select and
			// textarea fields. Unchecked checkboxes and radio buttons are sent too, where a
			// browser leaves them out. A submit button's name and value are never sent, even when
			// that button was clicked.
			foreach (HtmlNode n in node.Descendants("input"))
			{
				HTMLInputElement input = (HTMLInputElement)doc.Wrap(n);
				if (input.name == null || input.type == "submit")
					continue;
				if (data.Length > 0)
					data.Append('&');
				// Uri.EscapeDataString turns a space into %20, where a browser's form encoding
				// sends + (for "a b" this gives "a%20b", not "a+b").
				data.Append(Uri.EscapeDataString(input.name) + "=" + Uri.EscapeDataString(input.value));
			}
			string action = doc.Resolve(Attribute("action") == null ? doc.url : Attribute("action"));
			string method = Attribute("method");
			if (method != null && method.ToLower() == "post")
				doc.OnSubmit(this, action, data.ToString());
			else
				doc.OnSubmit(this, action.Split('?')[0] + "?" + data, null);
		}
	}

	public class HTMLHtmlElement : HTMLElement, IHTMLHtmlElement
	{
		internal HTMLHtmlElement(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}
	}

	public class HTMLHeadElement : HTMLElement, IHTMLHeadElement
	{
		internal HTMLHeadElement(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}
	}

	public class HTMLBodyElement : HTMLElement, IHTMLBodyElement
	{
		internal HTMLBodyElement(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}
	}

	public class HTMLTable : HTMLElement, IHTMLTable
	{
		internal HTMLTable(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}
	}

	public class HTMLTableRow : HTMLElement, IHTMLTableRow
	{
		internal HTMLTableRow(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}
	}

	public class HTMLFrameElement : HTMLElement, IHTMLFrameElement
	{
		internal HTMLFrameElement(HTMLDocumentClass doc, HtmlNode node) : base(doc, node) {}
	}
}

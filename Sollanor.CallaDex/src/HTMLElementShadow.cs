/*
 * Mirrors an mshtml page as a tree of shadow nodes, each with its own Visible flag, so parts of a
 * page can be switched off without touching the live DOM. Parse makes the html element the root,
 * gives it the head and body as its two children, and then recursively adds all of their element
 * descendants. HTMLElementShadowCollection sets each child's Parent as the child is added.
 * BuildHTMLDocument writes the root's outerHTML into a new document, parses that copy, and walks
 * both trees in step, deleting the copy's nodes whose shadow is invisible.
 */
using System;
using mshtml;
using System.Collections;

namespace Sollanor.CallaDex
{
	public class HTMLElementShadow
	{
		public IHTMLElement Element;
		private bool bVisible = true;
		public HTMLElementShadow Parent = null;
		/// <summary>
		/// Every constructor creates this collection owned by this node, so Add links each child
		/// back to this node as its Parent.
		/// </summary>
		public readonly HTMLElementShadowCollection Children = null;
		public string Name = "";

		public HTMLElementShadow()
		{
			Element = null;
			Visible = true;
			Children = new HTMLElementShadowCollection(this);
		}

		public HTMLElementShadow(IHTMLElement elem)
		{
			Element = elem;
			Visible = true;
			Children = new HTMLElementShadowCollection(this);
		}

		public HTMLElementShadow(IHTMLElement elem, bool bVisible)
		{
			Element = elem;
			this.Visible = bVisible;
			Children = new HTMLElementShadowCollection(this);
		}

		/// <summary>
		/// Makes a deep copy of the Visible flags and child structure while sharing the Element
		/// references. The copy's Parent stays null until it is added somewhere, and Name is not
		/// copied.
		/// </summary>
		public HTMLElementShadow(HTMLElementShadow shadow)
		{
			Element = shadow.Element;
			Visible = shadow.Visible;
			Children = new HTMLElementShadowCollection(this);
			foreach (HTMLElementShadow child in shadow.Children)
			{
				Children.Add(new HTMLElementShadow(child));
			}
		}

		/// <summary>
		/// Parses the document and then deep-copies the parsed root into this instance.
		/// </summary>
		public HTMLElementShadow(IHTMLDocument2 doc2) : this(Parse(doc2))
		{
		}

		public bool IsRoot
		{
			get
			{
				return Parent == null;
			}
		}

		public bool Visible
		{
			get
			{
				return bVisible;
			}
			set
			{
				bVisible = value;
			}
		}

		/// <summary>
		/// True when some ancestor is invisible; the node's own flag does not count. If the root is
		/// invisible, its children are Hidden but the root itself is not.
		/// </summary>
		public bool Hidden
		{
			get
			{
				if (Parent == null)
					return false;
				return (Parent.Hidden || !Parent.Visible);
			}
		}

		private static IHTMLElement FindHtmlElement(IHTMLDocument2 doc)
		{
			foreach (IHTMLElement elem in doc.all)
			{
				if (elem is IHTMLHtmlElement)
				{
					return elem;
				}
			}
			throw new Exception("Invalid HTML document passed to FindHtmlElement()");
		}

		public static HTMLElementShadow Parse(IHTMLDocument2 doc)
		{
			IHTMLElement head = null;
			IHTMLElement body = null;
			IHTMLElement htmlelem = FindHtmlElement(doc);

			// i counts the matches, so the scan stops once two have been seen, normally the head
			// and the body.
			int i = 0;
			foreach (IHTMLElement elem in ((IHTMLElementCollection) htmlelem.all))
			{
				if (elem is IHTMLHeadElement)
				{
					head = elem;
					i++;
				}
				if (elem is IHTMLBodyElement)
				{
					body = elem;
					i++;
				}
				if (i == 2)
				{
					break;
				}
			}
			
			// Only head and body become children of the root; any other child of the html element
			// is left out of the tree.
			HTMLElementShadow root = new HTMLElementShadow(htmlelem);
			HTMLElementShadow headshadow = new HTMLElementShadow(head);
			HTMLElementShadow bodyshadow = new HTMLElementShadow(body);
			ParseRecursive(headshadow);
			ParseRecursive(bodyshadow);
			root.Children.Add(headshadow);
			root.Children.Add(bodyshadow);
			return root;
		}

		private static void ParseRecursive(HTMLElementShadow parent)
		{
			// children yields only direct element children, so each recursion level mirrors one
			// level of the DOM.
			IHTMLElementCollection elements = (IHTMLElementCollection) parent.Element.children;
			if (elements.length == 0)
			{
				return;
			}
			foreach (IHTMLElement child in elements)
			{
				HTMLElementShadow childshadow = new HTMLElementShadow(child);
				parent.Children.Add(childshadow);
				ParseRecursive(childshadow);
			}
		}

		/// <summary>
		/// Pairs the nodes of this tree with the nodes of the reparsed copy by their child
		/// position, so the result depends on both trees having the same shape.
		/// </summary>
		public IHTMLDocument2 BuildHTMLDocument()
		{
			IHTMLDocument2 doc = new mshtml.HTMLDocumentClass();
			doc.write(Element.outerHTML);
			doc.close();

			HTMLElementShadow newShadow = Parse(doc);

			BuildHTMLDocument(newShadow, this);

			return doc;
		}

		private void BuildHTMLDocument(HTMLElementShadow newShadow, HTMLElementShadow oldShadow)
		{
			// The root is never removed. Once an invisible node's copy is removed, its whole
			// subtree is gone, so recursion stops there.
			if (!oldShadow.Visible && oldShadow.Parent != null)
			{
				IHTMLDOMNode node = (IHTMLDOMNode) newShadow.Element;
				node.removeNode(true);
				return;
			}
			// When the child counts differ, a message box is shown and only the children common to
			// both trees are paired.
			if (newShadow.Children.Count != oldShadow.Children.Count)
				System.Windows.Forms.MessageBox.Show("Error");
			for (int i=0; i<oldShadow.Children.Count && i<newShadow.Children.Count; i++)
			{
				BuildHTMLDocument(newShadow.Children[i], oldShadow.Children[i]);
			}
		}

		/// <summary>
		/// Writes one line per node, depth-first, indented with depth tabs, for example "HTML [
		/// visible = 1, hidden = 0]" followed by "\tHEAD ...".
		/// </summary>
		private string ToString(int depth)
		{
			string tab = "";
			for (int i=0; i<depth; i++)
			{
				tab += "\t";
			}
			string str = tab;
			if (Element != null)
				str += Element.tagName;
			else
				str += "### - ###";
			str = str + " [ visible = " + (Visible ? "1" : "0") + ", hidden = " + (Hidden ? "1" : "0") + "]";
			foreach (HTMLElementShadow child in Children)
			{
				str += "\n" + child.ToString(depth+1);
			}
			return str;
		}

		public override string ToString()
		{
			return ToString(0);
		}
	}

	/// <summary>
	/// Ordered list of child shadows that keeps each member's Parent pointing at the owning node:
	/// Add sets it, and Remove and Clear reset it to null.
	/// </summary>
	public class HTMLElementShadowCollection 
	{
		private ArrayList col = new ArrayList();
		private HTMLElementShadow parent = null;

		public HTMLElementShadowCollection(HTMLElementShadow parent)
		{
			this.parent = parent;
		}

		public void Add(HTMLElementShadow shadow)
		{
			shadow.Parent = parent;
			col.Add(shadow);
		}

		public void Remove(HTMLElementShadow shadow)
		{
			shadow.Parent = null;
			col.Remove(shadow);
		}

		public int Count
		{
			get
			{
				return col.Count;
			}
		}

		public HTMLElementShadow this[int index]
		{
			get
			{
				return (HTMLElementShadow) col[index];
			}
		}

		public void Clear()
		{
			HTMLElementShadow[] shadows = GetElementShadows();
			foreach (HTMLElementShadow shadow in shadows)
			{
				shadow.Parent = null;
			}
			col.Clear();
		}

		/// <summary>
		/// Returns a new array of the current children in order; Clear walks this array.
		/// </summary>
		public HTMLElementShadow[] GetElementShadows()
		{
			HTMLElementShadow[] elems = new HTMLElementShadow[Count];
			for (int i=0; i<Count; i++)
			{
				elems[i] = this[i];
			}
			return elems;
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}
	}
}

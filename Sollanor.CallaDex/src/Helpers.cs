/*
 * IsHtml checks, ignoring case, that the text contains opening and closing html, head and body
 * tags anywhere and in any order, without parsing the markup.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Sollanor.Messaging;

namespace Sollanor.CallaDex
{
	public class Helpers
	{
		public static bool IsHtml(string document)
		{
			document = document.ToUpper();
			if ( document.IndexOf("<HTML") != -1 && document.IndexOf("</HTML>") != -1 &&
				document.IndexOf("<BODY") != -1 && document.IndexOf("</BODY>") != -1 && 
				document.IndexOf("<HEAD") != -1 && document.IndexOf("</HEAD>") != -1)
				return true;
			return false;
		}

		
	}
}

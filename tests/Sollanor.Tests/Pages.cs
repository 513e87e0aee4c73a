using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Sollanor.Tests
{
	/// <summary>
	/// Serves the tests' pages on this machine. /echo shows the query or the posted form it got.
	/// </summary>
	public class PageServer : IDisposable
	{
		private HttpListener listener = new HttpListener();
		private Hashtable pages = Hashtable.Synchronized(new Hashtable());
		public string Root;

		public PageServer()
		{
			int port = LicenceTests.FreePort();
			Root = "http://localhost:" + port + "/";
			listener.Prefixes.Add(Root);
			listener.Start();
			Thread thread = new Thread(new ThreadStart(this.Serve));
			thread.IsBackground = true;
			thread.Start();
		}

		public void Put(string path, string html)
		{
			pages[path] = html;
		}

		public string Page(string title, string body)
		{
			return "<html><head><title>" + title + "</title></head><body>" + body + "</body></html>";
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string path = context.Request.Url.AbsolutePath.TrimStart('/');
				string html = (string)pages[path];
				if (path == "echo")
				{
					string data = context.Request.HttpMethod == "POST" ?
						new System.IO.StreamReader(context.Request.InputStream).ReadToEnd() : context.Request.Url.Query;
					html = Page("Echo", "<p>Got " + WebUtility.HtmlEncode(Uri.UnescapeDataString(data)) + "</p>");
				}
				if (html == null)
					context.Response.StatusCode = 404;
				else
				{
					byte[] bytes = Encoding.UTF8.GetBytes(html);
					context.Response.ContentType = "text/html; charset=utf-8";
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				}
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}

	/// <summary>
	/// The one thread with a message loop (Mono's Windows Forms keeps to one), where the browser
	/// controls and forms live as they do in the program.
	/// </summary>
	public class UiThread
	{
		private static UiThread shared;

		/// <summary>Made on first use, not by a static initializer that the new thread would wait for.</summary>
		public static UiThread Shared
		{
			get
			{
				lock (typeof(UiThread))
				{
					if (shared == null)
						shared = new UiThread();
					return shared;
				}
			}
		}

		private Control control;
		private ManualResetEvent ready = new ManualResetEvent(false);

		private UiThread()
		{
			Thread thread = new Thread(new ThreadStart(this.Loop));
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			ready.WaitOne();
		}

		private void Loop()
		{
			control = new Control();
			control.CreateControl();
			ready.Set();
			Application.Run();
		}

		public object Run(Delegate code)
		{
			return control.Invoke(code);
		}

		/// <summary>Starts the code there without waiting for it, as a modal dialog needs.</summary>
		public void Post(Delegate code)
		{
			control.BeginInvoke(code);
		}
	}
}

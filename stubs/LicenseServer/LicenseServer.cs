/*
 * Stand-in for the licence server, which cannot be had here. It serves on this machine the SOAP
 * call CheckLicense and its GET fallback (/PrileLinActivation/Activation.asmx/CheckLicense?data=),
 * prints the licence text it received and answers false, always.
 * Run: mono LicenseServer.exe [port]   (default 8085; the client then takes "localhost:8085")
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace LicenseServer
{
	public class LicenseServer
	{
		private HttpListener listener = new HttpListener();

		/// <summary>The licence text of the last request.</summary>
		public string LastReceived;

		public LicenseServer(int port)
		{
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			Thread thread = new Thread(new ThreadStart(this.Serve));
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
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
				string reply;
				if (context.Request.HttpMethod == "POST")
				{
					string body = new StreamReader(context.Request.InputStream).ReadToEnd();
					LastReceived = WebUtility.HtmlDecode(Regex.Match(body, "<data>(?<data>.*?)</data>").Groups["data"].Value);
					reply = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
						"<soap:Body><CheckLicenseResponse xmlns=\"http://tempuri.org/\"><CheckLicenseResult>false</CheckLicenseResult>" +
						"</CheckLicenseResponse></soap:Body></soap:Envelope>";
				}
				else
				{
					LastReceived = context.Request.QueryString["data"];
					reply = "<?xml version=\"1.0\" encoding=\"utf-8\"?><boolean xmlns=\"http://tempuri.org/\">false</boolean>";
				}
				Console.WriteLine("CheckLicense " + context.Request.HttpMethod + ": " + LastReceived + " -> false");
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
			new LicenseServer(port);
			Console.WriteLine("Licence server stand-in on localhost:" + port + "; it refuses every licence.");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

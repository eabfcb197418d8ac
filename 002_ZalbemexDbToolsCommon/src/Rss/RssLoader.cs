using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

namespace Zalbemex.DbTools.Common.Rss
{
	/// <summary>
	/// Shows a cached copy of the feed at once, then refreshes it from the network on a background
	/// thread and repaints the browser.
	/// </summary>
	public class RssLoader
	{
		#region RssLoader class

		private WebBrowser _browser;
		private Assembly _asm;

		public RssLoader(Assembly asm, string rssResourceName, string rssUri)
		{
			_asm = asm;
			_rssStylesheetResourceName = rssResourceName;
			_rssUri = rssUri;
		}
		public RssLoader(string rssResourceName, string rssUri)
		{
			// Get current executing assembly
			_asm = Assembly.GetExecutingAssembly();

			_rssStylesheetResourceName = rssResourceName;
			_rssUri = rssUri;
		}
	
		private void SetText(object sender, TextEventArgs e)
		{
			// The text is shown as given: the stylesheet's output is HTML already, and escaped text
			// in it stays text.
			_browser.DocumentText = "<html>" + e.Message + "</html>";
		}

	    public void Init(WebBrowser browserControl)
		{
			_browser = browserControl;
    
			// if cache exists, show the cache first...
			if(CacheExists == true)
			{
				// A damaged cache is passed over; the download below writes it anew.
				try
				{
					_browser.DocumentText = GetHtmlFromCache();			
				}
				catch(XmlException)
				{
					ShowText("Loading...");
				}
			}
			else
			{
				ShowText("Loading...");
			}
			// The download runs off the UI thread; ShowText marshals the result back through
			// Invoke. A background thread does not keep the application from closing.
			Thread t = new Thread(new ThreadStart(LoadLatestRss));
			t.IsBackground = true;
			t.Start();
		}
		private void LoadLatestRss()
		{
			string html = string.Empty;
			try
			{
				WebRequest objRequest;
				Uri objRSSUri = new Uri(_rssUri);
				Stream objRSslStream;

				objRequest = WebRequest.Create(objRSSUri);
				WebResponse objResponse = objRequest.GetResponse();
				objRSslStream = objResponse.GetResponseStream();

				XmlDocument objRSSXMLDoc = new XmlDocument();
				// A null resolver stops the document from fetching external DTDs or entities while
				// loading.
				objRSSXMLDoc.XmlResolver = null;
				try
				{
					objRSSXMLDoc.Load(objRSslStream);
				}
				finally
				{
					// The stream and the response are released also when Load throws.
					objRSslStream.Close();
					objResponse.Close();
				}

				try
				{
					// A failed cache write is ignored, so the fresh feed is still shown.
					objRSSXMLDoc.Save(CacheFileName);
				}
				catch{}

				html = TransformToHtml(objRSSXMLDoc);
			}
			catch(Exception e)
			{
				// When a cache exists its copy is already on screen, so the error is not shown
				// over it.
				if(!CacheExists)
				{
					ShowText("Could not connect to feed-host.example." + Environment.NewLine 
					+ Environment.NewLine 
					+ HttpUtility.HtmlEncode(e.Message));
				}
			}

			// Empty html means the download or transform failed; the page on screen is then left
			// as it is.
			if(html.Length > 0)
			{
				ShowText(html);
			}
		}

		private string TransformToHtml(XmlDocument doc)
		{
			string html = string.Empty;
			// The stylesheet is read from an embedded resource of the assembly given to the
			// constructor.
			XmlReader reader = new XmlTextReader(_asm.GetManifestResourceStream(_rssStylesheetResourceName));

			try
			{
				StreamReader htmlReader = null;

				XslCompiledTransform transform = new XslCompiledTransform();

				transform.Load(reader);

				MemoryStream mhtml = new MemoryStream();

				transform.Transform(doc, new XsltArgumentList(),mhtml);
				mhtml.Position = 0;

				htmlReader = new StreamReader(mhtml);

				html = htmlReader.ReadToEnd();
				htmlReader.Close();
			}
			finally
			{
				reader.Close();
			}
			return html;
		}

		private string GetHtmlFromCache()
		{
			if(CacheExists == false)
			{
				return string.Empty;
			}
			else
			{
				var doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(CacheFileName);
				return TransformToHtml(doc);
			}
		}

		internal void ShowText(string text)
		{
			try
			{
				TextEventArgs e = new TextEventArgs(text);
				// Called from both the UI thread and the loader thread; Invoke is needed when off
				// the UI thread.
				if (_browser.InvokeRequired)
				{
					_browser.Invoke(new TextEventHandler(SetText),
						new object[] {this, e});
				}
				else
				{
					SetText(null,e);
				}
			}
			catch{}
		}

		#endregion

		public string CacheFileName
		{
			get
			{
				// A single shared file under the common application data folder, so all users
				// share one cache.
				return  Path.Combine(Application.CommonAppDataPath, "rss.xml");
			}
		}

		public bool CacheExists
		{
			get
			{
				return File.Exists(CacheFileName);
			}
		}
	
		private string _cachePath = string.Empty;

		#region Rss Settings

		private string _rssStylesheetResourceName = string.Empty;
		private string _rssUri = string.Empty;

		#endregion
	}
}

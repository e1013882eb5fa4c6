// Stand-in for the two web services the game calls, served with HttpListener on 127.0.0.1:
// the pixel-description service (getPixelDescription.php) that CheckConfigOnServerAppliFull queries,
// and the newsletter form (subscribe/post) that ParentsCornerManager posts to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Servers
{
	public class LocalServer : IDisposable
	{
		public const string PIXEL_DESCRIPTION_PATH = "/getPixelDescription.php";
		public const string NEWSLETTER_PATH = "/subscribe/post";
		public const string NEWSLETTER_EMAIL_FIELD = "MERGE0";
		public const string NEWSLETTER_AWAITED_RESPONSE = "Almost finished...";

		// One row of the device table: what the real service knew of a tablet, by the id the game sends (Unity's SystemInfo.deviceModel).
		private class DeviceRow
		{
			public string m_id;
			public int m_resolHauteur;   // pixels along the larger side
			public int m_resolLargeur;   // pixels along the smaller side
			public float m_pixelHauteur; // millimetres per pixel along the larger side
			public float m_pixelLargeur; // millimetres per pixel along the smaller side
			public float m_pixelAffichHauteur; // pixels for 9.5 cm (the detection square's side)

			public DeviceRow(string id, int resolHauteur, int resolLargeur, float pixelHauteur, float pixelLargeur, float pixelAffichHauteur)
			{
				m_id = id;
				m_resolHauteur = resolHauteur;
				m_resolLargeur = resolLargeur;
				m_pixelHauteur = pixelHauteur;
				m_pixelLargeur = pixelLargeur;
				m_pixelAffichHauteur = pixelAffichHauteur;
			}
		}

		private static readonly DeviceRow[] s_devices = new DeviceRow[]
		{
			new DeviceRow("samsung GT-P5210", 1280, 800, 0.1704f, 0.1704f, 557.5f),   // Galaxy Tab 3 10.1
			new DeviceRow("samsung SM-T530", 1280, 800, 0.135f, 0.135f, 703.7f),      // Galaxy Tab 4 10.1
			new DeviceRow("samsung SM-P600", 2560, 1600, 0.0849f, 0.0849f, 1118.9f),  // Galaxy Note 10.1 2014
			new DeviceRow("asus Nexus 7", 1920, 1200, 0.0786f, 0.0786f, 1208.7f),  // Nexus 7 (2013)
		};

		private static readonly Regex s_emailRegex = new Regex(@"^[^\s@]+@[^\s@]+\.[^\s@]+$");

		private HttpListener m_listener;
		private Thread m_acceptThread;
		private int m_port;
		private volatile bool m_running;

		public int Port
		{
			get { return m_port; }
		}

		// "http://127.0.0.1:PORT/"
		public string BaseUrl
		{
			get { return "http://127.0.0.1:" + m_port.ToString(CultureInfo.InvariantCulture) + "/"; }
		}

		// What the game's pixel-service URL becomes: the id and sizes are appended to it.
		public string PixelDescriptionUrl
		{
			get { return "http://127.0.0.1:" + m_port.ToString(CultureInfo.InvariantCulture) + PIXEL_DESCRIPTION_PATH + "?id="; }
		}

		// What the game's newsletter URL becomes.
		public string NewsletterUrl
		{
			get { return "http://127.0.0.1:" + m_port.ToString(CultureInfo.InvariantCulture) + NEWSLETTER_PATH; }
		}

		private LocalServer()
		{
		}

		// port 0 picks a free loopback port.
		public static LocalServer Start(int port)
		{
			if(port < 0 || port > 65535)
			{
				throw new ArgumentOutOfRangeException("port");
			}

			int attempts = (port == 0) ? 10 : 1;
			Exception lastError = null;
			for(int i = 0; i < attempts; i++)
			{
				int chosen = (port == 0) ? FindFreePort() : port;
				HttpListener listener = new HttpListener();
				// Loopback only; "localhost" names the same listener.
				listener.Prefixes.Add("http://127.0.0.1:" + chosen.ToString(CultureInfo.InvariantCulture) + "/");
				listener.Prefixes.Add("http://localhost:" + chosen.ToString(CultureInfo.InvariantCulture) + "/");
				try
				{
					listener.Start();
				}
				catch(HttpListenerException e)
				{
					lastError = e;
					listener.Close();
					continue;
				}

				LocalServer server = new LocalServer();
				server.m_listener = listener;
				server.m_port = chosen;
				server.m_running = true;
				server.m_acceptThread = new Thread(server.AcceptLoop);
				server.m_acceptThread.IsBackground = true;
				server.m_acceptThread.Name = "LocalServer accept " + chosen.ToString(CultureInfo.InvariantCulture);
				server.m_acceptThread.Start();
				return server;
			}
			throw new InvalidOperationException("LocalServer could not listen on 127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture), lastError);
		}

		public void Stop()
		{
			if(m_running == false)
			{
				return;
			}
			m_running = false;
			try
			{
				m_listener.Stop();
				m_listener.Close();
			}
			catch(ObjectDisposedException)
			{
			}
			if(m_acceptThread != null && m_acceptThread != Thread.CurrentThread)
			{
				m_acceptThread.Join(2000);
			}
		}

		public void Dispose()
		{
			Stop();
		}

		private static int FindFreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void AcceptLoop()
		{
			while(m_running)
			{
				HttpListenerContext context = null;
				try
				{
					context = m_listener.GetContext();
				}
				catch(HttpListenerException)
				{
					break;
				}
				catch(ObjectDisposedException)
				{
					break;
				}
				catch(InvalidOperationException)
				{
					break;
				}
				ThreadPool.QueueUserWorkItem(HandleContext, context);
			}
		}

		private void HandleContext(object state)
		{
			HttpListenerContext context = (HttpListenerContext)state;
			try
			{
				string path = context.Request.Url.AbsolutePath;
				if(string.Equals(path, PIXEL_DESCRIPTION_PATH, StringComparison.OrdinalIgnoreCase))
				{
					HandlePixelDescription(context);
				}
				else if(string.Equals(path.TrimEnd('/'), NEWSLETTER_PATH, StringComparison.OrdinalIgnoreCase))
				{
					HandleNewsletter(context);
				}
				else
				{
					Answer(context, 404, "text/plain; charset=utf-8", "Not found");
				}
			}
			catch(Exception e)
			{
				try
				{
					Answer(context, 500, "text/plain; charset=utf-8", "Server error: " + e.Message);
				}
				catch(Exception)
				{
				}
			}
		}

		// GET /getPixelDescription.php?id=ID&height=H&width=W (height is the larger side)
		private void HandlePixelDescription(HttpListenerContext context)
		{
			Dictionary<string, string> query = ParseForm(context.Request.Url.Query.TrimStart('?'));
			string id;
			string heightText;
			string widthText;
			int height;
			int width;
			if(query.TryGetValue("id", out id) == false
			   || query.TryGetValue("height", out heightText) == false
			   || query.TryGetValue("width", out widthText) == false
			   || int.TryParse(heightText, NumberStyles.Integer, CultureInfo.InvariantCulture, out height) == false
			   || int.TryParse(widthText, NumberStyles.Integer, CultureInfo.InvariantCulture, out width) == false)
			{
				Answer(context, 200, "text/plain; charset=utf-8", "Error");
				return;
			}

			DeviceRow row = FindDevice(id.Trim(), height, width);
			if(row == null)
			{
				Answer(context, 200, "text/plain; charset=utf-8", "Error");
				return;
			}

			StringBuilder json = new StringBuilder();
			json.Append("{\"id_device\":\"").Append(EscapeJson(row.m_id)).Append("\"");
			json.Append(",\"pixel_hauteur\":").Append(row.m_pixelHauteur.ToString(CultureInfo.InvariantCulture));
			json.Append(",\"pixel_largeur\":").Append(row.m_pixelLargeur.ToString(CultureInfo.InvariantCulture));
			json.Append(",\"pixel_affich_hauteur\":").Append(row.m_pixelAffichHauteur.ToString(CultureInfo.InvariantCulture));
			json.Append(",\"resol_hauteur\":").Append(row.m_resolHauteur.ToString(CultureInfo.InvariantCulture));
			json.Append(",\"resol_largeur\":").Append(row.m_resolLargeur.ToString(CultureInfo.InvariantCulture));
			json.Append("}");
			Answer(context, 200, "application/json; charset=utf-8", json.ToString());
		}

		private static DeviceRow FindDevice(string id, int height, int width)
		{
			for(int i = 0; i < s_devices.Length; i++)
			{
				DeviceRow row = s_devices[i];
				if(string.Equals(row.m_id, id, StringComparison.OrdinalIgnoreCase)
				   && row.m_resolHauteur == height && row.m_resolLargeur == width)
				{
					return row;
				}
			}
			return null;
		}

		// POST /subscribe/post, form fields u, id, MERGE0 (the email), submit
		private void HandleNewsletter(HttpListenerContext context)
		{
			string email = null;
			if(string.Equals(context.Request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase))
			{
				string body;
				using(StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				Dictionary<string, string> form = ParseForm(body);
				form.TryGetValue(NEWSLETTER_EMAIL_FIELD, out email);
			}

			string page;
			if(email != null && s_emailRegex.IsMatch(email.Trim()))
			{
				page = "<!DOCTYPE html>\n<html><head><title>Newsletter</title></head><body>\n"
					+ "<h2>" + NEWSLETTER_AWAITED_RESPONSE + "</h2>\n"
					+ "<p>We need to confirm your email address " + WebUtility.HtmlEncode(email.Trim()) + ".</p>\n"
					+ "<p>To complete the subscription process, please click the link in the email we just sent you.</p>\n"
					+ "</body></html>\n";
			}
			else
			{
				page = "<!DOCTYPE html>\n<html><head><title>Newsletter</title></head><body>\n"
					+ "<h2>There are errors below</h2>\n"
					+ "<p>Please enter a valid email address.</p>\n"
					+ "</body></html>\n";
			}
			Answer(context, 200, "text/html; charset=utf-8", page);
		}

		// Splits "a=1&b=2" (query string or form body), decoding '+' and %XX; keys match case-insensitively, the last duplicate wins.
		private static Dictionary<string, string> ParseForm(string text)
		{
			Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if(string.IsNullOrEmpty(text))
			{
				return result;
			}
			string[] pairs = text.Split('&');
			for(int i = 0; i < pairs.Length; i++)
			{
				if(pairs[i].Length == 0)
				{
					continue;
				}
				int equals = pairs[i].IndexOf('=');
				string key;
				string value;
				if(equals < 0)
				{
					key = pairs[i];
					value = string.Empty;
				}
				else
				{
					key = pairs[i].Substring(0, equals);
					value = pairs[i].Substring(equals + 1);
				}
				result[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
			}
			return result;
		}

		private static string EscapeJson(string text)
		{
			StringBuilder result = new StringBuilder();
			for(int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if(c == '"' || c == '\\')
				{
					result.Append('\\').Append(c);
				}
				else if(c < ' ')
				{
					result.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
				}
				else
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		private static void Answer(HttpListenerContext context, int status, string contentType, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			HttpListenerResponse response = context.Response;
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.OutputStream.Close();
			response.Close();
		}
	}
}

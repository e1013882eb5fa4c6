// Stand-in for the two web services the game calls, served with HttpListener on 127.0.0.1:
// the pixel-description service (getPixelDescription.php) that CheckConfigOnServerAppliFull queries,
// and the newsletter form (subscribe/post) that ParentsCornerManager posts to.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace Servers
{
	public class LocalServer : IDisposable
	{
		// What the real service knew of a tablet: id (Unity's SystemInfo.deviceModel), resol_hauteur (the larger side),
		// resol_largeur, pixel_hauteur and pixel_largeur (millimetres per pixel), pixel_affich_hauteur (pixels for 9.5 cm).
		private static readonly string[][] s_devices = new string[][]
		{
			new string[] { "samsung GT-P5210", "1280", "800", "0.1704", "0.1704", "557.5" },   // Galaxy Tab 3 10.1
			new string[] { "samsung SM-T530", "1280", "800", "0.135", "0.135", "703.7" },      // Galaxy Tab 4 10.1
			new string[] { "samsung SM-P600", "2560", "1600", "0.0849", "0.0849", "1118.9" },  // Galaxy Note 10.1 2014
			new string[] { "asus Nexus 7", "1920", "1200", "0.0786", "0.0786", "1208.7" },     // Nexus 7 (2013)
		};

		private static readonly Regex s_email = new Regex(@"^[^\s@]+@[^\s@]+\.[^\s@]+$");

		private HttpListener m_listener;
		private int m_port;

		// What the game's pixel-service URL becomes: the id and sizes are appended to it.
		public string PixelDescriptionUrl
		{
			get { return "http://127.0.0.1:" + m_port + "/getPixelDescription.php?id="; }
		}

		public string NewsletterUrl
		{
			get { return "http://127.0.0.1:" + m_port + "/subscribe/post"; }
		}

		// port 0 picks a free loopback port.
		public static LocalServer Start(int port)
		{
			if(port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			LocalServer server = new LocalServer();
			server.m_port = port;
			server.m_listener = new HttpListener();
			server.m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.m_listener.Start();
			Thread thread = new Thread(server.Serve);
			thread.IsBackground = true;
			thread.Start();
			return server;
		}

		public void Stop()
		{
			m_listener.Close();
		}

		public void Dispose()
		{
			Stop();
		}

		private void Serve()
		{
			while(true)
			{
				HttpListenerContext context;
				try
				{
					context = m_listener.GetContext();
				}
				catch(Exception) // Stop() closed the listener
				{
					return;
				}
				HttpListenerRequest request = context.Request;
				if(request.Url.AbsolutePath == "/getPixelDescription.php")
				{
					Answer(context, Describe(request.QueryString["id"], request.QueryString["height"], request.QueryString["width"]));
				}
				else if(request.Url.AbsolutePath == "/subscribe/post")
				{
					string email = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd())["MERGE0"];
					Answer(context, email != null && s_email.IsMatch(email) ? "<html><body><h2>Almost finished...</h2></body></html>"
						: "<html><body><h2>There are errors below</h2></body></html>");
				}
				else
				{
					context.Response.StatusCode = 404;
					context.Response.Close();
				}
			}
		}

		// height is the larger side.
		private static string Describe(string id, string height, string width)
		{
			for(int i = 0; i < s_devices.Length; i++)
			{
				string[] row = s_devices[i];
				if(row[0] == id && row[1] == height && row[2] == width)
				{
					return "{\"id_device\":\"" + row[0] + "\",\"resol_hauteur\":" + row[1] + ",\"resol_largeur\":" + row[2]
						+ ",\"pixel_hauteur\":" + row[3] + ",\"pixel_largeur\":" + row[4] + ",\"pixel_affich_hauteur\":" + row[5] + "}";
				}
			}
			return "Error";
		}

		private static void Answer(HttpListenerContext context, string text)
		{
			context.Response.Close(Encoding.UTF8.GetBytes(text), false);
		}
	}
}

// Stand-in for the two web services the game calls: runs LocalServer on 127.0.0.1 until killed.
// Usage: dotnet run --project stubs/Servers -- [port]   (default 8080, 0 picks a free port)
using System;
using System.Globalization;
using System.Threading;

namespace Servers
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			if(args.Length > 0)
			{
				if(int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out port) == false || port < 0 || port > 65535)
				{
					Console.Error.WriteLine("usage: Servers [port]   (port 0..65535, default 8080)");
					return 2;
				}
			}

			LocalServer server = LocalServer.Start(port);
			Console.WriteLine("Serving on " + server.BaseUrl);
			Console.WriteLine("Pixel-description service URL: " + server.PixelDescriptionUrl);
			Console.WriteLine("Newsletter form URL:           " + server.NewsletterUrl);
			Console.Out.Flush();

			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				quit.Set();
			};
			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}

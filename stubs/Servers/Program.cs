// Stand-in for the two web services the game calls: runs LocalServer on 127.0.0.1 until killed.
// Usage: dotnet run --project stubs/Servers -- [port]   (default 8080, 0 picks a free port)
using System;
using System.Threading;

namespace Servers
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			LocalServer server = LocalServer.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
			Console.WriteLine("Pixel-description service URL: " + server.PixelDescriptionUrl);
			Console.WriteLine("Newsletter form URL:           " + server.NewsletterUrl);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

// A stand-in of the game's score server: answers getscore.php and sendscore.php on a loopback port, in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class ScoreServer
{
	// The same key as GameManager's.
	const string secretKey = "SECRET_KEY_PLACEHOLDER";

	public readonly List<(string name, int score)> entries = new List<(string, int)>();
	readonly HttpListener listener = new HttpListener();

	public static void Main(string[] args)
	{
		new ScoreServer(int.Parse(args[0]));
		Console.WriteLine("Score server on http://localhost:" + args[0] + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	// Starts answering on the port, on a thread of its own.
	public ScoreServer(int port)
	{
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
	}

	void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		var query = context.Request.QueryString;
		string body = "";
		lock (entries)
		{
			// Best first, as alternating name and score lines.
			if (path.EndsWith("getscore.php"))
				body = string.Join("\n", entries.OrderByDescending(e => e.score).Select(e => e.name + "\n" + e.score));
			else if (!path.EndsWith("sendscore.php"))
				context.Response.StatusCode = 404;
			else if (query["name"] != null && int.TryParse(query["score"], out int score) && query["hash"] == Md5(query["name"] + query["score"] + secretKey))
				entries.Add((query["name"], score));
			else
				context.Response.StatusCode = 403;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.OutputStream.Write(bytes);
		context.Response.Close();
	}

	static string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
}

// Replacement for the game's push server: it answers POST /push/savetoken/ by keeping the device_token
// and device_type that it receives (printed, and appended to a file, a line each) with 200; anything
// else gets 404. Usage: PushServer PORT [FILE], listening on 127.0.0.1.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

public static class PushServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]), args.Length > 1 ? args[1] : "tokens.tsv").WaitForShutdown();
	}

	public static WebApplication Start(int port, string tokenFile)
	{
		var app = WebApplication.Create();
		app.Urls.Add("http://127.0.0.1:" + port);
		app.Run(async context =>
		{
			if (context.Request.Method != "POST" || context.Request.Path != "/push/savetoken/")
			{
				context.Response.StatusCode = 404;
				return;
			}
			var form = await context.Request.ReadFormAsync();
			var token = form["device_token"] + "\t" + form["device_type"];
			Console.WriteLine("saved token " + token);
			File.AppendAllText(tokenFile, token + "\n");
		});
		app.Start();
		return app;
	}
}

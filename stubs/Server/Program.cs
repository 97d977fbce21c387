// A stand-in for the game's own web servers (time service and reward-code list).
using System.Globalization;
using System.Net;
using System.Text;

if (args.Length < 2 || !int.TryParse(args[0], out var port))
{
    Console.Error.WriteLine("usage: Server <port> <codes file>");
    return 2;
}
var codesFile = Path.GetFullPath(args[1]);
var prefix = $"http://127.0.0.1:{port}/";

using var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"listening on {prefix}");
Console.CancelKeyPress += (_, e) => { e.Cancel = true; listener.Stop(); };

while (listener.IsListening)
{
    HttpListenerContext ctx;
    try { ctx = await listener.GetContextAsync(); }
    catch (Exception) when (!listener.IsListening) { break; }
    _ = Task.Run(() => Handle(ctx));
}
return 0;

void Handle(HttpListenerContext ctx)
{
    var res = ctx.Response;
    try
    {
        var path = ctx.Request.Url?.AbsolutePath ?? "";
        var isGet = ctx.Request.HttpMethod == "GET";
        string? body = null;
        if (isGet && path == "/actualTime.php")
            body = DateTime.Now.ToString("d.M.yyyy~H.m.s", CultureInfo.InvariantCulture);
        else if (isGet && path == "/tls/master/ts")
            body = File.ReadAllText(codesFile);
        res.StatusCode = body is null ? 404 : 200;
        var bytes = Encoding.UTF8.GetBytes(body ?? "not found");
        res.ContentType = "text/plain; charset=utf-8";
        res.ContentLength64 = bytes.Length;
        res.OutputStream.Write(bytes);
    }
    catch (ObjectDisposedException) { } // the listener already answered (e.g. 411) and closed it
    catch (Exception e)
    {
        Console.Error.WriteLine($"error: {e.Message}");
        try { res.StatusCode = 500; } catch { }
    }
    finally { try { res.Close(); } catch { } }
}

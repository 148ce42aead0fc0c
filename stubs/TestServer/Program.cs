// Stand-in for the game's test server: on 127.0.0.1 at the port given, it answers every POST with
// {"status":1,"data":{...the posted form fields...}}. It stores and ranks nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

public static class TestServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        Start(port);
        Console.WriteLine("test server on http://127.0.0.1:" + port + "/ ; Ctrl+C stops it");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        listener.BeginGetContext(OnRequest, listener);
        return listener;
    }

    static void OnRequest(IAsyncResult ar)
    {
        HttpListener listener = (HttpListener)ar.AsyncState;
        HttpListenerContext ctx;
        try { ctx = listener.EndGetContext(ar); } catch (Exception) { return; }
        listener.BeginGetContext(OnRequest, listener);
        using (HttpListenerResponse res = ctx.Response)
        {
            if (ctx.Request.HttpMethod != "POST")
            {
                res.StatusCode = 405;
                return;
            }
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var fields = new Dictionary<string, string>();
            var form = HttpUtility.ParseQueryString(body);
            foreach (string key in form.AllKeys)
                if (key != null) fields[key] = form[key];
            var reply = new Dictionary<string, object> { { "status", 1 }, { "data", fields } };
            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
            res.ContentType = "application/json";
            res.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}

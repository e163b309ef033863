// Stand-in for the game server: a loopback HTTP server at GameSetting.URLServer, started by the
// example and the tests. POST /Sdk360PaymentOrder {token} makes an order for a non-empty token;
// POST /Sdk360Payment {token, data:{id}} confirms the order when the 360 SDK stand-in recorded it
// as paid.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using com.Belvotro.sdk360;

public static class GameServer
{
    static HttpListener listener;
    static int orders;

    public static void Start(string url)
    {
        if (listener != null)
            return;
        listener = new HttpListener();
        listener.Prefixes.Add(url.TrimEnd('/') + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    static void Serve()
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string reply;
            try
            {
                reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), JsonDocument.Parse(body).RootElement);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 400;
                reply = e.Message;
            }
            if (reply == null)
                context.Response.StatusCode = 404;
            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static string Answer(string path, JsonElement request)
    {
        string token = request.GetProperty("token").GetString();
        switch (path)
        {
            case "Sdk360PaymentOrder":
                if (string.IsNullOrEmpty(token))
                    return JsonSerializer.Serialize(new { result = "0" });
                return JsonSerializer.Serialize(new
                {
                    result = "1",
                    data = new { order_id = "order-" + Interlocked.Increment(ref orders), ext_1 = "ext-" + token }
                });
            case "Sdk360Payment":
                string id = request.GetProperty("data").GetProperty("id").GetString();
                return JsonSerializer.Serialize(new { data = new { iap_id = UnityPlugin360SDK.IsPaid(id) ? id : "0" } });
        }
        return null;
    }
}

// Stand-in for the game's server: start-up, request parsing and the answer envelope.
// Run: dotnet run --project stubs/GameServer -- [--port 8787] [--data DIR]  (or GAMESERVER_PORT / GAMESERVER_DATA).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    // One request: path after the document root, its '/' parts, the form fields the game sends (each JSON-encoded).
    public class Request
    {
        public string Path;
        public string[] Parts;
        public IFormCollection Form;
        public JsonObject Data = new JsonObject();
        public int TokenUserId;
        public string Host;
        public JsonObject State;

        public JsonObject User
        {
            get { return State["user"].AsObject(); }
        }

        // Form field decoded from its JSON text ("\"1.0.0\"" -> 1.0.0); empty when missing.
        public string Field(string name)
        {
            if (Form == null || !Form.ContainsKey(name))
            {
                return string.Empty;
            }
            string text = Form[name].LastOrDefault() ?? string.Empty;
            try
            {
                JsonNode node = JsonNode.Parse(text);
                return node == null ? string.Empty : node.GetValueKind() == JsonValueKind.String ? (string)node : node.ToJsonString();
            }
            catch (JsonException)
            {
                return text;
            }
        }

        // A value of the "data" field; the game sends numbers as numbers or as strings.
        public int DataInt(string key)
        {
            JsonNode node = Data[key];
            if (node == null)
            {
                return 0;
            }
            return node.GetValueKind() == JsonValueKind.String ? int.Parse((string)node) : (int)node;
        }

        public string DataString(string key)
        {
            JsonNode node = Data[key];
            return node == null ? string.Empty : node.GetValueKind() == JsonValueKind.String ? (string)node : node.ToJsonString();
        }

        public int[] DataInts(string key)
        {
            JsonArray array = Data[key] as JsonArray;
            return array == null ? new int[0] : array.Select(n => n.GetValueKind() == JsonValueKind.String ? int.Parse((string)n) : (int)n).ToArray();
        }

        // Trailing number of a path part, e.g. tutorial/count03 -> 3, gacha/play/4 -> 4.
        public int PathNumber(int part)
        {
            if (part >= Parts.Length)
            {
                return 0;
            }
            string digits = new string(Parts[part].Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
            return digits.Length > 0 ? int.Parse(digits) : 0;
        }
    }

    // status/code/value as SocialResponseJsonContainer reads them, or a raw body (master database, web pages).
    public class Reply
    {
        public int Status = 200;
        public int Code;
        public JsonNode Value;
        public byte[] Body;
        public string ContentType = "application/json";

        public static Reply Ok(JsonNode value = null)
        {
            return new Reply { Value = value };
        }

        public static Reply Fail(int code)
        {
            return new Reply { Status = 400, Code = code };
        }

        public static Reply Raw(byte[] body, string contentType)
        {
            return new Reply { Body = body, ContentType = contentType };
        }
    }

    public static class Program
    {
        private static readonly object Sync = new object();

        public static void Main(string[] args)
        {
            int port = int.Parse(Option(args, "--port", "GAMESERVER_PORT", "8787"));
            string data = Option(args, "--data", "GAMESERVER_DATA", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gameserver"));
            Create(port, data).Run();
        }

        // The server, built but not started: the start program and the tests run it in their own process.
        public static WebApplication Create(int port, string data)
        {
            Directory.CreateDirectory(data);
            MasterDatabase master = new MasterDatabase(System.IO.Path.Combine(AppContext.BaseDirectory, "master.sql"), data);
            Api api = new Api(new UserStore(data), master);

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new string[0]);
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            WebApplication app = builder.Build();
            app.Map("/{**path}", (HttpContext context) => Handle(context, api));
            Console.WriteLine("game server on http://127.0.0.1:" + port + "/ data " + data + " master " + master.Zip.Length + " bytes");
            return app;
        }

        // --name value, else environment variable, else the default.
        private static string Option(string[] args, string name, string env, string fallback)
        {
            int i = Array.IndexOf(args, name);
            if (i >= 0 && i + 1 < args.Length)
            {
                return args[i + 1];
            }
            return Environment.GetEnvironmentVariable(env) ?? fallback;
        }

        private static async Task Handle(HttpContext context, Api api)
        {
            Request request = new Request();
            request.Path = context.Request.Path.Value.Trim('/');
            request.Parts = request.Path.Split('/');
            if (context.Request.HasFormContentType)
            {
                request.Form = await context.Request.ReadFormAsync();
                string data = request.Field("data");
                if (data.StartsWith("{"))
                {
                    request.Data = JsonNode.Parse(data).AsObject();
                }
                // A resent request carries a second token; the last one that names a user counts.
                foreach (string token in request.Form["token"].Reverse())
                {
                    JsonObject value = ParseObject(token);
                    if (value != null && value["user_id"] != null && (int)value["user_id"] > 0)
                    {
                        request.TokenUserId = (int)value["user_id"];
                        break;
                    }
                }
            }

            request.Host = "http://" + context.Request.Host + "/";
            Reply reply;
            lock (Sync)
            {
                try
                {
                    reply = api.Dispatch(request);
                }
                catch (Exception e)
                {
                    Console.WriteLine("  error: " + e);
                    reply = Reply.Fail(404);
                }
            }
            Console.WriteLine(context.Request.Method + " /" + request.Path + " user " + request.TokenUserId + " -> " + reply.Status + "/" + reply.Code);

            byte[] body = reply.Body;
            if (body == null)
            {
                JsonObject envelope = new JsonObject { ["status"] = reply.Status, ["code"] = reply.Code, ["value"] = reply.Value };
                body = Encoding.UTF8.GetBytes(envelope.ToJsonString());
            }
            context.Response.ContentType = reply.ContentType;
            context.Response.ContentLength = body.Length;
            await context.Response.Body.WriteAsync(body, 0, body.Length);
        }

        private static JsonObject ParseObject(string text)
        {
            try
            {
                return JsonNode.Parse(text) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}

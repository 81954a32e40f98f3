// Stand-in for the game's content back-end (https://content-beta.example), which the cutscene
// editor and the level tools reach through FluxCore.Adaptors.RestClient. It listens on 127.0.0.1
// and keeps what it is sent in memory while it runs. Every body is JSON.
//
// /api/contents    editor data, one item a (type, itemId): {"type":..,"itemId":..,"data":{..}}
//   GET    ?type=&itemId=       200, the items matching the filters given, as an array
//   POST   item                 201, the item; 409 when (type, itemId) is already kept
//   PUT    item                 200, the item; 404 when (type, itemId) is not kept
//   DELETE ?type=&itemId=       200 {"error":false,"message":"deleted"}; 404 when not kept
// /api/cutscenes, /api/levels   records with an id the server gives (1, 2, ...); answers are
//                               {"error":false,"data":..} or {"error":true,"message":..}
//   GET    ?field=value...      200, data = the records whose fields equal every filter
//   GET    /{id}                200, data = the record; 404 when there is none
//   POST   record               201, data = the record with its new id
//   PUT    /{id} record         cutscenes: 200, data = [records updated (1 or 0)];
//                               levels: 200, data = the record; 404 when there is none
//   DELETE /{id}                200, message "deleted"; 404 when there is none
// Anything else is 404; a body that is not JSON is 400.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ContentBackend
{
    /// <summary>The content back-end on one port of 127.0.0.1; Dispose stops it.</summary>
    public class ContentServer : IDisposable
    {
        public const int DefaultPort = 5180;

        private readonly HttpListener _listener = new HttpListener();
        private readonly List<JObject> _contents = new List<JObject>();
        private readonly Dictionary<string, List<JObject>> _records = new Dictionary<string, List<JObject>>
        {
            { "cutscenes", new List<JObject>() },
            { "levels", new List<JObject>() }
        };
        private int _lastId;

        public static ContentServer Start(int port = DefaultPort)
        {
            ContentServer server = new ContentServer();
            server._listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server._listener.Start();
            new Thread(server.Listen) { IsBackground = true }.Start();
            return server;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                int status;
                object body;
                try
                {
                    status = Handle(context.Request, out body);
                }
                catch (JsonException)
                {
                    status = 400;
                    body = Error("not json");
                }
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Handle(HttpListenerRequest request, out object body)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            string method = request.HttpMethod;
            if (path.Length < 2 || path[0] != "api")
            {
                body = Error("not found");
                return 404;
            }
            if (path[1] == "contents" && path.Length == 2)
            {
                return HandleContents(method, request, out body);
            }
            int id = 0;
            if (_records.ContainsKey(path[1]) && (path.Length == 2 || (path.Length == 3 && int.TryParse(path[2], out id))))
            {
                return HandleRecords(_records[path[1]], path[1] == "cutscenes", method, path.Length == 3, id, request, out body);
            }
            body = Error("not found");
            return 404;
        }

        private int HandleContents(string method, HttpListenerRequest request, out object body)
        {
            if (method == "GET")
            {
                string type = request.QueryString["type"];
                string itemId = request.QueryString["itemId"];
                body = _contents.Where(c => (type == null || (string)c["type"] == type) && (itemId == null || (string)c["itemId"] == itemId)).ToList();
                return 200;
            }
            JObject item = method == "DELETE" ? new JObject { { "type", request.QueryString["type"] }, { "itemId", request.QueryString["itemId"] } } : ReadBody(request);
            JObject kept = _contents.FirstOrDefault(c => (string)c["type"] == (string)item["type"] && (string)c["itemId"] == (string)item["itemId"]);
            if (method == "POST" && kept == null)
            {
                _contents.Add(item);
                body = item;
                return 201;
            }
            if (method == "POST")
            {
                body = Error("exists");
                return 409;
            }
            if (kept == null)
            {
                body = Error("not found");
                return 404;
            }
            if (method == "PUT")
            {
                kept["data"] = item["data"];
                body = kept;
                return 200;
            }
            _contents.Remove(kept);
            body = new { error = false, message = "deleted" };
            return 200;
        }

        private int HandleRecords(List<JObject> records, bool isCutscene, string method, bool hasId, int id, HttpListenerRequest request, out object body)
        {
            if (method == "GET" && !hasId)
            {
                body = Data(records.Where(r => request.QueryString.AllKeys.All(key => r[key] != null && r[key].ToString() == request.QueryString[key])).ToList());
                return 200;
            }
            if (method == "POST" && !hasId)
            {
                JObject record = ReadBody(request);
                record["id"] = ++_lastId;
                records.Add(record);
                body = Data(record);
                return 201;
            }
            JObject kept = records.FirstOrDefault(r => (int)r["id"] == id);
            if (method == "PUT" && hasId && isCutscene)
            {
                Replace(records, kept, request);
                body = Data(new[] { kept == null ? 0 : 1 });
                return 200;
            }
            if (!hasId || kept == null)
            {
                body = Error("not found");
                return 404;
            }
            if (method == "GET")
            {
                body = Data(kept);
                return 200;
            }
            if (method == "PUT")
            {
                body = Data(Replace(records, kept, request));
                return 200;
            }
            records.Remove(kept);
            body = new { error = false, message = "deleted" };
            return 200;
        }

        /// <summary>Puts the sent record in the kept one's place, with the kept id.</summary>
        private static JObject Replace(List<JObject> records, JObject kept, HttpListenerRequest request)
        {
            JObject record = ReadBody(request);
            if (kept != null)
            {
                record["id"] = kept["id"];
                records[records.IndexOf(kept)] = record;
            }
            return record;
        }

        private static JObject ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        private static object Data(object data)
        {
            return new { error = false, data = data };
        }

        private static object Error(string message)
        {
            return new { error = true, message = message };
        }
    }
}

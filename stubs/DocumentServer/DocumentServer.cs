// Stand-in for the document server: a small HTTP server on 127.0.0.1 that keeps its documents in a
// folder. Locations are the folder's sub-folders; a document is a file, and its id is its path
// relative to the folder, with '/'. It keeps locks, titles and descriptions in memory, and says on
// its console what each request did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace DocumentServerStandIn
{
    public class ServerDocument
    {
        public string Title;
        public string FileName;
        public string Description = "";
        public bool Locked;
    }

    public class DocumentServer
    {
        private readonly string folder;
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, ServerDocument> documents = new Dictionary<string, ServerDocument>();

        public DocumentServer(string folder, int port)
        {
            this.folder = Path.GetFullPath(folder);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Answer(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>The document with this id, known from now on, or null when there is no such file.</summary>
        public ServerDocument Find(string id)
        {
            if (!File.Exists(Path.Combine(folder, id)))
            {
                return null;
            }
            if (!documents.ContainsKey(id))
            {
                documents[id] = new ServerDocument { Title = Path.GetFileNameWithoutExtension(id), FileName = Path.GetFileName(id) };
            }
            return documents[id];
        }

        private void Answer(HttpListenerContext context)
        {
            string what = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.Trim('/');
            string id = context.Request.QueryString["id"];
            int status = 200;
            string answer;
            try
            {
                ServerDocument document = id == null ? null : Find(id);
                if (id != null && document == null)
                {
                    throw new ArgumentException("no such document: " + id);
                }
                switch (what)
                {
                    case "GET locations":
                        answer = string.Concat(Directory.GetDirectories(folder).Select(d => Path.GetFileName(d) + "\t" + Path.GetFileName(d) + "\n"));
                        break;
                    case "POST create":
                        answer = Create(context.Request.QueryString);
                        break;
                    case "PUT content":
                        using (FileStream file = File.Create(Path.Combine(folder, id)))
                        {
                            context.Request.InputStream.CopyTo(file);
                            answer = file.Length + " bytes";
                        }
                        document.FileName = context.Request.QueryString["name"];
                        break;
                    case "POST lock":
                    case "POST unlock":
                        document.Locked = what == "POST lock";
                        answer = "locked=" + document.Locked;
                        break;
                    case "GET locked":
                        answer = document.Locked ? "true" : "false";
                        break;
                    default:
                        status = 404;
                        answer = "no such request";
                        break;
                }
            }
            catch (Exception e)
            {
                status = 400;
                answer = e.Message;
            }
            Console.WriteLine(what + " " + Uri.UnescapeDataString(context.Request.Url.Query) + " -> " + status + " " + answer.Trim().Replace("\n", " | "));
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>Creates an empty document in a location and gives its id.</summary>
        private string Create(System.Collections.Specialized.NameValueCollection query)
        {
            string parent = query["parent"];
            if (!Directory.Exists(Path.Combine(folder, parent)))
            {
                throw new ArgumentException("no such location: " + parent);
            }
            string id = parent + "/" + query["fileName"];
            if (File.Exists(Path.Combine(folder, id)))
            {
                throw new ArgumentException("a document is there already: " + id);
            }
            File.WriteAllBytes(Path.Combine(folder, id), new byte[0]);
            ServerDocument document = Find(id);
            document.Title = query["title"];
            document.Description = query["description"];
            return id;
        }

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DocumentServer.exe <folder> <port>");
                return 2;
            }
            new DocumentServer(args[0], int.Parse(args[1])).Start();
            Console.WriteLine("serving " + Path.GetFullPath(args[0]) + " at http://127.0.0.1:" + args[1] + "/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

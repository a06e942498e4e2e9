using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DocumentServerStandIn;
using Extensibility;
using OfficeHost;

namespace NuxeoLiveEditOfficeAddin.Tests
{
    /// <summary>
    /// The document server stand-in on a free loopback port, with the location Reports, and the host
    /// stand-in started on a local report.docx with its .liveedit file: a copy of Reports/report.docx
    /// when existing, else a document new on the server.
    /// </summary>
    public sealed class LiveEdit : IDisposable
    {
        public const string Id = "Reports/report.docx";

        public readonly string ServerFolder = Dialogs.NewFolder();
        public readonly string LocalPath = Path.Combine(Dialogs.NewFolder(), "report.docx");
        public readonly DocumentServer Server;
        public readonly Host Host;

        public LiveEdit(string kind, bool existing, bool withLocation = true, ext_ConnectMode connectMode = ext_ConnectMode.ext_cm_Startup)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Server = new DocumentServer(ServerFolder, port);
            Server.Start();

            if (withLocation)
            {
                Directory.CreateDirectory(Path.Combine(ServerFolder, "Reports"));
            }
            if (existing)
            {
                File.WriteAllText(Path.Combine(ServerFolder, Id), "server copy");
                File.Copy(Path.Combine(ServerFolder, Id), LocalPath);
            }
            File.WriteAllText(LocalPath + ".liveedit", "server=http://127.0.0.1:" + port + "/\n" + (existing ? "id=" + Id + "\n" : ""));
            Host = new Host(kind, LocalPath);
            Host.Start(connectMode);
        }

        public string Content(string id)
        {
            return File.ReadAllText(Path.Combine(ServerFolder, id));
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}

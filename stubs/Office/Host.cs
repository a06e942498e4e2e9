// Stand-in for Office, the host: opens a document in Word, Excel or PowerPoint, creates the add-in
// by its ProgId from the add-in's assembly beside it, connects it as Office does at start-up, then
// takes typed commands, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Extensibility;
using Microsoft.Office.Core;

namespace OfficeHost
{
    /// <summary>A document held in memory: the file's bytes, or empty. Save() writes it to FullName.</summary>
    public class HostDocument
    {
        public HostDocument(string path)
        {
            FullName = Path.GetFullPath(path);
            // A path with no file opens as an empty document, where Office's own open would fail
            // on a missing file.
            Content = File.Exists(FullName) ? File.ReadAllBytes(FullName) : new byte[0];
        }

        public string FullName { get; }

        public byte[] Content { get; set; }

        public DocumentProperties Properties { get; } = new DocumentProperties();

        public void Save()
        {
            File.WriteAllBytes(FullName, Content);
            Console.WriteLine("saved " + FullName);
        }
    }

    public abstract class HostApplication
    {
        public CommandBars CommandBars { get; } = new CommandBars();

        /// <summary>The open documents; the last one opened is the active one.</summary>
        public List<HostDocument> Documents { get; } = new List<HostDocument>();

        /// <summary>The active document, or null once all are closed.</summary>
        public HostDocument Document => Documents.LastOrDefault();

        internal HostDocument Active
        {
            get
            {
                if (Document == null)
                {
                    throw new InvalidOperationException("no document is open");
                }
                return Document;
            }
        }

        /// <summary>Raises the close event for the document, then closes it.</summary>
        public void Close(HostDocument document)
        {
            RaiseClose(document);
            Documents.Remove(document);
        }

        protected abstract void RaiseClose(HostDocument document);
    }

    public class Host
    {
        /// <summary>The add-in registered with this host.</summary>
        public const string AddInProgId = "NuxeoLiveEditOfficeAddin.Connect";

        private Array custom = new object[0];

        private readonly Func<string, HostDocument> open;

        public Host(string kind, string path)
        {
            switch (kind)
            {
                case "word": Application = new Microsoft.Office.Interop.Word.Application(); open = p => new Microsoft.Office.Interop.Word.Document(p); break;
                case "excel": Application = new Microsoft.Office.Interop.Excel.Application(); open = p => new Microsoft.Office.Interop.Excel.Workbook(p); break;
                case "powerpoint": Application = new Microsoft.Office.Interop.PowerPoint.Application(); open = p => new Microsoft.Office.Interop.PowerPoint.Presentation(p); break;
                default: throw new ArgumentException("no such host: " + kind);
            }
            Application.Documents.Add(open(path));
        }

        public HostApplication Application { get; }

        public IDTExtensibility2 AddIn { get; private set; }

        public CommandBarControls Buttons => Application.CommandBars["Standard"].Controls;

        /// <summary>Creates the add-in from the assembly named by its ProgId, beside this one, and connects it.</summary>
        public void Start(ext_ConnectMode connectMode = ext_ConnectMode.ext_cm_Startup)
        {
            string assembly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AddInProgId.Split('.')[0] + ".dll");
            // Office finds an add-in by looking its ProgId up in the registry; here it is taken
            // from the assembly named after the ProgId's first part, by its ProgIdAttribute.
            Type type = Assembly.LoadFrom(assembly).GetTypes().First(t => t.GetCustomAttributes<ProgIdAttribute>().Any(p => p.Value == AddInProgId));
            AddIn = (IDTExtensibility2)Activator.CreateInstance(type);
            // Office passes its COM add-in object as AddInInst, while this host passes null.
            AddIn.OnConnection(Application, connectMode, null, ref custom);
            if (connectMode == ext_ConnectMode.ext_cm_Startup)
            {
                AddIn.OnStartupComplete(ref custom);
            }
            PrintButtons();
        }

        /// <summary>Runs one typed command; returns false after quit.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "set":
                    string[] nameValue = rest.Split(new[] { ' ' }, 2);
                    Application.Document.Properties[nameValue[0]].Value = nameValue.Length > 1 ? nameValue[1] : "";
                    break;
                case "type":
                    Application.Document.Content = Application.Document.Content.Concat(Encoding.UTF8.GetBytes(rest)).ToArray();
                    break;
                case "click":
                    CommandBarButton button = Buttons.FirstOrDefault(b => b.Caption == rest);
                    if (button == null)
                    {
                        Console.WriteLine("no button: " + rest);
                        break;
                    }
                    button.Execute();
                    break;
                case "open":
                    Application.Documents.Add(open(rest));
                    break;
                case "close":
                    Application.Close(rest == "" ? Application.Active : Application.Documents.Single(d => d.FullName == Path.GetFullPath(rest)));
                    break;
                case "quit":
                    foreach (HostDocument document in Application.Documents.ToList())
                    {
                        Application.Close(document);
                    }
                    AddIn.OnBeginShutdown(ref custom);
                    AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                    PrintButtons();
                    return false;
                default:
                    Console.WriteLine("commands: set Title|Subject|Comments <value>; type <text>; click <caption>; open <path>; close [<path>]; quit");
                    break;
            }
            return true;
        }

        private void PrintButtons()
        {
            Console.WriteLine("buttons: " + string.Join(", ", Buttons.Select(b => "[" + b.Caption + "]")));
        }

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Office.exe word|excel|powerpoint <document path>");
                return 2;
            }
            Host host = new Host(args[0], args[1]);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!host.Execute(line))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            return 0;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace NuxeoLiveEditRestClient
{
    /// <summary>
    /// Talks to the server a document came from. Beside a document opened for live edit lies
    /// path + ".liveedit", with the lines "server=base URL" and "id=document id"; a document that is
    /// new on the server has no id.
    /// </summary>
    public static class NxProxy
    {
        public static bool isNuxeoDocument(string path)
        {
            return File.Exists(path + ".liveedit");
        }

        public static bool isNew(string path)
        {
            return "".Equals(getLiveEditValue(path, "id"));
        }

        /// <summary>
        /// The extension without its dot: "docx" for "report.docx".
        /// </summary>
        public static string getFileExtention(string path)
        {
            return Path.GetExtension(path).TrimStart('.');
        }

        /// <summary>
        /// The locations where a new document can be created, one a line: id TAB title.
        /// </summary>
        public static DocumentFileItem[] getLocations(string path)
        {
            return request(path, "GET", "locations", null)
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.TrimEnd('\r').Split('\t'))
                .Select(fields => new DocumentFileItem(fields[0], fields[1], null))
                .ToArray();
        }

        public static DocumentFileItem createDocFile(string path, DocumentFileItem location, string title, string fileName, string description)
        {
            string id = request(path, "POST", "create?parent=" + Uri.EscapeDataString(location.id) + "&title=" + Uri.EscapeDataString(title)
                + "&fileName=" + Uri.EscapeDataString(fileName) + "&description=" + Uri.EscapeDataString(description), new byte[0]);
            return new DocumentFileItem(id.Trim(), title, fileName);
        }

        /// <summary>
        /// Uploads the file to the server document given in its .liveedit file.
        /// </summary>
        public static void save(string path)
        {
            save(path, new DocumentFileItem(getLiveEditValue(path, "id"), null, Path.GetFileName(path)));
        }

        public static void save(string path, DocumentFileItem document)
        {
            request(path, "PUT", "content?id=" + Uri.EscapeDataString(document.id) + "&name=" + Uri.EscapeDataString(document.fileName), File.ReadAllBytes(path));
        }

        public static bool isLocked(string path)
        {
            return "true".Equals(request(path, "GET", "locked?id=" + Uri.EscapeDataString(getLiveEditValue(path, "id")), null).Trim());
        }

        public static void lockDocument(string path)
        {
            lockDocument(path, new DocumentFileItem(getLiveEditValue(path, "id"), null, null));
        }

        public static void lockDocument(string path, DocumentFileItem document)
        {
            request(path, "POST", "lock?id=" + Uri.EscapeDataString(document.id), new byte[0]);
        }

        public static void unlockDocument(string path)
        {
            unlockDocument(path, new DocumentFileItem(getLiveEditValue(path, "id"), null, null));
        }

        public static void unlockDocument(string path, DocumentFileItem document)
        {
            request(path, "POST", "unlock?id=" + Uri.EscapeDataString(document.id), new byte[0]);
        }

        /// <summary>
        /// A value of the .liveedit file beside the document, or "" when it has none.
        /// </summary>
        private static string getLiveEditValue(string path, string name)
        {
            Dictionary<string, string> values = File.ReadAllLines(path + ".liveedit")
                .Where(line => line.Contains("="))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')).Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());
            return values.ContainsKey(name) ? values[name] : "";
        }

        /// <summary>
        /// Sends a request to the document's server and gives the answer's text. A refusal throws
        /// with the server's reason as its message.
        /// </summary>
        private static string request(string path, string method, string query, byte[] body)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                string url = getLiveEditValue(path, "server").TrimEnd('/') + "/" + query;
                try
                {
                    return body == null ? client.DownloadString(url) : Encoding.UTF8.GetString(client.UploadData(url, method, body));
                }
                catch (WebException e) when (e.Response != null)
                {
                    using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                    {
                        throw new WebException(reader.ReadToEnd(), e);
                    }
                }
            }
        }
    }
}

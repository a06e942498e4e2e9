namespace NuxeoLiveEditRestClient
{
    /// <summary>
    /// A document or a location on the server: its id, its title (shown in the list) and its file name.
    /// </summary>
    public class DocumentFileItem
    {
        public string id;
        public string title;
        public string fileName;

        public DocumentFileItem(string id, string title, string fileName)
        {
            this.id = id;
            this.title = title;
            this.fileName = fileName;
        }

        public override string ToString()
        {
            return title;
        }
    }
}

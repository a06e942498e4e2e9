// Stand-in for the Word, Excel and PowerPoint interop types: each application with its active
// document, command bars and close event, and each kind of document.
using OfficeHost;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);

    public class Application : HostApplication
    {
        public Document ActiveDocument => (Document)Active;

        public Template NormalTemplate { get; } = new Template();

        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;

        protected override void RaiseClose(HostDocument document)
        {
            // Cancel is never read after the handlers run, so the document closes anyway, whereas
            // Word keeps it open when a handler sets Cancel to true.
            bool cancel = false;
            DocumentBeforeClose?.Invoke((Document)document, ref cancel);
        }
    }

    public class Template
    {
        public bool Saved { get; set; }
    }

    public class Document : HostDocument
    {
        public Document(string path) : base(path) { }

        public object BuiltInDocumentProperties => Properties;
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);

    public class Application : HostApplication
    {
        public Workbook ActiveWorkbook => (Workbook)Active;

        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;

        protected override void RaiseClose(HostDocument document)
        {
            // The same holds here, where Excel would keep the workbook open.
            bool cancel = false;
            WorkbookBeforeClose?.Invoke((Workbook)document, ref cancel);
        }
    }

    public class Workbook : HostDocument
    {
        public Workbook(string path) : base(path) { }

        public object BuiltinDocumentProperties => Properties;
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);

    public class Application : HostApplication
    {
        public Presentation ActivePresentation => (Presentation)Active;

        public event EApplication_PresentationCloseEventHandler PresentationClose;

        protected override void RaiseClose(HostDocument document)
        {
            PresentationClose?.Invoke((Presentation)document);
        }
    }

    public class Presentation : HostDocument
    {
        public Presentation(string path) : base(path) { }

        public object BuiltInDocumentProperties => Properties;
    }
}

/*
 * Runs OfficeDocument against a host of each of the three kinds: it reads the path and properties,
 * saves the host's typed text to the file, and fills only the property still empty, Subject, while
 * the Title and Comments already set are kept. A save into a folder that does not exist must show
 * one message box, answered OK, rather than throw.
 */
using System.IO;
using OfficeHost;
using Xunit;

namespace NuxeoLiveEditOfficeAddin.Tests
{
    public class OfficeDocumentTests
    {
        [Theory]
        [InlineData("word")]
        [InlineData("excel")]
        [InlineData("powerpoint")]
        public void ReadsPathAndPropertiesSavesLocallyAndFillsOnlyEmptyProperties(string kind)
        {
            string path = Path.Combine(Dialogs.NewFolder(), "report.bin");
            File.WriteAllText(path, "old");
            Host host = new Host(kind, path);
            host.Execute("set Title Budget");
            host.Execute("set Comments draft");
            // The typed text is appended to the file's existing "old", giving "old and new" after
            // localSave.
            host.Execute("type  and new");
            OfficeDocument document = new OfficeDocument(host.Application.Document);

            document.localSave();
            document.addProperties("Other title", "other.bin", "Accounts");

            Assert.Equal(path, document.getPath());
            Assert.Equal("Budget", document.getTitle());
            Assert.Equal("Accounts", document.getSubject());
            Assert.Equal("draft", document.getComments());
            Assert.Equal("old and new", File.ReadAllText(path));
        }

        [Fact]
        public void AFailedLocalSaveIsReportedAndNotThrown()
        {
            Host host = new Host("word", Path.Combine(Dialogs.NewFolder(), "missing", "report.docx"));

            var messages = Dialogs.Answer(() => new OfficeDocument(host.Application.Document).localSave(), System.Windows.Forms.DialogResult.OK);

            Assert.StartsWith("Une erreur s'est produite : \nCouldn't save the document", Assert.Single(messages));
        }
    }
}

/*
 * Drives the add-in end to end through a test Office host and a test document server. Each test
 * types host commands, and answers or fills the dialogs the add-in opens. It then checks the
 * buttons, the local files, and the server's content, titles and locks. The cases cover connecting
 * in each host and disconnecting; saving an existing server document; leaving a plain local
 * document alone; and creating a new document at a chosen location. They also cover the refusals
 * when nothing can be or is chosen, toggling the lock, and the save question on close followed by
 * an unlock.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentServerStandIn;
using Extensibility;
using OfficeHost;
using Xunit;

namespace NuxeoLiveEditOfficeAddin.Tests
{
    public class ConnectTests
    {
        /// <summary>
        /// Host commands that click the two buttons by the captions the add-in gives them, so a
        /// caption change in the add-in must be made here too.
        /// </summary>
        private const string Save = "click Sauvegarder dans Nuxeo";
        private const string LockUnlock = "click Verrouiller / Déverrouiller";

        [Theory]
        [InlineData("word", ext_ConnectMode.ext_cm_Startup)]
        [InlineData("excel", ext_ConnectMode.ext_cm_AfterStartup)]
        [InlineData("powerpoint", ext_ConnectMode.ext_cm_Startup)]
        public void ConnectingAddsBothButtonsAndHandlesTheCloseEvent(string kind, ext_ConnectMode connectMode)
        {
            // A new document never saved to the server: closing asks, and is not unlocked.
            using (LiveEdit live = new LiveEdit(kind, existing: false, connectMode: connectMode))
            {
                Assert.Equal(new[] { "Sauvegarder dans Nuxeo", "Verrouiller / Déverrouiller" }, live.Host.Buttons.Select(b => b.Caption));
                Assert.Equal(new[] { "Voulez-vous sauvegarder dans Nuxeo ?" }, Dialogs.Answer(() => live.Host.Execute("close")));
                // A new document that was never saved leaves no local file once it is closed.
                Assert.False(File.Exists(live.LocalPath));
            }
        }

        [Fact]
        public void DisconnectingOrShuttingDownDeletesBothButtons()
        {
            string path = Path.Combine(Dialogs.NewFolder(), "local.docx");
            Host closedByUser = new Host("word", path);
            Host shutDown = new Host("excel", path);
            closedByUser.Start();
            shutDown.Start();
            Array custom = new object[0];

            // The add-in is disconnected in two ways: directly with UserClosed, and through quit.
            // Quit closes the documents, calls OnBeginShutdown and then OnDisconnection with
            // HostShutdown. Both must leave the Standard bar empty.
            closedByUser.AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
            shutDown.Execute("quit");

            Assert.Empty(closedByUser.Buttons);
            Assert.Empty(shutDown.Buttons);
        }

        [Theory]
        [InlineData("word")]
        [InlineData("excel")]
        [InlineData("powerpoint")]
        public void SavingSavesLocallyThenUploadsToTheServerDocument(string kind)
        {
            using (LiveEdit live = new LiveEdit(kind, existing: true))
            {
                // Two spaces: the command splits at the first one, so " edited" is appended, and
                // the content "server copy" becomes "server copy edited".
                live.Host.Execute("type  edited");

                // An empty result means no dialog came up; the same text must then be both in the
                // local file and under LiveEdit.Id on the server.
                Assert.Empty(Dialogs.Answer(() => live.Host.Execute(Save)));
                Assert.Equal("server copy edited", File.ReadAllText(live.LocalPath));
                Assert.Equal("server copy edited", live.Content(LiveEdit.Id));
            }
        }

        [Fact]
        public void ADocumentNotFromAServerIsLeftAlone()
        {
            Host host = new Host("word", Path.Combine(Dialogs.NewFolder(), "local.docx"));
            host.Start();
            host.Execute("type text");

            Assert.Empty(Dialogs.Answer(() => host.Execute(Save)));
            // The host writes a file only on Save, so no file means the add-in did not even save
            // locally a document with no .liveedit file beside it.
            Assert.False(File.Exists(host.Application.Document.FullName));
        }

        [Fact]
        public void TheFirstSaveOfANewDocumentCreatesItWhereChosenAndLaterSavesAndCloseUseIt()
        {
            using (LiveEdit live = new LiveEdit("word", existing: false))
            {
                live.Host.Execute("set Title Budget");
                live.Host.Execute("set Subject Accounts");
                live.Host.Execute("set Comments Q3 draft");
                live.Host.Execute("type 1,2,3");
                string[] prefilled = null;

                Assert.Empty(Dialogs.Answer(() => live.Host.Execute(Save), fill: form =>
                {
                    // The dialog must come prefilled from the properties. The title is Title, the
                    // file name is the title plus the host's extension, and the description is
                    // Subject, " - ", Comments: here "Budget", "Budget.docx" and "Accounts - Q3
                    // draft".
                    prefilled = new[] { "TitleTextBox", "FileNameTextBox", "descriptionTextBox" }.Select(name => Dialogs.Find<TextBox>(form, name).Text).ToArray();
                    Dialogs.Find<ListBox>(form, "locationsListBox").SelectedIndex = 0;
                    Dialogs.Find<TextBox>(form, "FileNameTextBox").Text = "budget-2026.docx";
                    Dialogs.Find<Button>(form, "okButton").PerformClick();
                }));
                Assert.Equal(new[] { "Budget", "Budget.docx", "Accounts - Q3 draft" }, prefilled);
                // The server's id is the chosen location, "/", then the file name typed over the
                // prefilled one, and the created document must come back locked.
                ServerDocument created = live.Server.Find("Reports/budget-2026.docx");
                Assert.Equal(new object[] { "Budget", "budget-2026.docx", "Accounts - Q3 draft", true }, new object[] { created.Title, created.FileName, created.Description, created.Locked });
                Assert.Equal("1,2,3", live.Content("Reports/budget-2026.docx"));

                live.Host.Execute("type ,4");
                Assert.Empty(Dialogs.Answer(() => live.Host.Execute(Save)));
                Assert.Equal("1,2,3,4", live.Content("Reports/budget-2026.docx"));
                // The second save must upload to the created id rather than create again, so
                // Reports still holds one file.
                Assert.Single(Directory.GetFiles(Path.Combine(live.ServerFolder, "Reports")));

                // Answering No to the close question still unlocks the document made by the first
                // save.
                Dialogs.Answer(() => live.Host.Execute("close"), DialogResult.No);
                Assert.False(created.Locked);
            }
        }

        [Fact]
        public void NothingIsCreatedWithoutALocation()
        {
            using (LiveEdit live = new LiveEdit("word", existing: false, withLocation: false))
            {
                // With no location on the server, the only dialog is the message that none was
                // found.
                Assert.Equal(new[] { "Aucune destination possible n'a été trouvée, pour sauvegarder dans Nuxeo" }, Dialogs.Answer(() => live.Host.Execute(Save), DialogResult.OK));
            }
            using (LiveEdit live = new LiveEdit("word", existing: false))
            {
                // A fill that touches nothing ends in the no-selection message, and nothing is
                // created in Reports.
                Assert.Equal(new[] { "Aucun document sélectioné, impossible de créer le document" }, Dialogs.Answer(() => live.Host.Execute(Save), DialogResult.OK, form => { }));
                Assert.Empty(Directory.GetFiles(Path.Combine(live.ServerFolder, "Reports")));

                // A location picked, OK refused for the file name, then the dialog closed.
                Assert.Equal(new[] { "Aucun document sélectioné, impossible de créer le document" }, Dialogs.Answer(() => live.Host.Execute(Save), DialogResult.OK, form =>
                {
                    Dialogs.Find<ListBox>(form, "locationsListBox").SelectedIndex = 0;
                    Dialogs.Find<TextBox>(form, "TitleTextBox").Text = "Budget";
                    Dialogs.Find<TextBox>(form, "FileNameTextBox").Text = "Budget";
                    Dialogs.Find<Button>(form, "okButton").PerformClick();
                }));
                Assert.Empty(Directory.GetFiles(Path.Combine(live.ServerFolder, "Reports")));
            }
        }

        [Fact]
        public void TheLockButtonTogglesTheLockAndSaysTheServersState()
        {
            using (LiveEdit live = new LiveEdit("word", existing: true))
            {
                // Each click flips the server's lock, and the message names the new state, checked
                // against the server after each click.
                Assert.Equal(new[] { "Le document est maintenant verrouillé" }, Dialogs.Answer(() => live.Host.Execute(LockUnlock), DialogResult.OK));
                Assert.True(live.Server.Find(LiveEdit.Id).Locked);
                Assert.Equal(new[] { "Le document est maintenant déverrouillé" }, Dialogs.Answer(() => live.Host.Execute(LockUnlock), DialogResult.OK));
                Assert.False(live.Server.Find(LiveEdit.Id).Locked);
            }
        }

        [Theory]
        [InlineData("word", DialogResult.Yes)]
        [InlineData("excel", DialogResult.No)]
        [InlineData("powerpoint", DialogResult.Yes)]
        public void ClosingAsksWhetherToSaveThenUnlocks(string kind, DialogResult answer)
        {
            using (LiveEdit live = new LiveEdit(kind, existing: true))
            {
                // Locked on the server beforehand, so the unlock after closing shows whether the
                // answer is Yes or No.
                live.Server.Find(LiveEdit.Id).Locked = true;
                live.Host.Execute("type  edited");
                // The host treats the last document opened as the active one, so this makes the
                // live-edit document inactive before it is closed by path.
                live.Host.Execute("open " + Path.Combine(Dialogs.NewFolder(), "other.docx"));

                // The closing document is not the active one.
                Assert.Equal(new[] { "Voulez-vous sauvegarder dans Nuxeo ?" }, Dialogs.Answer(() => live.Host.Execute("close " + live.LocalPath), answer));
                // Yes uploads the typed text before the unlock, and No leaves the server copy as
                // it was.
                Assert.Equal(answer == DialogResult.Yes ? "server copy edited" : "server copy", live.Content(LiveEdit.Id));
                Assert.False(live.Server.Find(LiveEdit.Id).Locked);
            }
        }
    }
}

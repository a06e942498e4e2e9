using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Extensibility;
using OfficeHost;
using Xunit;

namespace NuxeoLiveEditOfficeAddin.Tests
{
    public class ConnectTests
    {
        [Theory]
        [InlineData("word", ext_ConnectMode.ext_cm_Startup)]
        [InlineData("excel", ext_ConnectMode.ext_cm_AfterStartup)]
        [InlineData("powerpoint", ext_ConnectMode.ext_cm_Startup)]
        public void ConnectingAddsBothButtonsAndHandlesTheCloseEvent(string kind, ext_ConnectMode connectMode)
        {
            // A document that is new on the server: closing it asks, and No leaves it alone.
            string path = Path.Combine(Dialogs.NewFolder(), "new.doc");
            File.WriteAllText(path + ".liveedit", "server=http://localhost:1/\n");
            Host host = new Host(kind, path);

            host.Start(connectMode);

            Assert.Equal(new[] { "Sauvegarder dans Nuxeo", "Verrouiller / Déverrouiller" }, host.Buttons.Select(b => b.Caption));
            Assert.Equal(new[] { "Voulez-vous sauvegarder dans Nuxeo ?" }, Dialogs.Answer(() => host.Execute("close")));
            Assert.False(File.Exists(path));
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

            closedByUser.AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
            shutDown.Execute("quit");

            Assert.Empty(closedByUser.Buttons);
            Assert.Empty(shutDown.Buttons);
        }
    }
}

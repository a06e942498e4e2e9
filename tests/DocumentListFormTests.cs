/*
 * Drives documentListForm through its controls found by name. A shown form has its OK button
 * clicked after each change, and Title stays empty until a location, a non-blank title and a file
 * name ending in the exact extension are all given. A form that is never shown has its file name
 * box filled from the title until that box is edited directly.
 */
using System.Windows.Forms;
using NuxeoLiveEditRestClient;
using Xunit;

namespace NuxeoLiveEditOfficeAddin.Tests
{
    public class DocumentListFormTests
    {
        /// <summary>
        /// The selected entry is handed back by reference, so the check uses Assert.Same rather
        /// than Equal.
        /// </summary>
        private static readonly DocumentFileItem[] Locations = { new DocumentFileItem("reports", "Reports", null), new DocumentFileItem("minutes", "Minutes", null) };

        [Fact]
        public void OkNeedsATitleALocationAndTheExactExtensionThenHandsBackTheFields()
        {
            documentListForm form = new documentListForm(Locations, "docx", "Budget", "Budget.docx", "Q3");
            form.Show();
            Button ok = Dialogs.Find<Button>(form, "okButton");

            // With no location selected, the click is refused and nothing is accepted.
            ok.PerformClick();
            Assert.Null(form.currentDocumentItem);
            Assert.Equal("", form.Title);

            Dialogs.Find<ListBox>(form, "locationsListBox").SelectedIndex = 1;
            // A title of only a space is refused even once a location is chosen.
            Dialogs.Find<TextBox>(form, "TitleTextBox").Text = " ";
            ok.PerformClick();
            Assert.Equal("", form.Title);

            Dialogs.Find<TextBox>(form, "TitleTextBox").Text = "Budget";
            // Extension case counts: ".DOCX" does not match "docx".
            Dialogs.Find<TextBox>(form, "FileNameTextBox").Text = "Budget.DOCX";
            ok.PerformClick();
            Assert.Equal("", form.Title);

            // The file name need not follow the title once it is typed, and it is accepted as is.
            Dialogs.Find<TextBox>(form, "FileNameTextBox").Text = "budget-2026.docx";
            ok.PerformClick();
            Assert.Equal("Budget", form.Title);
            Assert.Equal("budget-2026.docx", form.FileName);
            Assert.Equal("Q3", form.Description);
            Assert.Same(Locations[1], form.currentDocumentItem);
            Assert.False(form.Visible);
        }

        [Fact]
        public void FileNameFollowsTheTitleUntilItIsTypedByHand()
        {
            documentListForm form = new documentListForm(Locations, "xlsx", "", "", "");
            TextBox title = Dialogs.Find<TextBox>(form, "TitleTextBox");
            TextBox fileName = Dialogs.Find<TextBox>(form, "FileNameTextBox");

            title.Text = "Bud";
            title.Text = "Budget";
            Assert.Equal("Budget.xlsx", fileName.Text);

            // Typing into the file name box stops it tracking later title changes.
            fileName.Text = "accounts.xlsx";
            title.Text = "Budget 2026";
            Assert.Equal("accounts.xlsx", fileName.Text);
        }
    }
}

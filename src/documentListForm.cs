/*
 * A modal dialog that collects the title, file name, description and target location for a
 * document being created in Nuxeo. The OK button validates the input, copies the text boxes into
 * the public fields and closes with DialogResult.OK, and the caller reads those fields after
 * ShowDialog returns. The Validating events re-run the same checks so that error icons appear as
 * the user moves between controls. While the user types a title, the file name follows it until
 * the user edits the file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NuxeoLiveEditRestClient;

namespace NuxeoLiveEditOfficeAddin
{
    public partial class documentListForm : Form
    {
        /// <summary>
        /// These public fields are filled only by a successful OK click.
        /// </summary>
        public string FileName = "";
        public string Title = "";
        public string Description = "";
        public DocumentFileItem currentDocumentItem;
        public string fileExtension;

        
        /// <summary>
        /// Holds the title from which the file name was last generated; it tells whether the file
        /// name still follows the title or was typed by the user.
        /// </summary>
        private string oldTitleNameStr = "";

        public documentListForm(DocumentFileItem[] docs, string fileExtension, string title, string filename, string description)
        {
            InitializeComponent();

            if (docs != null && docs.Length > 0)
            {
                // Load the locations
                locationsListBox.Items.AddRange(docs);
            }

            this.fileExtension = fileExtension;
            // Setting the title fires TitleTextBox_TextChanged while the file name is still empty,
            // which records oldTitleNameStr; the supplied file name then overwrites the generated
            // one.
            TitleTextBox.Text = title;
            FileNameTextBox.Text = filename;
            descriptionTextBox.Text = description;
        }


        public documentListForm(DocumentFileItem[] docs, string fileExtension)
        {
            InitializeComponent();

            if (docs != null && docs.Length > 0)
            {
                // Load the locations
                locationsListBox.Items.AddRange(docs);
            }

            this.fileExtension = fileExtension;

        }

        private void okButton_Click(object sender, EventArgs e)
        {

            // The selection is captured before validation runs, so currentDocumentItem may be set
            // even when the dialog is not accepted.
            if (locationsListBox.SelectedItem is DocumentFileItem)
            {
                currentDocumentItem = (DocumentFileItem)locationsListBox.SelectedItem;
            }
            
            // Validation
            if (!isValid())
            {
                return;
            }

            Title = TitleTextBox.Text;
            FileName = FileNameTextBox.Text;
            Description = descriptionTextBox.Text;

            if ("".Equals(FileName) || FileName == null)
            {
                FileName = Title;
            }

            // Setting DialogResult on a modal form is what makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Control_Validating(object sender, CancelEventArgs e)
        {
            isValid();
        }

        private bool isValid()
        {
            bool isValid = true;

            if (locationsListBox.SelectedItem is DocumentFileItem)
            {
                currentDocumentItem = (DocumentFileItem)locationsListBox.SelectedItem;
            }

            string title = TitleTextBox.Text;
            string filename = FileNameTextBox.Text;

            // All three errors are cleared first, so fields that have been corrected lose their
            // icons.
            errorProvider.SetError(TitleLabel, "");
            errorProvider.SetError(listLocationsLabel, "");
            errorProvider.SetError(fileNameLabel, "");

            if ("".Equals(title.Trim()))
            {
                errorProvider.SetError(TitleLabel, "Title have to be fill out");
                isValid = false;
            }

            if (currentDocumentItem == null)
            {
                errorProvider.SetError(listLocationsLabel, "Please select a location");
                isValid = false;
            }


            // The check is case-sensitive: with fileExtension "docx", "Report.docx" passes, but
            // "Report", "Report.doc" and "Report.DOCX" all fail.
            if (!FileNameTextBox.Text.EndsWith("." + fileExtension))
            {
                errorProvider.SetError(fileNameLabel, "No file extension ." + fileExtension); ;
                isValid = false;
            }

            return isValid;
        }

        private void TitleTextBox_TextChanged(object sender, EventArgs e)
        {
            // change the name automatically
            // if file name empty or if the file name is the same as the last title + extension
            if (FileNameTextBox.Text.Trim().Equals("") || oldTitleNameStr.Equals(FileNameTextBox.Text) || (oldTitleNameStr+"."+fileExtension).Equals(FileNameTextBox.Text))
            {
                // For example, with an empty file name, typing "Rep" gives "Rep.docx"; typing
                // "Repo" then matches "Rep.docx" and gives "Repo.docx". A file name the user
                // changed to "Final.docx" is left alone.
                FileNameTextBox.Text = TitleTextBox.Text + "." + fileExtension;
                oldTitleNameStr = TitleTextBox.Text; // Store previous title name
            }
        }

        private void documentListForm_Load(object sender, EventArgs e)
        {

        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

    }

    
}

/*
 * Connects Word, Excel and PowerPoint to Nuxeo Live Edit through NxProxy as a COM add-in.
 * OnConnection stores the host application, which the click handlers and saveInNuxeo later test
 * against each Office type to pick the active document. When a document that NxProxy recognises as
 * a Nuxeo document closes, the user is asked whether to upload it, and then its lock is released.
 * saveInNuxeo(object) saves the file locally first and then uploads it. A document NxProxy reports
 * as new is created remotely once, through documentListForm, and the resulting DocumentFileItem is
 * remembered by path in fileAlreadySaveIn for later saves and unlocks.
 */
using System;
using System.Linq;
using Extensibility;
using System.Runtime.InteropServices;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.Globalization;
using NuxeoLiveEditRestClient;

namespace NuxeoLiveEditOfficeAddin
{
    [GuidAttribute("0598ABED-1E8C-4313-8E83-A434C9D61871"), ProgId("NuxeoLiveEditOfficeAddin.Connect")]
    public partial class Connect : IDTExtensibility2
    {

        /// <summary>
        /// Maps a local document path to the DocumentFileItem created for it the first time a new
        /// document is saved; later saves and unlock look the item up here, so the remote document
        /// is created only once per session.
        /// </summary>
        private Hashtable fileAlreadySaveIn = new Hashtable();

        // Debug
        public static string logNuxeoLiveEditMSExtSource = "Nuxeo Live Edit msoffice extension";
        /// <summary>
        /// Together with the source name above, these are registered by OnConnection as the event
        /// log source used by every WriteEntry call.
        /// </summary>
        public static string logName = "Application";

        // CommandBtn
        private Microsoft.Office.Core.CommandBarButton SaveInNuxeoButton;
        /// <summary>
        /// Both buttons are deleted and cleared in OnBeginShutdown.
        /// </summary>
        private Microsoft.Office.Core.CommandBarButton LockUnlockNuxeoDocument;

        // Link Office
        private object applicationObject;
        /// <summary>
        /// Held as object; the handlers test it with "is" against the Word, Excel and PowerPoint
        /// Application types, and at most one of those tests matches.
        /// </summary>
        private object addInInstance;

        public Connect()
        {
        }

        /// <summary>
        /// Function with try catch to avoid error in debug mode
        /// Writes the message to the event log
        /// </summary>
        /// <param name="sourcestr"></param>
        /// <param name="message"></param>
        /// <param name="entrytype"></param>
        public static void WriteEntry(String sourcestr, String message, EventLogEntryType entrytype)
        {
            // Any failure to write the entry is discarded, so logging can never throw into an
            // Office event handler.
            try
            {
                EventLog.WriteEntry(sourcestr, message, entrytype);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Event call when the module is connected
        /// </summary>
        /// <param name="application"></param>
        /// <param name="connectMode"></param>
        /// <param name="addInInst"></param>
        /// <param name="custom"></param>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {

            // SourceExists and CreateEventSource can throw, for example without administrative
            // rights; the failure is ignored and WriteEntry then just drops entries.
            try
            {
                if (!EventLog.SourceExists(logNuxeoLiveEditMSExtSource))
                {
                    EventLog.CreateEventSource(logNuxeoLiveEditMSExtSource, logName);
                }
            }
            catch (System.Exception)
            {
            }
            
            Connect.WriteEntry(logNuxeoLiveEditMSExtSource, "Connection", EventLogEntryType.Information);
            applicationObject = application;
            addInInstance = addInInst;
            
            // When the add-in is loaded after the host has started, the host does not raise
            // OnStartupComplete, so it is called here; at startup the host calls it itself.
            if (connectMode != ext_ConnectMode.ext_cm_Startup)
            {
                this.OnStartupComplete(ref custom);
            }
        }


        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            Connect.WriteEntry(logNuxeoLiveEditMSExtSource, "Disconnection", EventLogEntryType.Information);

            // Mirrors OnConnection: on a manual unload OnBeginShutdown is not raised by the host,
            // so the buttons are removed here.
            if (disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
            {
                this.OnBeginShutdown(ref custom);
            }

            
            // Once cleared, none of the host type tests in the handlers match, so later clicks do
            // nothing.
            applicationObject = null;

        }


        public void OnAddInsUpdate(ref System.Array custom)
        {

        }


        public void OnBeginShutdown(ref System.Array custom)
        {
            // Missing.Value fills the optional Temporary argument of Delete.
            object missing = System.Reflection.Missing.Value;

            SaveInNuxeoButton.Delete(missing);
            this.SaveInNuxeoButton = null;

            LockUnlockNuxeoDocument.Delete(missing);
            this.LockUnlockNuxeoDocument = null;
        }


        /// <summary>
        /// Event document before close MSoffice triggered
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="Cancel"></param>
        private void wordApp_DocumentBeforeClose(Word.Document Doc, ref bool Cancel)
        {
            Connect.WriteEntry(logNuxeoLiveEditMSExtSource, "Live edit Word before close event triggered", EventLogEntryType.Information);
            string path = Doc.FullName;

            // Only files NxProxy recognises get the prompt; the optional save runs before the lock
            // is released.
            if (NxProxy.isNuxeoDocument(path))
            {
                confirmSaveInNuxeo(Doc);
                unlock(path);
            }



        }

        /// <summary>
        /// Unlock or save unlock nuxeo document
        /// </summary>
        /// <param name="path"></param>
        private void unlock(string path)
        {
            // The lock on a new document belongs to the DocumentFileItem created in saveInNuxeo,
            // so there is nothing to unlock until that item is recorded; an existing document is
            // unlocked by path alone.
            if (NxProxy.isNew(path))
            {
                if (fileAlreadySaveIn.Contains(path))
                {
                    if (fileAlreadySaveIn[path] is DocumentFileItem)
                    {
                        NxProxy.unlockDocument(path, (DocumentFileItem)fileAlreadySaveIn[path]);
                    }

                }
            }
            else
            {
                NxProxy.unlockDocument(path);
            }
        }


        /// <summary>
        /// PresentationClose has no Cancel argument, but the flow is the same as for Word and
        /// Excel.
        /// </summary>
        private void powerpointApp_PresentationClose(PowerPoint.Presentation Pres)
        {
            Connect.WriteEntry(logNuxeoLiveEditMSExtSource, "Live edit PowerPoint before close event triggered", EventLogEntryType.Information);
            string path = Pres.FullName;

            if (NxProxy.isNuxeoDocument(path))
            {
                confirmSaveInNuxeo(Pres);
                unlock(path);
            }
        }

        private void excelApp_WorkbookBeforeClose(Excel.Workbook Wb, ref bool Cancel)
        {

            Connect.WriteEntry(logNuxeoLiveEditMSExtSource, "Live edit Excel before close event triggered", EventLogEntryType.Information);
            string path = null;
            
            // Reading FullName can throw here; the read is retried once after switching the thread
            // culture to en-US, and that culture stays set on the thread afterwards.
            try
            {
                path = Wb.FullName;
            }
            catch (System.Exception)
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                path = Wb.FullName;
            }

            if (NxProxy.isNuxeoDocument(path))
            {
                confirmSaveInNuxeo(Wb);
                unlock(path);
            }

        }




        /// <summary>
        /// Event Click Command button Lock/Unlock
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="CancelDefault"></param>
        private void LockUnlockNuxeoDocument_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // It's only for word right now cause it's  a Demo
            string path;
            // Only Word is handled; in the other hosts the click does nothing. The action is
            // chosen by asking NxProxy whether the document is locked and doing the opposite.
            if (applicationObject is Microsoft.Office.Interop.Word.Application)
            {
                path = ((Microsoft.Office.Interop.Word.Application)applicationObject).ActiveDocument.FullName;

                if (NxProxy.isLocked(path))
                {
                    NxProxy.unlockDocument(path);
                }
                else
                {
                    NxProxy.lockDocument(path);
                }

                // The lock state is queried again after the toggle, so the message shows what
                // NxProxy now reports rather than assuming the call succeeded.
                MessageBox.Show(NxProxy.isLocked(path) ? "Le document est maintenant verrouillé"  : "Le document est maintenant déverrouillé");
            }

        }

        private void SaveInNuxeoButton_Click(Microsoft.Office.Core.CommandBarButton cmdBarbutton, ref bool cancel)
        {
            saveInNuxeo();
        }

        /// <summary>
        /// Document saved before it closed
        /// </summary>
        /// <param name="document">The closing document, which need not be the active one</param>
        private void confirmSaveInNuxeo(Object document)
        {
            // Only Yes and No are offered, so the close goes ahead whatever the answer.
            DialogResult result = MessageBox.Show("Voulez-vous sauvegarder dans Nuxeo ?",
                            "Sauvegarder dans Nuxeo",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Asterisk);


            // After a Word save the global template is marked as saved, which keeps Word from
            // prompting to save it as well.
            if (DialogResult.Yes.Equals(result))
            {
                saveInNuxeo(document);
                if (applicationObject is Microsoft.Office.Interop.Word.Application)
                {
                    ((Microsoft.Office.Interop.Word.Application)applicationObject).NormalTemplate.Saved = true;
                }
            }
        }

        /// <summary>
        /// Save to nuxeo where the document already exist
        /// </summary> 
        private void saveInNuxeo()
        {
            // Picks the active document of whichever host is loaded and passes it to
            // saveInNuxeo(object).
            if (applicationObject is Microsoft.Office.Interop.Word.Application)
            {
                saveInNuxeo(((Microsoft.Office.Interop.Word.Application)applicationObject).ActiveDocument);
                ((Microsoft.Office.Interop.Word.Application)applicationObject).NormalTemplate.Saved = true;
            }

            if (applicationObject is Microsoft.Office.Interop.Excel.Application)
            {
                saveInNuxeo(((Microsoft.Office.Interop.Excel.Application)applicationObject).ActiveWorkbook);
            }

            if (applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
            {
                saveInNuxeo(((Microsoft.Office.Interop.PowerPoint.Application)applicationObject).ActivePresentation);

            }

        }


        /// <summary>
        /// SaveInNuxeo document create a name document
        /// Or if the document exist already save it directly document
        /// </summary>
        /// <param name="document"></param>
        private void saveInNuxeo(Object document)
        {
            // The wrapper reads the path, the built-in properties and performs the local save for
            // any of the three Office document types.
            OfficeDocument myDoc = new OfficeDocument(document);
            try
            {
                string path = myDoc.getPath();

                // Documents that did not come from Nuxeo are ignored without any message.
                if (!NxProxy.isNuxeoDocument(path))
                {
                    return;
                }

                if (path == null || "".Equals(path))
                {
                    MessageBox.Show("The document is not retrive from nuxeo, can't save ");
                    return;
                }

                // The file on disk must hold the current edits before NxProxy uploads it from the
                // path; localSave reports its own failures and the upload still goes ahead.
                myDoc.localSave();

                // There are three cases: a new document already created this session is saved to
                // its stored item; a new document seen for the first time goes through the
                // creation dialog; an existing document is saved by path.
                if (NxProxy.isNew(path))
                {
                    if (fileAlreadySaveIn.Contains(path))
                    {
                        if (fileAlreadySaveIn[path] is DocumentFileItem)
                        {
                            NxProxy.save(path, (DocumentFileItem)fileAlreadySaveIn[path]);
                        }
                    }
                    else
                    {

                        // Ouvrir la fenêtre de création de document pour récupérer les informations nécessaire
                        // Titre , Description et emplacement, on pourra aussi ajouter le file name
                        DocumentFileItem[] docs = NxProxy.getLocations(path);

                        // With no possible destination the dialog would have nothing to choose
                        // from, so the save is abandoned.
                        if (docs.Length <= 0)
                        {
                            MessageBox.Show("Aucune destination possible n'a été trouvée, pour sauvegarder dans Nuxeo");
                            return;
                        }


                        string extension = NxProxy.getFileExtention(path);
                        string title = "";
                        string filename = "";
                        string description = "";

                        title = myDoc.getTitle(); 
                        // The separator is used only when both fields are non-empty: for example,
                        // subject "Budget" and comments "Q3 draft" give "Budget - Q3 draft", while
                        // subject "Budget" with empty comments gives "Budget".
                        string newLine = " - ";

                        if (myDoc.getSubject() == null || myDoc.getSubject().Equals("") || myDoc.getComments() == null || myDoc.getComments().Equals(""))
                        {
                            newLine = "";
                        }

                        description = myDoc.getSubject() + newLine + myDoc.getComments();


                        // The file name is prefilled only when there is a title, for example
                        // "Report" with extension "docx" gives "Report.docx"; otherwise it is left
                        // empty for the form's title handler to fill.
                        if (title != null && !title.Equals(""))
                        {
                            filename = myDoc.getTitle() + "." + extension;
                        }

                        // open documentListForm with list of server location documentList, extension, title, filename and description
                        documentListForm docListForm = new documentListForm(docs, extension, title, filename, description);
                        DialogResult dialogResult = docListForm.ShowDialog();
                        // Title, FileName, Description and currentDocumentItem are plain fields,
                        // so they can still be read after Dispose.
                        docListForm.Dispose();

                        DocumentFileItem chosenDocumentItem = docListForm.currentDocumentItem;

                        // The form can keep a selection even when it was closed without passing
                        // validation, so only OK counts.
                        if (dialogResult != DialogResult.OK || chosenDocumentItem == null)
                        {
                            MessageBox.Show("Aucun document sélectioné, impossible de créer le document");
                            return;
                        }

                        // Récupération des informations nécessaire
                        title = docListForm.Title;
                        // These values replace the defaults computed above, because the user may
                        // have edited them in the form.
                        filename = docListForm.FileName;
                        description = docListForm.Description;

                        // Create file
                        // Sauvegarde du fichier
                        DocumentFileItem docItem = NxProxy.createDocFile(path, chosenDocumentItem, title, filename, description);
                        // Mettre à jour le file name
                        docItem.fileName = docListForm.FileName;

                        // The order of steps is: create the remote file, upload the content,
                        // record the item for later saves and unlocks, lock it, and then save
                        // locally again.
                        NxProxy.save(path, docItem);


                        // Add would throw for a duplicate path, but this branch is only reached
                        // when Contains returned false.
                        fileAlreadySaveIn.Add(path, docItem);

                        // Lock it
                        NxProxy.lockDocument(path, docItem);

                        // Save it locally
                        myDoc.localSave();
                    }

                }
                else
                {
                    // An existing Nuxeo document needs no dialog and is uploaded by path.
                    NxProxy.save(path);
                }
            }
            catch (System.Exception e)
            {
                // Every failure in the flow ends up here and is shown to the user; it is not
                // rethrown, so the Office close or click event carries on.
                MessageBox.Show("Une erreur s'est produite : \n" + e.Message + "\n" + e.StackTrace);
            }
        }

    }
}

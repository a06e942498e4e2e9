/*
 * Finishes the add-in's start-up for whichever of Word, Excel or PowerPoint applicationObject
 * turns out to be. It takes that host's command bars, hooks the host's document-close event to
 * this class's handler for that host, then adds the save and lock/unlock buttons to the Standard
 * bar and wires their clicks. applicationObject must be set before this runs.
 */
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace NuxeoLiveEditOfficeAddin
{
    public partial class Connect
    {
        /// <summary>
        /// Puts the two buttons on the host's Standard command bar and listens to its close event
        /// </summary>
        /// <param name="custom"></param>
        public void OnStartupComplete(ref System.Array custom)
        {
            // Stays null when the host is none of the three, and then the Standard lookup below
            // throws.
            Office.CommandBars commandBars = null;

            if (applicationObject is Word.Application)
            {
                commandBars = ((Word.Application)applicationObject).CommandBars;
                ((Word.Application)applicationObject).DocumentBeforeClose += new Word.ApplicationEvents4_DocumentBeforeCloseEventHandler(wordApp_DocumentBeforeClose);
            }

            if (applicationObject is Excel.Application)
            {
                commandBars = ((Excel.Application)applicationObject).CommandBars;
                ((Excel.Application)applicationObject).WorkbookBeforeClose += new Excel.AppEvents_WorkbookBeforeCloseEventHandler(excelApp_WorkbookBeforeClose);
            }

            if (applicationObject is PowerPoint.Application)
            {
                commandBars = ((PowerPoint.Application)applicationObject).CommandBars;
                ((PowerPoint.Application)applicationObject).PresentationClose += new PowerPoint.EApplication_PresentationCloseEventHandler(powerpointApp_PresentationClose);
            }

            object missing = System.Reflection.Missing.Value;
            Office.CommandBarControls controls = commandBars["Standard"].Controls;

            // Type 1 asks Office for a plain button, and the last argument true makes it
            // temporary, so Office does not keep it once the host closes.
            SaveInNuxeoButton = (Office.CommandBarButton)controls.Add(1, missing, missing, missing, true);
            SaveInNuxeoButton.Caption = "Sauvegarder dans Nuxeo";
            SaveInNuxeoButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(SaveInNuxeoButton_Click);

            // Each button is added at the end of the bar, so the save button comes first and the
            // lock button second.
            LockUnlockNuxeoDocument = (Office.CommandBarButton)controls.Add(1, missing, missing, missing, true);
            LockUnlockNuxeoDocument.Caption = "Verrouiller / Déverrouiller";
            LockUnlockNuxeoDocument.Click += new Office._CommandBarButtonEvents_ClickEventHandler(LockUnlockNuxeoDocument_Click);
        }
    }
}

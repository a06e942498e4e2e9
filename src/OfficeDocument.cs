using System;
using System.Linq;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Threading;
using System.Globalization;

namespace NuxeoLiveEditOfficeAddin
{
    /// <summary>
    /// The manipulation of an document office 2007,
    /// Can retrieve or save title, description.
    /// </summary>
    public class OfficeDocument
    {
        /// <summary>
        /// Holds a Word.Document, Excel.Workbook or PowerPoint.Presentation. For any other object
        /// getPath returns null, localSave does nothing and getProperties returns the field as it
        /// stands.
        /// </summary>
        private Object document;
        private DocumentProperties properties = null;

        /// <summary>
        /// Store the document
        /// </summary>
        /// <param name="document"></param>
        public OfficeDocument(Object document)
        {
            this.document = document;
        }

        /// <summary>
        /// Return the property of the document office 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Object getProperty(string name)
        {
            // Looks up a built-in property by name. If getProperties returns null for an
            // unsupported object, this line throws.
            DocumentProperty prop =  getProperties()[name];

            if (prop == null)
                return null;
            else
                return prop.Value;
        }

        /// <summary>
        /// Retrieve the title of the document
        /// </summary>
        /// <returns></returns>
        public string getTitle()
        {
            // A null value passes through, but a non-string value throws InvalidCastException; the
            // same holds for Subject and Comments.
            return (string)getProperty("Title");
        }

        /// <summary>
        /// Retrieve the subject of the document , cause the office 2007 doesn't have a description
        /// </summary>
        /// <returns></returns>
        public string getSubject()
        {
            return (string)getProperty("Subject");
        }

        /// <summary>
        /// Retrieve the comments of the document , It use as a description dirty
        /// </summary>
        /// <returns></returns>
        public string getComments()
        {
            return (string)getProperty("Comments");
        }

        /// <summary>
        /// Save the document which has been downloaded
        /// </summary>
        public void localSave()
        {

            // Each save error is shown and swallowed, so callers go on to upload the last copy
            // written to disk.
            if (document is Word.Document)
            {
                try
                {
                    ((Word.Document)document).Save();
                }
                catch (Exception e)
                {
                    MessageBox.Show("Une erreur s'est produite : \nCouldn't save the document, uploading in nuxeo anyway : \n" + e.Message + "\n" + e.StackTrace);
                }
                    
            }

            if (document is Excel.Workbook)
            {
                try
                {
                    ((Excel.Workbook)document).Save();
                }
                catch (Exception e)
                {
                    MessageBox.Show("Une erreur s'est produite : \nCouldn't save the document, uploading in nuxeo anyway : \n" + e.Message + "\n" + e.StackTrace);
                }
            }

            if (document is PowerPoint.Presentation)
            {
                try
                {
                    ((PowerPoint.Presentation)document).Save();
                }
                catch (Exception e)
                {
                    MessageBox.Show("Une erreur s'est produite : \nCouldn't save the document, uploading in nuxeo anyway : \n" + e.Message + "\n" + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Return the path to the document, The document should have been downloaded from nuxeo
        /// </summary>
        /// <returns></returns>
        public string getPath()
        {

            string path = "";

            if (document is Word.Document)
            {
                path = ((Word.Document)document).FullName;
            }
            else
            {
                if (document is Excel.Workbook)
                {
                    try
                    {
                        path = ((Excel.Workbook)document).FullName;
                    }
                    catch (System.Exception)
                    {
                        // Same retry as for Excel in Connect: it switches the thread culture to
                        // en-US, and the change persists.
                        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                        path = ((Excel.Workbook)document).FullName;
                    }
                }
                else
                {
                    if (document is PowerPoint.Presentation)
                    {
                        path = ((PowerPoint.Presentation)document).FullName;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return path;
        }

        /// <summary>
        /// Retrieve the properties of the office document
        /// </summary>
        /// <returns>DocumentProperties object</returns>
        private DocumentProperties getProperties()
        {

            if (document is Word.Document)
            {
                // Reassigned on every call, so the field always reflects the current document. For
                // other object types it keeps its earlier value.
                properties = (Microsoft.Office.Core.DocumentProperties)((Word.Document)document).BuiltInDocumentProperties;
            }

            if (document is Excel.Workbook)
            {
                properties = (Microsoft.Office.Core.DocumentProperties)((Excel.Workbook)document).BuiltinDocumentProperties;
            }

            if (document is PowerPoint.Presentation)
            {
                properties = (Microsoft.Office.Core.DocumentProperties)((PowerPoint.Presentation)document).BuiltInDocumentProperties;
            }

            return properties;
        }

        /// <summary>
        /// Set the title if empty
        /// Set the subject if empty .
        /// Used for documentation purpose !! Not used
        /// </summary>
        /// <param name="title"></param>
        /// <param name="filename"></param>
        /// <param name="description"></param>
        public void addProperties(string title, string filename, string description)
        {


            DocumentProperty prop = getProperties()["Title"];

            // Title and Subject are written only when empty, and existing values are kept. The
            // description goes into Subject, the same property getSubject reads back.
            if (prop.Value == null || prop.Value.Equals(""))
            {
                prop.Value = title;
            }

            prop = getProperties()["Subject"];

            if (prop.Value == null || prop.Value.Equals(""))
            {
                prop.Value = description;
            }

        }



    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NuxeoLiveEditOfficeAddin;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NuxeoLiveEditOfficeAddin.Tests
{
    /// <summary>
    /// Answers the dialogs that the add-in shows while an action runs, from a timer that ticks
    /// inside their modal loop.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Each message box gets the answer and its text is kept; each documentListForm is handed to
        /// fill, and closed if fill left it open. Gives the texts of the message boxes shown.
        /// </summary>
        public static List<string> Answer(Action action, DialogResult answer = DialogResult.No, Action<documentListForm> fill = null)
        {
            List<string> messages = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && answered.Add(f)).ToList())
                    {
                        if (form is documentListForm)
                        {
                            fill?.Invoke((documentListForm)form);
                            form.Close();
                        }
                        else
                        {
                            messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                            form.DialogResult = answer;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return messages;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}

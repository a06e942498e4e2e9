// Stand-in for Office's shared types (Microsoft.Office.Core): command bars whose buttons can be
// clicked and deleted, and a document's built-in properties.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    /// <summary>The host's command bars by name; only "Standard" is there.</summary>
    public class CommandBars : Dictionary<string, CommandBar>
    {
        public CommandBars()
        {
            Add("Standard", new CommandBar());
        }
    }

    public class CommandBar
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarControls : List<CommandBarButton>
    {
        public CommandBarButton Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarButton button = new CommandBarButton(this);
            Add(button);
            return button;
        }
    }

    public class CommandBarButton
    {
        private readonly CommandBarControls controls;

        public CommandBarButton(CommandBarControls controls)
        {
            this.controls = controls;
        }

        public string Caption { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public void Delete(object Temporary)
        {
            controls.Remove(this);
        }

        /// <summary>Clicks the button, as a user does.</summary>
        public void Execute()
        {
            bool cancelDefault = false;
            Click?.Invoke(this, ref cancelDefault);
        }
    }

    /// <summary>A document's built-in properties: Title, Subject and Comments.</summary>
    public class DocumentProperties : Dictionary<string, DocumentProperty>
    {
        public DocumentProperties()
        {
            foreach (string name in new[] { "Title", "Subject", "Comments" })
            {
                Add(name, new DocumentProperty());
            }
        }
    }

    public class DocumentProperty
    {
        public object Value { get; set; }
    }
}

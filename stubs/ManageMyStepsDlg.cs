// Stands in for the host program's Manage My Steps dialog classes (ManageMyStepsDlg, StringEventArgs
// and MyStepTreeItem of NationalInstruments.SignalExpress.Plugins): a dialog listing a task's steps,
// with Delete, Import, Export, OK and Cancel; Import and Export ask for a file and raise their
// event with its name. Also stands in for the host's tasks as the dialog sees them (HostTask): the
// steps of each task, in order, by the task's handle.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The steps of one host task, by the task's handle (GetTaskHandle). A test gives a task steps with
/// HostTask.Of(task).Steps.Add(...) and reads them back the same way.
/// </summary>
internal sealed class HostTask
{
    internal static readonly Dictionary<long, HostTask> Tasks = new Dictionary<long, HostTask>();

    /// <summary>The names of the task's steps, in order.</summary>
    internal readonly List<string> Steps = new List<string>();

    internal static HostTask OfHandle(long handle)
    {
        HostTask task;
        if (!Tasks.TryGetValue(handle, out task))
        {
            task = new HostTask();
            Tasks[handle] = task;
        }
        return task;
    }

    internal static unsafe HostTask Of(ImxwTask* task)
    {
        return OfHandle((long)(nint)Module1.GetTaskHandle(task));
    }
}

namespace NationalInstruments.SignalExpress.Plugins
{
    /// <summary>An event carrying one string (a file name for Import and Export).</summary>
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    /// <summary>One step of a task as the dialog lists it.</summary>
    public class MyStepTreeItem
    {
        public MyStepTreeItem(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ManageMyStepsDlg : Form
    {
        internal readonly ListBox itemList = new ListBox();
        internal readonly Button deleteButton = new Button();
        internal readonly Button importButton = new Button();
        internal readonly Button exportButton = new Button();
        internal readonly Button okButton = new Button();
        internal readonly Button cancelButton = new Button();

        /// <summary>Raised by Import with the file to read the steps from.</summary>
        public event EventHandler<StringEventArgs> ImportClicked;

        /// <summary>Raised by Export with the file to write the steps to.</summary>
        public event EventHandler<StringEventArgs> ExportClicked;

        public ManageMyStepsDlg()
        {
            Text = "Manage My Steps";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 280);

            itemList.SetBounds(10, 10, 250, 260);
            deleteButton.Text = "Delete";
            deleteButton.SetBounds(275, 10, 75, 25);
            deleteButton.Click += (s, e) => DeleteSelected();
            importButton.Text = "Import...";
            importButton.SetBounds(275, 45, 75, 25);
            importButton.Click += (s, e) => Import();
            exportButton.Text = "Export...";
            exportButton.SetBounds(275, 80, 75, 25);
            exportButton.Click += (s, e) => Export();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(275, 210, 75, 25);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(275, 245, 75, 25);

            Controls.AddRange(new Control[] { itemList, deleteButton, importButton, exportButton, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The handle of the task whose steps are shown.</summary>
        public long Task { get; set; }

        /// <summary>
        /// The file Import and Export use; when it is empty they ask for one with a file dialog.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>Shows the items, replacing those shown before.</summary>
        public void Init(List<MyStepTreeItem> items)
        {
            itemList.Items.Clear();
            foreach (MyStepTreeItem item in items)
            {
                itemList.Items.Add(item);
            }
        }

        /// <summary>The items as shown now.</summary>
        public List<MyStepTreeItem> Items
        {
            get
            {
                List<MyStepTreeItem> items = new List<MyStepTreeItem>();
                foreach (object item in itemList.Items)
                {
                    items.Add((MyStepTreeItem)item);
                }
                return items;
            }
        }

        /// <summary>What Delete does: removes the selected item, if any.</summary>
        public void DeleteSelected()
        {
            if (itemList.SelectedIndex >= 0)
            {
                itemList.Items.RemoveAt(itemList.SelectedIndex);
            }
        }

        /// <summary>What Import does: raises ImportClicked with the file to read.</summary>
        public void Import()
        {
            string file = AskFile(new OpenFileDialog());
            if (file != null)
                ImportClicked?.Invoke(this, new StringEventArgs(file));
        }

        /// <summary>What Export does: raises ExportClicked with the file to write.</summary>
        public void Export()
        {
            string file = AskFile(new SaveFileDialog());
            if (file != null)
                ExportClicked?.Invoke(this, new StringEventArgs(file));
        }

        /// <summary>FileName when set, else the file the user picks (null when cancelled).</summary>
        private string AskFile(FileDialog dialog)
        {
            using (dialog)
            {
                if (!string.IsNullOrEmpty(FileName))
                    return FileName;
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}

// Stands in for the host program's channel table (ChannelView, its shared variable table and
// SharedVarInfo of NationalInstruments.SignalExpress.Plugins): a control listing the machines whose
// shared variables are shown, with a choice of view types and spreadsheet import and export.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    /// <summary>One shared variable; the module only keeps lists of them in GCHandles.</summary>
    public class SharedVarInfo
    {
    }

    /// <summary>The machines whose shared variables the channel table shows.</summary>
    public class SharedVarTable
    {
        private readonly List<string> machines = new List<string>();

        public IList<string> Machines
        {
            get { return machines.AsReadOnly(); }
        }

        /// <summary>Adds a machine once; a name already listed is not added again.</summary>
        public void AddMachine(string machine)
        {
            if (!machines.Contains(machine))
                machines.Add(machine);
        }

        /// <summary>Removes a machine; an unknown name changes nothing.</summary>
        public void RemoveMachine(string machine)
        {
            machines.Remove(machine);
        }
    }

    public class ChannelView : Control
    {
        private readonly ListBox machineList = new ListBox();

        public ChannelView()
        {
            machineList.Dock = DockStyle.Fill;
            Controls.Add(machineList);
            VisibleViewType = AvailableViewTypes[0];
        }

        public SharedVarTable SharedVarTable { get; } = new SharedVarTable();

        /// <summary>The ways the table can be shown.</summary>
        public List<string> AvailableViewTypes { get; } = new List<string> { "Table", "Tree" };

        /// <summary>The way the table is shown now.</summary>
        public string VisibleViewType { get; set; }

        /// <summary>How many exports and imports were asked for (no spreadsheet program here).</summary>
        public int ExportCount { get; private set; }
        public int ImportCount { get; private set; }

        /// <summary>The machines the list shows since the last ValidateState.</summary>
        public string[] DisplayedMachines
        {
            get
            {
                string[] shown = new string[machineList.Items.Count];
                machineList.Items.CopyTo(shown, 0);
                return shown;
            }
        }

        /// <summary>Brings the displayed list up to date with the table.</summary>
        public void ValidateState()
        {
            machineList.BeginUpdate();
            machineList.Items.Clear();
            foreach (string machine in SharedVarTable.Machines)
                machineList.Items.Add(machine);
            machineList.EndUpdate();
        }

        /// <summary>Copies the table to a worksheet: recorded only, as no spreadsheet program is here.</summary>
        public void ExportToExcel()
        {
            ExportCount++;
        }

        /// <summary>Reads the table from a worksheet: with no spreadsheet program here nothing is read.</summary>
        public void ImportFromExcel()
        {
            ImportCount++;
        }
    }
}

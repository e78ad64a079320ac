// Stands in for the host program's designer control (DesignerView of
// NationalInstruments.SignalExpress.Plugins.Designer): a small design surface holding named items,
// a selection and a clipboard, driven by the standard designer commands.
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins.Designer
{
    public class DesignerView : Control
    {
        private readonly ListBox itemList = new ListBox();

        public DesignerView()
        {
            itemList.Dock = DockStyle.Fill;
            itemList.SelectionMode = SelectionMode.MultiExtended;
            Controls.Add(itemList);
        }

        /// <summary>The items on the surface, in order.</summary>
        public List<string> Items { get; } = new List<string>();

        /// <summary>The selected items.</summary>
        public List<string> Selection { get; } = new List<string>();

        /// <summary>The items last cut or copied.</summary>
        public List<string> Clipboard { get; } = new List<string>();

        /// <summary>True once DoSelect has made this surface's selection the active one.</summary>
        public bool SelectionActive { get; private set; }

        /// <summary>The items the list shows since the last ValidateState.</summary>
        public string[] DisplayedItems
        {
            get
            {
                string[] shown = new string[itemList.Items.Count];
                itemList.Items.CopyTo(shown, 0);
                return shown;
            }
        }

        /// <summary>
        /// Runs one of the standard commands Cut, Copy, Paste, SelectAll and Delete on the surface.
        /// Returns false for any other command.
        /// </summary>
        public bool GlobalInvoke(CommandID command)
        {
            if (command == StandardCommands.Cut)
            {
                Clipboard.Clear();
                Clipboard.AddRange(Selection);
                RemoveSelected();
            }
            else if (command == StandardCommands.Copy)
            {
                Clipboard.Clear();
                Clipboard.AddRange(Selection);
            }
            else if (command == StandardCommands.Paste)
            {
                // Pasted items get a free name ("Name", then "Name1", "Name2" ...) and become the selection.
                Selection.Clear();
                foreach (string name in Clipboard)
                {
                    string free = name;
                    for (int n = 1; Items.Contains(free); n++)
                        free = name + n;
                    Items.Add(free);
                    Selection.Add(free);
                }
            }
            else if (command == StandardCommands.SelectAll)
            {
                Selection.Clear();
                Selection.AddRange(Items);
            }
            else if (command == StandardCommands.Delete)
            {
                RemoveSelected();
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>Makes this surface's selection the active one.</summary>
        public void DoSelect()
        {
            SelectionActive = true;
        }

        /// <summary>Drops selected names that are no longer items and brings the displayed list up to date.</summary>
        public void ValidateState()
        {
            Selection.RemoveAll(name => !Items.Contains(name));
            itemList.BeginUpdate();
            itemList.Items.Clear();
            foreach (string name in Items)
                itemList.Items.Add(name);
            itemList.ClearSelected();
            foreach (string name in Selection)
                itemList.SetSelected(Items.IndexOf(name), true);
            itemList.EndUpdate();
        }

        private void RemoveSelected()
        {
            foreach (string name in Selection)
                Items.Remove(name);
            Selection.Clear();
        }
    }
}

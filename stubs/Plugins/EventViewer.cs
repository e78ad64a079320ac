// Stands in for the host program's event log view (EventViewer, EventType, EventItem of
// NationalInstruments.SignalExpress.Plugins): a control holding a list of logged events, a filter
// mask, a summary switch and a log size.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    /// <summary>Event categories; each is one bit of EventViewer.ViewOnly. The module toggles the two data bits together.</summary>
    [Flags]
    public enum EventType
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Information = 4,
        Status = 8,
        DataIn = 0x10,
        DataOut = 0x20,
        Debug = 0x40,
        All = 0x7F
    }

    /// <summary>The item an event came from; Unknown is the item's native interface pointer.</summary>
    public struct EventSource
    {
        public long Unknown;

        public EventSource(long unknown)
        {
            Unknown = unknown;
        }
    }

    /// <summary>One logged event.</summary>
    public class EventItem
    {
        /// <summary>Asks to show the item an event came from (the id is EventSource.Unknown).</summary>
        public delegate void GoToEventSourceHandler(object sender, long id);

        public EventType Type { get; set; }
        public string Message { get; set; }
        public EventSource SourceItem { get; set; }

        public EventItem(EventType type, string message, long source)
        {
            Type = type;
            Message = message;
            SourceItem = new EventSource(source);
        }

        public override string ToString()
        {
            return Type + ": " + Message;
        }
    }

    public class EventViewer : Control
    {
        private readonly List<EventItem> items = new List<EventItem>();
        private EventItem selectedItem;
        private int logSize = 1000;

        public event EventItem.GoToEventSourceHandler GoToItemSource;
        public event EventHandler ViewCleared;
        public event EventHandler ItemDoubleClicked;

        /// <summary>The categories shown (a mask of EventType bits).</summary>
        public EventType ViewOnly { get; set; } = EventType.All;

        /// <summary>Whether the summary line is shown.</summary>
        public bool ShowSummary { get; set; } = true;

        /// <summary>The item whose properties were last shown by ViewProperties.</summary>
        public EventItem PropertiesItem { get; private set; }

        /// <summary>The logged items, oldest first.</summary>
        public IList<EventItem> Items
        {
            get { return items.AsReadOnly(); }
        }

        /// <summary>The logged items whose category passes the ViewOnly mask.</summary>
        public List<EventItem> VisibleItems
        {
            get { return items.FindAll(i => (i.Type & ViewOnly) != 0); }
        }

        /// <summary>Most items kept: older ones are dropped when the log grows past it.</summary>
        public int LogSize
        {
            get { return logSize; }
            set
            {
                logSize = value;
                Trim();
            }
        }

        /// <summary>The selected item, or null. Only a logged item can be selected.</summary>
        public EventItem SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = (value != null && items.Contains(value)) ? value : null; }
        }

        /// <summary>Logs one event.</summary>
        public void AddItem(EventItem item)
        {
            items.Add(item);
            Trim();
        }

        /// <summary>Empties the log and tells the listeners.</summary>
        public void Clear()
        {
            items.Clear();
            selectedItem = null;
            ViewCleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the selected item's properties (remembered in PropertiesItem).</summary>
        public void ViewProperties()
        {
            PropertiesItem = selectedItem;
        }

        /// <summary>What a double click on an item does: selects it and raises ItemDoubleClicked.</summary>
        public void OpenItem(EventItem item)
        {
            SelectedItem = item;
            ItemDoubleClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>What "go to source" on an item does: raises GoToItemSource with its source id.</summary>
        public void GoToSource(EventItem item)
        {
            GoToItemSource?.Invoke(this, item.SourceItem.Unknown);
        }

        private void Trim()
        {
            int excess = items.Count - Math.Max(logSize, 0);
            if (excess <= 0)
                return;
            if (selectedItem != null && items.IndexOf(selectedItem) < excess)
                selectedItem = null;
            items.RemoveRange(0, excess);
        }
    }
}

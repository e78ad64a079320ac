// Stands in for the host program's options dialog classes (OptionsDlg, PropertySpec and
// DotNetObserver of NationalInstruments.SignalExpress.Plugins): a dialog showing a PropertyBag of
// options in a PropertyGrid, with OK, Cancel and Apply; OK and Apply raise Apply.
using System;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.SignalExpress.Shared;

namespace NationalInstruments.SignalExpress.Plugins
{
    /// <summary>Describes one option of a PropertyBag.</summary>
    public class PropertySpec
    {
        public string Name;
        public string Category;
        public string Description;
        public object DefaultValue;
        /// <summary>The value type (the default value's type when not given).</summary>
        public Type PropertyType;
        /// <summary>Full name of the TypeConverter the option uses, as tpf gives it (null: the type's own).</summary>
        public string ConverterTypeName;
        /// <summary>The choices of a string enum option.</summary>
        public string[] StandardValues;

        public PropertySpec(string name, string category, string description, object defaultValue, string converterTypeName)
        {
            Name = name;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
            PropertyType = defaultValue == null ? typeof(string) : defaultValue.GetType();
            ConverterTypeName = converterTypeName;
        }
    }

    /// <summary>Relays a managed event to whoever watches it: Notify can be hooked to any EventHandler event.</summary>
    public class DotNetObserver
    {
        public event EventHandler Notified;

        /// <summary>How many notifications were relayed.</summary>
        public int Count { get; private set; }

        public void Notify(object sender, EventArgs e)
        {
            Count++;
            Notified?.Invoke(sender, e);
        }
    }

    public class OptionsDlg : Form
    {
        public readonly PropertyGrid Grid = new PropertyGrid();
        public readonly Button OkButton = new Button();
        public readonly Button CancelDialogButton = new Button();
        public readonly Button ApplyButton = new Button();

        /// <summary>Raised by OK and Apply: the listener takes the bag's values.</summary>
        public event EventHandler Apply;

        public OptionsDlg(PropertyBag bag)
        {
            Bag = bag;
            Text = "Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 340);

            Grid.SetBounds(10, 10, 380, 285);
            Grid.SelectedObject = bag;
            OkButton.Text = "OK";
            OkButton.DialogResult = DialogResult.OK;
            OkButton.SetBounds(150, 305, 75, 25);
            OkButton.Click += (s, e) => RaiseApply();
            CancelDialogButton.Text = "Cancel";
            CancelDialogButton.DialogResult = DialogResult.Cancel;
            CancelDialogButton.SetBounds(232, 305, 75, 25);
            ApplyButton.Text = "Apply";
            ApplyButton.SetBounds(315, 305, 75, 25);
            ApplyButton.Click += (s, e) => RaiseApply();

            Controls.AddRange(new Control[] { Grid, OkButton, CancelDialogButton, ApplyButton });
            AcceptButton = OkButton;
            CancelButton = CancelDialogButton;
        }

        public OptionsDlg() : this(new PropertyBag())
        {
        }

        /// <summary>The options shown.</summary>
        public PropertyBag Bag { get; }

        /// <summary>What the Apply button does.</summary>
        public void RaiseApply()
        {
            Apply?.Invoke(this, EventArgs.Empty);
        }
    }
}

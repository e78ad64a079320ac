// Stands in for the host program's AddMachine dialog (NationalInstruments.SignalExpress.Plugins):
// asks for a machine name to add to, or (DeleteDialog) remove from, the channel table.
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    public class AddMachine : Form
    {
        private readonly Label nameLabel = new Label();
        private bool deleteDialog;

        /// <summary>The machine name box.</summary>
        public readonly TextBox NameBox = new TextBox();
        /// <summary>Closes the dialog with DialogResult.OK.</summary>
        public readonly Button OkButton = new Button();
        /// <summary>Closes the dialog with DialogResult.Cancel.</summary>
        public readonly Button CancelDialogButton = new Button();

        public AddMachine()
        {
            Text = "Add Machine";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 90);

            nameLabel.Text = "Machine name:";
            nameLabel.SetBounds(10, 12, 90, 20);
            NameBox.SetBounds(100, 10, 190, 20);

            OkButton.Text = "OK";
            OkButton.DialogResult = DialogResult.OK;
            OkButton.SetBounds(130, 55, 75, 25);
            CancelDialogButton.Text = "Cancel";
            CancelDialogButton.DialogResult = DialogResult.Cancel;
            CancelDialogButton.SetBounds(215, 55, 75, 25);

            Controls.AddRange(new Control[] { nameLabel, NameBox, OkButton, CancelDialogButton });
            AcceptButton = OkButton;
            CancelButton = CancelDialogButton;
        }

        /// <summary>The name typed in the name box.</summary>
        public string MachineName
        {
            get { return NameBox.Text; }
            set { NameBox.Text = value; }
        }

        /// <summary>True turns the dialog into the "remove machine" form of it.</summary>
        public bool DeleteDialog
        {
            get { return deleteDialog; }
            set
            {
                deleteDialog = value;
                Text = value ? "Remove Machine" : "Add Machine";
                OkButton.Text = value ? "Remove" : "OK";
            }
        }
    }
}

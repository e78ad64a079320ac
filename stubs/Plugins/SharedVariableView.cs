// Stands in for the host program's shared variable block view (mxwSharedVariableView of
// NationalInstruments.SignalExpress.Plugins): edits a block's network variable paths and update
// rate; Apply commits the edits and raises ApplyEvent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    public class mxwSharedVariableView : Control
    {
        public delegate void MouseEnterEventHandler(object sender, EventArgs e);

        private List<string> paths = new List<string>();
        private double updateRate;

        /// <summary>One network path per line.</summary>
        public readonly TextBox PathBox = new TextBox();
        /// <summary>The update rate as text.</summary>
        public readonly TextBox RateBox = new TextBox();
        public readonly Button ApplyButton = new Button();

        public event EventHandler ApplyEvent;
        public event MouseEnterEventHandler MouseEnterEvent;

        public mxwSharedVariableView()
        {
            PathBox.Multiline = true;
            PathBox.ScrollBars = ScrollBars.Vertical;
            PathBox.SetBounds(5, 5, 290, 120);
            PathBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            RateBox.SetBounds(5, 135, 100, 20);
            RateBox.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            ApplyButton.Text = "Apply";
            ApplyButton.SetBounds(220, 133, 75, 25);
            ApplyButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            ApplyButton.Click += (s, e) => Apply();
            SetBounds(0, 0, 300, 165);
            Controls.AddRange(new Control[] { PathBox, RateBox, ApplyButton });
            ShowValues();
        }

        /// <summary>The committed paths (a copy); setting shows them in the path box.</summary>
        public List<string> NetworkPathList
        {
            get { return new List<string>(paths); }
            set
            {
                paths = value == null ? new List<string>() : new List<string>(value);
                ShowValues();
            }
        }

        /// <summary>The committed update rate; setting shows it in the rate box.</summary>
        public double UpdateRate
        {
            get { return updateRate; }
            set
            {
                updateRate = value;
                ShowValues();
            }
        }

        /// <summary>
        /// What the Apply button does: the boxes' contents become the paths (non-empty lines) and the
        /// rate (kept as it was when the text is not a number), then ApplyEvent is raised.
        /// </summary>
        public void Apply()
        {
            paths = new List<string>();
            foreach (string line in PathBox.Lines)
            {
                if (line.Trim().Length != 0)
                    paths.Add(line.Trim());
            }
            double rate;
            if (double.TryParse(RateBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out rate))
                updateRate = rate;
            ApplyEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Takes the view down: the control and its boxes are disposed.</summary>
        public void Destroy()
        {
            Dispose();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            MouseEnterEvent?.Invoke(this, e);
        }

        private void ShowValues()
        {
            PathBox.Lines = paths.ToArray();
            RateBox.Text = updateRate.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}

// Stands in for the host program's toolbox control (Toolbox of NationalInstruments.SignalExpress.Plugins):
// a control that asks its tool to be activated when the user clicks it.
using System;
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    public class Toolbox : Control
    {
        /// <summary>Raised when the user asks for the toolbox (a click on it).</summary>
        public event EventHandler ActivateMe;

        /// <summary>What a click on the toolbox does: raises ActivateMe.</summary>
        public void RequestActivation()
        {
            ActivateMe?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            RequestActivation();
        }
    }
}

// The managed delegate proxies of the native classes (X.delegate_proxy_type): each keeps the native
// object it was made for and forwards the events the files subscribe to the module function that
// handles them for that object. A proxy whose handlers no file subscribes keeps only the object.

using System;
using NationalInstruments.SignalExpress.Plugins;

internal partial struct CmxwDotNetUIManager
{
    /// <summary>
    /// Forwards the Manage My Steps dialog's Import and Export events, together with the UI manager
    /// it was made for, to ManageMyStepsImport and ManageMyStepsExport.
    /// </summary>
    internal unsafe class delegate_proxy_type
    {
        /// <summary>
        /// The proxy neither checks nor frees this pointer; every forwarded call passes it on as it
        /// is, so a null here reaches the Module1 handler as null.
        /// </summary>
        private readonly CmxwDotNetUIManager* m_p;

        internal delegate_proxy_type(CmxwDotNetUIManager* pNativeTarget)
        {
            m_p = pNativeTarget;
        }

        internal void OnImport(object sender, StringEventArgs e)
        {
            // Reads the file named by e.Value, skips blank lines and refills the sending dialog;
            // the task changes only when the dialog's OK writes the items back.
            Module1.ManageMyStepsImport(m_p, sender, e);
        }

        internal void OnExport(object sender, StringEventArgs e)
        {
            // sender must be a ManageMyStepsDlg: the handler casts it and writes its item names to
            // e.Value, one per line.
            Module1.ManageMyStepsExport(m_p, sender, e);
        }
    }
}

internal partial struct CmxwToolboxToolView
{
    /// <summary>
    /// ToolboxViewOnCreate takes this proxy from the delegate map at +152 of the view and
    /// subscribes it to the Toolbox's ActivateMe event.
    /// </summary>
    internal unsafe class delegate_proxy_type
    {
        private readonly CmxwToolboxToolView* m_p;

        internal delegate_proxy_type(CmxwToolboxToolView* pNativeTarget)
        {
            m_p = pNativeTarget;
        }

        internal void OnActivateMe(object sender, EventArgs e)
        {
            // Activates the toolbox tool that the view holds at +164.
            Module1.ToolboxViewOnActivateMe(m_p, sender, e);
        }
    }
}

internal partial struct CmxwEventView
{
    /// <summary>
    /// EventViewOnCreate hooks all three handlers to the EventViewer in the view's site at +316.
    /// </summary>
    internal unsafe class delegate_proxy_type
    {
        private readonly CmxwEventView* m_p;

        internal delegate_proxy_type(CmxwEventView* pNativeTarget)
        {
            m_p = pNativeTarget;
        }

        internal void OnGoToItem(object sender, long id)
        {
            // The id goes on unchanged; in the example program the host records it with the viewer
            // tool at +164 as target, 0x2A for the warning item.
            Module1.EventViewOnGoToItem(m_p, sender, id);
        }

        internal void OnViewCleared(object sender, EventArgs e)
        {
            // Refreshes command 219 of the viewer at +164.
            Module1.EventViewOnViewCleared(m_p, sender, e);
        }

        internal void OnItemDoubleClicked(object sender, EventArgs e)
        {
            // Goes to the source of the selected item.
            Module1.EventViewOnItemDoubleClicked(m_p, sender, e);
        }
    }
}

internal partial struct CSharedVariableBlockView
{
    /// <summary>
    /// OnCreate subscribes both handlers to the mxwSharedVariableView it creates in the holder at
    /// +184.
    /// </summary>
    internal unsafe class delegate_proxy_type
    {
        private readonly CSharedVariableBlockView* m_p;

        internal delegate_proxy_type(CSharedVariableBlockView* pNativeTarget)
        {
            m_p = pNativeTarget;
        }

        internal void OnApplyEvent(object sender, EventArgs e)
        {
            // The view's edits reach the block only here: its paths are cleared and refilled from
            // the view, then the update rate is set.
            Module1.OnApplyEvent(m_p, sender, e);
        }

        internal void OnMouseEnter(object sender, EventArgs e)
        {
            // The handler this forwards to does nothing.
            Module1.OnMouseEnter(m_p, sender, e);
        }
    }
}

internal partial struct CmxwBaseViewerView
{
    /// <summary>
    /// No file subscribes any handler of this proxy, so it only keeps the native pointer.
    /// </summary>
    internal unsafe class delegate_proxy_type
    {
        private readonly CmxwBaseViewerView* m_p;

        internal delegate_proxy_type(CmxwBaseViewerView* pNativeTarget)
        {
            m_p = pNativeTarget;
        }
    }
}

internal partial struct CmxwDataViewTool
{
    internal unsafe class delegate_proxy_type
    {
        private readonly CmxwDataViewTool* m_p;

        internal delegate_proxy_type(CmxwDataViewTool* pNativeTarget)
        {
            m_p = pNativeTarget;
        }
    }
}

internal partial struct CmxwDesignerToolView
{
    internal unsafe class delegate_proxy_type
    {
        private readonly CmxwDesignerToolView* m_p;

        internal delegate_proxy_type(CmxwDesignerToolView* pNativeTarget)
        {
            m_p = pNativeTarget;
        }
    }
}

internal partial struct CmxwOptionsDlg
{
    internal unsafe class delegate_proxy_type
    {
        /// <summary>
        /// Module1.Get(ny*) turns the GCHandle in a slot back into this proxy.
        /// </summary>
        private readonly CmxwOptionsDlg* m_p;

        internal delegate_proxy_type(CmxwOptionsDlg* pNativeTarget)
        {
            m_p = pNativeTarget;
        }
    }
}

internal partial struct CmxwPropertiesTool
{
    internal unsafe class delegate_proxy_type
    {
        private readonly CmxwPropertiesTool* m_p;

        internal delegate_proxy_type(CmxwPropertiesTool* pNativeTarget)
        {
            m_p = pNativeTarget;
        }
    }
}

internal partial struct CmxwTableToolView
{
    internal unsafe class delegate_proxy_type
    {
        private readonly CmxwTableToolView* m_p;

        internal delegate_proxy_type(CmxwTableToolView* pNativeTarget)
        {
            m_p = pNativeTarget;
        }
    }
}

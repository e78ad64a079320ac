/*
 * Drives the module's view, tool and dialog entry points through Module1 against hand-built native
 * memory, then checks what the module wrote back and how the managed controls and host recorders
 * changed. Each test takes zeroed blocks from Native and plants pointers at the offsets the module
 * reads, such as a block at +156, a tool at +164 or a control site at +300, +308 or +316. It then
 * calls the entry points and reads back fields, control properties and the lists kept by
 * HostCalls, ToolRegistry and the host state classes. Modal dialogs are answered by Answer, whose
 * timer ticks inside ShowDialog's message loop. Unhooked events are checked by reading a control's
 * private event field through Handlers. Addresses live in 4-byte slots, so the tests assume 32-bit
 * pointers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NationalInstruments.SignalExpress.Plugins;
using NationalInstruments.SignalExpress.Plugins.Designer;
using NUnit.Framework;

/// <summary>The views and dialogs: shared variable block, channel table, event viewer, designer,
/// toolbox and properties tools, Manage My Steps and options.</summary>
public unsafe class ViewTests
{
    // ---- helpers ----

    /// <summary>Answers the next dialog of type T from a Windows Forms timer (ShowDialog's loop runs it).</summary>
    private static Timer Answer<T>(Action<T> answer) where T : Form
    {
        // This is the Windows Forms timer, so Tick runs on the UI thread, and only while a message
        // loop such as the modal ShowDialog loop is pumping. If no dialog of type T ever opens, it
        // keeps ticking until the caller's using block disposes it.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // OpenForms is copied first because the answer usually closes the dialog, and that
            // would change the live collection while it was being enumerated.
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
                forms.Add(f);
            foreach (Form f in forms)
            {
                // The first open form of type T wins; other open forms are passed over, and the
                // timer keeps polling until a T appears.
                if (f is T dialog)
                {
                    // Stopping before the answer runs keeps a later tick from answering the same
                    // dialog twice while the answer's button clicks are still being handled.
                    timer.Stop();
                    answer(dialog);
                    return;
                }
            }
        };
        timer.Start();
        return timer;
    }

    /// <summary>The handlers an event of the control holds now (its backing field).</summary>
    private static Delegate Handlers(object control, string name)
    {
        // Reads the private instance field that backs the event; null means no handler is
        // attached. If the field name does not exist, GetField returns null and GetValue throws,
        // so the name must match the control's field exactly.
        return (Delegate)control.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
    }

    /// <summary>The control on a shown form, so focus can move to it.</summary>
    private static Form Shown(Control control)
    {
        // Focus only moves to a control whose form is visible, so the control is parented to a new
        // form and shown.
        Form form = new Form();
        form.Controls.Add(control);
        form.Show();
        // Pumps the pending show and activation messages so the form is really up before the test
        // asks for focus.
        Application.DoEvents();
        return form;
    }

    private static _mxCmdID* Cmd(uint id)
    {
        // The command record is 32 zeroed bytes with the id in its first four, which is the only
        // part the command checks here are given.
        byte* cmd = Native.Alloc(32);
        *(uint*)cmd = id;
        return (_mxCmdID*)cmd;
    }

    /// <summary>A block (CSharedVariableBlock) with its path list slot at +64, as its constructor makes it.</summary>
    private static CSharedVariableBlock* NewBlock()
    {
        // 128 zeroed bytes are enough to hold the path list slot at +64 plus the rest of the
        // block.
        byte* block = Native.Alloc(128);
        // The slot must be allocated before Set, which then stores an empty managed list in it;
        // without this, the add and remove calls would find no list.
        Module1.Alloc((abm*)(block + 64));
        Module1.Set((abm*)(block + 64), new List<string>());
        return (CSharedVariableBlock*)block;
    }

    private static int Add(CSharedVariableBlock* block, string path)
    {
        // fixed pins the string and gives a pointer to its characters, which end in a NUL, for the
        // duration of the call.
        fixed (char* p = path)
            return Module1.SharedVariableBlockAddPath(block, p);
    }

    /// <summary>The table view holding a ChannelView made by the module's _CreateControl.</summary>
    private static byte* NewTableView(out ChannelView channelView)
    {
        // _CreateControl writes into this zeroed holder, and the site it makes is read from holder
        // + 116.
        byte* holder = Native.Alloc(256);
        Module1._CreateControl((Microsoft.VisualC.MFC.bfm*)holder);
        byte* view = Native.Alloc(512);
        *(int*)(view + 308) = *(int*)(holder + 116);
        // The site address copied into view + 308 is where the table view entry points look for
        // their control, so the ChannelView is taken from that same site.
        channelView = (ChannelView)Module1.GetSiteControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)(view + 308));
        return view;
    }

    /// <summary>The event view with the EventViewer its OnCreate made (site at +316).</summary>
    private static byte* NewEventView(out EventViewer viewer)
    {
        byte* view = Native.Alloc(512);
        // OnCreate is expected to return 0 and leave the site of the new EventViewer at +316. A
        // null create-struct is passed because these tests do not depend on one.
        Assert.AreEqual(0, Module1.EventViewOnCreate((CmxwEventView*)view, null));
        // The viewer returned here is the same object that the view's later toggle, clear and
        // go-to calls act on.
        viewer = (EventViewer)Module1.GetSiteControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)(view + 316));
        return view;
    }

    // ---- shared variable block and its view ----

    [Test]
    public void SharedVariableBlockKeepsPathsAndRateAndItsViewShowsAndAppliesThem()
    {
        // Trace of the path list: adding x, y and x gives [x, y, x], and removing x takes only the
        // first copy, leaving [y, x]. That is why the count is 2 and the order is y then x.
        CSharedVariableBlock* block = NewBlock();
        Add(block, "//a/x");
        Add(block, "//a/y");
        Add(block, "//a/x");
        fixed (char* p = "//a/x")
            Module1.SharedVariableBlockRemovePath(block, p);
        uint count;
        Module1.SharedVariableBlockGetPathCount(block, &count);
        Assert.AreEqual(2u, count);
        Assert.AreEqual(new[] { "//a/y", "//a/x" }, Module1.SharedVariableBlockPathList((int)block).ToArray());
        Module1.SharedVariableBlockSetUpdateRate(block, 2.5);
        double rate;
        Module1.SharedVariableBlockGetUpdateRate(block, &rate);
        Assert.AreEqual(2.5, rate);
        // Setting the rate reports a configuration change, and the host records it against the
        // address 72 bytes below the block.
        Assert.AreEqual((long)block - 72, HostCalls.BlockConfigurationChanges[HostCalls.BlockConfigurationChanges.Count - 1]);
        int type;
        Module1.tsy(block, (__MIDL___MIDL_itf_PluginInterface_0000_0000_0018*)&type);
        Assert.AreEqual(4, type);
        Module1.tsz(block, (__MIDL___MIDL_itf_PluginInterface_0000_0000_0018*)&type);
        Assert.AreEqual(2, type);
        // Initialize and Load are checked through HostBlockState, which records what reached the
        // block's host side.
        Module1.SharedVariableBlockInitialize(block);
        Assert.IsTrue(HostBlockState.Of(block).Initialized);
        byte* stream = Native.Alloc(8);
        HostStream.Of(stream).Values.Add(7);
        Module1.SharedVariableBlockLoad(block, (IniStream*)stream);
        Assert.AreEqual(new[] { 7 }, HostBlockState.Of(block).Loaded.ToArray());

        // The view: block at +156, the control its OnCreate makes in the site at +300 (+172 and +28 of view + 128).
        byte* view = Native.Alloc(512);
        *(int*)(view + 156) = (int)block;
        CSharedVariableBlockView* v = (CSharedVariableBlockView*)view;
        // OnCreate finds the block through view + 156 and puts its control in the site at +300. It
        // must succeed before the control can be read from that site.
        Assert.AreEqual(0, Module1.OnCreate(v, null));
        var control = (mxwSharedVariableView)Module1.GetSiteControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)(view + 300));
        // A MouseEnter handler is expected to be attached right after creation; OnDestroy later
        // has to remove it.
        Assert.IsNotNull(Handlers(control, "MouseEnterEvent"));
        // OnEData pushes the block's current paths and rate into the control, which is why the
        // same y, x order and the 2.5 rate show up on it.
        Assert.AreEqual(0, Module1.OnEData((CSharedVariableBlockView*)(view + 128), default));
        Assert.AreEqual(new[] { "//a/y", "//a/x" }, control.NetworkPathList.ToArray());
        Assert.AreEqual(2.5, control.UpdateRate);

        // Apply writes the boxes back to the block and replaces the paths rather than adding to
        // them, so the old y and x entries are gone afterwards.
        control.PathBox.Lines = new[] { "//b/1", "//b/2", "//b/3" };
        control.RateBox.Text = "0.5";
        control.Apply();
        Assert.AreEqual(new[] { "//b/1", "//b/2", "//b/3" }, Module1.SharedVariableBlockPathList((int)block).ToArray());
        Module1.SharedVariableBlockGetUpdateRate(block, &rate);
        Assert.AreEqual(0.5, rate);
        // After clearing, the count reads 0, confirming the path list slot stays usable after
        // Apply.
        Module1.SharedVariableBlockClearPaths(block);
        Module1.SharedVariableBlockGetPathCount(block, &count);
        Assert.AreEqual(0u, count);

        // The four ints at +164 are treated as left, top, right and bottom, so the view is 110 -
        // 10 = 100 wide and 70 - 20 = 50 high.
        int* bounds = (int*)(view + 164);
        bounds[0] = 10; bounds[1] = 20; bounds[2] = 110; bounds[3] = 70;
        int* info = (int*)Native.Alloc(40);
        // The expected MINMAXINFO is reserved (0,0), max size (100,50), max position (0,0), min
        // track (100,50) and max track (100,50). The view is fixed at its 100 by 50 bounds.
        Module1.OnGetMinMaxInfo(v, (tagMINMAXINFO*)info);
        Assert.AreEqual(new[] { 0, 0, 100, 50, 0, 0, 100, 50, 100, 50 }, new[] { info[0], info[1], info[2], info[3], info[4], info[5], info[6], info[7], info[8], info[9] });
        int* rect = (int*)Native.Alloc(16);
        // The default rect is a fixed 540 by 450 at the origin, whatever the bounds above say.
        Module1.GetDefaultRect(v, (tagRECT*)rect);
        Assert.AreEqual(new[] { 0, 0, 540, 450 }, new[] { rect[0], rect[1], rect[2], rect[3] });
        // SetWindowPos is called first so the window matches the size that OnSize is then given;
        // OnSize is what resizes the hosted control.
        Module1.SetWindowPos((CWnd*)view, 0, 0, 0, 400, 300, 0u);
        Module1.OnSize(v, 0u, 400, 300);
        Assert.AreEqual(new System.Drawing.Size(400, 300), control.Size);

        // Destroying the view must unhook both the Apply and MouseEnter handlers, dispose the
        // control and mark the native window destroyed.
        Module1.OnDestroy(v);
        Assert.IsNull(Handlers(control, "ApplyEvent"));
        Assert.IsNull(Handlers(control, "MouseEnterEvent"));
        Assert.IsTrue(control.IsDisposed);
        Assert.IsTrue(MfcWindowState.Of(view).Destroyed);
    }

    // ---- channel table tool ----

    [Test]
    public void ChannelTableToolAddsMachinesChangesViewAndExports()
    {
        // The tool's entry point is called with tool + 4. The views object still records the base
        // address at both +112 and +88, so the module adjusts the pointer back by four.
        byte* tool = Native.Alloc(64), container = Native.Alloc(8);
        IUnknown* views;
        Assert.AreEqual(0, Module1.CreateToolViews((CmxwTableTool*)(tool + 4), (ImxwToolViewsContainer*)container, null, &views));
        Assert.AreEqual((int)tool, *(int*)((byte*)views + 112));
        Assert.AreEqual((int)tool, *(int*)((byte*)views + 88));
        ChannelView channelView;
        byte* view = NewTableView(out channelView);
        CmxwTableToolView* v = (CmxwTableToolView*)view;
        // SetView stores the view pointer at tool + 48.
        Module1.SetView((CmxwTableTool*)tool, v);
        Assert.AreEqual((int)view, *(int*)(tool + 48));

        // OnInitView returns 1 and places the window at 0,0,500,500 with the flags recorded in
        // MfcWindowState.
        Assert.AreEqual(1, Module1.OnInitView(v, 0u, 0));
        MfcWindowState window = MfcWindowState.Of(view);
        Assert.AreEqual(new[] { 0, 0, 500, 500, 22 }, new[] { window.Left, window.Top, window.Right, window.Bottom, (int)window.PosFlags });
        Module1.OnSize(v, 0u, 500, 500);
        Assert.AreEqual(new System.Drawing.Size(500, 500), channelView.Size);

        // Each add opens an AddMachine dialog modally; Answer fills in the name and clicks OK from
        // inside that dialog's loop.
        using (Answer<AddMachine>(d => { d.MachineName = "rig1"; d.OkButton.PerformClick(); }))
            Module1.Adjust_MachineAddButton(v);
        using (Answer<AddMachine>(d => { d.MachineName = "rig2"; d.OkButton.PerformClick(); }))
            Module1.Adjust_MachineAddButton(v);
        // ValidateView and OnRefresh take view + 128 and refresh the displayed machine list; that
        // list only shows new machines after one of them runs.
        Module1.ValidateView((CmxwTableToolView*)(view + 128));
        Assert.AreEqual(new[] { "rig1", "rig2" }, channelView.DisplayedMachines);
        bool wasDelete = false;
        // The remove button reuses AddMachine with its delete flag set, and the answer records
        // that flag before confirming rig1.
        using (Answer<AddMachine>(d => { wasDelete = d.DeleteDialog; d.MachineName = "rig1"; d.OkButton.PerformClick(); }))
            Module1.Adjust_MachineRemoveButton(v);
        Assert.IsTrue(wasDelete);
        Assert.AreEqual(0, Module1.OnRefresh((CmxwTableToolView*)(view + 128)));
        Assert.AreEqual(new[] { "rig2" }, channelView.DisplayedMachines);

        // Id 1 switches the control to the Tree view and logs the change with the view's address
        // in ToolRegistry.
        Module1.Adjust_ChangeView(v, 1u);
        Assert.AreEqual("Tree", channelView.VisibleViewType);
        Assert.AreEqual(((long)view, "Tree"), ToolRegistry.ViewTypeChanges[ToolRegistry.ViewTypeChanges.Count - 1]);
        // Export and import are plain passes to the control, and their counts show each button
        // reaching it once per call.
        Module1.Adjust_ExportButton(v);
        Module1.Adjust_ImportButton(v);
        Module1.Adjust_ImportButton(v);
        Assert.AreEqual(1, channelView.ExportCount);
        Assert.AreEqual(2, channelView.ImportCount);

        using (Form form = Shown(channelView))
        {
            // OnSetFocus has to move focus to the hosted control, and DoEvents lets the focus
            // messages arrive before the check.
            Module1.OnSetFocus(v, null);
            Application.DoEvents();
            Assert.IsTrue(channelView.Focused);
        }
    }

    // ---- event viewer ----

    [Test]
    public void EventViewerFiltersSummarisesGoesToItemsAndClears()
    {
        EventViewer ev;
        byte* view = NewEventView(out ev);
        CmxwEventView* v = (CmxwEventView*)view;
        // The view counts as created once OnCreate has filled its site.
        Assert.IsTrue(Module1.EventViewIsCreated(v));
        // The base viewer is a separate 64-byte block. Its address is written into view + 164, and
        // the later go-to and update records carry that same address.
        byte* viewer = Native.Alloc(64), container = Native.Alloc(8);
        CmxwBaseEventViewer* bv = (CmxwBaseEventViewer*)viewer;
        *(int*)(view + 164) = (int)viewer;
        IUnknown* views;
        // As with the other tools, the views object is given viewer + 4 but records the base
        // address at +112.
        Module1.BaseEventViewerCreateViews((CmxwBaseEventViewer*)(viewer + 4), (ImxwToolViewsContainer*)container, null, &views);
        Assert.AreEqual((int)viewer, *(int*)((byte*)views + 112));
        // The viewer reports no view until SetView stores the view pointer at viewer + 48.
        Assert.IsFalse(Module1.BaseEventViewerIsViewCreated(bv));
        Module1.BaseEventViewerSetView(bv, v);
        Assert.AreEqual((int)view, *(int*)(viewer + 48));
        Assert.IsTrue(Module1.BaseEventViewerIsViewCreated(bv));

        // Each toggle clears one more group from the filter mask: 0x7E becomes 0x7C, 0x78, 0x70,
        // then the data toggle clears the 0x30 pair to give 0x40, and debug clears the last 0x40.
        Module1.EventViewToggleErrorEvents(v);
        Assert.AreEqual(0x7E, (int)ev.ViewOnly);
        Module1.EventViewToggleWarningEvents(v);
        Assert.AreEqual(0x7C, (int)ev.ViewOnly);
        Module1.EventViewToggleInformationEvents(v);
        Assert.AreEqual(0x78, (int)ev.ViewOnly);
        Module1.EventViewToggleStatusEvents(v);
        Assert.AreEqual(0x70, (int)ev.ViewOnly);
        Module1.EventViewToggleDataEvents(v);
        Assert.AreEqual(0x40, (int)ev.ViewOnly);
        Module1.EventViewToggleDebugEvents(v);
        Assert.AreEqual(0, (int)ev.ViewOnly);
        // The summary can be toggled, set from the view, or set through the base viewer; each path
        // must reach the same control.
        Module1.EventViewToggleSummary(v);
        Assert.IsFalse(ev.ShowSummary);
        Module1.EventViewShowSummary(v, true);
        Assert.IsTrue(ev.ShowSummary);
        Module1.BaseEventViewerShowSummary(bv, false);
        Assert.IsFalse(ev.ShowSummary);

        ev.AddItem(new EventItem(EventType.Error, "e1", 0x101));
        ev.AddItem(new EventItem(EventType.Warning, "e2", 0x102));
        ev.AddItem(new EventItem(EventType.Status, "e3", 0x103));
        // Shrinking the log to 2 with three items drops the oldest, e1, so e2 moves to index 0 and
        // e3 to index 1.
        Module1.EventViewSetLogSize(v, 2u);
        Assert.AreEqual(2, ev.LogSize);
        Assert.AreEqual("e2", ev.Items[0].Message);
        // The selected item is e3, so both the properties item and the go-to target come from it,
        // giving id 0x103.
        ev.SelectedItem = ev.Items[1];
        Module1.EventViewShowProperties(v);
        Assert.AreSame(ev.Items[1], ev.PropertiesItem);
        Module1.EventViewGoToSelected(v);
        Assert.AreEqual(((int)viewer, 0x103), HostCalls.GoToItems[HostCalls.GoToItems.Count - 1]);
        // Go-to requests raised by the control itself reach the host as well, carrying the viewer
        // address and the item's id.
        ev.GoToSource(ev.Items[0]);
        Assert.AreEqual(((int)viewer, 0x102), HostCalls.GoToItems[HostCalls.GoToItems.Count - 1]);
        // Only the low 32 bits of the long argument are passed on: 0x1_0000_0104 reaches the host
        // as 0x104.
        Module1.EventViewOnGoToItem(v, null, 0x1_0000_0104L);
        Assert.AreEqual(((int)viewer, 0x104), HostCalls.GoToItems[HostCalls.GoToItems.Count - 1]);
        int goTos = HostCalls.GoToItems.Count;
        // Opening an item adds exactly one go-to record.
        ev.OpenItem(ev.Items[0]);
        Assert.AreEqual(goTos + 1, HostCalls.GoToItems.Count);

        // The count is taken before clearing so the two updates the clear causes can be told apart
        // from earlier ones.
        int updates = HostCalls.UpdatedCommands.Count;
        Module1.BaseEventViewerClear(bv);
        Assert.AreEqual(0, ev.Items.Count);
        // Once from the cleared control's handler, once from the viewer.
        Assert.AreEqual(updates + 2, HostCalls.UpdatedCommands.Count);
        Assert.AreEqual(((long)viewer, 219u), HostCalls.UpdatedCommands[updates + 1]);
        // Hiding the viewer sends no command update, and showing it sends one.
        Module1.BaseEventViewerOnVisibleChanged(bv, false);
        Assert.AreEqual(updates + 2, HostCalls.UpdatedCommands.Count);
        Module1.BaseEventViewerOnVisibleChanged(bv, true);
        Assert.AreEqual(updates + 3, HostCalls.UpdatedCommands.Count);

        // OnDestroy has to unhook all three handlers it attached to the viewer and mark the native
        // window destroyed.
        Module1.EventViewOnDestroy(v);
        Assert.IsNull(Handlers(ev, "GoToItemSource"));
        Assert.IsNull(Handlers(ev, "ViewCleared"));
        Assert.IsNull(Handlers(ev, "ItemDoubleClicked"));
        Assert.IsTrue(MfcWindowState.Of(view).Destroyed);
    }

    // ---- designer tool ----

    [Test]
    public void DesignerToolEditsItsSurfaceAndKeepsItsState()
    {
        // The designer control is sited by hand at +308 rather than through an OnCreate, so these
        // calls only need the site to be present.
        var designer = new DesignerView();
        designer.Items.AddRange(new[] { "a", "b" });
        byte* view = Native.Alloc(512);
        Native.Site(view, 308, designer);
        CmxwDesignerToolView* v = (CmxwDesignerToolView*)view;
        Assert.AreSame(designer, Module1.DesignerViewGetDesignerView(v));
        // SelectAll, Copy and Paste add numbered copies after the originals: a and b paste as a1
        // and b1.
        Module1.DesignerViewSelectAll(v);
        Assert.AreEqual(new[] { "a", "b" }, designer.Selection.ToArray());
        Module1.DesignerViewCopy(v);
        Module1.DesignerViewPaste(v);
        Assert.AreEqual(new[] { "a", "b", "a1", "b1" }, designer.Items.ToArray());
        // Delete removes the current selection, and afterwards only a and b are left.
        Module1.DesignerViewDelete(v);
        Assert.AreEqual(new[] { "a", "b" }, designer.Items.ToArray());
        // Cut moves the item out of Items and into the designer's clipboard.
        designer.Selection.Add("a");
        Module1.DesignerViewCut(v);
        Assert.AreEqual(new[] { "b" }, designer.Items.ToArray());
        Assert.AreEqual(new[] { "a" }, designer.Clipboard.ToArray());
        // OnRefresh takes view + 128 and reports 0 once the displayed items match the one item
        // left.
        Assert.AreEqual(0, Module1.DesignerViewOnRefresh((CmxwDesignerToolView*)(view + 128)));
        Assert.AreEqual(new[] { "b" }, designer.DisplayedItems);
        Module1.DesignerViewOnSetFocus(v, null);
        Assert.IsTrue(designer.SelectionActive);

        // The tool state is a managed byte array kept in the map at +52, with its length at +56.
        byte* tool = Native.Alloc(64), container = Native.Alloc(8), stream = Native.Alloc(8);
        CmxwDesignerTool* t = (CmxwDesignerTool*)tool;
        byte[] state = { 1, 2, 3 };
        // The map must be initialised before anything is added to it.
        Module1.__InitMap((aep*)(tool + 52));
        Module1.__AddMap((aep*)(tool + 52), state);
        *(int*)(tool + 56) = 3;
        Assert.AreSame(state, Module1.DesignerToolGetState(t));
        Assert.AreEqual(3u, Module1.DesignerToolGetStateSize(t));
        // Saving while active and then loading into an inactive tool must restore the active flag
        // from the stream.
        HostToolState.Of(tool).Active = true;
        Assert.AreEqual(0, Module1.DesignerToolSave(t, (IniStream*)stream));
        HostToolState.Of(tool).Active = false;
        Assert.AreEqual(0, Module1.DesignerToolLoad(t, (IniStream*)stream));
        Assert.IsTrue(HostToolState.Of(tool).Active);
        IUnknown* views;
        // CreateViews is given tool + 4 but records the base tool address at +112.
        Assert.AreEqual(0, Module1.DesignerToolCreateViews((CmxwDesignerTool*)(tool + 4), (ImxwToolViewsContainer*)container, null, &views));
        Assert.AreEqual((int)tool, *(int*)((byte*)views + 112));
    }

    // ---- toolbox and properties tools ----

    [Test]
    public void ToolboxAndPropertiesToolsActivateSaveLoadAndTheirViewsHookUp()
    {
        byte* tool = Native.Alloc(64), container = Native.Alloc(8);
        byte* ini = Native.Alloc(8), output = Native.Alloc(8);
        CmxwToolboxTool* t = (CmxwToolboxTool*)tool;
        // The two streams keep separate values: the ini stream is written while active, the output
        // stream after deactivation. Each read must restore its own value, active from ini and
        // inactive from output.
        Module1.ToolboxToolActivate(t);
        Module1.ToolboxToolSave(t, (IniStream*)ini);
        Module1.ToolboxToolDeactivate(t);
        Module1.ToolboxToolWriteTo(t, (CmxwOutStream*)output);
        Assert.IsFalse(HostToolState.Of(tool).Active);
        Module1.ToolboxToolLoad(t, (IniStream*)ini);
        Assert.IsTrue(HostToolState.Of(tool).Active);
        Module1.ToolboxToolReadFrom(t, (CmxwInStream*)output);
        Assert.IsFalse(HostToolState.Of(tool).Active);
        // CanClose returns 1, and the views object again records the base address though it is
        // given tool + 4.
        Assert.AreEqual(1, Module1.ToolboxToolCanClose(t));
        IUnknown* views;
        Module1.ToolboxToolCreateViews((CmxwToolboxTool*)(tool + 4), (ImxwToolViewsContainer*)container, null, &views);
        Assert.AreEqual((int)tool, *(int*)((byte*)views + 112));

        byte* view = Native.Alloc(512);
        CmxwToolboxToolView* v = (CmxwToolboxToolView*)view;
        *(int*)(view + 164) = (int)tool;
        // OnCreate reads the tool from view + 164 and puts the Toolbox in the site at +308.
        Assert.AreEqual(0, Module1.ToolboxViewOnCreate(v, null));
        var toolbox = (Toolbox)Module1.GetSiteControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)(view + 308));
        // The toolbox's activation request reaches the tool through the view's link, making it
        // active.
        toolbox.RequestActivation();
        Assert.IsTrue(HostToolState.Of(tool).Active);
        // The host state says command 7 is enabled and not checked, and the view reports exactly
        // that back as 1 and 0.
        HostCommandState.Set(view, 7u, true, false);
        Assert.AreEqual(1, Module1.ToolboxViewIsCommandEnabled(v, Cmd(7u)));
        Assert.AreEqual(0, Module1.ToolboxViewIsCommandChecked(v, Cmd(7u)));
        using (Form form = Shown(toolbox))
        {
            Module1.ToolboxViewOnSetFocus(v, null);
            Application.DoEvents();
            Assert.IsTrue(toolbox.Focused);
            // The toolbox is taken off the form before the form is disposed. Disposing the form
            // would dispose its children, and the toolbox must stay alive for OnDestroy.
            form.Controls.Remove(toolbox);
        }
        *(int*)(view + 32) = 0x5101;
        // The value written at +32 is the same one registered here, so OnDestroy can find that
        // registration and revoke it.
        Module1.RegisterDragDrop(0x5101, view);
        // OnDestroy must unhook ActivateMe, revoke the drag-drop registration and mark the window
        // destroyed.
        Module1.ToolboxViewOnDestroy(v);
        Assert.IsNull(Handlers(toolbox, "ActivateMe"));
        Assert.IsFalse(Module1.DragDropRegistered(0x5101));
        Assert.IsTrue(MfcWindowState.Of(view).Destroyed);

        byte* ptool = Native.Alloc(64);
        CmxwPropertiesTool* p = (CmxwPropertiesTool*)ptool;
        // Activate returns 0 and leaves the tool active, so both the ini and output streams hold
        // the active state.
        Assert.AreEqual(0, Module1.PropertiesToolActivate(p));
        Module1.PropertiesToolSave(p, (IniStream*)ini);
        Module1.PropertiesToolWriteTo(p, (CmxwOutStream*)output);
        // The flag is cleared before each read so that only the read can set it back to true.
        HostToolState.Of(ptool).Active = false;
        Module1.PropertiesToolLoad(p, (IniStream*)ini);
        Assert.IsTrue(HostToolState.Of(ptool).Active);
        HostToolState.Of(ptool).Active = false;
        Module1.PropertiesToolReadFrom(p, (CmxwInStream*)output);
        Assert.IsTrue(HostToolState.Of(ptool).Active);
        Assert.AreEqual(1, Module1.PropertiesToolCanClose(p));
        Module1.PropertiesToolCreateViews((CmxwPropertiesTool*)(ptool + 4), (ImxwToolViewsContainer*)container, null, &views);
        Assert.AreEqual((int)ptool, *(int*)((byte*)views + 112));

        // A plain PropertyGrid stands in the site at +300; the view's calls need only a control
        // there.
        var grid = new PropertyGrid();
        byte* pview = Native.Alloc(512);
        CmxwPropertiesToolView* pv = (CmxwPropertiesToolView*)pview;
        Native.Site(pview, 300, grid);
        // Here the host state is the reverse: command 9 is disabled and checked.
        HostCommandState.Set(pview, 9u, false, true);
        Assert.AreEqual(0, Module1.PropertiesViewIsCommandEnabled(pv, Cmd(9u)));
        Assert.AreEqual(1, Module1.PropertiesViewIsCommandChecked(pv, Cmd(9u)));
        using (Form form = Shown(grid))
        {
            Module1.PropertiesViewOnSetFocus(pv, null);
            Application.DoEvents();
            // ContainsFocus is checked rather than Focused because the grid hands focus to one of
            // its child controls.
            Assert.IsTrue(grid.ContainsFocus);
        }
        *(int*)(pview + 32) = 0x5103;
        Module1.RegisterDragDrop(0x5103, pview);
        Module1.PropertiesViewOnDestroy(pv);
        Assert.IsFalse(Module1.DragDropRegistered(0x5103));
        Assert.IsTrue(MfcWindowState.Of(pview).Destroyed);
    }

    // ---- Manage My Steps and the options dialog ----

    [Test]
    public void ManageMyStepsOkWritesTheItemsBackAndOptionsApplyClearsTheDialog()
    {
        // The dialog manager needs its block at +16 allocated before ManageMySteps can run.
        byte* manager = Native.Alloc(64), task = Native.Alloc(16);
        Module1.Alloc((rc*)(manager + 16));
        HostTask.Of((ImxwTask*)task).Steps.AddRange(new[] { "s1", "s2", "s3" });
        string file = Path.GetTempFileName();
        // The dialog runs modally inside ManageMySteps, and the answer drives its buttons in
        // order.
        using (Answer<ManageMyStepsDlg>(d =>
        {
            d.FileName = file;
            d.itemList.SelectedIndex = 1;
            // Deleting index 1 removes s2. The export comes after the delete, so the file also
            // holds only s1 and s3.
            d.deleteButton.PerformClick();
            d.exportButton.PerformClick();
            d.okButton.PerformClick();
        }))
            Assert.AreEqual(0, Module1.ManageMySteps((CmxwDotNetUIManager*)manager, (ImxwTask*)task));
        // OK writes the edited list back to the task, replacing its steps.
        Assert.AreEqual(new[] { "s1", "s3" }, HostTask.Of((ImxwTask*)task).Steps.ToArray());
        Assert.AreEqual(new[] { "s1", "s3" }, File.ReadAllLines(file));
        File.Delete(file);

        byte* dlg = Native.Alloc(64);
        CmxwOptionsDlg* o = (CmxwOptionsDlg*)dlg;
        // Converter names are looked up by type code: 0, 1 and 3 map to the names shown, and 2 has
        // none, so the lookup returns null.
        Assert.AreEqual("NationalInstruments.SignalExpress.Shared.mxwInt32Converter", Module1.OptionsDlgGetConverterName(o, 0));
        Assert.AreEqual("NationalInstruments.SignalExpress.Shared.mxwDoubleConverter", Module1.OptionsDlgGetConverterName(o, (__MIDL___MIDL_itf_PluginInterface_0000_0000_0085)1));
        Assert.AreEqual("NationalInstruments.SignalExpress.Shared.StringEnumConverter", Module1.OptionsDlgGetConverterName(o, (__MIDL___MIDL_itf_PluginInterface_0000_0000_0085)3));
        Assert.IsNull(Module1.OptionsDlgGetConverterName(o, (__MIDL___MIDL_itf_PluginInterface_0000_0000_0085)2));

        // A tree of one node (head at +32, size +36) and two vectors at +16 and +24 holding items.
        byte* head = Native.Alloc(80), node = Native.Alloc(80);
        *(int*)head = *(int*)(head + 4) = *(int*)(head + 8) = (int)node;
        *(head + 13) = 1;
        *(int*)node = *(int*)(node + 4) = *(int*)(node + 8) = (int)head;
        *(int*)(dlg + 32) = (int)head;
        *(int*)(dlg + 36) = 1;
        *(int*)(dlg + 16) = 0x1000; *(int*)(dlg + 20) = 0x1008;
        *(int*)(dlg + 24) = 0x2000; *(int*)(dlg + 28) = 0x2004;
        // Apply must empty the one-node tree so that the head links back to itself and the size is
        // 0. It must also pull each vector's end back to its start, set the byte at +48 to 1 and
        // report the dialog to the host.
        Module1.OptionsDlgOnApply(o, null, EventArgs.Empty);
        Assert.AreEqual(1, *(dlg + 48));
        Assert.AreEqual((long)dlg, HostCalls.OptionsApplied[HostCalls.OptionsApplied.Count - 1]);
        Assert.AreEqual(new[] { (int)head, (int)head, (int)head, 0 }, new[] { *(int*)head, *(int*)(head + 4), *(int*)(head + 8), *(int*)(dlg + 36) });
        Assert.AreEqual(new[] { 0x1000, 0x2000 }, new[] { *(int*)(dlg + 20), *(int*)(dlg + 28) });
    }

    // ---- rules ----

    [Test]
    public void DialogsClosedWithCancelChangeNothing()
    {
        // The Cancel path of each dialog must leave the data exactly as it was.
        ChannelView channelView;
        byte* view = NewTableView(out channelView);
        // rig1 is added straight to the table, so the remove dialog has a real machine to cancel
        // on.
        channelView.SharedVarTable.AddMachine("rig1");
        using (Answer<AddMachine>(d => { d.MachineName = "rig2"; d.CancelDialogButton.PerformClick(); }))
            Module1.Adjust_MachineAddButton((CmxwTableToolView*)view);
        using (Answer<AddMachine>(d => { d.MachineName = "rig1"; d.CancelDialogButton.PerformClick(); }))
            Module1.Adjust_MachineRemoveButton((CmxwTableToolView*)view);
        Assert.AreEqual(new[] { "rig1" }, new List<string>(channelView.SharedVarTable.Machines).ToArray());

        byte* manager = Native.Alloc(64), task = Native.Alloc(16);
        Module1.Alloc((rc*)(manager + 16));
        HostTask.Of((ImxwTask*)task).Steps.AddRange(new[] { "s1", "s2" });
        string file = Path.GetTempFileName();
        // The import file has padded, empty and plain lines. The import trims names and skips
        // blanks, giving f1 and f2.
        File.WriteAllLines(file, new[] { " f1 ", "", "f2" });
        string imported = null;
        using (Answer<ManageMyStepsDlg>(d =>
        {
            d.FileName = file;
            d.importButton.PerformClick();
            imported = string.Join(" ", d.Items.ConvertAll(i => i.Name));
            d.itemList.SelectedIndex = 0;
            d.deleteButton.PerformClick();
            // Cancel discards both the import and the delete, so the task keeps s1 and s2.
            d.cancelButton.PerformClick();
        }))
            Module1.ManageMySteps((CmxwDotNetUIManager*)manager, (ImxwTask*)task);
        File.Delete(file);
        Assert.AreEqual("f1 f2", imported);
        Assert.AreEqual(new[] { "s1", "s2" }, HostTask.Of((ImxwTask*)task).Steps.ToArray());
    }

    [Test]
    public void ChangeViewIgnoresAnIdPastTheList()
    {
        ChannelView channelView;
        byte* view = NewTableView(out channelView);
        int changes = ToolRegistry.ViewTypeChanges.Count;
        // 2 is the first id past the table and tree views; 0xFFFFFFFF would read as -1 if treated
        // as signed. Neither may change the view or log a change.
        foreach (uint id in new[] { 2u, 0xFFFFFFFFu })
            Module1.Adjust_ChangeView((CmxwTableToolView*)view, id);
        Assert.AreEqual("Table", channelView.VisibleViewType);
        Assert.AreEqual(changes, ToolRegistry.ViewTypeChanges.Count);
    }

    [Test]
    public void EventViewClearWaitsForTheControl()
    {
        // A zeroed view with no control site must not throw on clear.
        byte* bare = Native.Alloc(512);
        Assert.DoesNotThrow(() => Module1.EventViewClear((CmxwEventView*)bare));
        EventViewer ev;
        byte* view = NewEventView(out ev);
        // The byte at +328 decides whether a clear happens: at 0 the item stays, at 1 it is
        // removed.
        ev.AddItem(new EventItem(EventType.Error, "e", 1));
        *(view + 328) = 0;
        Module1.EventViewClear((CmxwEventView*)view);
        Assert.AreEqual(1, ev.Items.Count);
        *(view + 328) = 1;
        Module1.EventViewClear((CmxwEventView*)view);
        Assert.AreEqual(0, ev.Items.Count);
    }

    [Test]
    public void ToggleDataEventsFlipsBothDataBits()
    {
        EventViewer ev;
        CmxwEventView* v = (CmxwEventView*)NewEventView(out ev);
        // Each pair is a mask before and after the toggle, and each after value is the before
        // value XOR 0x30. For example, 0x4F ^ 0x30 = 0x7F and 0x30 ^ 0x30 = 0.
        int[,] cases = { { 0x10, 0x20 }, { 0x20, 0x10 }, { 0x30, 0 }, { 0, 0x30 }, { 0x4F, 0x7F } };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            ev.ViewOnly = (EventType)cases[i, 0];
            Module1.EventViewToggleDataEvents(v);
            // The message names the starting mask so a failure shows which case broke.
            Assert.AreEqual(cases[i, 1], (int)ev.ViewOnly, "from 0x" + cases[i, 0].ToString("X"));
        }
    }
}

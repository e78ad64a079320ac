// The host's part: a stand-in for the real host program that loads the module. It does what the
// host's loader and the host do with the module, in order (start-up, the channel table tool, the
// event viewer, shut-down), and prints each step's result. Native objects the host hands the
// module are built in the module's low memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.SignalExpress.Plugins;
using bfm = Microsoft.VisualC.MFC.bfm;

internal static unsafe class Program
{
    /// <summary>A zeroed block of low memory.</summary>
    private static byte* Low(int size)
    {
        byte* p = (byte*)Module1.CoTaskMemAlloc((uint)size);
        for (int i = 0; i < size; i++)
            p[i] = 0;
        return p;
    }

    [STAThread]
    private static int Main()
    {
        // 1. Start-up, as the host's loader does it: DLL attach, the destructor order, the static
        // initializers of each file (GUID and interface-id fields, the exit cleanups they register),
        // then the tool registrations.
        PostDllMain* dllMain = (PostDllMain*)Low(8);
        Module1.enter(dllMain);
        Module1.RegisterDestructorsInOrder();
        Action[] initializers =
        {
            // Module1.Runtime.cs
            Module1.InitializeCgmGuid, Module1.InitializeCjaGuid, Module1.InitializeFgiGuid,
            // Module1.UIManagerAndBlocks.cs
            Module1.tnv, Module1.tnz, Module1.toy, Module1.trt, Module1.tyr,
            // Module1.ViewerTools.cs
            Module1.InitThermometerToolGuid, Module1.InitThermometerViewGuid, Module1.RegisterThermometerViewMapCleanup, Module1.RegisterThermometerViewManifestCleanup, Module1.InitThermometerViewIid,
            Module1.InitFloatingItemViewGuid, Module1.RegisterFloatingItemViewStaticCleanup, Module1.RegisterFloatingItemViewManifestCleanup, Module1.InitFloatingItemViewIid, Module1.RegisterDropBlockPopupStaticCleanup, Module1.RegisterDropBlockPopupManifestCleanup, Module1.InitDropBlockPopupIid,
            Module1.InitMainViewerGuid, Module1.wtt, Module1.wua, Module1.InitMainViewerViewGuid, Module1.RegisterMainViewerStaticCleanup, Module1.RegisterMainViewerManifestCleanup, Module1.InitMainViewerIid,
            Module1.InitDesignerToolGuid, Module1.InitDesignerViewGuid, Module1.RegisterDesignerViewMapCleanup, Module1.RegisterDesignerViewManifestCleanup, Module1.InitDesignerViewIid,
            Module1.InitPropertiesToolGuid, Module1.InitPropertiesViewGuid, Module1.RegisterPropertiesViewMapCleanup, Module1.RegisterPropertiesViewManifestCleanup, Module1.InitPropertiesViewIid,
            // Module1.ToolboxAndEventViewer.cs
            Module1.InitToolboxToolGuid, Module1.InitToolboxViewGuid, Module1.RegisterToolboxViewCleanup,
            Module1.RegisterToolboxViewMapCleanup, Module1.InitToolboxViewIid,
            Module1.InitBaseEventViewerGuid, Module1.InitEventViewGuid, Module1.RegisterEventViewCleanup,
            Module1.RegisterEventViewMapCleanup, Module1.InitEventViewIid, Module1.InitEventViewerGuid,
            Module1.InitViewerGuidA, Module1.InitViewerGuidB, Module1.InitViewerGuidC,
            Module1.InitMenuGuid, Module1.RegisterMenuCleanupA, Module1.RegisterMenuCleanupB,
            // Module1.TableToolAndLifetime.cs
            Module1.InitializeModel, Module1.ResetChannelViewStyleClsid, Module1.ResetTableToolClsid,
            Module1.RegisterTableToolViewDestructor, Module1.RegisterResourceDestructor,
            Module1.Initialize, Module1.ResetExcelExportExtClsid,
            // Module1.BlockViewAndDataView.cs
            Module1.InitializeGuid1, Module1.RegisterCleanup1, Module1.RegisterCleanup2, Module1.InitializeStaticData1,
            Module1.InitializeGuid2, Module1.InitializeGuid3, Module1.RegisterCleanup3, Module1.RegisterCleanup4,
            Module1.InitializeStaticData2, Module1.InitializeGuid4, Module1.InitializeGuid5,
            Module1.InitializeGuid6, Module1.RegisterCleanup5, Module1.RegisterCleanup6, Module1.InitializeStaticData3,
        };
        foreach (Action initializer in initializers)
            initializer();
        Module1.InitializeHWTableTool(null);
        Module1.InitializeEventViewer(null);
        Module1.InitializeDataViewTool(null);
        Module1.InitializeDesignerTool(null);
        Module1.InitializePropertiesTool(null);
        Module1.InitializeToolboxTool(null);
        Module1.InitializeGaugeTool(null);
        Module1.InitializeLargeDisplayTool(null);
        Module1.InitializeLEDTool(null);
        Module1.InitializeMeterTool(null);
        Module1.InitializeSliderTool(null);
        Module1.InitializeTableDisplayTool(null);
        Module1.InitializeTankTool(null);
        Module1.InitializeThermometerTool(null);
        Module1.InitializeLogTableTool(null);
        Module1.InitializeLogEventViewer(null);
        Console.WriteLine($"1. start-up: module attached {MfcModuleState.Attached}, {initializers.Length} static initializers run, " +
            $"{ToolRegistry.Records.Count} tool records in the registry");

        // 2. The channel table tool: its views, the view's ChannelView (holder at +192, site at
        // +308) in a visible window, then the view's handlers, the AddMachine dialog answered here.
        byte* tool = Low(64);
        IUnknown* toolViews;
        int hr = Module1.CreateToolViews((CmxwTableTool*)(tool + 4), null, null, &toolViews);
        Console.WriteLine($"2. CreateToolViews: {hr}, views hold the tool: {*(int*)((byte*)toolViews + 112) == (int)tool}");
        CmxwTableToolView* view = (CmxwTableToolView*)Low(512);
        bfm* holder = (bfm*)((byte*)view + 192);
        Module1._CreateControl(holder);
        ChannelView channelView = Module1.GetChannelView(holder);
        Form window = new Form { Text = "Channel table", ClientSize = new Size(500, 500) };
        channelView.Dock = DockStyle.Fill;
        window.Controls.Add(channelView);
        window.Show();
        Console.WriteLine($"   ChannelView shown: {channelView.Visible}");
        Console.WriteLine($"   OnInitView: {Module1.OnInitView(view, 0, 0)}");
        Timer answer = new Timer { Interval = 100 };
        answer.Tick += (sender, e) =>
        {
            AddMachine dialog = new List<Form>(Application.OpenForms.Cast<Form>()).OfType<AddMachine>().FirstOrDefault();
            if (dialog == null)
                return;
            answer.Stop();
            dialog.NameBox.Text = "rig-01";
            dialog.OkButton.PerformClick();
        };
        answer.Start();
        Module1.Adjust_MachineAddButton(view);
        Module1.Adjust_ChangeView(view, 1);
        Console.WriteLine($"   machines: {string.Join(", ", channelView.SharedVarTable.Machines)}; view type: {channelView.VisibleViewType}");

        // 3. The event viewer: an event view made through its WM_CREATE handler, which creates the
        // EventViewer in the view's site (+316) and hooks its handlers. The viewer tool the view
        // belongs to (+164) is stored by the host, which makes the view for its tool.
        CmxwEventView* eventView = (CmxwEventView*)Low(512);
        byte* eventViewerTool = Low(64);
        *(int*)((byte*)eventView + 164) = (int)eventViewerTool;
        Module1.EventViewOnCreate(eventView, null);
        EventViewer viewer = (EventViewer)Module1.GetSiteControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)eventView + 316));
        viewer.AddItem(new EventItem(EventType.Information, "Run started", 0));
        viewer.AddItem(new EventItem(EventType.Warning, "Buffer almost full", 0x2A));
        viewer.AddItem(new EventItem(EventType.DataIn, "Block read", 0));
        viewer.AddItem(new EventItem(EventType.Debug, "Timing", 0));
        Module1.EventViewToggleDebugEvents(eventView);
        Module1.EventViewToggleDataEvents(eventView);
        Module1.EventViewToggleSummary(eventView);
        Console.WriteLine($"3. event viewer: created {Module1.EventViewIsCreated(eventView)}, filter {viewer.ViewOnly} (0x{(int)viewer.ViewOnly:X2}), " +
            $"{viewer.VisibleItems.Count} of {viewer.Items.Count} events shown, summary {(viewer.ShowSummary ? "shown" : "hidden")}");
        viewer.GoToSource(viewer.Items[1]);
        var goTo = HostCalls.GoToItems[HostCalls.GoToItems.Count - 1];
        Console.WriteLine($"   go to source of \"{viewer.Items[1].Message}\": host asked to go to item 0x{goTo.Id:X} " +
            $"of the viewer tool: {goTo.Target == (int)eventViewerTool}");
        Module1.EventViewOnDestroy(eventView);

        // 4. Shut-down: the module's finalize, DLL detach, then the exit queue.
        window.Close();
        Module1.mxwFinalize();
        Module1._CallExitFunction(dllMain);
        ModuleUninitializer._ModuleUninitializer.Unload();
        Console.WriteLine($"4. shut-down: module detached: {!MfcModuleState.Attached && !MfcModuleState.RawAttached}");
        return 0;
    }
}

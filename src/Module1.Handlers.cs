using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.SignalExpress.Plugins;

// The module's own behaviour: the shared variable block and its view handlers,
// Manage My Steps, the options dialog's apply, the event view and toolbox handlers, and the
// destructors the Module1.UIManagerAndBlocks.cs thunks forward to.
internal partial class Module1
{
	// ---- Shared variable block ----

	/// <summary>
	/// The block's path list (the list SharedVariableBlockAddPath, SharedVariableBlockRemovePath,
	/// SharedVariableBlockClearPaths and SharedVariableBlockGetPathCount keep through the GCHandle
	/// at +64), as a copy, so the view's edits reach the block only through Apply.
	/// </summary>
	internal static unsafe List<string> SharedVariableBlockPathList(int block)
	{
		return new List<string>(Get((abm*)((byte*)block + 64)));
	}

	/// <summary>
	/// The block's update rate, the double at +72 that SharedVariableBlockSetUpdateRate writes and
	/// SharedVariableBlockGetUpdateRate reads.
	/// </summary>
	internal static unsafe double SharedVariableBlockUpdateRate(int block)
	{
		return *(double*)((byte*)block + 72);
	}

	/// <summary>
	/// Tells the host the block's configuration changed. Only the address is recorded, because
	/// the callers pass the block at -4 and -72 of their own pointers.
	/// </summary>
	internal static unsafe void SharedVariableBlockConfigurationChanged(CSharedVariableBlock* block)
	{
		HostCalls.BlockConfigurationChanges.Add((long)(nint)block);
	}

	/// <summary>
	/// The block view's Apply handler: the view's paths and rate become the block's. The site is
	/// at +300 (as OnDestroy reads it) and the block at +156 (OnEData's +28, which gets the view
	/// plus 128).
	/// </summary>
	internal static unsafe void OnApplyEvent(CSharedVariableBlockView* view, object sender, EventArgs e)
	{
		Microsoft.VisualC.MFC.CWinFormsControlSite* site = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)view + 300);
		Control control = null;
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		mxwSharedVariableView variableView = (mxwSharedVariableView)control;
		CSharedVariableBlock* block = (CSharedVariableBlock*)*(int*)((byte*)view + 156);
		List<string> paths = variableView.NetworkPathList;
		SharedVariableBlockClearPaths(block);
		foreach (string path in paths)
		{
			fixed (char* chars = path)
			{
				SharedVariableBlockAddPath(block, chars);
			}
		}
		SharedVariableBlockSetUpdateRate(block, variableView.UpdateRate);
	}

	/// <summary>
	/// The block view's mouse-enter handler does nothing.
	/// </summary>
	internal static unsafe void OnMouseEnter(CSharedVariableBlockView* view, object sender, EventArgs e)
	{
	}

	/// <summary>
	/// The block view's WM_CREATE handler, the mirror of OnDestroy: the mxwSharedVariableView in
	/// the holder at +184 (its site at +300), and the Apply and mouse-enter handlers through the
	/// delegate map at +148 (proxy slot +152).
	/// </summary>
	internal static unsafe int OnCreate(CSharedVariableBlockView* view, tagCREATESTRUCTW* cs)
	{
		int result = WindowOnCreate((CWnd*)view);
		mxwSharedVariableView control = CreateViewControl<mxwSharedVariableView>(view, 184);
		if (*(int*)((byte*)view + 152) == 0)
		{
			__InitMap((abs*)((byte*)view + 152));
		}
		msclr.delegate_map.@internal.abl* events = (msclr.delegate_map.@internal.abl*)((byte*)view + 148);
		control.ApplyEvent += new EventHandler(__Request(events, view).OnApplyEvent);
		control.MouseEnterEvent += new mxwSharedVariableView.MouseEnterEventHandler(__Request(events, view).OnMouseEnter);
		return result;
	}

	/// <summary>
	/// Creates a view's control of type T in its holder window at +holder (the site at
	/// +holder + 116), as _CreateControl does for the table view, and returns the control.
	/// </summary>
	private static unsafe T CreateViewControl<T>(void* view, int holder) where T : Control, new()
	{
		byte* wnd = (byte*)view + holder;
		AttachControlSite<T>((CWnd*)wnd);
		return (T)GetSiteControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)(wnd + 116));
	}

	// ---- Manage My Steps ----

	/// <summary>
	/// The dialog's items: one per step of the host task, in order.
	/// </summary>
	internal static unsafe List<MyStepTreeItem> ManageMyStepsGetItems(CmxwDotNetUIManager* self, ImxwTask* task)
	{
		return StepItems(HostTask.Of(task));
	}

	/// <summary>
	/// Writes the edited items back: the task's steps become the items' names, in order.
	/// </summary>
	internal static unsafe void ManageMyStepsSetItems(CmxwDotNetUIManager* self, ImxwTask* task, List<MyStepTreeItem> items)
	{
		List<string> steps = HostTask.Of(task).Steps;
		steps.Clear();
		foreach (MyStepTreeItem item in items)
		{
			steps.Add(item.Name);
		}
	}

	/// <summary>
	/// Import: the dialog (sender) shows the steps of the file the event names, one per non-empty
	/// line. The task takes them only through ManageMyStepsSetItems, when the dialog closes with OK.
	/// </summary>
	internal static unsafe void ManageMyStepsImport(CmxwDotNetUIManager* self, object sender, StringEventArgs e)
	{
		List<MyStepTreeItem> items = new List<MyStepTreeItem>();
		foreach (string line in File.ReadAllLines(e.Value))
		{
			if (line.Trim().Length != 0)
			{
				items.Add(new MyStepTreeItem(line.Trim()));
			}
		}
		((ManageMyStepsDlg)sender).Init(items);
	}

	/// <summary>
	/// Export: the names of the items the dialog (sender) shows go to the file the event names,
	/// one per line.
	/// </summary>
	internal static unsafe void ManageMyStepsExport(CmxwDotNetUIManager* self, object sender, StringEventArgs e)
	{
		List<string> names = new List<string>();
		foreach (MyStepTreeItem item in ((ManageMyStepsDlg)sender).Items)
		{
			names.Add(item.Name);
		}
		File.WriteAllLines(e.Value, names);
	}

	private static List<MyStepTreeItem> StepItems(HostTask task)
	{
		List<MyStepTreeItem> items = new List<MyStepTreeItem>();
		foreach (string step in task.Steps)
		{
			items.Add(new MyStepTreeItem(step));
		}
		return items;
	}

	// ---- Options dialog ----

	/// <summary>
	/// Applies the dialog's values: the host is told the dialog was applied (see
	/// HostCalls.OptionsApplied). The files show neither where the dialog keeps its managed values
	/// nor the host's options.
	/// </summary>
	internal static unsafe void OptionsDlgApply(CmxwOptionsDlg* self)
	{
		HostCalls.OptionsApplied.Add((long)(nint)self);
	}

	/// <summary>
	/// Clears the tree: every node is freed and the head (at +0) links to itself again, size 0.
	/// </summary>
	internal static unsafe void ClearTreeNp(std.np* self)
	{
		int head = *(int*)self;
		EraseTreeNodes(self, (std.oc*)*(int*)((byte*)head + 4));
		*(int*)((byte*)head + 4) = head;
		*(int*)head = head;
		*(int*)((byte*)head + 8) = head;
		*(int*)((byte*)self + 4) = 0;
	}

	/// <summary>
	/// Clears the vector: its elements are plain bytes, so the end (+4) goes back to the first
	/// (+0) and the storage is kept.
	/// </summary>
	internal static unsafe void ClearVectorNr(std.nr* self)
	{
		*(int*)((byte*)self + 4) = *(int*)self;
	}

	/// <summary>
	/// Clears the vector, as ClearVectorNr does.
	/// </summary>
	internal static unsafe void ClearVectorNq(std.nq* self)
	{
		*(int*)((byte*)self + 4) = *(int*)self;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe CmxwOptionsDlg.delegate_proxy_type Get(ny* self)
	{
		return (CmxwOptionsDlg.delegate_proxy_type)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	// ---- Event view, toolbox ----

	/// <summary>
	/// The view was cleared: command 219 of the viewer (at +164, the target EventViewOnGoToItem
	/// passes on) is refreshed, as BaseEventViewerClear does.
	/// </summary>
	internal static unsafe void EventViewOnViewCleared(CmxwEventView* self, object sender, EventArgs e)
	{
		BaseEventViewerUpdateCommand((CmxwBaseEventViewer*)*(int*)((byte*)self + 164), 219u);
	}

	/// <summary>
	/// A double click goes to the selected item's source.
	/// </summary>
	internal static unsafe void EventViewOnItemDoubleClicked(CmxwEventView* self, object sender, EventArgs e)
	{
		EventViewGoToSelected(self);
	}

	/// <summary>
	/// The toolbox asks to be activated: its tool (at +164, where the event view keeps its
	/// viewer) is activated.
	/// </summary>
	internal static unsafe void ToolboxViewOnActivateMe(CmxwToolboxToolView* self, object sender, EventArgs e)
	{
		ToolboxToolActivate((CmxwToolboxTool*)*(int*)((byte*)self + 164));
	}

	/// <summary>
	/// The event view's WM_CREATE handler, the mirror of EventViewOnDestroy: the EventViewer in the
	/// holder at +200 (its site at +316), the three handlers through the delegate map at +152
	/// (proxy slot +156), and the created flag at +328.
	/// </summary>
	internal static unsafe int EventViewOnCreate(CmxwEventView* self, tagCREATESTRUCTW* cs)
	{
		int result = WindowOnCreate((CWnd*)self);
		EventViewer viewer = CreateViewControl<EventViewer>(self, 200);
		if (*(int*)((byte*)self + 156) == 0)
		{
			EventProxyAlloc((EventProxyRoot*)((byte*)self + 156));
		}
		CmxwEventView.delegate_proxy_type proxy = GetEventViewDelegateProxy((EventDelegateMap*)((byte*)self + 152), self);
		viewer.GoToItemSource += new EventItem.GoToEventSourceHandler(proxy.OnGoToItem);
		viewer.ViewCleared += new EventHandler(proxy.OnViewCleared);
		viewer.ItemDoubleClicked += new EventHandler(proxy.OnItemDoubleClicked);
		*((byte*)self + 328) = 1;
		return result;
	}

	/// <summary>
	/// The toolbox view's WM_CREATE handler, the mirror of ToolboxViewOnDestroy: the Toolbox in the
	/// holder window at +192 (its site at +308), and ActivateMe through the delegate map at +152
	/// (proxy slot +156).
	/// </summary>
	internal static unsafe int ToolboxViewOnCreate(CmxwToolboxToolView* self, tagCREATESTRUCTW* cs)
	{
		int result = WindowOnCreate((CWnd*)self);
		Toolbox toolbox = CreateViewControl<Toolbox>(self, 192);
		if (*(int*)((byte*)self + 156) == 0)
		{
			ToolboxProxyAlloc((ToolboxProxyRoot*)((byte*)self + 156));
		}
		toolbox.ActivateMe += new EventHandler(GetToolboxDelegateProxy((ToolboxDelegateMap*)((byte*)self + 152), self).OnActivateMe);
		return result;
	}

	internal static unsafe void BaseEventViewerActivate(CmxwBaseEventViewer* self)
	{
		ToolActivate((CmxwTool*)self);
	}

	// ---- Destructors forwarded to by the Module1.UIManagerAndBlocks.cs thunks ----
	// Each frees what the files show its class holding. A class whose slots, strings and buffers
	// no file shows has nothing to free here.

	/// <summary>
	/// The icon objects hold the icon file name, a wstring at +56 of the object at +12.
	/// </summary>
	private static unsafe void FreeIconFileName(void* self)
	{
		byte* info = (byte*)*(int*)((byte*)self + 12);
		if (info != null)
		{
			StlStringTidy((std.ca*)(info + 56));
		}
	}

	/// <summary>
	/// Frees a byte[] state slot (a GCHandle) when one was made.
	/// </summary>
	private static unsafe void FreeStateSlot(aep* slot)
	{
		if (*(int*)slot != 0)
		{
			__RemoveMap(slot);
		}
	}

	internal static unsafe void IconObjectDestroy(sv* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(ta* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tb* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tc* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(td* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(te* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tf* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tg* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(th* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(ti* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tj* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tk* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tl* self) { FreeIconFileName(self); }
	internal static unsafe void IconObjectDestroy(tm* self) { FreeIconFileName(self); }

	/// <summary>
	/// The thermometer tool is a base viewer tool (its view is a CmxwBaseViewerView): its state
	/// bytes are the GCHandle slot at +160 (SetState, GetState).
	/// </summary>
	internal static unsafe void ThermometerToolDestroy(CmxwThermometerTool* self)
	{
		FreeStateSlot((aep*)((byte*)self + 160));
	}

	/// <summary>
	/// The designer tool's state bytes are the GCHandle slot at +52 (DesignerToolGetState).
	/// </summary>
	internal static unsafe void DesignerToolDestroy(CmxwDesignerTool* self)
	{
		FreeStateSlot((aep*)((byte*)self + 52));
	}

	/// <summary>
	/// The block's path list is the GCHandle slot at +64 (SharedVariableBlockAddPath ...
	/// SharedVariableBlockGetPathCount).
	/// </summary>
	internal static unsafe void SharedVariableBlockDestroy(CSharedVariableBlock* self)
	{
		if (*(int*)((byte*)self + 64) != 0)
		{
			Free((abm*)((byte*)self + 64));
		}
	}

	internal static unsafe void LogEventViewerDestroy(CmxwLogEventViewer* self) { }
	internal static unsafe void LogTableToolDestroy(CmxwLogTableTool* self) { }
	internal static unsafe void TankToolDestroy(CmxwTankTool* self) { }
	internal static unsafe void TableDisplayToolDestroy(CmxwTableDisplayTool* self) { }
	internal static unsafe void SliderToolDestroy(CmxwSliderTool* self) { }
	internal static unsafe void MeterToolDestroy(CmxwMeterTool* self) { }
	internal static unsafe void LEDToolDestroy(CmxwLEDTool* self) { }
	internal static unsafe void LargeDisplayToolDestroy(CmxwLargeDisplayTool* self) { }
	internal static unsafe void GaugeToolDestroy(CmxwGaugeTool* self) { }
	internal static unsafe void ToolboxToolDestroy(CmxwToolboxTool* self) { }
	internal static unsafe void PropertiesToolDestroy(CmxwPropertiesTool* self) { }
	internal static unsafe void DataViewToolDestroy(CmxwDataViewTool* self) { }
	internal static unsafe void EventViewerDestroy(CmxwEventViewer* self) { }
	internal static unsafe void HWTableToolDestroy(CmxwHWTableTool* self) { }
	internal static unsafe void ChannelViewStyleDestroy(CmxwChannelViewStyle* self) { }
	internal static unsafe void FrequencyGraphSubclassDestroy(CewbFrequencyGraphSubclass* self) { }
	internal static unsafe void TimeWaveformGraphSubclassDestroy(CewbTimeWaveformGraphSubclass* self) { }
	internal static unsafe void ScalarGraphSubclassDestroy(CewbScalarGraphSubclass* self) { }
	internal static unsafe void ReplacementContainerSubclassDestroy(CewbReplacementContainerSubclass* self) { }
	internal static unsafe void XYGraphSubclassDestroy(CewbXYGraphSubclass* self) { }
	internal static unsafe void ScalarChartSubclassDestroy(CewbScalarChartSubclass* self) { }
	internal static unsafe void DigitalGraphSubclassDestroy(CewbDigitalGraphSubclass* self) { }
	internal static unsafe void ConfigurationViewSubclassDestroy(CewbConfigurationViewSubclass* self) { }
	internal static unsafe void MainViewerDestroy(CewbMainViewer* self) { }
	internal static unsafe void ViewerIntegratedStyleDestroy(CmxwViewerIntegratedStyle* self) { }
	internal static unsafe void AnalyzerDestroy(CmxwAnalyzer* self) { }
	internal static unsafe void BlockViewsDestroy(abv* self) { }
}

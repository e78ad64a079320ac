/*
 * Connects objects with a native memory layout, reached through raw pointers and fixed byte
 * offsets, to managed .NET objects and dialogs. Many short methods pass a typed pointer to a
 * shared destroy routine, or copy one int field into a result slot and return that slot.
 * GCHandle-based Get, Set, Alloc and Free helpers keep managed objects reachable from a 4-byte
 * slot in native memory; these objects are delegate proxies, an observer, property specs, the
 * options dialog, a string list and a subscriber. Alloc must fill a slot before Set or Get use it,
 * and Free resets the slot to 0. The shared-variable block keeps its paths in a List<string>
 * behind such a handle at offset 64 and its update rate as a double at offset 72.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Forms;
using Microsoft;
using Microsoft.Win32.SafeHandles;
using Microsoft.VisualC;


using NationalInstruments.Common;
using NationalInstruments.NetworkVariable;
using NationalInstruments.SignalExpress;
using NationalInstruments.SignalExpress.Plugins;
using NationalInstruments.SignalExpress.Shared;

internal partial class Module1
{
	/// <summary>
	/// Returns 0 and writes nothing to names or count; rnk, rof and rok behave the same way.
	/// </summary>
	internal static unsafe int rmx(wr* self, uint index, char** names, uint* count)
	{
		return 0;
	}

	internal static unsafe int rnk(wu* self, uint index, char** names, uint* count)
	{
		return 0;
	}

	internal static unsafe int rof(wz* self, uint index, char** names, uint* count)
	{
		return 0;
	}

	internal static unsafe int rok(xa* self, uint index, char** names, uint* count)
	{
		return 0;
	}

	/// <summary>
	/// Copies the int at byte offset 4 of self into result and returns result so the call can be
	/// chained; roq copies the int at offset 0 instead.
	/// </summary>
	internal static unsafe std.xc* rop(std.rb* self, std.xc* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	internal static unsafe std.xc* roq(std.rb* self, std.xc* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Same as rop and roq but for other pointer types: pny reads offset 4 and pnz reads offset 0.
	/// </summary>
	internal static unsafe std.xd* pny(std.dv* self, std.xd* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	internal static unsafe std.xd* pnz(std.dv* self, std.xd* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Casts self and passes it to IconObjectDestroy. Every method from here to sgx uses this
	/// cast-and-forward pattern with the destroy routine chosen for its type.
	/// </summary>
	internal static unsafe void rot(tq* self)
	{
		IconObjectDestroy((tm*)self);
	}

	internal static unsafe void rov(ts* self)
	{
		IconObjectDestroy((tl*)self);
	}

	internal static unsafe void rox(tu* self)
	{
		IconObjectDestroy((tk*)self);
	}

	internal static unsafe void roz(tw* self)
	{
		IconObjectDestroy((tj*)self);
	}

	internal static unsafe void rpb(ty* self)
	{
		IconObjectDestroy((ti*)self);
	}

	internal static unsafe void rpd(ua* self)
	{
		IconObjectDestroy((th*)self);
	}

	internal static unsafe void rpf(uc* self)
	{
		IconObjectDestroy((tg*)self);
	}

	internal static unsafe void rph(ue* self)
	{
		IconObjectDestroy((tf*)self);
	}

	internal static unsafe void rpj(ug* self)
	{
		IconObjectDestroy((te*)self);
	}

	internal static unsafe void rpl(ui* self)
	{
		IconObjectDestroy((td*)self);
	}

	internal static unsafe void rpn(uk* self)
	{
		IconObjectDestroy((tc*)self);
	}

	internal static unsafe void rpp(um* self)
	{
		IconObjectDestroy((tb*)self);
	}

	internal static unsafe void rpr(uo* self)
	{
		IconObjectDestroy((ta*)self);
	}

	internal static unsafe void rpu(ur* self)
	{
		LogEventViewerDestroy((CmxwLogEventViewer*)self);
	}

	internal static unsafe void rpx(uu* self)
	{
		LogTableToolDestroy((CmxwLogTableTool*)self);
	}

	internal static unsafe void rpz(uw* self)
	{
		IconObjectDestroy((sv*)self);
	}

	internal static unsafe void rqd(va* self)
	{
		ThermometerToolDestroy((CmxwThermometerTool*)self);
	}

	internal static unsafe void rqh(ve* self)
	{
		TankToolDestroy((CmxwTankTool*)self);
	}

	internal static unsafe void rql(vi* self)
	{
		TableDisplayToolDestroy((CmxwTableDisplayTool*)self);
	}

	internal static unsafe void rqp(vm* self)
	{
		SliderToolDestroy((CmxwSliderTool*)self);
	}

	internal static unsafe void rqt(vq* self)
	{
		MeterToolDestroy((CmxwMeterTool*)self);
	}

	internal static unsafe void rqx(vv* self)
	{
		LEDToolDestroy((CmxwLEDTool*)self);
	}

	internal static unsafe void rrb(vz* self)
	{
		LargeDisplayToolDestroy((CmxwLargeDisplayTool*)self);
	}

	internal static unsafe void rrf(wd* self)
	{
		GaugeToolDestroy((CmxwGaugeTool*)self);
	}

	internal static unsafe void rri(wg* self)
	{
		ToolboxToolDestroy((CmxwToolboxTool*)self);
	}

	internal static unsafe void rrl(wj* self)
	{
		PropertiesToolDestroy((CmxwPropertiesTool*)self);
	}

	internal static unsafe void rro(wm* self)
	{
		DesignerToolDestroy((CmxwDesignerTool*)self);
	}

	internal static unsafe void rrr(wp* self)
	{
		DataViewToolDestroy((CmxwDataViewTool*)self);
	}

	internal static unsafe void rru(ws* self)
	{
		EventViewerDestroy((CmxwEventViewer*)self);
	}

	internal static unsafe void rrx(wv* self)
	{
		HWTableToolDestroy((CmxwHWTableTool*)self);
	}

	internal static unsafe void rrz(wx* self)
	{
		SharedVariableBlockDestroy((CSharedVariableBlock*)self);
	}

	internal static unsafe void sfe(xf* self)
	{
		ChannelViewStyleDestroy((CmxwChannelViewStyle*)self);
	}

	internal static unsafe void sfg(xh* self)
	{
		ConfigurationViewSubclassDestroy((CewbConfigurationViewSubclass*)self);
	}

	internal static unsafe void sfi(xj* self)
	{
		ReplacementContainerSubclassDestroy((CewbReplacementContainerSubclass*)self);
	}

	internal static unsafe void sfk(xl* self)
	{
		DigitalGraphSubclassDestroy((CewbDigitalGraphSubclass*)self);
	}

	internal static unsafe void sfm(xn* self)
	{
		ScalarGraphSubclassDestroy((CewbScalarGraphSubclass*)self);
	}

	/// <summary>
	/// Calls the same routine as sfm, so both types are torn down through
	/// ScalarGraphSubclassDestroy. In the same way sfs shares its routine with sfq, and sfy and sga
	/// share theirs with sfw.
	/// </summary>
	internal static unsafe void sfo(xp* self)
	{
		ScalarGraphSubclassDestroy((CewbScalarGraphSubclass*)self);
	}

	internal static unsafe void sfq(xr* self)
	{
		ScalarChartSubclassDestroy((CewbScalarChartSubclass*)self);
	}

	internal static unsafe void sfs(xt* self)
	{
		ScalarChartSubclassDestroy((CewbScalarChartSubclass*)self);
	}

	internal static unsafe void sfu(xv* self)
	{
		XYGraphSubclassDestroy((CewbXYGraphSubclass*)self);
	}

	internal static unsafe void sfw(xx* self)
	{
		FrequencyGraphSubclassDestroy((CewbFrequencyGraphSubclass*)self);
	}

	internal static unsafe void sfy(xz* self)
	{
		FrequencyGraphSubclassDestroy((CewbFrequencyGraphSubclass*)self);
	}

	internal static unsafe void sga(yb* self)
	{
		FrequencyGraphSubclassDestroy((CewbFrequencyGraphSubclass*)self);
	}

	internal static unsafe void sgc(yd* self)
	{
		TimeWaveformGraphSubclassDestroy((CewbTimeWaveformGraphSubclass*)self);
	}

	internal static unsafe void sge(yf* self)
	{
		TimeWaveformGraphSubclassDestroy((CewbTimeWaveformGraphSubclass*)self);
	}

	internal static unsafe void sgg(yh* self)
	{
		MainViewerDestroy((CewbMainViewer*)self);
	}

	internal static unsafe void sgi(yj* self)
	{
		ViewerIntegratedStyleDestroy((CmxwViewerIntegratedStyle*)self);
	}

	internal static unsafe void sgk(yl* self)
	{
		AnalyzerDestroy((CmxwAnalyzer*)self);
	}

	/// <summary>
	/// Each method from sgl to sgx calls the same destroy routine as its counterpart from sfg to
	/// sge, in order, but takes the named view pointer directly.
	/// </summary>
	internal static unsafe void sgl(CewbConfigurationView* self)
	{
		ConfigurationViewSubclassDestroy((CewbConfigurationViewSubclass*)self);
	}

	internal static unsafe void sgm(CewbReplacementContainer* self)
	{
		ReplacementContainerSubclassDestroy((CewbReplacementContainerSubclass*)self);
	}

	internal static unsafe void sgn(CewbDigitalGraph* self)
	{
		DigitalGraphSubclassDestroy((CewbDigitalGraphSubclass*)self);
	}

	internal static unsafe void sgo(CewbScalarXYGraph* self)
	{
		ScalarGraphSubclassDestroy((CewbScalarGraphSubclass*)self);
	}

	internal static unsafe void sgp(CewbScalarGraph* self)
	{
		ScalarGraphSubclassDestroy((CewbScalarGraphSubclass*)self);
	}

	internal static unsafe void sgq(CewbScalarChart* self)
	{
		ScalarChartSubclassDestroy((CewbScalarChartSubclass*)self);
	}

	internal static unsafe void sgr(CewbWaveformChart* self)
	{
		ScalarChartSubclassDestroy((CewbScalarChartSubclass*)self);
	}

	internal static unsafe void sgs(CewbXYGraph* self)
	{
		XYGraphSubclassDestroy((CewbXYGraphSubclass*)self);
	}

	internal static unsafe void sgt(CewbNyquistGraph* self)
	{
		FrequencyGraphSubclassDestroy((CewbFrequencyGraphSubclass*)self);
	}

	internal static unsafe void sgu(CewbHistogramGraph* self)
	{
		FrequencyGraphSubclassDestroy((CewbFrequencyGraphSubclass*)self);
	}

	internal static unsafe void sgv(CewbFrequencyGraph* self)
	{
		FrequencyGraphSubclassDestroy((CewbFrequencyGraphSubclass*)self);
	}

	internal static unsafe void sgw(CewbTimeXYGraph* self)
	{
		TimeWaveformGraphSubclassDestroy((CewbTimeWaveformGraphSubclass*)self);
	}

	internal static unsafe void sgx(CewbTimeWaveformGraph* self)
	{
		TimeWaveformGraphSubclassDestroy((CewbTimeWaveformGraphSubclass*)self);
	}

	/// <summary>
	/// Copies the range from _First up to but not including _Last into _Dest with memmove, so
	/// overlapping ranges copy correctly. It returns the end of the copied block at the
	/// destination. Example: three GUIDs give 48 bytes, and the result is _Dest plus 48 bytes. An
	/// empty range copies nothing and returns _Dest.
	/// </summary>
	internal static unsafe _GUID* CopyGuids(_GUID* _First, _GUID* _Last, _GUID* _Dest)
	{
		// The pointer difference is taken in bytes, because memmove takes a byte count and not an
		// element count.
		uint byteCount = (uint)(int)((byte*)_Last - (byte*)_First);
		memmove((void*)_Dest, (void*)_First, byteCount);
		return (_GUID*)((byte*)_Dest + byteCount);
	}

	/// <summary>
	/// Resets the static gpl to the null GUID; tnz, toy, trt and tyr do the same for other statics.
	/// </summary>
	internal static void tnv()
	{
		gpl = GUID_NULL;
	}

	internal static void tnz()
	{
		grh = GUID_NULL;
	}

	/// <summary>
	/// Shows the manage-steps dialog modally for the task. It writes the edited items back only
	/// when the dialog returns OK, so any other result leaves the task's items as they were. It
	/// returns 0 whenever it completes.
	/// </summary>
	internal static unsafe int ManageMySteps(CmxwDotNetUIManager* self, ImxwTask* task)
	{
		ManageMyStepsDlg dialog = new ManageMyStepsDlg();
		dialog.Task = (long)(nint)GetTaskHandle(task);
		// The delegate map sits 12 bytes into the manager. The proxy it yields forwards the
		// dialog's import and export events to this native manager.
		msclr.delegate_map.@internal.qy* delegates = (msclr.delegate_map.@internal.qy*)((byte*)self + 12);
		dialog.ImportClicked += new EventHandler<StringEventArgs>(GetUIManagerDelegateProxy(delegates, self).OnImport);
		dialog.ExportClicked += new EventHandler<StringEventArgs>(GetUIManagerDelegateProxy(delegates, self).OnExport);
		// The items are read from the task and passed to Init before ShowDialog, so the dialog
		// opens with the task's current list.
		List<MyStepTreeItem> list = ManageMyStepsGetItems(self, task);
		dialog.Init(list);
		if (((Form)dialog).ShowDialog() == DialogResult.OK)
		{
			ManageMyStepsSetItems(self, task, dialog.Items);
		}
		dialog.Dispose();
		return 0;
	}

	/// <summary>
	/// Converts the native sheet name to a .NET string and copies to Excel with no owner window. It
	/// returns 0 once CopyToExcel returns.
	/// </summary>
	internal static unsafe int ExcelCopyToSheet(CmxwDotNetUIManager* self, char* sheetName)
	{
		Helpers.CopyToExcel((IWin32Window)null, ToNETString(sheetName));
		return 0;
	}

	/// <summary>
	/// Creates the proxy lazily. The first call stores a new proxy for pNativeTarget in the handle
	/// 4 bytes into the map, and later calls return that same proxy and ignore pNativeTarget. The
	/// handle must already have been allocated, because GetValue and Set read it through
	/// GCHandle.FromIntPtr.
	/// </summary>
	internal static unsafe CmxwDotNetUIManager.delegate_proxy_type GetUIManagerDelegateProxy(msclr.delegate_map.@internal.qy* self, CmxwDotNetUIManager* pNativeTarget)
	{
		rc* handle = (rc*)((byte*)self + 4);
		if (GetValue(handle) == null)
		{
			Set(handle, new CmxwDotNetUIManager.delegate_proxy_type(pNativeTarget));
		}
		return GetValue(handle);
	}

	/// <summary>
	/// Reads the 4-byte slot as a GCHandle and returns its target. The result is null while the
	/// handle still holds the null target that Alloc gives it.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal static unsafe CmxwDotNetUIManager.delegate_proxy_type Get(rc* self)
	{
		return (CmxwDotNetUIManager.delegate_proxy_type)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe CmxwDotNetUIManager.delegate_proxy_type GetValue(rc* self)
	{
		return Get(self);
	}

	/// <summary>
	/// Changes the target of the existing handle in place, so no new handle is allocated and the
	/// value stored in the slot stays the same.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe rc* Set(rc* self, CmxwDotNetUIManager.delegate_proxy_type target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
		handle.Target = target;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot. A later Get or Set on this slot then fails in
	/// GCHandle.FromIntPtr until Alloc runs again.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void Free(rc* self)
	{
		IntPtr handlePointer = new IntPtr(*(int*)self);
		GCHandle.FromIntPtr(handlePointer).Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Allocates a handle with a null target and stores its value in the slot through ToInt32. The
	/// Get, Set, Alloc and Free overloads that follow repeat this pattern for the other managed
	/// types.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe rc* Alloc(rc* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	internal static void toy()
	{
		gtl = GUID_NULL;
	}

	/// <summary>
	/// Maps the property type to a converter class name: 1 gives the double converter, 3 the
	/// string-enum converter and 0 the Int32 converter. Any other value, 2 included, returns null.
	/// </summary>
	internal static unsafe string OptionsDlgGetConverterName(CmxwOptionsDlg* self, __MIDL___MIDL_itf_PluginInterface_0000_0000_0085 type)
	{
		string result = null;
		if (type == (__MIDL___MIDL_itf_PluginInterface_0000_0000_0085)1)
		{
			result = "NationalInstruments.SignalExpress.Shared.mxwDoubleConverter";
		}
		else if (type == (__MIDL___MIDL_itf_PluginInterface_0000_0000_0085)3)
		{
			result = "NationalInstruments.SignalExpress.Shared.StringEnumConverter";
		}
		else if (type == (__MIDL___MIDL_itf_PluginInterface_0000_0000_0085)0)
		{
			result = "NationalInstruments.SignalExpress.Shared.mxwInt32Converter";
		}
		return result;
	}

	/// <summary>
	/// Sets the byte at offset 48 to 1 and then calls OptionsDlgApply. The tree at offset 32 and
	/// the vectors at 16 and 24 are cleared only afterwards, so the apply step runs while they
	/// still hold their contents.
	/// </summary>
	internal static unsafe void OptionsDlgOnApply(CmxwOptionsDlg* self, object sender, EventArgs args)
	{
		*(sbyte*)((byte*)self + 48) = 1;
		OptionsDlgApply(self);
		ClearTreeNp((std.np*)((byte*)self + 32));
		ClearVectorNr((std.nr*)((byte*)self + 16));
		ClearVectorNq((std.nq*)((byte*)self + 24));
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe DotNetObserver Get(nl* self)
	{
		return (DotNetObserver)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe nl* Set(nl* self, DotNetObserver target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
		handle.Target = target;
		return self;
	}

	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe nl* Alloc(nl* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe PropertySpec Get(nm* self)
	{
		return (PropertySpec)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe nm* Set(nm* self, PropertySpec target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
		handle.Target = target;
		return self;
	}

	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe nm* Alloc(nm* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe OptionsDlg Get(nn* self)
	{
		return (OptionsDlg)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe nn* Set(nn* self, OptionsDlg target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
		handle.Target = target;
		return self;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe nn* Alloc(nn* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	/// <summary>
	/// Uses the same lazy pattern as GetUIManagerDelegateProxy: the first call creates a proxy for
	/// the options dialog in the handle 4 bytes into the map, and later calls reuse it.
	/// </summary>
	internal static unsafe CmxwOptionsDlg.delegate_proxy_type GetOptionsDlgDelegateProxy(msclr.delegate_map.@internal.ns* self, CmxwOptionsDlg* pNativeTarget)
	{
		ny* handle = (ny*)((byte*)self + 4);
		if (Get(handle) == null)
		{
			Set(handle, new CmxwOptionsDlg.delegate_proxy_type(pNativeTarget));
		}
		return Get(handle);
	}

	internal static unsafe void tpy(std.rb* self)
	{
		StlStringVectorTidy(self);
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe ny* Set(ny* self, CmxwOptionsDlg.delegate_proxy_type target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
		handle.Target = target;
		return self;
	}

	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe ny* Alloc(ny* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	/// <summary>
	/// Constructs at _Ptr with end as the argument. The done flag stays false only if construct
	/// throws, and in that case the finally block deletes the storage at _Ptr. A null _Ptr skips
	/// construction and deletes nothing.
	/// </summary>
	internal static unsafe void trm(std.oq* self, std.os* _Ptr, std.os* end)
	{
		std.os* entry = _Ptr;
		bool done = false;
		try
		{
			if (_Ptr == null)
			{
				done = true;
			}
			else
			{
				construct(_Ptr, end);
				done = true;
			}
		}
		finally
		{
			if (!done)
			{
				delete((void*)entry, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Passes every argument unchanged to the Win32 FormatMessageW and returns its result, which is
	/// the number of characters written, or 0 on failure.
	/// </summary>
	internal static unsafe uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
	{
		return FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
	}

	/// <summary>
	/// Copies a native message into self. Each string field is duplicated with SysAllocString, so
	/// self holds BSTR copies of its own, while the int fields at offsets 4, 12 and 20 are copied
	/// by value.
	/// </summary>
	internal static unsafe void CopyMessageInfo(CmxwMsgInfo* self, __MIDL___MIDL_itf_PluginInterface_0000_0000_0049* message)
	{
		// ClearMessageInfo runs before any field is written, so any field that a short message does
		// not fill keeps the value ClearMessageInfo gave it.
		ClearMessageInfo(self);
		*(int*)((byte*)self + 4) = *(int*)((byte*)message + 4);
		*(int*)((byte*)self + 8) = (int)SysAllocString((char*)*(int*)((byte*)message + 8));
		*(int*)((byte*)self + 12) = *(int*)((byte*)message + 12);
		// The first int of the message holds its size; the fields at offsets 16 and 20 are read
		// only when the message is at least 24 bytes, so a shorter message leaves them as ClearMessageInfo set
		// them.
		if ((uint)(*(int*)message) >= 24u)
		{
			*(int*)((byte*)self + 16) = (int)SysAllocString((char*)*(int*)((byte*)message + 16));
			*(int*)((byte*)self + 20) = *(int*)((byte*)message + 20);
		}
		// A message of at least 28 bytes also carries the string at offset 24. Example: a 24-byte
		// message fills offsets 16 and 20 but leaves offset 24 as cleared.
		if ((uint)(*(int*)message) >= 28u)
		{
			*(int*)((byte*)self + 24) = (int)SysAllocString((char*)*(int*)((byte*)message + 24));
		}
	}

	internal static void trt()
	{
		gzb = GUID_NULL;
	}

	/// <summary>
	/// Passes the work to BlockInitialize and adds no setup of its own for the shared-variable
	/// block.
	/// </summary>
	internal static unsafe int SharedVariableBlockInitialize(CSharedVariableBlock* self)
	{
		return BlockInitialize((CmxwBlock*)self);
	}

	internal static unsafe int SharedVariableBlockLoad(CSharedVariableBlock* self, IniStream* stream)
	{
		// Here the block is reached at self minus 4, while BlockLoad gets self unchanged; these are two
		// views of the same object.
		SharedVariableBlockConfigurationChanged((CSharedVariableBlock*)((byte*)self - 4));
		return BlockLoad((CmxwBlock*)self, stream);
	}

	/// <summary>
	/// Writes 4 into type and returns 0; tsz writes 2 instead.
	/// </summary>
	internal static unsafe int tsy(CSharedVariableBlock* self, __MIDL___MIDL_itf_PluginInterface_0000_0000_0018* type)
	{
		*(int*)type = 4;
		return 0;
	}

	internal static unsafe int tsz(CSharedVariableBlock* self, __MIDL___MIDL_itf_PluginInterface_0000_0000_0018* type)
	{
		*(int*)type = 2;
		return 0;
	}

	/// <summary>
	/// Converts the path and appends it to the list behind the handle at offset 64.
	/// List&lt;string&gt;.Add does not check for duplicates, so adding the same path twice stores
	/// it twice.
	/// </summary>
	internal static unsafe int SharedVariableBlockAddPath(CSharedVariableBlock* self, char* path)
	{
		Get((abm*)((byte*)self + 64)).Add(ToNETString(path));
		return 0;
	}

	/// <summary>
	/// List&lt;string&gt;.Remove deletes only the first equal entry and does nothing when the path
	/// is absent. In every case this method returns 0.
	/// </summary>
	internal static unsafe int SharedVariableBlockRemovePath(CSharedVariableBlock* self, char* path)
	{
		Get((abm*)((byte*)self + 64)).Remove(ToNETString(path));
		return 0;
	}

	/// <summary>
	/// Stores the rate with no range check, so a zero or negative rate is kept as given.
	/// </summary>
	internal static unsafe int SharedVariableBlockSetUpdateRate(CSharedVariableBlock* self, double updateRate)
	{
		*(double*)((byte*)self + 72) = updateRate;
		// The rate is stored at offset 72 first, so SharedVariableBlockConfigurationChanged (given self - 72)
		// sees the new value.
		SharedVariableBlockConfigurationChanged((CSharedVariableBlock*)((byte*)self - 72));
		return 0;
	}

	/// <summary>
	/// Reads back the double at offset 72, which SharedVariableBlockSetUpdateRate last wrote.
	/// </summary>
	internal static unsafe int SharedVariableBlockGetUpdateRate(CSharedVariableBlock* self, double* updateRate)
	{
		*updateRate = *(double*)((byte*)self + 72);
		return 0;
	}

	internal static unsafe int SharedVariableBlockClearPaths(CSharedVariableBlock* self)
	{
		Get((abm*)((byte*)self + 64)).Clear();
		return 0;
	}

	/// <summary>
	/// Writes the list's Count through an int cast. Example: after two distinct paths are added and
	/// one is removed, numPaths becomes 1.
	/// </summary>
	internal static unsafe int SharedVariableBlockGetPathCount(CSharedVariableBlock* self, uint* numPaths)
	{
		*(int*)numPaths = Get((abm*)((byte*)self + 64)).Count;
		return 0;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe List<string> Get(abm* self)
	{
		return (List<string>)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	/// <summary>
	/// Does the same thing as Get(abm*): both return the list held by the handle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal static unsafe List<string> GetValue(abm* self)
	{
		return (List<string>)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe abm* Set(abm* self, List<string> target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
		handle.Target = target;
		return self;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void Free(abm* self)
	{
		IntPtr handlePointer = new IntPtr(*(int*)self);
		GCHandle.FromIntPtr(handlePointer).Free();
		*(int*)self = 0;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe abm* Alloc(abm* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	/// <summary>
	/// Copies the first int of self into result and returns result.
	/// </summary>
	internal static unsafe std.abn* ttq(std.abg* self, std.abn* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	internal static unsafe void tts(std.abo* self)
	{
		DestroyTreeAbo(self);
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe NetworkVariableBufferedSubscriber<object> Get(abp* self)
	{
		return (NetworkVariableBufferedSubscriber<object>)GCHandle.FromIntPtr(new IntPtr(*(int*)self)).Target;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe abp* Set(abp* self, NetworkVariableBufferedSubscriber<object> target)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)self));
		handle.Target = target;
		return self;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void Free(abp* self)
	{
		IntPtr handlePointer = new IntPtr(*(int*)self);
		GCHandle.FromIntPtr(handlePointer).Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Allocates a new handle that targets the same subscriber as source. The two slots then reach
	/// one object, and each slot has its own handle to free.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe abp* Alloc(abp* self, abp* source)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(Get(source));
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal static unsafe abp* Alloc(abp* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = handlePointer.ToInt32();
		return self;
	}

	/// <summary>
	/// Reserves room for _Newcap characters and keeps the contents; offset 16 holds the length and
	/// offset 20 the capacity. It acts only when _Newcap is at least the length and differs from
	/// the current capacity. Example: with length 5 and capacity 7, a _Newcap of 20 grows the
	/// buffer, while a _Newcap of 3 or 7 does nothing.
	/// </summary>
	internal static unsafe void StlStringReserve(std.ca* self, uint _Newcap)
	{
		uint size = (uint)(*(int*)((byte*)self + 16));
		char* buffer;
		if (size <= _Newcap && *(int*)((byte*)self + 20) != (int)_Newcap)
		{
			// The length is saved before growing and written back afterwards, and a terminator is
			// then placed at that index.
			uint oldSize = size;
			if (StlStringGrow(self, _Newcap, true))
			{
				*(int*)((byte*)self + 16) = (int)oldSize;
				// A capacity of 8 or more means the characters live in a separate buffer whose
				// pointer is at offset 0; below 8 they are stored inline in self.
				if (8u <= (uint)(*(int*)((byte*)self + 20)))
				{
					buffer = (char*)(*(int*)self);
				}
				else
				{
					buffer = (char*)self;
				}
				buffer[oldSize] = '\0';
			}
		}
	}

	/// <summary>
	/// Releases one 48-byte element through the pointer held at offset 0 of self.
	/// </summary>
	internal static unsafe void tua(std.abt* self)
	{
		Deallocate((void*)*(int*)self, 1u, 48u);
	}

	/// <summary>
	/// Assigns one tree to another by clearing self and then copying _Right's nodes into it. The
	/// self check stops self-assignment from clearing the source before it is copied.
	/// </summary>
	internal static unsafe std.abg* tuf(std.abg* self, std.abg* _Right)
	{
		if (self != _Right)
		{
			ClearTreeAbg(self);
			CopyTreeAbg(self, _Right, default(std.abg._Copy_tag));
		}
		return self;
	}

	/// <summary>
	/// Searches backward for the _Count characters at _Ptr, starting no later than _Off. It returns
	/// the index of the match, or uint.MaxValue when there is none, and an empty needle returns the
	/// smaller of _Off and the length. Example: in abcabc (length 6), searching for bc with _Off at
	/// uint.MaxValue starts at 4, matches there and returns 4. With _Off 3 it starts at 3, steps
	/// back to 1 and returns 1.
	/// </summary>
	internal static unsafe uint StlStringReverseFind(std.ca* self, char* _Ptr, uint _Off, uint _Count)
	{
		uint size = (uint)(*(int*)((byte*)self + 16));
		if (_Count == 0u)
		{
			uint result;
			if (_Off >= size)
			{
				result = size;
			}
			else
			{
				result = _Off;
			}
			return result;
		}
		// A needle longer than the string can never match, so the search falls through to
		// uint.MaxValue.
		if (_Count <= size)
		{
			uint lastStart = size - _Count;
			uint start;
			if (_Off >= lastStart)
			{
				start = lastStart;
			}
			else
			{
				start = _Off;
			}
			char* buffer;
			// Uses the same buffer choice as StlStringReserve: the pointer at offset 0 when the
			// capacity is 8 or more, otherwise the inline storage.
			if (8u <= (uint)(*(int*)((byte*)self + 20)))
			{
				buffer = (char*)(*(int*)self);
			}
			else
			{
				buffer = (char*)self;
			}
			char* current = buffer + start;
			// Walks backward and returns the last match that starts at or before the offset; the
			// first character is checked before wmemcmp so that wmemcmp runs only on a likely match.
			while (*current != *_Ptr || wmemcmp(current, _Ptr, _Count) != 0)
			{
				if (current == buffer)
				{
					return uint.MaxValue;
				}
				current--;
			}
			return (uint)(current - buffer);
		}
		return uint.MaxValue;
	}

	/// <summary>
	/// Zeroes both fields and then stores the node returned by _Buynode at offset 0.
	/// </summary>
	internal static unsafe std.abt* tuj(std.abt* self, std.px* _Parg)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)self = _Buynode(self);
		return self;
	}

	/// <summary>
	/// Destroys the parameters window and then zeroes the field at offset 124. tuu does the same
	/// for the preview window and the field at offset 128.
	/// </summary>
	internal static unsafe void tut(abv* self)
	{
		BaseBlockViewsDestroyParametersWindow((CmxwBaseBlockViews*)self);
		*(int*)((byte*)self + 124) = 0;
	}

	internal static unsafe void tuu(abv* self)
	{
		BaseBlockViewsDestroyPreviewWindow((CmxwBaseBlockViews*)self);
		*(int*)((byte*)self + 128) = 0;
	}

	/// <summary>
	/// Returns 1 whatever views, window or reason it is given; tuw does the same.
	/// </summary>
	internal static unsafe int tuv(abv* self, ImxwBlockViews* previousViews, HWND__* previousParametersWnd, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004* currentReason)
	{
		return 1;
	}

	internal static unsafe int tuw(abv* self, ImxwBlockViews* previousViews, HWND__* previousPreviewWnd, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004* currentReason)
	{
		return 1;
	}

	/// <summary>
	/// Returns a fixed negative code, while tvl returns 0.
	/// </summary>
	internal static unsafe int tvb(abv* self)
	{
		return -2147467259;
	}

	internal static unsafe int tvl(abv* self)
	{
		return 0;
	}

	internal static unsafe int tvy(aca* self, uint index, char** names, uint* count)
	{
		return 0;
	}

	internal static unsafe void twn(acb* self)
	{
		BlockViewsDestroy((abv*)self);
	}

	/// <summary>
	/// Stores the address of source as an int in the first field of self and returns self.
	/// </summary>
	internal static unsafe std.acd* txb(std.acd* self, std.ca* source)
	{
		*(int*)self = (int)source;
		return self;
	}

	internal static unsafe void SetControlCreationInfo(Microsoft.VisualC.MFC.CControlCreationInfoEx* self, object p, CControlCreationInfo.HandleKind hk)
	{
		// Stores the managed object in the handle that InitializeControlCreationInfo allocated at offset 4, and stores the
		// handle kind in the first field.
		GCHandle cliHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self + 4)));
		cliHandle.Target = p;
		*(int*)self = (int)hk;
	}

	/// <summary>
	/// Looks up the form site 244 bytes into the control site and returns its control. If the
	/// lookup-or-create gives null, or the control is null, it calls the MFC routine
	/// AfxThrowInvalidArgException, which throws. A caller therefore gets either a non-null Control
	/// or an exception.
	/// </summary>
	internal static unsafe Control GetSiteControl(Microsoft.VisualC.MFC.CWinFormsControlSite* self)
	{
		eb* formSite = (eb*)((byte*)self + 244);
		Control control = __FromHandle(formSite).m_pControl;
		if (__FromHandleOrCreate(formSite) == null || control == null)
		{
			AfxThrowInvalidArgException();
		}
		return control;
	}

	/// <summary>
	/// Pairs with ReleaseControlCreationInfo: each handle allocated here must be released there
	/// exactly once.
	/// </summary>
	internal static unsafe Microsoft.VisualC.MFC.CControlCreationInfoEx* InitializeControlCreationInfo(Microsoft.VisualC.MFC.CControlCreationInfoEx* self)
	{
		ControlCreationInfoConstruct((CControlCreationInfo*)self);
		// The handle is allocated after ControlCreationInfoConstruct, with a null target until SetControlCreationInfo fills
		// it.
		IntPtr cliHandle = (IntPtr)GCHandle.Alloc(null);
		*(int*)((byte*)self + 4) = cliHandle.ToInt32();
		return self;
	}

	internal static unsafe void ReleaseControlCreationInfo(Microsoft.VisualC.MFC.CControlCreationInfoEx* self)
	{
		GCHandle cliHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)self + 4)));
		// Frees the handle and sets the slot to 0, so SetControlCreationInfo must not run on this object afterwards.
		cliHandle.Free();
		*(int*)((byte*)self + 4) = 0;
	}

	internal static void tyr()
	{
		hdm = GUID_NULL;
	}

	/// <summary>
	/// Returns the static message map of the view class whatever self is.
	/// </summary>
	internal static unsafe AFX_MSGMAP* SharedVariableBlockViewGetMessageMap(CSharedVariableBlockView* self)
	{
		return SharedVariableBlockViewGetThisMessageMap();
	}

	internal static unsafe void tyw(CmxwBlockWnd* self)
	{
		ItemUITearoffDestroy((CmxItemUITearoff*)self);
	}

	internal static unsafe void tyx(Microsoft.VisualC.MFC.acj* self)
	{
		WindowDestroy((CWnd*)self);
	}

	/// <summary>
	/// Fills rect with left 0, top 0, right 540 and bottom 450, which gives a default size of 540
	/// by 450. The offsets 0, 4, 8 and 12 follow the tagRECT field order of left, top, right and
	/// bottom.
	/// </summary>
	internal static unsafe void GetDefaultRect(CSharedVariableBlockView* self, tagRECT* rect)
	{
		*(int*)((byte*)rect + 4) = 0;
		*(int*)rect = 0;
		*(int*)((byte*)rect + 8) = 540;
		*(int*)((byte*)rect + 12) = 450;
	}
}

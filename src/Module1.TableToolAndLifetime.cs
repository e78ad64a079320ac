/*
 * Hosts the native-style helpers behind a table tool, its hosted channel-view control and an Excel
 * export extension, with the low-level container, handle and 128-bit arithmetic routines they rely
 * on. View handlers fetch the WinForms control through a control-site pointer kept at a fixed
 * offset in the view and forward button and refresh actions to it. Managed objects are held in
 * native memory as 32-bit GCHandle values: Alloc has to run before Get, Set or Free, and Free
 * zeroes the slot. The tree and vector teardown routines release nodes and buffers by raw offsets.
 * The DLL-main helpers pair each call made with reason 1 with a later call made with reason 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Fills the shared g_model field from GetModel; code that reads g_model sees whatever this
	/// call last stored.
	/// </summary>
	internal static void InitializeModel()
	{
		g_model = GetModel();
	}

	internal static unsafe int OnChannelViewStyleUpdate(CmxwChannelViewStyle* pThis, ImxwUpdateHint* hint)
	{
		return 0;
	}

	/// <summary>
	/// Returns 1 and never writes alternateMenuString, so the caller's pointer keeps whatever it
	/// held before the call.
	/// </summary>
	internal static unsafe int GetChannelViewStyleMenuString(CmxwChannelViewStyle* pThis, _GUID* packageID, _GUID* codeGeneratorType, char** alternateMenuString)
	{
		return 1;
	}

	/// <summary>
	/// Each begin/end overload copies one 32-bit word from the container into the result slot and
	/// returns that slot; end reads the word at offset 4 and begin reads the word at offset 0.
	/// </summary>
	internal static unsafe std.bdq* end(std.bds* pThis, std.bdq* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)((nint)pThis + 4);
		return _Ret_val;
	}

	internal static unsafe std.bdq* begin(std.bds* pThis, std.bdq* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bdt* begin(std.bdu* pThis, std.bdt* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bdv* begin(std.bdx* pThis, std.bdv* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe void Destroy(std.bds* pThis)
	{
		_Tidy(pThis);
	}

	/// <summary>
	/// Frees the single block whose address is the first word of pThis, passing a count of one and
	/// a size of 112; the other Destroy overloads differ only in that size.
	/// </summary>
	internal static unsafe void Destroy(std.bee* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 112u);
	}

	internal static unsafe void Destroy(std.bef* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 88u);
	}

	/// <summary>
	/// Releases a buffer described by three words (start, a second pointer, and a capacity end at
	/// offset 8) and then zeroes all three, so a second call finds a start of 0 and does nothing.
	/// </summary>
	internal static unsafe void _Tidy(std.bds* pThis)
	{
		uint num = (uint)*(int*)pThis;
		if (num != 0)
		{
			// The count passed is the byte span from start to capacity end divided by 4; for
			// example, a start of 0x1000 and a capacity end of 0x1028 give 40 bytes, so 10
			// four-byte elements.
			Deallocate((void*)num, (uint)((int)((uint)*(int*)((nint)pThis + 8) - num) >> 2), 4u);
			*(int*)pThis = 0;
			*(int*)((nint)pThis + 4) = 0;
			*(int*)((nint)pThis + 8) = 0;
		}
	}

	/// <summary>
	/// Frees a subtree without any extra storage: it recurses on the pointer at offset 8 and loops
	/// along the pointer at offset 0, freeing each node it visits. A node whose byte at offset 13
	/// is nonzero ends the walk and is never freed, so a root that carries that flag leaves
	/// everything untouched.
	/// </summary>
	internal static unsafe void _Tidy(std.bdu* pThis, std.beb* _Rootnode)
	{
		std.beb* node = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			while (true)
			{
				_Tidy(pThis, (std.beb*)*(int*)((nint)node + 8));
				// The next node is read before the current one is deallocated, because its memory
				// cannot be read once it has been released.
				node = (std.beb*)*(int*)node;
				Deallocate((void*)_Rootnode, 1u, 112u);
				_Rootnode = node;
				if (*(sbyte*)((nint)node + 13) != 0)
				{
					break;
				}
			}
		}
	}

	internal static unsafe void _Nextnode(std.beg* pThis, std.beb** _Ptr)
	{
	}

	internal static unsafe void _Prevnode(std.beh* pThis, std.bed** _Ptr)
	{
	}

	/// <summary>
	/// Moves the pointers between _First and _Last to _Dest and returns the position just past the
	/// last one written. memmove also handles ranges that overlap.
	/// </summary>
	internal static unsafe bdr** _Copy(bdr** _First, bdr** _Last, bdr** _Dest)
	{
		uint num = (uint)(int)((nint)_Last - (nint)_First);
		memmove(_Dest, _First, num);
		// With _First at 0x1000 and _Last at 0x1010, 16 bytes (four 4-byte pointers) are moved and
		// the result is _Dest plus 16.
		return (bdr**)((int)num + (nint)_Dest);
	}

	internal static void ResetChannelViewStyleClsid()
	{
		g_CLSID_CmxwChannelViewStyle = GUID_NULL;
	}

	/// <summary>
	/// Builds the tool-views object through Create, initializes it against the tool, stores the
	/// tool pointer at offset 112 of the new object, and returns 0 whatever happens in those steps.
	/// </summary>
	internal static unsafe int CreateToolViews(CmxwTableTool* pThis, ImxwToolViewsContainer* container, IUnknown* outer, IUnknown** toolViews)
	{
		// pThis is moved back 4 bytes, so the tool used below is the object that starts 4 bytes
		// before the pointer that was passed in.
		CmxwTableTool* ptr = (CmxwTableTool*)((nint)pThis - 4);
		beo* num = Create(outer, toolViews);
		InitToolViews((CmxwToolViews*)num, (CmxwTool*)ptr, container);
		*(int*)((nint)num + 112) = (int)ptr;
		return 0;
	}

	/// <summary>
	/// Stores the view pointer at offset 48 of the tool; nothing here keeps a reference count for
	/// it.
	/// </summary>
	internal static unsafe void SetView(CmxwTableTool* pThis, CmxwTableToolView* view)
	{
		*(int*)((nint)pThis + 48) = (int)view;
	}

	internal static unsafe int GetTableToolFlag(CmxwTableTool* pThis)
	{
		return 1;
	}

	/// <summary>
	/// Zeroes the words at offsets 116 and 96 and leaves the rest of the object as it was.
	/// </summary>
	internal static unsafe void _Initialize(beo* pThis)
	{
		*(int*)((nint)pThis + 116) = 0;
		*(int*)((nint)pThis + 96) = 0;
	}

	internal static unsafe void Destroy(beq* pThis)
	{
		DestroyToolViews((beo*)pThis);
	}

	internal static void ResetTableToolClsid()
	{
		g_CLSID_CmxwTableTool = GUID_NULL;
	}

	/// <summary>
	/// Queues exit_CmxwTableToolView_0000 to run at module exit; the resource destructor below is
	/// queued the same way.
	/// </summary>
	internal static unsafe void RegisterTableToolViewDestructor()
	{
		_atexit_m(&exit_CmxwTableToolView_0000);
	}

	internal static unsafe void RegisterResourceDestructor()
	{
		_atexit_m(&DeleteManifestResouceBytes);
	}

	internal static void Initialize()
	{
		g_IID_CmxwTableToolView = _get_CmxwTableToolView_UIID();
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CmxwTableToolView* pThis)
	{
		return GetThisMessageMap();
	}

	internal static unsafe void _CreateControl(Microsoft.VisualC.MFC.bfm* pThis)
	{
		AttachControlSite<NationalInstruments.SignalExpress.Plugins.ChannelView>((CWnd*)pThis);
	}

	internal static unsafe int OnEraseBkgnd(CmxwTableToolView* pThis, CDC* _dc)
	{
		return 1;
	}

	internal static unsafe void OnSize(CmxwTableToolView* pThis, uint nType, int cx, int cy)
	{
		Adjust_ChannelPanel_Size(pThis);
	}

	/// <summary>
	/// Moves keyboard focus to the hosted control, but only while the byte flag at offset 440 of
	/// the view is zero.
	/// </summary>
	internal static unsafe void OnSetFocus(CmxwTableToolView* pThis, CWnd* oldWindow)
	{
		if (*(byte*)((nint)pThis + 440) == 0)
		{
			// This handler and the button handlers take the control site from offset 308, while
			// ValidateView and OnRefresh take it from offset 180.
			Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
			System.Windows.Forms.Control control = null;
			if (pAxWnd != null)
			{
				control = GetSiteControl(pAxWnd);
			}
			control.Focus();
		}
	}

	internal static unsafe void _Tidy(std.bfs* pThis)
	{
		TidyVectorPf((std.pf*)((nint)pThis + 4));
	}

	/// <summary>
	/// Fetches the control through the site pointer at offset 180, casts it to ChannelView and asks
	/// it to validate its state.
	/// </summary>
	internal static unsafe void ValidateView(CmxwTableToolView* pThis)
	{
		Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 180);
		System.Windows.Forms.Control control = null;
		if (pAxWnd != null)
		{
			control = GetSiteControl(pAxWnd);
		}
		((NationalInstruments.SignalExpress.Plugins.ChannelView)control).ValidateState();
	}

	internal static unsafe void OnViewIdle(CmxwTableToolView* pThis)
	{
	}

	/// <summary>
	/// Does the same validation as ValidateView and then reports 0.
	/// </summary>
	internal static unsafe int OnRefresh(CmxwTableToolView* pThis)
	{
		Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 180);
		System.Windows.Forms.Control control = null;
		if (pAxWnd != null)
		{
			control = GetSiteControl(pAxWnd);
		}
		((NationalInstruments.SignalExpress.Plugins.ChannelView)control).ValidateState();
		return 0;
	}

	/// <summary>
	/// Opens the AddMachine dialog modally. Only an OK result adds the entered MachineName to the
	/// control's SharedVarTable; any other result changes nothing.
	/// </summary>
	internal static unsafe void Adjust_MachineAddButton(CmxwTableToolView* pThis)
	{
		NationalInstruments.SignalExpress.Plugins.AddMachine addMachine = new NationalInstruments.SignalExpress.Plugins.AddMachine();
		if (((System.Windows.Forms.Form)addMachine).ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
			System.Windows.Forms.Control control = null;
			if (pAxWnd != null)
			{
				control = GetSiteControl(pAxWnd);
			}
			((NationalInstruments.SignalExpress.Plugins.ChannelView)control).SharedVarTable.AddMachine(addMachine.MachineName);
		}
	}

	/// <summary>
	/// Uses the same dialog with DeleteDialog set before it is shown, and on OK removes the entered
	/// machine name from the table.
	/// </summary>
	internal static unsafe void Adjust_MachineRemoveButton(CmxwTableToolView* pThis)
	{
		NationalInstruments.SignalExpress.Plugins.AddMachine addMachine = new NationalInstruments.SignalExpress.Plugins.AddMachine();
		addMachine.DeleteDialog = true;
		if (((System.Windows.Forms.Form)addMachine).ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
			System.Windows.Forms.Control control = null;
			if (pAxWnd != null)
			{
				control = GetSiteControl(pAxWnd);
			}
			((NationalInstruments.SignalExpress.Plugins.ChannelView)control).SharedVarTable.RemoveMachine(addMachine.MachineName);
		}
	}

	/// <summary>
	/// Treats id as an index into the control's AvailableViewTypes. The matching entry becomes
	/// VisibleViewType and OnViewChanged is then called.
	/// </summary>
	internal static unsafe void Adjust_ChangeView(CmxwTableToolView* pThis, uint id)
	{
		Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
		NationalInstruments.SignalExpress.Plugins.ChannelView channelView = null;
		if (pAxWnd != null)
		{
			channelView = (NationalInstruments.SignalExpress.Plugins.ChannelView)GetSiteControl(pAxWnd);
		}
		// Because id is unsigned, this single test covers every out-of-range value: with 3
		// available types, id 3 or above returns with nothing changed, and id 1 selects the second
		// entry.
		if (id >= (uint)channelView.AvailableViewTypes.Count)
		{
			return;
		}
		pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
		NationalInstruments.SignalExpress.Plugins.ChannelView channelView2 = null;
		if (pAxWnd != null)
		{
			channelView2 = (NationalInstruments.SignalExpress.Plugins.ChannelView)GetSiteControl(pAxWnd);
		}
		pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
		System.Windows.Forms.Control control = null;
		if (pAxWnd != null)
		{
			control = GetSiteControl(pAxWnd);
		}
		((NationalInstruments.SignalExpress.Plugins.ChannelView)control).VisibleViewType = channelView2.AvailableViewTypes[(int)id];
		// Runs only after VisibleViewType has been assigned, so the view reacts to the type it now
		// shows.
		OnViewChanged(pThis);
	}

	/// <summary>
	/// Hands the export to the control's ExportToExcel; import below goes through ImportFromExcel
	/// in the same way.
	/// </summary>
	internal static unsafe void Adjust_ExportButton(CmxwTableToolView* pThis)
	{
		Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
		System.Windows.Forms.Control control = null;
		if (pAxWnd != null)
		{
			control = GetSiteControl(pAxWnd);
		}
		((NationalInstruments.SignalExpress.Plugins.ChannelView)control).ExportToExcel();
	}

	internal static unsafe void Adjust_ImportButton(CmxwTableToolView* pThis)
	{
		Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 308);
		System.Windows.Forms.Control control = null;
		if (pAxWnd != null)
		{
			control = GetSiteControl(pAxWnd);
		}
		((NationalInstruments.SignalExpress.Plugins.ChannelView)control).ImportFromExcel();
	}

	internal static unsafe void LoadWorkSpaceHandler(CmxwTableToolView* pThis, object sender, System.EventArgs args)
	{
	}

	internal static unsafe void LoadWorkspaceExitHandler(CmxwTableToolView* pThis, object sender, System.EventArgs args)
	{
	}

	internal static unsafe int OnInitView(CmxwTableToolView* pThis, uint flags, int status)
	{
		// Places the view window at the origin with a size of 500 by 500 and reports 1 without
		// checking flags or status.
		SetWindowPos((CWnd*)pThis, 0, 0, 0, 500, 500, 22u);
		return 1;
	}

	internal static unsafe std.bfx* end(std.bfy* pThis, std.bfx* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bga* end(std.bfz* pThis, std.bga* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe void Construct(std.bfz* pThis)
	{
		_Construct(pThis);
	}

	internal static unsafe std.bgb* begin(std.bgc* pThis, std.bgb* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bgd* begin(std.bge* pThis, std.bgd* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bgg* end(std.bgi* pThis, std.bgg* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)((nint)pThis + 4);
		return _Ret_val;
	}

	internal static unsafe std.bgg* begin(std.bgi* pThis, std.bgg* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bgj* begin(std.bgl* pThis, std.bgj* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bgm* begin(std.bgn* pThis, std.bgm* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bgo* begin(std.bgp* pThis, std.bgo* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	/// <summary>
	/// Turns the 32-bit word in pThis back into a GCHandle and casts its Target to the list type.
	/// Get and GetValue do exactly the same work. A zero slot yields a handle that throws when
	/// Target is read.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe List<NationalInstruments.SignalExpress.Plugins.SharedVarInfo> Get(bgt* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (List<NationalInstruments.SignalExpress.Plugins.SharedVarInfo>)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe List<NationalInstruments.SignalExpress.Plugins.SharedVarInfo> GetValue(bgt* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (List<NationalInstruments.SignalExpress.Plugins.SharedVarInfo>)gCHandle.Target;
	}

	/// <summary>
	/// Replaces the target of the existing handle rather than allocating a new one; the slot must
	/// already hold a handle made by Alloc.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe bgt* Set(bgt* pThis, List<NationalInstruments.SignalExpress.Plugins.SharedVarInfo> t)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = t;
		return pThis;
	}

	/// <summary>
	/// Frees the handle and then zeroes the slot, so the slot no longer refers to a freed handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void Free(bgt* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)pThis = 0;
	}

	/// <summary>
	/// Allocates a normal handle with a null target and stores its address as a 32-bit word. Set
	/// then supplies the object, so Alloc must come first.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe bgt* Alloc(bgt* pThis)
	{
		System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(null);
		*(int*)pThis = (int)intPtr.ToPointer();
		return pThis;
	}

	[SecuritySafeCritical]
	internal static unsafe NationalInstruments.SignalExpress.Shared.PropertyBag Get(bgu* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (NationalInstruments.SignalExpress.Shared.PropertyBag)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe NationalInstruments.SignalExpress.Shared.PropertyBag GetValue(bgu* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (NationalInstruments.SignalExpress.Shared.PropertyBag)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe bgu* Set(bgu* pThis, NationalInstruments.SignalExpress.Shared.PropertyBag t)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = t;
		return pThis;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void Free(bgu* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)pThis = 0;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe bgu* Alloc(bgu* pThis)
	{
		System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(null);
		*(int*)pThis = (int)intPtr.ToPointer();
		return pThis;
	}

	internal static unsafe std.bfg* begin(std.bgv* pThis, std.bfg* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bfh* begin(std.bgw* pThis, std.bfh* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	/// <summary>
	/// Creates the delegate proxy once per map and returns the cached one on later calls. The
	/// handle slot 4 bytes into pThis must already have been allocated.
	/// </summary>
	internal static unsafe CmxwTableToolView.delegate_proxy_type _GetDelegate(msclr.delegate_map.@internal.aan* pThis, CmxwTableToolView* pNativeTarget)
	{
		msclr.delegate_map.@internal.aan* ptr = (msclr.delegate_map.@internal.aan*)((nint)pThis + 4);
		// A null target marks the first request; only then is a proxy bound to pNativeTarget, and
		// later targets are ignored while one is cached.
		if (GetValue((aao*)ptr) == null)
		{
			Set((aao*)ptr, new CmxwTableToolView.delegate_proxy_type(pNativeTarget));
		}
		return GetValue((aao*)ptr);
	}

	internal static unsafe void Destroy(std.bgz* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 44u);
	}

	internal static unsafe void Destroy(std.bhd* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 32u);
	}

	internal static unsafe void Destroy(std.bhh* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 32u);
	}

	internal static unsafe void Destroy(std.bgi* pThis)
	{
		_Tidy(pThis);
	}

	internal static unsafe void Destroy(std.bht* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 80u);
	}

	internal static unsafe void Destroy(std.bhu* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 72u);
	}

	internal static unsafe void Destroy(std.bhv* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 64u);
	}

	internal static unsafe void Destroy(std.bhw* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 20u);
	}

	internal static unsafe void Destroy(std.bhx* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 20u);
	}

	/// <summary>
	/// Same subtree walk as the one above, except that each node is freed with a size of 20.
	/// </summary>
	internal static unsafe void _Tidy(std.bgw* pThis, std.bho* _Rootnode)
	{
		std.bho* node = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			while (true)
			{
				_Tidy(pThis, (std.bho*)*(int*)((nint)node + 8));
				node = (std.bho*)*(int*)node;
				Deallocate((void*)_Rootnode, 1u, 20u);
				_Rootnode = node;
				if (*(sbyte*)((nint)node + 13) != 0)
				{
					break;
				}
			}
		}
	}

	[SecuritySafeCritical]
	internal static unsafe CmxwTableToolView.delegate_proxy_type Get(aao* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (CmxwTableToolView.delegate_proxy_type)gCHandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe CmxwTableToolView.delegate_proxy_type GetValue(aao* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (CmxwTableToolView.delegate_proxy_type)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe aao* Set(aao* pThis, CmxwTableToolView.delegate_proxy_type t)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = t;
		return pThis;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void Free(aao* pThis)
	{
		nint value = new System.IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)pThis = 0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe aao* Alloc(aao* pThis)
	{
		System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(null);
		*(int*)pThis = (int)intPtr.ToPointer();
		return pThis;
	}

	/// <summary>
	/// Reads the word at offset 4 as the first element and, in _Get_last, the word at offset 0 as
	/// the last, so the order of the fields is the reverse of begin and end.
	/// </summary>
	internal static unsafe std.pk* _Get_first(std.pf* pThis, std.pk* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)((nint)pThis + 4);
		return _Ret_val;
	}

	internal static unsafe std.pk* _Get_last(std.pf* pThis, std.pk* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	/// <summary>
	/// Zeroes both words first, so the object never holds an unset head, and then stores the head
	/// node returned by _Buynode at offset 0.
	/// </summary>
	internal static unsafe std.bgz* Construct(std.bgz* pThis, std.px* _Parg)
	{
		*(int*)pThis = 0;
		*(int*)((nint)pThis + 4) = 0;
		*(int*)pThis = (int)_Buynode(pThis);
		return pThis;
	}

	internal static unsafe std.bhd* Construct(std.bhd* pThis, std.bhe* _Parg)
	{
		*(int*)pThis = 0;
		*(int*)((nint)pThis + 4) = 0;
		*(int*)pThis = (int)_Buynode(pThis);
		return pThis;
	}

	internal static unsafe std.bhh* Construct(std.bhh* pThis, std.bhi* _Parg)
	{
		*(int*)pThis = 0;
		*(int*)((nint)pThis + 4) = 0;
		*(int*)pThis = (int)_Buynode(pThis);
		return pThis;
	}

	internal static unsafe void _Tidy(std.bgi* pThis)
	{
		uint num = (uint)*(int*)pThis;
		if (num != 0)
		{
			Deallocate((void*)num, (uint)((int)((uint)*(int*)((nint)pThis + 8) - num) >> 2), 4u);
			*(int*)pThis = 0;
			*(int*)((nint)pThis + 4) = 0;
			*(int*)((nint)pThis + 8) = 0;
		}
	}

	/// <summary>
	/// In this walk the payload stored 16 bytes into each node is destroyed before the node itself
	/// is freed, because the payload lives inside the node's memory.
	/// </summary>
	internal static unsafe void _Tidy(std.bfy* pThis, std.bgy* _Rootnode)
	{
		std.bgy* node = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			while (true)
			{
				_Tidy(pThis, (std.bgy*)*(int*)((nint)node + 8));
				node = (std.bgy*)*(int*)node;
				_Destroy_in_place((std.bfw*)((nint)_Rootnode + 16));
				Deallocate((void*)_Rootnode, 1u, 44u);
				_Rootnode = node;
				if (*(sbyte*)((nint)node + 13) != 0)
				{
					break;
				}
			}
		}
	}

	internal static unsafe void _Tidy(std.bgc* pThis, std.bhc* _Rootnode)
	{
		std.bhc* node = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			while (true)
			{
				_Tidy(pThis, (std.bhc*)*(int*)((nint)node + 8));
				node = (std.bhc*)*(int*)node;
				_Destroy((std.bfu*)((nint)_Rootnode + 16), 0u);
				Deallocate((void*)_Rootnode, 1u, 32u);
				_Rootnode = node;
				if (*(sbyte*)((nint)node + 13) != 0)
				{
					break;
				}
			}
		}
	}

	internal static unsafe void _Tidy(std.bge* pThis, std.bhg* _Rootnode)
	{
		std.bhg* node = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			while (true)
			{
				_Tidy(pThis, (std.bhg*)*(int*)((nint)node + 8));
				node = (std.bhg*)*(int*)node;
				_Tidy((std.bfs*)((nint)_Rootnode + 16));
				Deallocate((void*)_Rootnode, 1u, 32u);
				_Rootnode = node;
				if (*(sbyte*)((nint)node + 13) != 0)
				{
					break;
				}
			}
		}
	}

	internal static unsafe void _Tidy(std.bgl* pThis, std.bhq* _Rootnode)
	{
		std.bhq* node = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			while (true)
			{
				_Tidy(pThis, (std.bhq*)*(int*)((nint)node + 8));
				node = (std.bhq*)*(int*)node;
				Deallocate((void*)_Rootnode, 1u, 80u);
				_Rootnode = node;
				if (*(sbyte*)((nint)node + 13) != 0)
				{
					break;
				}
			}
		}
	}

	internal static unsafe void _Tidy(std.bgp* pThis, std.bhk* _Rootnode)
	{
		std.bhk* node = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			while (true)
			{
				_Tidy(pThis, (std.bhk*)*(int*)((nint)node + 8));
				node = (std.bhk*)*(int*)node;
				_Destroy((std.bfq*)((nint)_Rootnode + 16), 0u);
				Deallocate((void*)_Rootnode, 1u, 64u);
				_Rootnode = node;
				if (*(sbyte*)((nint)node + 13) != 0)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the hosted control cast to ChannelView, using the site pointer at offset 116; a null
	/// site gives a null result.
	/// </summary>
	internal static unsafe NationalInstruments.SignalExpress.Plugins.ChannelView GetChannelView(Microsoft.VisualC.MFC.bfm* pThis)
	{
		Microsoft.VisualC.MFC.CWinFormsControlSite* pAxWnd = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)pThis + 116);
		System.Windows.Forms.Control control = null;
		if (pAxWnd != null)
		{
			control = GetSiteControl(pAxWnd);
		}
		return (NationalInstruments.SignalExpress.Plugins.ChannelView)control;
	}

	internal static unsafe void _Nextnode(std.bhy* pThis, std.bhq** _Ptr)
	{
	}

	internal static unsafe void _Nextnode(std.bhz* pThis, std.bhs** _Ptr)
	{
	}

	internal static unsafe void _Nextnode(std.bia* pThis, std.bhk** _Ptr)
	{
	}

	internal static unsafe int GetDisplayText(bip* pThis, uint index, char** text, uint* length)
	{
		return 0;
	}

	internal static unsafe int GetDisplayText(biq* pThis, uint index, char** text, uint* length)
	{
		return 0;
	}

	internal static unsafe bgh** _Umove(bgh** _First, bgh** _Last, bgh** _Dest)
	{
		uint num = (uint)(int)((nint)_Last - (nint)_First);
		memmove(_Dest, _First, num);
		return (bgh**)((int)num + (nint)_Dest);
	}

	/// <summary>
	/// Takes the three words of _Right and then zeroes them, so only pThis refers to the buffer and
	/// tidying _Right later frees nothing.
	/// </summary>
	internal static unsafe std.pf* MoveAssign(std.pf* pThis, std.pf* _Right)
	{
		*(int*)pThis = *(int*)_Right;
		*(int*)((nint)pThis + 4) = *(int*)((nint)_Right + 4);
		*(int*)((nint)pThis + 8) = *(int*)((nint)_Right + 8);
		*(int*)_Right = 0;
		*(int*)((nint)_Right + 4) = 0;
		*(int*)((nint)_Right + 8) = 0;
		return pThis;
	}

	/// <summary>
	/// Constructs the element in place when _Ptr is not null. The flag is set only after construct
	/// returns, so if construct throws, the finally block calls delete on that storage.
	/// </summary>
	internal static unsafe void ConstructElement(std.bib* pThis, std.bfw* _Ptr, std.bfw* e)
	{
		std.bfw* ptr = _Ptr;
		bool flag = false;
		try
		{
			if (_Ptr != null)
			{
				construct(_Ptr, e);
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete((void*)ptr, (void*)_Ptr);
			}
		}
	}

	internal static void ResetExcelExportExtClsid()
	{
		g_CLSID_CmxwExcelExportExt = GUID_NULL;
	}

	/// <summary>
	/// Sets both doubles to 0 and the int at offset 16 to 1000, and zeroes the small fields. The
	/// offsets 22, 23, 25 and 29 show a byte-packed layout with no padding.
	/// </summary>
	internal static unsafe CustomSettings* InitializeSettings(CustomSettings* pThis)
	{
		*(double*)pThis = 0.0;
		*(double*)((nint)pThis + 8) = 0.0;
		*(int*)((nint)pThis + 16) = 1000;
		*(short*)((nint)pThis + 20) = 0;
		*(sbyte*)((nint)pThis + 22) = 0;
		*(short*)((nint)pThis + 23) = 0;
		*(int*)((nint)pThis + 25) = 0;
		*(sbyte*)((nint)pThis + 29) = 0;
		return pThis;
	}

	/// <summary>
	/// Reads nine wide-string pointers from info and converts each one with ToNETString. The
	/// offsets do not follow the field order: name is at 24, date at 28, time at 32, xValue at 36,
	/// value at 40, unitLabel at 44, xDimension at 48, x0 at 52 and deltaX at 56.
	/// </summary>
	internal static unsafe NationalInstruments.SignalExpress.Plugins.ExcelExportItemNames ConvertToStruct(CmxwExcelExportExt* pThis, __MIDL___MIDL_itf_PluginInterface_0000_0320_0004* info)
	{
		NationalInstruments.SignalExpress.Plugins.ExcelExportItemNames names = new NationalInstruments.SignalExpress.Plugins.ExcelExportItemNames();
		names.date = ToNETString((char*)*(int*)((nint)info + 28));
		names.time = ToNETString((char*)*(int*)((nint)info + 32));
		names.unitLabel = ToNETString((char*)*(int*)((nint)info + 44));
		names.xDimension = ToNETString((char*)*(int*)((nint)info + 48));
		names.x0 = ToNETString((char*)*(int*)((nint)info + 52));
		names.deltaX = ToNETString((char*)*(int*)((nint)info + 56));
		names.name = ToNETString((char*)*(int*)((nint)info + 24));
		names.value = ToNETString((char*)*(int*)((nint)info + 40));
		names.xValue = ToNETString((char*)*(int*)((nint)info + 36));
		return names;
	}

	internal static unsafe std.bjd* end(std.bja* pThis, std.bjd* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.biw* begin(std.bjb* pThis, std.biw* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe void Destroy(msclr.interop.details.bjf* pThis)
	{
		ReleaseContext(*(int*)pThis);
	}

	internal static unsafe void Destroy(std.bjg* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 12u);
	}

	internal static unsafe void Destroy(std.bjh* pThis)
	{
		Deallocate((void*)*(int*)pThis, 1u, 12u);
	}

	internal static unsafe std.bjm* end(std.bja* pThis, std.bjm* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.biz* begin(std.bjb* pThis, std.biz* _Ret_val)
	{
		*(int*)_Ret_val = *(int*)pThis;
		return _Ret_val;
	}

	internal static unsafe std.bjj* _Construct(std.bjj* pThis)
	{
		*(int*)pThis = 0;
		*(int*)((nint)pThis + 4) = 0;
		*(int*)pThis = (int)_Buynode0(pThis, 0, 0);
		return pThis;
	}

	internal static unsafe std.bjl* _Construct(std.bjl* ptr)
	{
		*(int*)ptr = 0;
		*(int*)((nint)ptr + 4) = 0;
		*(int*)ptr = (int)_Buynode(ptr, 0, 0);
		return ptr;
	}

	/// <summary>
	/// Splits the 128-bit value into four 32-bit parts; the most significant part comes from offset
	/// 12 and the least significant from offset 0, so the value is stored little-endian.
	/// </summary>
	internal static unsafe void DecomposeLong(nNISS100.ov* pThis, uint* msb, uint* ssb, uint* tsb, uint* lsb)
	{
		*(int*)msb = *(int*)((nint)pThis + 12);
		*(int*)ssb = *(int*)((nint)pThis + 8);
		*(int*)tsb = *(int*)((nint)pThis + 4);
		*(int*)lsb = *(int*)pThis;
	}

	/// <summary>
	/// Two's-complement negation: both 64-bit halves are inverted and then incremented with carry.
	/// For example, 1 becomes all ones (that is, -1), and 0 becomes all ones and then wraps back to
	/// 0.
	/// </summary>
	internal static unsafe void Negate(nNISS100.ov* pThis)
	{
		*(long*)pThis = ~*(long*)pThis;
		*(long*)((nint)pThis + 8) = ~*(long*)((nint)pThis + 8);
		Increment(pThis);
	}

	/// <summary>
	/// Shifts the 128-bit value (low half at offset 0, high half at offset 8) right by count bits,
	/// or left when count is negative. A right shift fills the vacated top bits from num, and a
	/// left shift fills the bottom with zeros.
	/// </summary>
	internal static unsafe void ShiftIn(nNISS100.ov* pThis, int count, [MarshalAs(UnmanagedType.U1)] bool arithmetic)
	{
		ulong num;
		// The fill is all ones only for an arithmetic shift of a value whose high half is
		// negative; otherwise it is zero.
		if (arithmetic && *(long*)((nint)pThis + 8) < 0L)
		{
			num = ulong.MaxValue;
		}
		else
		{
			num = 0uL;
		}
		if (count == 0)
		{
			return;
		}
		// A left shift of 128 or more clears everything, and a right shift of 128 or more, tested
		// next, leaves only the fill in both halves.
		if (count <= -128)
		{
			*(long*)pThis = 0L;
			*(long*)((nint)pThis + 8) = 0L;
			return;
		}
		if (count >= 128)
		{
			*(long*)pThis = (long)num;
			*(long*)((nint)pThis + 8) = (long)num;
			return;
		}
		if (count <= -64)
		{
			nNISS100.ov* ptr = (nNISS100.ov*)((nint)pThis + 8);
			// For counts from -127 to -64 this gives 1: the low half moves into the high half, the
			// low half is cleared, and 64 is added back to count. For example, -70 leaves a left
			// shift of 6.
			uint num2 = (uint)((-64 - count >>> 6) + 1);
			count = (int)num2 * 64 + count;
			do
			{
				*(long*)ptr = *(long*)pThis;
				*(long*)pThis = 0L;
				num2--;
			}
			while (num2 != 0);
		}
		// Moves the top -count bits of the low half into the bottom of the high half. For count
		// -6, num3 is 58, so bits 58 to 63 of the low half become bits 0 to 5 of the high half.
		if (count < 0)
		{
			int num3 = count + 64;
			int num4 = -count;
			*(long*)((nint)pThis + 8) = (~((1L << num3) - 1L) & *(long*)pThis) >>> num3 | *(long*)((nint)pThis + 8) << num4;
			*(long*)pThis = *(long*)pThis << num4;
			return;
		}
		uint num5;
		// For 64 to 127 the high half moves down, the fill takes its place, and 64 is subtracted,
		// so 70 leaves a shift of 6.
		if (count >= 64)
		{
			num5 = (uint)(count >>> 6);
			count = (int)num5 * -64 + count;
			do
			{
				*(long*)pThis = *(long*)((nint)pThis + 8);
				*(long*)((nint)pThis + 8) = (long)num;
				num5--;
			}
			while (num5 != 0);
		}
		// num6 masks the bits that fall off each half. For count 4 the mask is 15, and the low 4
		// bits of the high half become the top 4 bits of the low half.
		if (count > 0)
		{
			ulong num6 = (1uL << count) - 1uL;
			int num7 = 64 - count;
			*(long*)pThis = (*(long*)((nint)pThis + 8) & (long)num6) << num7 | *(long*)pThis >>> count;
			*(long*)((nint)pThis + 8) = (long)(num6 & num) << num7 | *(long*)((nint)pThis + 8) >>> count;
		}
	}

	internal static unsafe std.bjp* Assign(std.bjp* pThis, __MIDL___MIDL_itf_PluginInterface_0000_0320_0004** items)
	{
		*(int*)pThis = (int)items;
		return pThis;
	}

	/// <summary>
	/// Adds one to the low half and carries into the high half only when the low half wraps around
	/// to zero. The loop runs at most twice, so all ones wraps to zero.
	/// </summary>
	internal static unsafe void Increment(nNISS100.ov* pThis)
	{
		int num = 2;
		ulong* ptr = (ulong*)pThis;
		do
		{
			num--;
			ulong num2 = (ulong)(*(long*)ptr + 1L);
			*(long*)ptr = (long)num2;
			// A result of at least 1 means the half did not wrap; for example, a low half of
			// 0xFFFFFFFFFFFFFFFF becomes 0, which sends the loop on to add the carry to the high
			// half.
			if (num2 >= 1L)
			{
				break;
			}
			ptr = (ulong*)((nint)ptr + 8);
		}
		while (num != 0);
	}

	/// <summary>
	/// Records the AfxIsModuleDll result at offset 0 and the instance handle at offset 4, then
	/// calls InternalDllMain with reason 1 only when that result is nonzero.
	/// </summary>
	internal static unsafe PostDllMain* enter(PostDllMain* pThis)
	{
		*(int*)pThis = 0;
		*(int*)pThis = AfxIsModuleDll();
		HINSTANCE__* moduleHandle = AfxGetInstanceHandleHelper();
		*(int*)((nint)pThis + 4) = (int)moduleHandle;
		if (*(int*)pThis != 0)
		{
			InternalDllMain(moduleHandle, 1u, 0);
		}
		return pThis;
	}

	/// <summary>
	/// Makes the matching call with reason 0, using the handle saved by enter; it does nothing
	/// unless enter recorded a nonzero flag.
	/// </summary>
	internal static unsafe void _CallExitFunction(PostDllMain* pThis)
	{
		if (*(int*)pThis != 0)
		{
			InternalDllMain((HINSTANCE__*)*(int*)((nint)pThis + 4), 0u, 0);
		}
	}

	internal static unsafe PostRawDllMain* enter(PostRawDllMain* pThis)
	{
		RawDllMain(0, 1u, 0);
		return pThis;
	}

	/// <summary>
	/// Calls RawDllMain with reason 1 now and registers exit_0000, which makes the call with reason
	/// 0 at module exit, so each entry call is paired with an exit call.
	/// </summary>
	internal static unsafe void RegisterDestructorsInOrder()
	{
		RawDllMain(0, 1u, 0);
		_atexit_m(&exit_0000);
	}

	internal static unsafe void exit_0000()
	{
		RawDllMain(0, 0u, 0);
	}

	/// <summary>
	/// Always throws, wrapping both the primary and the nested exception in one
	/// ModuleLoadExceptionHandlerException.
	/// </summary>
	internal static void HandleException(System.Exception innerException, System.Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Passes the handler to the module uninitializer, which keeps it for the module's teardown.
	/// </summary>
	internal static void AddModuleCleanupHandler(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}
}

/*
 * Provides the native-style support routines for a toolbox tool, an event viewer tool and the
 * views that host their Windows Forms controls. The buffer tidy routines free an array and zero
 * its three words. The tree erase routines free nodes in a loop until they reach a flagged node.
 * Each view keeps a GCHandle slot that lazily creates one managed delegate proxy for the native
 * view, and the destroy handlers reuse that same proxy to unsubscribe from control events. View
 * handlers read a site pointer at a fixed offset, fetch the hosted control and forward focus,
 * clear, filter, summary and navigation calls to it. GUID fields are reset to GUID_NULL and
 * cleanup routines are queued with _atexit_m, so a handle slot must be allocated before any proxy
 * lookup runs.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Microsoft.VisualC.MFC;
using msclr.delegate_map.@internal;
using NationalInstruments.SignalExpress.Plugins;
using NationalInstruments.SignalExpress.Plugins.Designer;

internal partial class Module1
{
	/// <summary>
	/// The event filters are bit flags that the toggle methods XOR into ViewOnly. With ViewOnly =
	/// 0x0F (error, warning, information, status), toggling status gives 0x07, and toggling it
	/// again restores 0x0F.
	/// </summary>
	private const EventType ErrorEventFilter = (EventType)1;
	private const EventType WarningEventFilter = (EventType)2;
	private const EventType InformationEventFilter = (EventType)4;
	private const EventType StatusEventFilter = (EventType)8;
	/// <summary>
	/// This value covers two bits, 16 and 32, so one toggle flips both. If only 16 is set, XOR with
	/// 0x30 gives 32, which swaps the bits rather than clearing them.
	/// </summary>
	private const EventType DataEventFilter = (EventType)0x30;
	private const EventType DebugEventFilter = (EventType)64;

	/// <summary>
	/// The word at offset 0 is the buffer start and the word at offset 8 is the capacity end. The
	/// slot count is their byte distance shifted right by 2, for 4-byte elements. For example,
	/// start 0x1000 and capacity end 0x1010 give 16 bytes, which is 4 slots passed to Deallocate.
	/// </summary>
	internal unsafe static void ToolboxHandleVectorTidy(std.ToolboxHandleVector* self)
	{
		uint first = *(uint*)self;
		// A zero start means no buffer, so nothing is freed. Zeroing all three words afterwards
		// makes a second call a no-op.
		if (first != 0)
		{
			Deallocate((void*)first, (uint)((int)(*(uint*)((byte*)self + 8) - first) >> 2), 4u);
			*(int*)self = 0;
			*(int*)((byte*)self + 4) = 0;
			*(int*)((byte*)self + 8) = 0;
		}
	}

	/// <summary>
	/// A nonzero byte at offset 13 marks a node where erasing stops, and that node itself is never
	/// freed. The method recurses into the link at offset 8 and walks the link at offset 0 in the
	/// loop, so recursion depth grows along one side only.
	/// </summary>
	internal unsafe static void ToolboxTreeErase(std.ToolboxTree* self, std.ToolboxTreeNode* rootNode)
	{
		std.ToolboxTreeNode* node = rootNode;
		if (*((sbyte*)rootNode + 13) == 0)
		{
			do
			{
				ToolboxTreeErase(self, (std.ToolboxTreeNode*)*(int*)((byte*)node + 8));
				// The next link must be read before Deallocate releases the 80-byte node that
				// holds it.
				node = (std.ToolboxTreeNode*)*(int*)node;
				Deallocate((void*)rootNode, 1u, 80u);
				rootNode = node;
			}
			while (*((sbyte*)node + 13) == 0);
		}
	}

	internal unsafe static void ToolboxDestroyNode(std.ToolboxNodeAllocator* self, std.ToolboxTreeNode** ptr)
	{
	}

	internal unsafe static void ToolboxDestroyValue(std.ToolboxValueAllocator* self, std.ToolboxTreeValue** ptr)
	{
	}

	/// <summary>
	/// memmove accepts overlapping source and destination ranges. With 4-byte pointers, three
	/// entries are 12 bytes, so the method returns destination + 12, one past the last written
	/// entry.
	/// </summary>
	internal unsafe static ToolboxEntry** CopyToolboxEntries(ToolboxEntry** first, ToolboxEntry** last, ToolboxEntry** destination)
	{
		uint byteCount = (uint)(int)((byte*)last - (byte*)first);
		memmove((void*)destination, (void*)first, byteCount);
		return (ToolboxEntry**)((byte*)destination + byteCount);
	}

	internal static void InitToolboxToolGuid()
	{
		toolboxToolGuid = GUID_NULL;
	}

	/// <summary>
	/// The tool entry points forward to the shared tool routines and return 0 whatever those
	/// routines do.
	/// </summary>
	internal unsafe static int ToolboxToolActivate(CmxwToolboxTool* self)
	{
		ToolActivate((CmxwTool*)self);
		return 0;
	}

	internal unsafe static int ToolboxToolDeactivate(CmxwToolboxTool* self)
	{
		ToolDeactivate((CmxwTool*)self);
		return 0;
	}

	internal unsafe static int ToolboxToolLoad(CmxwToolboxTool* self, IniStream* storage)
	{
		ToolLoad((CmxwTool*)self, storage);
		return 0;
	}

	internal unsafe static int ToolboxToolSave(CmxwToolboxTool* self, IniStream* storage)
	{
		ToolSave((CmxwTool*)self, storage);
		return 0;
	}

	/// <summary>
	/// self points 4 bytes into the tool object, so subtracting 4 gives the tool pointer. That
	/// pointer is passed to InitToolViews and then stored at offset 112 of the new views, which
	/// ties the views back to their tool.
	/// </summary>
	internal unsafe static int ToolboxToolCreateViews(CmxwToolboxTool* self, ImxwToolViewsContainer* container, IUnknown* outer, IUnknown** toolViews)
	{
		ToolboxToolViews* views = CreateToolboxToolViews(outer, toolViews);
		CmxwToolboxTool* tool = (CmxwToolboxTool*)((byte*)self - 4);
		InitToolViews((CmxwToolViews*)views, (CmxwTool*)tool, container);
		*(int*)((byte*)views + 112) = (int)tool;
		return 0;
	}

	internal unsafe static void ToolboxToolReadFrom(CmxwToolboxTool* self, CmxwInStream* ar)
	{
		ToolReadFrom((CmxwTool*)self, ar);
	}

	internal unsafe static void ToolboxToolWriteTo(CmxwToolboxTool* self, CmxwOutStream* ar)
	{
		ToolWriteTo((CmxwTool*)self, ar);
	}

	/// <summary>
	/// Returns 1 without checking any state.
	/// </summary>
	internal unsafe static int ToolboxToolCanClose(CmxwToolboxTool* self)
	{
		return 1;
	}

	/// <summary>
	/// Only zeroes the words at offsets 116 and 96; nothing is freed here.
	/// </summary>
	internal unsafe static void ToolboxToolViewsClear(ToolboxToolViews* self)
	{
		*(int*)((byte*)self + 116) = 0;
		*(int*)((byte*)self + 96) = 0;
	}

	internal unsafe static void ToolboxToolViewsHolderDestroy(ToolboxToolViewsHolder* self)
	{
		ToolboxToolViewsDestroy((ToolboxToolViews*)self);
	}

	internal static void InitToolboxViewGuid()
	{
		toolboxViewGuid = GUID_NULL;
	}

	/// <summary>
	/// _atexit_m queues ToolboxViewCleanup to run when the module shuts down, after all other work.
	/// </summary>
	internal unsafe static void RegisterToolboxViewCleanup()
	{
		_atexit_m((delegate*<void>)(&ToolboxViewCleanup));
	}

	internal unsafe static void RegisterToolboxViewMapCleanup()
	{
		_atexit_m((delegate*<void>)(&ToolboxViewMapCleanup));
	}

	internal static void InitToolboxViewIid()
	{
		g_IID_CmxwToolboxToolView = GetToolboxToolViewIid();
	}

	/// <summary>
	/// Any nonzero result from the tearoff check becomes exactly 1, so callers only ever see 0 or
	/// 1.
	/// </summary>
	internal unsafe static int ToolboxViewIsCommandEnabled(CmxwToolboxToolView* self, _mxCmdID* cmd)
	{
		return (ItemIsCommandEnabled((CmxItemUITearoff*)self, cmd) == 0) ? 0 : 1;
	}

	internal unsafe static int ToolboxViewIsCommandChecked(CmxwToolboxToolView* self, _mxCmdID* cmd)
	{
		return (ItemIsCommandChecked((CmxItemUITearoff*)self, cmd) == 0) ? 0 : 1;
	}

	internal unsafe static AFX_MSGMAP* ToolboxViewGetMessageMap(CmxwToolboxToolView* self)
	{
		return ToolboxViewGetThisMessageMap();
	}

	internal unsafe static void ToolboxFormsControlDestroy(ToolboxFormsControl* self)
	{
		WindowDestroy((CWnd*)self);
	}

	/// <summary>
	/// Under MFC, a nonzero return from an erase-background handler means the background is
	/// handled, so no default erase runs before the hosted control paints.
	/// </summary>
	internal unsafe static int ToolboxViewOnEraseBackground(CmxwToolboxToolView* self, CDC* _dc)
	{
		return 1;
	}

	/// <summary>
	/// nType, cx and cy are ignored; the layout routine sizes the control itself.
	/// </summary>
	internal unsafe static void ToolboxViewOnSize(CmxwToolboxToolView* self, uint nType, int cx, int cy)
	{
		ToolboxViewLayout(self);
	}

	/// <summary>
	/// Expects a site at offset 308. If that slot is zero, control stays null and the Focus call
	/// throws NullReferenceException.
	/// </summary>
	internal unsafe static void ToolboxViewOnSetFocus(CmxwToolboxToolView* self, CWnd* oldWindow)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 308);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		control.Focus();
	}

	internal unsafe static void ToolboxViewOnDestroy(CmxwToolboxToolView* self)
	{
		// The value at offset 32 is passed to RevokeDragDrop before any other teardown.
		RevokeDragDrop(*(int*)((byte*)self + 32));
		CWnd* hostWindow = (CWnd*)((byte*)self + 192);
		// The event is removed only when the word at offset 32 of the host window is nonzero.
		if (hostWindow != null && *(int*)((byte*)hostWindow + 32) != 0)
		{
			CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 308);
			Control control = default(Control);
			if (site != null)
			{
				// GetToolboxDelegateProxy returns the cached proxy from the map at offset 152. The
				// delegate built here therefore has the same target and method as the one added,
				// which lets -= find and remove it.
				control = GetSiteControl(site);
			}
			((Toolbox)control).ActivateMe -= new System.EventHandler(GetToolboxDelegateProxy((ToolboxDelegateMap*)((byte*)self + 152), self).OnActivateMe);
		}
		// The base destroy handler runs last, so the site and proxy are still in place while
		// unsubscribing.
		WindowOnDestroy((CWnd*)self);
	}

	/// <summary>
	/// Iterators copy a single word: end uses the word at offset 4 and begin uses the word at
	/// offset 0.
	/// </summary>
	internal unsafe static std.ToolboxVectorIterator* ToolboxVectorEnd(std.ToolboxVector* self, std.ToolboxVectorIterator* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	internal unsafe static std.ToolboxVectorIterator* ToolboxVectorBegin(std.ToolboxVector* self, std.ToolboxVectorIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	internal unsafe static std.ToolboxMapIterator* ToolboxMapBegin(std.ToolboxMap* self, std.ToolboxMapIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	internal unsafe static std.ToolboxSetIterator* ToolboxSetBegin(std.ToolboxSet* self, std.ToolboxSetIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// The handle slot sits at offset 4 of the map. The first call stores a new proxy bound to
	/// pNativeTarget, and later calls return that same instance. The slot must already be allocated
	/// by ToolboxProxyAlloc, because casting a zero IntPtr to GCHandle throws
	/// InvalidOperationException.
	/// </summary>
	internal unsafe static CmxwToolboxToolView.delegate_proxy_type GetToolboxDelegateProxy(ToolboxDelegateMap* self, CmxwToolboxToolView* pNativeTarget)
	{
		ToolboxProxyRoot* proxy = (ToolboxProxyRoot*)((byte*)self + 4);
		if (ToolboxProxyValue(proxy) == null)
		{
			ToolboxProxyAssign(proxy, new CmxwToolboxToolView.delegate_proxy_type(pNativeTarget));
		}
		return ToolboxProxyValue(proxy);
	}

	internal unsafe static void ToolboxVectorDestroy(std.ToolboxVector* self)
	{
		ToolboxVectorTidy(self);
	}

	/// <summary>
	/// Frees one 80-byte map node; the set variant below frees 72 bytes.
	/// </summary>
	internal unsafe static void FreeToolboxMapNode(std.ToolboxMapNodeHolder* self)
	{
		Deallocate((void*)*(int*)self, 1u, 80u);
	}

	internal unsafe static void FreeToolboxSetNode(std.ToolboxSetNodeHolder* self)
	{
		Deallocate((void*)*(int*)self, 1u, 72u);
	}

	/// <summary>
	/// Target and Value do the same thing: both convert the stored 32-bit word back to a GCHandle
	/// and cast its Target.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static CmxwToolboxToolView.delegate_proxy_type ToolboxProxyTarget(ToolboxProxyRoot* self)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		return (CmxwToolboxToolView.delegate_proxy_type)((GCHandle)ptr).Target;
	}

	[SecuritySafeCritical]
	internal unsafe static CmxwToolboxToolView.delegate_proxy_type ToolboxProxyValue(ToolboxProxyRoot* self)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		return (CmxwToolboxToolView.delegate_proxy_type)((GCHandle)ptr).Target;
	}

	/// <summary>
	/// GCHandle is a struct, but setting Target writes through to the handle's table entry. The
	/// stored word does not change and stays valid.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ToolboxProxyRoot* ToolboxProxyAssign(ToolboxProxyRoot* self, CmxwToolboxToolView.delegate_proxy_type t)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		GCHandle handle = (GCHandle)ptr;
		handle.Target = t;
		return self;
	}

	/// <summary>
	/// Zeroing the slot after Free means a later lookup or second Free fails at the IntPtr cast
	/// instead of using a released handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void ToolboxProxyFree(ToolboxProxyRoot* self)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		((GCHandle)ptr).Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// The handle starts with a null target, which is the state GetToolboxDelegateProxy looks for
	/// before creating the proxy. The handle is stored as a 32-bit value.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static ToolboxProxyRoot* ToolboxProxyAlloc(ToolboxProxyRoot* self)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = (int)value.ToPointer();
		return self;
	}

	internal unsafe static void ToolboxVectorTidy(std.ToolboxVector* self)
	{
		uint first = *(uint*)self;
		if (first != 0)
		{
			Deallocate((void*)first, (uint)((int)(*(uint*)((byte*)self + 8) - first) >> 2), 4u);
			*(int*)self = 0;
			*(int*)((byte*)self + 4) = 0;
			*(int*)((byte*)self + 8) = 0;
		}
	}

	/// <summary>
	/// Same erase loop as ToolboxTreeErase, freeing 80-byte map nodes until a node flagged at byte
	/// 13 is reached.
	/// </summary>
	internal unsafe static void ToolboxMapErase(std.ToolboxMap* self, std.ToolboxMapNode* rootNode)
	{
		std.ToolboxMapNode* node = rootNode;
		if (*((sbyte*)rootNode + 13) == 0)
		{
			do
			{
				ToolboxMapErase(self, (std.ToolboxMapNode*)*(int*)((byte*)node + 8));
				node = (std.ToolboxMapNode*)*(int*)node;
				Deallocate((void*)rootNode, 1u, 80u);
				rootNode = node;
			}
			while (*((sbyte*)node + 13) == 0);
		}
	}

	internal unsafe static void ToolboxMapDestroyNode(std.ToolboxMapNodeAllocator* self, std.ToolboxMapNode** ptr)
	{
	}

	internal unsafe static void ToolboxMapDestroyValue(std.ToolboxMapValueAllocator* self, std.ToolboxMapValue** ptr)
	{
	}

	internal unsafe static ToolboxViewEntry** CopyToolboxViewEntries(ToolboxViewEntry** first, ToolboxViewEntry** last, ToolboxViewEntry** destination)
	{
		uint byteCount = (uint)(int)((byte*)last - (byte*)first);
		memmove((void*)destination, (void*)first, byteCount);
		return (ToolboxViewEntry**)((byte*)destination + byteCount);
	}

	internal static void InitBaseEventViewerGuid()
	{
		baseEventViewerGuid = GUID_NULL;
	}

	/// <summary>
	/// Mirrors ToolboxToolCreateViews: the 4-byte adjustment recovers the viewer pointer, which is
	/// stored at offset 112 of the views.
	/// </summary>
	internal unsafe static int BaseEventViewerCreateViews(CmxwBaseEventViewer* self, ImxwToolViewsContainer* container, IUnknown* outer, IUnknown** toolViews)
	{
		EventViewerToolViews* views = CreateEventViewerToolViews(outer, toolViews);
		CmxwBaseEventViewer* viewer = (CmxwBaseEventViewer*)((byte*)self - 4);
		InitToolViews((CmxwToolViews*)views, (CmxwTool*)viewer, container);
		*(int*)((byte*)views + 112) = (int)viewer;
		return 0;
	}

	/// <summary>
	/// Ignores the hint and reports 0.
	/// </summary>
	internal unsafe static int BaseEventViewerOnUpdate(CmxwBaseEventViewer* self, ImxwUpdateHint* hint)
	{
		return 0;
	}

	/// <summary>
	/// Offset 48 holds the event view pointer; zero means no view, and the viewer methods below
	/// skip their view calls in that case.
	/// </summary>
	internal unsafe static void BaseEventViewerSetView(CmxwBaseEventViewer* self, CmxwEventView* view)
	{
		*(int*)((byte*)self + 48) = (int)view;
	}

	/// <summary>
	/// The view is cleared only if one is set, but command 219 is updated either way.
	/// </summary>
	internal unsafe static void BaseEventViewerClear(CmxwBaseEventViewer* self)
	{
		uint view = *(uint*)((byte*)self + 48);
		if (view != 0)
		{
			EventViewClear((CmxwEventView*)view);
		}
		BaseEventViewerUpdateCommand(self, 219u);
	}

	/// <summary>
	/// Hiding the viewer does nothing; only becoming visible updates command 219.
	/// </summary>
	internal unsafe static void BaseEventViewerOnVisibleChanged(CmxwBaseEventViewer* self, [MarshalAs(UnmanagedType.U1)] bool visible)
	{
		if (visible)
		{
			BaseEventViewerUpdateCommand(self, 219u);
		}
	}

	/// <summary>
	/// Returns false when no view is set, otherwise whatever the view's created flag says.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BaseEventViewerIsViewCreated(CmxwBaseEventViewer* self)
	{
		uint view = *(uint*)((byte*)self + 48);
		if (view != 0)
		{
			return EventViewIsCreated((CmxwEventView*)view);
		}
		return false;
	}

	internal unsafe static void BaseEventViewerRefresh(CmxwBaseEventViewer* self, [MarshalAs(UnmanagedType.U1)] bool getAll)
	{
	}

	internal unsafe static int BaseEventViewerCanClose(CmxwBaseEventViewer* self)
	{
		return 1;
	}

	/// <summary>
	/// Does nothing when no view is set.
	/// </summary>
	internal unsafe static void BaseEventViewerShowSummary(CmxwBaseEventViewer* self, [MarshalAs(UnmanagedType.U1)] bool show)
	{
		uint view = *(uint*)((byte*)self + 48);
		if (view != 0)
		{
			EventViewShowSummary((CmxwEventView*)view, show);
		}
	}

	/// <summary>
	/// Like the toolbox variant, this only zeroes the words at offsets 116 and 96.
	/// </summary>
	internal unsafe static void EventViewerToolViewsClear(EventViewerToolViews* self)
	{
		*(int*)((byte*)self + 116) = 0;
		*(int*)((byte*)self + 96) = 0;
	}

	internal unsafe static void EventViewerToolViewsHolderDestroy(EventViewerToolViewsHolder* self)
	{
		EventViewerToolViewsDestroy((EventViewerToolViews*)self);
	}

	internal unsafe static void ContainerBaseDestroy(std._Container_base12* self)
	{
	}

	internal static void InitEventViewGuid()
	{
		eventViewGuid = GUID_NULL;
	}

	/// <summary>
	/// Both registrations queue cleanup routines that run at module exit.
	/// </summary>
	internal unsafe static void RegisterEventViewCleanup()
	{
		_atexit_m((delegate*<void>)(&EventViewCleanup));
	}

	internal unsafe static void RegisterEventViewMapCleanup()
	{
		_atexit_m((delegate*<void>)(&EventViewMapCleanup));
	}

	internal static void InitEventViewIid()
	{
		g_IID_CmxwEventView = GetEventViewIid();
	}

	/// <summary>
	/// As with the toolbox view, nonzero results are folded to 1.
	/// </summary>
	internal unsafe static int EventViewIsCommandEnabled(CmxwEventView* self, _mxCmdID* cmd)
	{
		return (ItemIsCommandEnabled((CmxItemUITearoff*)self, cmd) == 0) ? 0 : 1;
	}

	internal unsafe static int EventViewIsCommandChecked(CmxwEventView* self, _mxCmdID* cmd)
	{
		return (ItemIsCommandChecked((CmxItemUITearoff*)self, cmd) == 0) ? 0 : 1;
	}

	internal unsafe static AFX_MSGMAP* EventViewGetMessageMap(CmxwEventView* self)
	{
		return EventViewGetThisMessageMap();
	}

	internal unsafe static void EventViewFormsControlDestroy(EventViewFormsControl* self)
	{
		WindowDestroy((CWnd*)self);
	}

	/// <summary>
	/// Returning nonzero leaves painting entirely to the hosted control.
	/// </summary>
	internal unsafe static int EventViewOnEraseBackground(CmxwEventView* self, CDC* _dc)
	{
		return 1;
	}

	internal unsafe static void EventViewOnSize(CmxwEventView* self, uint nType, int cx, int cy)
	{
		EventViewLayout(self);
	}

	/// <summary>
	/// The event view keeps its site at offset 316. With no site, control is null and Focus throws
	/// NullReferenceException.
	/// </summary>
	internal unsafe static void EventViewOnSetFocus(CmxwEventView* self, CWnd* oldWindow)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		control.Focus();
	}

	/// <summary>
	/// Removes three handlers (GoToItemSource, ViewCleared and ItemDoubleClicked) before the base
	/// destroy handler runs. Each removal re-reads the site, and all three use the one cached proxy
	/// from the map at offset 152, so each delegate matches the one originally added. A missing
	/// site leaves control null, and the -= throws NullReferenceException.
	/// </summary>
	internal unsafe static void EventViewOnDestroy(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		((EventViewer)control).GoToItemSource -= new EventItem.GoToEventSourceHandler(GetEventViewDelegateProxy((EventDelegateMap*)((byte*)self + 152), self).OnGoToItem);
		CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control2 = default(Control);
		if (site2 != null)
		{
			control2 = GetSiteControl(site2);
		}
		((EventViewer)control2).ViewCleared -= new System.EventHandler(GetEventViewDelegateProxy((EventDelegateMap*)((byte*)self + 152), self).OnViewCleared);
		CWinFormsControlSite* site3 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control3 = default(Control);
		if (site3 != null)
		{
			control3 = GetSiteControl(site3);
		}
		((EventViewer)control3).ItemDoubleClicked -= new System.EventHandler(GetEventViewDelegateProxy((EventDelegateMap*)((byte*)self + 152), self).OnItemDoubleClicked);
		WindowOnDestroy((CWnd*)self);
	}

	/// <summary>
	/// The byte at offset 328 is the created flag that EventViewIsCreated also reads. The control
	/// is touched only when that byte is nonzero.
	/// </summary>
	internal unsafe static void EventViewClear(CmxwEventView* self)
	{
		if (*((byte*)self + 328) != 0)
		{
			CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control = default(Control);
			if (site != null)
			{
				control = GetSiteControl(site);
			}
			((EventViewer)control).Clear();
		}
	}

	/// <summary>
	/// The current LogSize is read and discarded, so its getter still runs before the setter.
	/// logSize is cast to int, so 4294967295 becomes -1.
	/// </summary>
	internal unsafe static void EventViewSetLogSize(CmxwEventView* self, uint logSize)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		_ = ((EventViewer)control).LogSize;
		CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control2 = default(Control);
		if (site2 != null)
		{
			control2 = GetSiteControl(site2);
		}
		((EventViewer)control2).LogSize = (int)logSize;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EventViewIsCreated(CmxwEventView* self)
	{
		return *((byte*)self + 328) != 0;
	}

	/// <summary>
	/// The 64-bit id is truncated to int, and the word at offset 164 names the GoToItem target;
	/// EventViewGoToSelected uses the same word.
	/// </summary>
	internal unsafe static void EventViewOnGoToItem(CmxwEventView* self, object sender, long id)
	{
		GoToItem(*(int*)((byte*)self + 164), (int)id);
	}

	/// <summary>
	/// Returns quietly when there is no control. Otherwise it XORs the status bit, so two calls
	/// restore the original ViewOnly.
	/// </summary>
	internal unsafe static void EventViewToggleStatusEvents(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ViewOnly = ((EventViewer)control2).ViewOnly ^ StatusEventFilter;
		}
	}

	internal unsafe static void EventViewToggleWarningEvents(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ViewOnly = ((EventViewer)control2).ViewOnly ^ WarningEventFilter;
		}
	}

	internal unsafe static void EventViewToggleInformationEvents(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ViewOnly = ((EventViewer)control2).ViewOnly ^ InformationEventFilter;
		}
	}

	/// <summary>
	/// XOR with 0x30 flips two bits at once; see DataEventFilter for what happens when only one of
	/// them is set.
	/// </summary>
	internal unsafe static void EventViewToggleDataEvents(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ViewOnly = ((EventViewer)control2).ViewOnly ^ DataEventFilter;
		}
	}

	internal unsafe static void EventViewToggleErrorEvents(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ViewOnly = ((EventViewer)control2).ViewOnly ^ ErrorEventFilter;
		}
	}

	internal unsafe static void EventViewToggleDebugEvents(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ViewOnly = ((EventViewer)control2).ViewOnly ^ DebugEventFilter;
		}
	}

	internal unsafe static void EventViewShowProperties(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ViewProperties();
		}
	}

	/// <summary>
	/// Nothing happens without a selection. SourceItem.Unknown is truncated to int before it is
	/// passed to GoToItem.
	/// </summary>
	internal unsafe static void EventViewGoToSelected(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			EventItem selectedItem = ((EventViewer)control2).SelectedItem;
			if ((object)selectedItem != null)
			{
				long sourceId = selectedItem.SourceItem.Unknown;
				GoToItem(*(int*)((byte*)self + 164), (int)sourceId);
			}
		}
	}

	/// <summary>
	/// There is no null check on the control here, unlike EventViewShowSummary. The negated value
	/// is kept in a byte and converted back to bool for the setter.
	/// </summary>
	internal unsafe static void EventViewToggleSummary(CmxwEventView* self)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		byte showSummary = (byte)((!((EventViewer)control).ShowSummary) ? 1 : 0);
		CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control2 = default(Control);
		if (site2 != null)
		{
			control2 = GetSiteControl(site2);
		}
		((EventViewer)control2).ShowSummary = ((showSummary != 0) ? true : false);
	}

	/// <summary>
	/// Skips silently when the site yields no control.
	/// </summary>
	internal unsafe static void EventViewShowSummary(CmxwEventView* self, [MarshalAs(UnmanagedType.U1)] bool show)
	{
		CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
		Control control = default(Control);
		if (site != null)
		{
			control = GetSiteControl(site);
		}
		if (control != null)
		{
			CWinFormsControlSite* site2 = (CWinFormsControlSite*)*(int*)((byte*)self + 316);
			Control control2 = default(Control);
			if (site2 != null)
			{
				control2 = GetSiteControl(site2);
			}
			((EventViewer)control2).ShowSummary = show;
		}
	}

	internal unsafe static std.EventVectorIterator* EventVectorEnd(std.EventVector* self, std.EventVectorIterator* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	internal unsafe static std.EventVectorIterator* EventVectorBegin(std.EventVector* self, std.EventVectorIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	internal unsafe static std.EventMapIterator* EventMapBegin(std.EventMap* self, std.EventMapIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	internal unsafe static std.EventSetIterator* EventSetBegin(std.EventSet* self, std.EventSetIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Event-view counterpart of GetToolboxDelegateProxy. It lazily fills the handle slot at offset
	/// 4 and needs EventProxyAlloc to have run first.
	/// </summary>
	internal unsafe static CmxwEventView.delegate_proxy_type GetEventViewDelegateProxy(EventDelegateMap* self, CmxwEventView* pNativeTarget)
	{
		EventProxyRoot* proxy = (EventProxyRoot*)((byte*)self + 4);
		if (EventProxyValue(proxy) == null)
		{
			EventProxyAssign(proxy, new CmxwEventView.delegate_proxy_type(pNativeTarget));
		}
		return EventProxyValue(proxy);
	}

	internal unsafe static void EventVectorDestroy(std.EventVector* self)
	{
		EventVectorTidy(self);
	}

	internal unsafe static void FreeEventMapNode(std.EventMapNodeHolder* self)
	{
		Deallocate((void*)*(int*)self, 1u, 80u);
	}

	internal unsafe static void FreeEventSetNode(std.EventSetNodeHolder* self)
	{
		Deallocate((void*)*(int*)self, 1u, 72u);
	}

	[SecuritySafeCritical]
	internal unsafe static CmxwEventView.delegate_proxy_type EventProxyTarget(EventProxyRoot* self)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		return (CmxwEventView.delegate_proxy_type)((GCHandle)ptr).Target;
	}

	[SecuritySafeCritical]
	internal unsafe static CmxwEventView.delegate_proxy_type EventProxyValue(EventProxyRoot* self)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		return (CmxwEventView.delegate_proxy_type)((GCHandle)ptr).Target;
	}

	/// <summary>
	/// Writes through the handle, so the stored word in the slot stays the same.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static EventProxyRoot* EventProxyAssign(EventProxyRoot* self, CmxwEventView.delegate_proxy_type t)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		GCHandle handle = (GCHandle)ptr;
		handle.Target = t;
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void EventProxyFree(EventProxyRoot* self)
	{
		IntPtr ptr = new IntPtr(*(int*)self);
		((GCHandle)ptr).Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// The null target lets the first GetEventViewDelegateProxy call create the proxy.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static EventProxyRoot* EventProxyAlloc(EventProxyRoot* self)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = (int)value.ToPointer();
		return self;
	}

	internal unsafe static void EventAllocatorDestroy(std.EventAllocator* self)
	{
	}

	/// <summary>
	/// Same tidy as the toolbox vectors: the slot count is (capacity end − start) &gt;&gt; 2, and
	/// the three words are zeroed.
	/// </summary>
	internal unsafe static void EventVectorTidy(std.EventVector* self)
	{
		uint first = *(uint*)self;
		if (first != 0)
		{
			Deallocate((void*)first, (uint)((int)(*(uint*)((byte*)self + 8) - first) >> 2), 4u);
			*(int*)self = 0;
			*(int*)((byte*)self + 4) = 0;
			*(int*)((byte*)self + 8) = 0;
		}
	}

	/// <summary>
	/// Frees an 8-byte block and zeroes the pointer, so repeating the call passes a null pointer to
	/// Deallocate.
	/// </summary>
	internal unsafe static void FreeEventContainerProxy(std.EventContainerProxy* self)
	{
		Deallocate((void*)*(int*)self, 1u, 8u);
		*(int*)self = 0;
	}

	/// <summary>
	/// Frees 80-byte nodes through the link at offset 0 and recurses through the link at offset 8,
	/// stopping where byte 13 is nonzero.
	/// </summary>
	internal unsafe static void EventMapErase(std.EventMap* self, std.EventMapNode* rootNode)
	{
		std.EventMapNode* node = rootNode;
		if (*((sbyte*)rootNode + 13) == 0)
		{
			do
			{
				EventMapErase(self, (std.EventMapNode*)*(int*)((byte*)node + 8));
				node = (std.EventMapNode*)*(int*)node;
				Deallocate((void*)rootNode, 1u, 80u);
				rootNode = node;
			}
			while (*((sbyte*)node + 13) == 0);
		}
	}

	internal unsafe static void EventMapDestroyNode(std.EventMapNodeAllocator* self, std.EventMapNode** ptr)
	{
	}

	internal unsafe static void EventMapDestroyValue(std.EventMapValueAllocator* self, std.EventMapValue** ptr)
	{
	}

	internal unsafe static EventViewEntry** CopyEventViewEntries(EventViewEntry** first, EventViewEntry** last, EventViewEntry** destination)
	{
		uint byteCount = (uint)(int)((byte*)last - (byte*)first);
		memmove((void*)destination, (void*)first, byteCount);
		return (EventViewEntry**)((byte*)destination + byteCount);
	}

	internal static void InitEventViewerGuid()
	{
		eventViewerGuid = GUID_NULL;
	}

	/// <summary>
	/// Forwards activation to the base event viewer routine and returns 0.
	/// </summary>
	internal unsafe static int EventViewerActivate(CmxwEventViewer* self)
	{
		BaseEventViewerActivate((CmxwBaseEventViewer*)self);
		return 0;
	}

	internal static void InitViewerGuidA()
	{
		viewerGuidA = GUID_NULL;
	}

	internal unsafe static void ViewerVectorDestroy(std.ViewerVector* self)
	{
		ViewerVectorTidy(self);
	}

	internal static void InitViewerGuidB()
	{
		viewerGuidB = GUID_NULL;
	}

	internal static void InitViewerGuidC()
	{
		viewerGuidC = GUID_NULL;
	}

	internal unsafe static void mxwImpSplitMeNewViewer(IUnknown* _This, LStr*** _guid, int lvVersion, LV_Error_struct* error)
	{
	}

	/// <summary>
	/// These overloads differ only in iterator type; all of them copy a single word from offset 0
	/// or 4.
	/// </summary>
	internal unsafe static std.MenuPointerIterator* MenuPointerVectorEnd(std.MenuPointerVector* self, std.MenuPointerIterator* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	internal unsafe static std.MenuPointerIterator* MenuPointerVectorBegin(std.MenuPointerVector* self, std.MenuPointerIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	internal unsafe static void MenuPointerVectorDestroy(std.MenuPointerVector* self)
	{
		MenuPointerVectorTidy(self);
	}

	internal unsafe static std.MenuIterator* MenuVectorEnd(std.MenuVector* self, std.MenuIterator* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	internal unsafe static std.MenuIterator* MenuVectorBegin(std.MenuVector* self, std.MenuIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	internal unsafe static void MenuVectorDestroy(std.MenuVector* self)
	{
		MenuVectorTidy(self);
	}

	internal unsafe static std.MenuPointerConstIterator* MenuPointerVectorEnd(std.MenuPointerVector* self, std.MenuPointerConstIterator* result)
	{
		*(int*)result = *(int*)((byte*)self + 4);
		return result;
	}

	internal unsafe static std.MenuPointerConstIterator* MenuPointerVectorBegin(std.MenuPointerVector* self, std.MenuPointerConstIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Elements are 96 bytes, so the counts use division, not a shift. For example, start 0x2000
	/// and last 0x20C0 destroy 2 items, and a capacity end of 0x2120 frees 288 / 96 = 3 slots.
	/// </summary>
	internal unsafe static void MenuVectorTidy(std.MenuVector* self)
	{
		uint first = *(uint*)self;
		if (first != 0)
		{
			MenuBase* last = (MenuBase*)*(int*)((byte*)self + 4);
			// Each element is destroyed before the block is freed. The loop runs to the word at
			// offset 4, not to the capacity end, so unused slots are never destroyed.
			for (MenuBase* item = (MenuBase*)first; item != last; item = (MenuBase*)((byte*)item + 96))
			{
				MenuBaseDestroy(item);
			}
			// The start is read again after the destroy loop, and it is this value that is freed.
			uint start = *(uint*)self;
			Deallocate((void*)start, (uint)((*(int*)((byte*)self + 8) - (int)start) / 96), 96u);
			*(int*)self = 0;
			*(int*)((byte*)self + 4) = 0;
			*(int*)((byte*)self + 8) = 0;
		}
	}

	/// <summary>
	/// Returns 0 without writing text or length, so both stay as the caller set them.
	/// </summary>
	internal unsafe static int TextProviderAGetText(TextProviderA* self, uint index, char** text, uint* length)
	{
		return 0;
	}

	internal unsafe static int TextProviderBGetText(TextProviderB* self, uint index, char** text, uint* length)
	{
		return 0;
	}

	internal unsafe static int TextProviderCGetText(TextProviderC* self, uint index, char** text, uint* length)
	{
		return 0;
	}

	internal unsafe static int TextProviderDGetText(TextProviderD* self, uint index, char** text, uint* length)
	{
		return 0;
	}

	internal static void InitMenuGuid()
	{
		menuGuid = GUID_NULL;
	}

	/// <summary>
	/// Each menu cleanup is queued with _atexit_m to run at module exit.
	/// </summary>
	internal unsafe static void RegisterMenuCleanupA()
	{
		_atexit_m((delegate*<void>)(&MenuCleanupA));
	}

	internal unsafe static void RegisterMenuCleanupB()
	{
		_atexit_m((delegate*<void>)(&MenuCleanupB));
	}
}

/*
 * Native-interop handlers for a shared-variable block view, a base viewer tool and view, a
 * data-view tool with its tool views, and a closed-view dialog, all working on raw object pointers
 * through fixed byte offsets. Window handlers get the hosted WinForms control from a control-site
 * pointer stored in the view, and they attach or detach event handlers through a delegate proxy
 * that is created on first request and kept in a GCHandle slot. Each slot family works the same
 * way: __InitMap allocates the handle, __AddMap sets its target, __SearchMap and __FromHandle read
 * it, and __RemoveMap frees it, with the handle held as a 32-bit int in native memory. Container
 * helpers read begin and end pointers, and they free tree nodes and vector buffers through
 * Deallocate using fixed element sizes. Viewer tool methods forward to a shared helper embedded in
 * the tool at a fixed offset.
 */
#pragma warning disable 1591

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

    internal partial class Module1
    {
        /// <summary>
        /// Detaches the hosted mxwSharedVariableView control from this view before tearing it down.
        /// The site pointer at +300 is resolved into its WinForms control once for each step. The
        /// ApplyEvent and MouseEnterEvent handlers are removed, then the control is destroyed, and
        /// the base window destroy runs last. Removing the handlers works because __Request returns
        /// the same proxy object it stored on first use, and delegate removal matches by target and
        /// method.
        /// </summary>
        internal static unsafe void OnDestroy(CSharedVariableBlockView* view)
        {
            // The site pointer is held as a 32-bit int at +300; when that word is zero, the
            // control stays null.
            Microsoft.VisualC.MFC.CWinFormsControlSite* applySite = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)view + 300);
            Control applyControl = null;
            if (applySite != null)
            {
                applyControl = GetSiteControl(applySite);
            }

            // The delegate map lives at +148, and __Request reads its proxy slot 4 bytes further
            // in.
            msclr.delegate_map.@internal.abl* events = (msclr.delegate_map.@internal.abl*)((byte*)view + 148);
            ((NationalInstruments.SignalExpress.Plugins.mxwSharedVariableView)applyControl).ApplyEvent -= new EventHandler(
                __Request(events, view).OnApplyEvent);

            Microsoft.VisualC.MFC.CWinFormsControlSite* mouseSite = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)view + 300);
            Control mouseControl = null;
            if (mouseSite != null)
            {
                mouseControl = GetSiteControl(mouseSite);
            }

            ((NationalInstruments.SignalExpress.Plugins.mxwSharedVariableView)mouseControl).MouseEnterEvent -= new NationalInstruments.SignalExpress.Plugins.mxwSharedVariableView.MouseEnterEventHandler(
                __Request(events, view).OnMouseEnter);

            // The site is read again just before Destroy, so the control that gets destroyed is
            // whatever the site holds at this point.
            Microsoft.VisualC.MFC.CWinFormsControlSite* destroySite = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)view + 300);
            Control destroyControl = null;
            if (destroySite != null)
            {
                destroyControl = GetSiteControl(destroySite);
            }

            ((NationalInstruments.SignalExpress.Plugins.mxwSharedVariableView)destroyControl).Destroy();
            // Base window teardown runs only after the control's events are detached and the
            // control itself is destroyed.
            WindowOnDestroy((CWnd*)view);
        }

        /// <summary>
        /// Every resize reruns the block view layout. nType, cx and cy are not passed on; the
        /// layout routine receives only the view pointer.
        /// </summary>
        internal static unsafe void OnSize(CSharedVariableBlockView* view, uint nType, int cx, int
          cy)
        {
            SharedVariableBlockViewLayout(view);
        }

        /// <summary>
        /// Refreshes the hosted control from the block's data. The control at the site stored at
        /// +172 gets its NetworkPathList and its UpdateRate, both computed from the value stored at
        /// +28. The reason argument is not examined, so every notification performs both updates
        /// before returning 0.
        /// </summary>
        internal static unsafe int OnEData(CSharedVariableBlockView* view, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004
          why)
        {
            // Each of the two property writes resolves the site at +172 on its own; a zero site
            // word leaves the control null.
            Microsoft.VisualC.MFC.CWinFormsControlSite* pathSite = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)view + 172);
            Control pathControl = null;
            if (pathSite != null)
            {
                pathControl = GetSiteControl(pathSite);
            }

            ((NationalInstruments.SignalExpress.Plugins.mxwSharedVariableView)pathControl).NetworkPathList = SharedVariableBlockPathList(*(int*)((byte*)view + 28));

            Microsoft.VisualC.MFC.CWinFormsControlSite* rateSite = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)view + 172);
            Control rateControl = null;
            if (rateSite != null)
            {
                rateControl = GetSiteControl(rateSite);
            }

            ((NationalInstruments.SignalExpress.Plugins.mxwSharedVariableView)rateControl).UpdateRate = SharedVariableBlockUpdateRate(*(int*)((byte*)view + 28));
            return 0;
        }

        /// <summary>
        /// Returning nonzero tells Windows the background has already been erased, so default
        /// background erasing does not happen for this view.
        /// </summary>
        internal static unsafe int OnEraseBkgnd(CSharedVariableBlockView* view, CDC* pDC)
        {
            return 1;
        }

        /// <summary>
        /// Locks the window to one size. The maximized size and both the minimum and maximum
        /// tracking sizes are all set to the width and height of the rectangle stored in the view.
        /// </summary>
        internal static unsafe void OnGetMinMaxInfo(CSharedVariableBlockView* view, tagMINMAXINFO*
          lpMMI)
        {
            // The rectangle at +164 is read as left, top, right, bottom, and Math.Abs keeps each
            // size positive even if the corners are stored reversed. Example: (10, 20, 310, 220)
            // gives 300 by 200, so the window can neither grow nor shrink from 300 by 200.
            int* bounds = (int*)((byte*)view + 164);
            int* info = (int*)lpMMI;
            // In the Win32 MINMAXINFO layout, info[8..9] is ptMaxTrackSize, info[6..7] is
            // ptMinTrackSize and info[2..3] is ptMaxSize; ptReserved and ptMaxPosition at
            // info[0..1] and info[4..5] are left unchanged.
            info[8] = Math.Abs(bounds[2] - bounds[0]);
            info[9] = Math.Abs(bounds[3] - bounds[1]);
            info[6] = Math.Abs(bounds[2] - bounds[0]);
            info[7] = Math.Abs(bounds[3] - bounds[1]);
            info[2] = Math.Abs(bounds[2] - bounds[0]);
            info[3] = Math.Abs(bounds[3] - bounds[1]);
        }

        /// <summary>
        /// Returns the delegate proxy for this native view, creating it on the first call.
        /// Subscriptions and unsubscriptions go through this same proxy.
        /// </summary>
        internal static unsafe CSharedVariableBlockView.delegate_proxy_type __Request(msclr.delegate_map.@internal
          .abl* _map, CSharedVariableBlockView* pNativeTarget)
        {
            // The proxy's GCHandle slot sits 4 bytes into the map, so the map must have been set
            // up with __InitMap at that address.
            msclr.delegate_map.@internal.abl* __map = (msclr.delegate_map.@internal.abl*)((byte*)_map + 4);
            // The first call finds a null target and stores a new proxy; later calls reuse it,
            // which is what lets OnDestroy remove the same handler that was added.
            if (__SearchMap((abs*)__map) == null)
            {
                __AddMap((abs*)__map, new CSharedVariableBlockView.delegate_proxy_type(pNativeTarget));
            }

            // The slot is read again so that the returned proxy is exactly the one stored.
            return __SearchMap((abs*)__map);
        }

        /// <summary>
        /// Turns the 32-bit handle value stored at h back into a GCHandle and returns its target. A
        /// zero value makes the GCHandle conversion throw InvalidOperationException.
        /// </summary>
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe Microsoft.VisualC.MFC.CWinFormsEventsHelper __FromHandle(eb* h)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)h);
            return (Microsoft.VisualC.MFC.CWinFormsEventsHelper)handle.Target;
        }

        /// <summary>
        /// Performs the same read as __FromHandle; no object is created here, so a slot whose
        /// target is null yields null.
        /// </summary>
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe Microsoft.VisualC.MFC.CWinFormsEventsHelper __FromHandleOrCreate(eb*
          h)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)h);
            return (Microsoft.VisualC.MFC.CWinFormsEventsHelper)handle.Target;
        }

        /// <summary>
        /// Returns the proxy currently held in the slot, or null before __AddMap has stored one.
        /// </summary>
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe CSharedVariableBlockView.delegate_proxy_type __FromHandle(abs* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            return (CSharedVariableBlockView.delegate_proxy_type)handle.Target;
        }

        /// <summary>
        /// This is the lookup that __Request uses to decide whether a proxy must still be created;
        /// null means none has been stored yet.
        /// </summary>
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe CSharedVariableBlockView.delegate_proxy_type __SearchMap(abs* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            return (CSharedVariableBlockView.delegate_proxy_type)handle.Target;
        }

        /// <summary>
        /// Replaces the target of the existing handle rather than allocating a new one, so the slot
        /// must already hold a handle from __InitMap. The previous target is no longer reachable
        /// through this slot.
        /// </summary>
        [ SecurityCriticalAttribute() ]
        [ DebuggerStepThroughAttribute() ]
        internal static unsafe abs* __AddMap(abs* _Ptr, CSharedVariableBlockView.delegate_proxy_type
          _t)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Target = _t;
            return _Ptr;
        }

        /// <summary>
        /// Frees the handle and zeroes the slot. After this, reads and adds on the slot fail at the
        /// GCHandle conversion until __InitMap runs again.
        /// </summary>
        [ DebuggerStepThroughAttribute() ]
        [ SecurityCriticalAttribute() ]
        internal static unsafe void __RemoveMap(abs* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Free();
            *(int*)_Ptr = 0;
        }

        /// <summary>
        /// Allocates a normal, unpinned handle with a null target and writes its value as a 32-bit
        /// int. This must run before any other map call on the slot.
        /// </summary>
        [ DebuggerStepThroughAttribute() ]
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe abs* __InitMap(abs* _Ptr)
        {
            IntPtr _Gch_pm = (IntPtr)GCHandle.Alloc(null);
            *(int*)_Ptr = _Gch_pm.ToInt32();
            return _Ptr;
        }

        /// <summary>
        /// Strict lexicographic ordering of two GUIDs: Data1, then Data2, then Data3, then the 8
        /// trailing bytes, with the first difference deciding. Example: equal Data1 with Data2
        /// values 1 and 2 returns true.
        /// </summary>
        [ return: MarshalAs(UnmanagedType.U1) ]
        internal static unsafe bool GuidLessThan(CniGuidWrapper* wrapper, _GUID* other)
        {
            // Data1 is compared as unsigned, so 0x80000000 ranks above 0x7FFFFFFF.
            uint localData1 = (uint)*(int*)wrapper;
            uint otherData1 = (uint)*(int*)other;
            if (localData1 < otherData1)
            {
                return true;
            }

            if (localData1 > otherData1)
            {
                return false;
            }

            // Data2 and Data3 are 16-bit unsigned fields at offsets 4 and 6 and are compared only
            // when all earlier fields are equal.
            ushort localData2 = *(ushort*)((byte*)wrapper + 4);
            ushort otherData2 = *(ushort*)((byte*)other + 4);
            if (localData2 < otherData2)
            {
                return true;
            }

            if (localData2 > otherData2)
            {
                return false;
            }

            ushort localData3 = *(ushort*)((byte*)wrapper + 6);
            ushort otherData3 = *(ushort*)((byte*)other + 6);
            if (localData3 < otherData3)
            {
                return true;
            }

            if (localData3 > otherData3)
            {
                return false;
            }

            // The last 8 bytes, starting at offset 8, are compared one at a time in memory order.
            for (int index = 0; index < 8; ++index)
            {
                byte localByte = *((byte*)wrapper + 8 + index);
                byte otherByte = *((byte*)other + 8 + index);
                if (localByte < otherByte)
                {
                    return true;
                }

                if (localByte > otherByte)
                {
                    return false;
                }
            }

            // Equal GUIDs are not less than each other, which keeps the ordering strict for use as
            // a sort key.
            return false;
        }

        internal static void InitializeGuid1()
        {
            // Sets the static GUID hhq to GUID_NULL during static initialization.
            hhq = GUID_NULL;
        }

        /// <summary>
        /// Registers a static cleanup routine to run at shutdown through _atexit_m.
        /// </summary>
        internal static unsafe void RegisterCleanup1()
        {
            _atexit_m((delegate*<void>)&BaseViewerPopupMenuStaticCleanup);
        }

        internal static unsafe void RegisterCleanup2()
        {
            _atexit_m((delegate*<void>)&BaseViewerPopupMenuManifestCleanup);
        }

        internal static void InitializeStaticData1()
        {
            // Caches the popup menu IID in a static field so later lookups do not have to call
            // GetBaseViewerPopupMenuIid again.
            g_IID_CmxwBaseViewerPopupMenu = GetBaseViewerPopupMenuIid();
        }

        /// <summary>
        /// Passes the chosen command id to OnSendToAddBlock, together with the two 32-bit values
        /// the menu holds at +76 and +80.
        /// </summary>
        internal static unsafe void OnSendToCommand(CmxwBaseViewerPopupMenu* menu, uint id)
        {
            OnSendToAddBlock(*(int*)((byte*)menu + 76), id, *(int*)((byte*)menu + 80));
        }

        /// <summary>
        /// Iterator helpers copy one 32-bit pointer into result and return result. Begin takes the
        /// word at offset 0 of the container and End takes the word at +4. Example: a container
        /// holding {0x1000, 0x100C} gives begin 0x1000 and end 0x100C.
        /// </summary>
        internal static unsafe std.acq* Begin(std.acy* container, std.acq* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        /// <summary>
        /// End reads the second word, at +4, so begin and end together bound the occupied elements.
        /// </summary>
        internal static unsafe std.adb* End(std.ade* container, std.adb* result)
        {
            *(int*)result = *(int*)((byte*)container + 4);
            return result;
        }

        internal static unsafe std.adb* Begin(std.ade* container, std.adb* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        internal static unsafe std.adf* Begin(std.adg* container, std.adf* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        internal static unsafe std.adh* Begin(std.adi* container, std.adh* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        internal static unsafe std.adm* End(std.pi* container, std.adm* result)
        {
            *(int*)result = *(int*)((byte*)container + 4);
            return result;
        }

        internal static unsafe std.adm* Begin(std.pi* container, std.adm* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        internal static unsafe std.adp* End(std.dz* container, std.adp* result)
        {
            *(int*)result = *(int*)((byte*)container + 4);
            return result;
        }

        internal static unsafe std.adp* Begin(std.dz* container, std.adp* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        /// <summary>
        /// Releases the vector's storage through TidyVectorDz.
        /// </summary>
        internal static unsafe void DestroyVector(std.dz* vector)
        {
            TidyVectorDz(vector);
        }

        internal static unsafe void FreeNode(std.ads* holder)
        {
            // Frees one 32-byte node whose address is held in the first word of holder.
            Deallocate((void*)*(int*)holder, 1u, 32u);
        }

        /// <summary>
        /// Frees every node of a subtree. The child link at +8 is handled by recursion and the link
        /// at +0 by the loop, so recursion depth follows only one side. A nonzero flag byte at +13
        /// ends the walk, and that node itself is not freed.
        /// </summary>
        internal static unsafe void Erase(std.acy* tree, std.adr* _Rootnode)
        {
            std.adr* node = _Rootnode;
            if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
            {
                do
                {
                    Erase(tree, (std.adr*)*(int*)((byte*)node + 8));
                    node = (std.adr*)*(int*)node;
                    // The node is freed only after both of its links have been read; reading them
                    // afterwards would touch released memory.
                    Deallocate((void*)_Rootnode, 1u, 32u);
                    _Rootnode = node;
                }
                while (*(sbyte*)((byte*)node + 13) == 0);
            }
        }

        /// <summary>
        /// Releases the vector's buffer through Tidy and leaves it empty.
        /// </summary>
        internal static unsafe void DestroyVector(std.ade* vector)
        {
            Tidy(vector);
        }

        internal static unsafe void FreeNode(std.ady* holder)
        {
            // Frees one 112-byte node, the same size Erase uses for the adv tree.
            Deallocate((void*)*(int*)holder, 1u, 112u);
        }

        internal static unsafe void FreeNode(std.adz* holder)
        {
            // Frees one 88-byte node held in the first word of holder.
            Deallocate((void*)*(int*)holder, 1u, 88u);
        }

        /// <summary>
        /// Both words are zeroed first, then the first word receives the node from _Buynode; _Parg
        /// is not read.
        /// </summary>
        internal static unsafe std.ads* Construct(std.ads* holder, std.adt* _Parg)
        {
            *(int*)holder = 0;
            *(int*)((byte*)holder + 4) = 0;
            *(int*)holder = (int)_Buynode(holder);
            return holder;
        }

        /// <summary>
        /// Frees the buffer from its start at +0 to the end of its capacity at +8, counted in
        /// 4-byte elements. All three pointers are then zeroed so that a second call does nothing.
        /// Example: start 0x1000 and capacity end 0x1010 give 16 bytes, which is 4 elements.
        /// </summary>
        internal static unsafe void Tidy(std.ade* vector)
        {
            uint first = (uint)*(int*)vector;
            if (first != 0u)
            {
                Deallocate((void*)first, (uint)((int)((uint)*(int*)((byte*)vector + 8) - first) >> 2), 4u);
                *(int*)vector = 0;
                *(int*)((byte*)vector + 4) = 0;
                *(int*)((byte*)vector + 8) = 0;
            }
        }

        /// <summary>
        /// Uses the same walk as the other Erase, over 112-byte nodes.
        /// </summary>
        internal static unsafe void Erase(std.adg* tree, std.adv* _Rootnode)
        {
            std.adv* node = _Rootnode;
            if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
            {
                do
                {
                    Erase(tree, (std.adv*)*(int*)((byte*)node + 8));
                    node = (std.adv*)*(int*)node;
                    Deallocate((void*)_Rootnode, 1u, 112u);
                    _Rootnode = node;
                }
                while (*(sbyte*)((byte*)node + 13) == 0);
            }
        }

        /// <summary>
        /// The element is a raw pointer, so destroying it requires no work and the body is empty.
        /// </summary>
        internal static unsafe void DestroyElement(std.aeb* allocator, std.adv** _Ptr)
        {
        }

        internal static unsafe void DestroyElement(std.aec* allocator, std.adx** _Ptr)
        {
        }

        /// <summary>
        /// Copies the pointer range [_First, _Last) byte for byte with memmove, so overlapping
        /// ranges are allowed, and returns the position just past the last copied element. Example:
        /// 3 pointers of 4 bytes each move 12 bytes and return _Dest + 12.
        /// </summary>
        internal static unsafe adc** CopyUninitialized(adc** _First, adc** _Last, adc** _Dest)
        {
            uint byteCount = (uint)(int)((byte*)_Last - (byte*)_First);
            memmove((void*)_Dest, (void*)_First, byteCount);
            return (adc**)((byte*)_Dest + (int)byteCount);
        }

        internal static void InitializeGuid2()
        {
            hlb = GUID_NULL;
        }

        /// <summary>
        /// Loads the tool's state from storage through ToolLoad and returns 0.
        /// </summary>
        internal static unsafe int Create(CmxwBaseViewerTool* tool, IniStream* storage)
        {
            ToolLoad((CmxwTool*)tool, storage);
            return 0;
        }

        /// <summary>
        /// The viewer tool methods below forward to a CewbSharedViewerHelper embedded in the tool.
        /// This one uses the helper at +4 and passes the flags, the output array and the count
        /// straight through, returning the helper's result.
        /// </summary>
        internal static unsafe int GetEDataChildren(CmxwBaseViewerTool* tool, int recursive, int includeGroups, ImxwEData*** data,
          uint* count)
        {
            return ViewerHelperGetEDataChildren((CewbSharedViewerHelper*)((byte*)tool + 4), recursive, includeGroups, data, count);
        }

        internal static unsafe int RemoveEData(CmxwBaseViewerTool* tool, ImxwEData** data, uint count)
        {
            return ViewerHelperRemoveEData((CewbSharedViewerHelper*)((byte*)tool + 4), data, count);
        }

        internal static unsafe int DeleteFromDisplay(CmxwBaseViewerTool* tool, ImxwEData** data, uint count)
        {
            return ViewerHelperDeleteFromDisplay((CewbSharedViewerHelper*)((byte*)tool + 4), data, count);
        }

        internal static unsafe int Clear(CmxwBaseViewerTool* tool)
        {
            return ViewerHelperClear((CewbSharedViewerHelper*)((byte*)tool + 4));
        }

        internal static unsafe int AddIUnknownItems(CmxwBaseViewerTool* tool, IUnknown** items, uint count, int x, int y)
        {
            return ViewerHelperAddIUnknownItems((CewbSharedViewerHelper*)((byte*)tool + 4), items, count, x, y);
        }

        /// <summary>
        /// This method and the ones using +52 address the helper at that offset instead of +4.
        /// </summary>
        internal static unsafe void GetDisplayStorageRef(CmxwBaseViewerTool* tool)
        {
            ViewerHelperGetDisplayStorageRef((CewbSharedViewerHelper*)((byte*)tool + 52));
        }

        internal static unsafe int IsValidEDataObject(CmxwBaseViewerTool* tool, std.dz* data, int x, int y)
        {
            // The helper's bool is converted to 1 or 0 for the int return.
            return ViewerHelperIsValidEDataObject((CewbSharedViewerHelper*)((byte*)tool + 52), data, x, y) ? 1 : 0;
        }

        /// <summary>
        /// Passes the update hint first to the helper at +8 and then, if one is attached, to the
        /// view through ViewerToolUpdateView. Returns 0.
        /// </summary>
        internal static unsafe int OnUpdate(CmxwBaseViewerTool* tool, ImxwUpdateHint* hint)
        {
            ViewerHelperOnUpdate((CewbSharedViewerHelper*)((byte*)tool + 8), hint);
            // The word at +120 is optional; when it is zero, only the helper sees the hint.
            uint helper = (uint)*(int*)((byte*)tool + 120);
            if (helper != 0U)
            {
                ViewerToolUpdateView(helper, hint);
            }

            return 0;
        }

        [ return: MarshalAs(UnmanagedType.U1) ]
        internal static unsafe bool CanAddEData(CmxwBaseViewerTool* tool, ImxwEData* data)
        {
            return ViewerHelperCanAddEData((CewbSharedViewerHelper*)((byte*)tool + 52), data);
        }

        [ return: MarshalAs(UnmanagedType.U1) ]
        internal static unsafe bool SetEDataObject(CmxwBaseViewerTool* tool, std.dz* _data, std.dz* unusedData)
        {
            // The helper receives a trailing 0 as its last argument.
            return ViewerHelperSetEDataObject((CewbSharedViewerHelper*)((byte*)tool + 52), _data, unusedData, 0);
        }

        [ return: MarshalAs(UnmanagedType.U1) ]
        internal static unsafe bool CanAddToDisplay(CmxwBaseViewerTool* tool)
        {
            return ViewerHelperCanAddToDisplay((CewbSharedViewerHelper*)((byte*)tool + 52));
        }

        internal static unsafe int GetIndirectDataEx(CmxwBaseViewerTool* tool, char** exportStr)
        {
            return ViewerHelperGetIndirectDataEx((CewbSharedViewerHelper*)((byte*)tool + 4), exportStr);
        }

        internal static unsafe int CanCut(CmxwBaseViewerTool* tool)
        {
            ViewerHelperCanCut((CewbSharedViewerHelper*)((byte*)tool + 4));
            return 0;
        }

        internal static unsafe int CanCopy(CmxwBaseViewerTool* tool)
        {
            ViewerHelperCanCopy((CewbSharedViewerHelper*)((byte*)tool + 4));
            return 0;
        }

        internal static unsafe int CanClear(CmxwBaseViewerTool* tool)
        {
            int L__unnamed;
            if (!ViewerHelperCanClear((CewbSharedViewerHelper*)((byte*)tool + 4)))
            {
                L__unnamed = 1;
            }
            else
            {
                L__unnamed = 0;
            }

            return L__unnamed;
        }

        /// <summary>
        /// Auto-size and reset are always allowed for this tool.
        /// </summary>
        internal static unsafe int CanAutoSize(CmxwBaseViewerTool* tool)
        {
            return 1;
        }

        internal static unsafe int CanReset(CmxwBaseViewerTool* tool)
        {
            return 1;
        }

        /// <summary>
        /// The state array is kept as the target of the GCHandle slot at +160. That slot must have
        /// been set up with __InitMap first, and each call replaces the previous array.
        /// </summary>
        internal static unsafe void SetState(CmxwBaseViewerTool* tool, byte[] newState)
        {
            __AddMap((aep*)((byte*)tool + 160), newState);
        }

        /// <summary>
        /// Returns the array last stored by SetState, or null if none has been stored.
        /// </summary>
        internal static unsafe byte[] GetState(CmxwBaseViewerTool* tool)
        {
            return __FromHandleOrCreate((aep*)((byte*)tool + 160));
        }

        /// <summary>
        /// Stores the view as a raw 32-bit pointer at +164; no reference count or handle is taken.
        /// </summary>
        internal static unsafe void AttachView(CmxwBaseViewerTool* tool, CmxwBaseViewerView* view)
        {
            *(int*)((byte*)tool + 164) = (int)view;
        }

        internal static unsafe void SimulateDisplayItems(CmxwBaseViewerTool* tool, ImxwEData** data, uint count)
        {
            // Passes the items and their count to the helper at +52.
            ViewerHelperSimulateDisplayItems((CewbSharedViewerHelper*)((byte*)tool + 52), data, count);
        }

        /// <summary>
        /// Uses the same handle-slot scheme as the proxy maps, with a byte[] target.
        /// </summary>
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe byte[] __FromHandle(aep* h)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)h);
            return (byte[])handle.Target;
        }

        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe byte[] __FromHandleOrCreate(aep* h)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)h);
            return (byte[])handle.Target;
        }

        [ SecurityCriticalAttribute() ]
        [ DebuggerStepThroughAttribute() ]
        internal static unsafe aep* __AddMap(aep* _Ptr, byte[] _t)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Target = _t;
            return _Ptr;
        }

        [ SecurityCriticalAttribute() ]
        [ DebuggerStepThroughAttribute() ]
        internal static unsafe void __RemoveMap(aep* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Free();
            *(int*)_Ptr = 0;
        }

        [ SecuritySafeCriticalAttribute() ]
        [ DebuggerStepThroughAttribute() ]
        internal static unsafe aep* __InitMap(aep* _Ptr)
        {
            IntPtr _Gch_pm = (IntPtr)GCHandle.Alloc(null);
            *(int*)_Ptr = _Gch_pm.ToInt32();
            return _Ptr;
        }

        /// <summary>
        /// Returns 0 without writing title or titleCanonical, so callers keep whatever values they
        /// started with.
        /// </summary>
        internal static unsafe int GetViewInfo(aet* cache, uint viewIdx, char** title, uint* titleCanonical)
        {
            return 0;
        }

        internal static void InitializeGuid3()
        {
            hpt = GUID_NULL;
        }

        internal static unsafe void RegisterCleanup3()
        {
            // Registers the view-map cleanup to run at shutdown through _atexit_m.
            _atexit_m((delegate*<void>)&BaseViewerViewMapCleanup);
        }

        internal static unsafe void RegisterCleanup4()
        {
            _atexit_m((delegate*<void>)&BaseViewerViewManifestCleanup);
        }

        internal static void InitializeStaticData2()
        {
            // Caches the base viewer view IID in a static field.
            g_IID_CmxwBaseViewerView = GetBaseViewerViewIid();
        }

        /// <summary>
        /// Normalizes the tearoff's enabled test to exactly 1 or 0.
        /// </summary>
        internal static unsafe int QueryCommand(CmxwBaseViewerView* view, _mxCmdID* cmd)
        {
            int result;
            if (ItemIsCommandEnabled((CmxItemUITearoff*)view, cmd) != 0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Normalizes the tearoff's checked test to exactly 1 or 0.
        /// </summary>
        internal static unsafe int QueryCommandState(CmxwBaseViewerView* view, _mxCmdID* cmd)
        {
            int result;
            if (ItemIsCommandChecked((CmxItemUITearoff*)view, cmd) != 0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Returns the static message map for the base viewer view; the view argument is not used.
        /// </summary>
        internal static unsafe AFX_MSGMAP* GetMessageMap(CmxwBaseViewerView* view)
        {
            return BaseViewerViewGetThisMessageMap();
        }

        internal static unsafe void AttachWindow(CmxwBaseViewerView* view, CWnd* A_0)
        {
        }

        /// <summary>
        /// The base view supplies no data block, so callers receive null here.
        /// </summary>
        internal static unsafe ImxwEBlock* GetDataBlock(CmxwBaseViewerView* view)
        {
            return null;
        }

        internal static unsafe void OnDataFeedback(CmxwBaseViewerView* view, ImxwEBlock* data, CniPoint* pos)
        {
        }

        /// <summary>
        /// The base view supplies no data view either, so this also returns null.
        /// </summary>
        internal static unsafe NationalInstruments.SignalExpress.Plugins.DataView GetDataView(CmxwBaseViewerView* view)
        {
            return null;
        }

        /// <summary>
        /// Apply events from the hosted control are routed to BaseViewerViewApply for this native
        /// view.
        /// </summary>
        internal static unsafe void OnApplyEvent(CmxwBaseViewerView* view, object sender, EventArgs empty)
        {
            BaseViewerViewApply(view);
        }

        internal static unsafe void OnMouseEnter(CmxwBaseViewerView* view, object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Reads the end pointer at +4 into result.
        /// </summary>
        internal static unsafe std.afg* End(std.afi* container, std.afg* result)
        {
            *(int*)result = *(int*)((byte*)container + 4);
            return result;
        }

        internal static unsafe std.afg* Begin(std.afi* container, std.afg* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        internal static unsafe std.afj* Begin(std.afk* container, std.afj* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        internal static unsafe std.afl* Begin(std.afm* container, std.afl* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        /// <summary>
        /// Creates the base view's delegate proxy on first request and returns the stored one after
        /// that, using the slot 4 bytes into the map.
        /// </summary>
        internal static unsafe CmxwBaseViewerView.delegate_proxy_type __Request(
          msclr.delegate_map.@internal.adn* _map, CmxwBaseViewerView* pNativeTarget)
        {
            msclr.delegate_map.@internal.adn* __map = (msclr.delegate_map.@internal.adn*)((byte*)_map + 4);
            if (__SearchMap((aea*)__map) == null)
            {
                __AddMap((aea*)__map, new CmxwBaseViewerView.delegate_proxy_type(pNativeTarget));
            }

            return __SearchMap((aea*)__map);
        }

        /// <summary>
        /// Releases the vector's buffer through Tidy.
        /// </summary>
        internal static unsafe void DestroyVector(std.afi* vector)
        {
            Tidy(vector);
        }

        internal static unsafe void FreeNode(std.aft* holder)
        {
            // Frees one 80-byte node, the size the afq tree's Erase uses.
            Deallocate((void*)*(int*)holder, 1u, 80u);
        }

        internal static unsafe void FreeNode(std.afu* holder)
        {
            // Frees one 72-byte node.
            Deallocate((void*)*(int*)holder, 1u, 72u);
        }

        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe CmxwBaseViewerView.delegate_proxy_type __FromHandle(aea* h)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)h);
            return (CmxwBaseViewerView.delegate_proxy_type)handle.Target;
        }

        /// <summary>
        /// Returns the stored proxy, or null if __AddMap has not run on this slot.
        /// </summary>
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe CmxwBaseViewerView.delegate_proxy_type __SearchMap(aea* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            return (CmxwBaseViewerView.delegate_proxy_type)handle.Target;
        }

        [ DebuggerStepThroughAttribute() ]
        [ SecurityCriticalAttribute() ]
        internal static unsafe aea* __AddMap(aea* _Ptr, CmxwBaseViewerView.delegate_proxy_type _t)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Target = _t;
            return _Ptr;
        }

        [ SecurityCriticalAttribute() ]
        [ DebuggerStepThroughAttribute() ]
        internal static unsafe void __RemoveMap(aea* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Free();
            *(int*)_Ptr = 0;
        }

        [ SecuritySafeCriticalAttribute() ]
        [ DebuggerStepThroughAttribute() ]
        internal static unsafe aea* __InitMap(aea* _Ptr)
        {
            IntPtr _Gch_pm = (IntPtr)GCHandle.Alloc(null);
            *(int*)_Ptr = _Gch_pm.ToInt32();
            return _Ptr;
        }

        /// <summary>
        /// Performs the same release as the other Tidy: the buffer is freed by capacity in 4-byte
        /// units, then all three pointers are zeroed.
        /// </summary>
        internal static unsafe void Tidy(std.afi* vector)
        {
            uint first = (uint)*(int*)vector;
            if (first != 0u)
            {
                Deallocate((void*)first, (uint)((int)((uint)*(int*)((byte*)vector + 8) - first) >> 2), 4u);
                *(int*)vector = 0;
                *(int*)((byte*)vector + 4) = 0;
                *(int*)((byte*)vector + 8) = 0;
            }
        }

        /// <summary>
        /// Uses the same subtree walk as the other Erase, over 80-byte nodes.
        /// </summary>
        internal static unsafe void Erase(std.afk* tree, std.afq* _Rootnode)
        {
            std.afq* node = _Rootnode;
            if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
            {
                do
                {
                    Erase(tree, (std.afq*)*(int*)((byte*)node + 8));
                    node = (std.afq*)*(int*)node;
                    Deallocate((void*)_Rootnode, 1u, 80u);
                    _Rootnode = node;
                }
                while (*(sbyte*)((byte*)node + 13) == 0);
            }
        }

        internal static unsafe void DestroyElement(std.afv* allocator, std.afq** _Ptr)
        {
        }

        internal static unsafe void DestroyElement(std.afw* allocator, std.afs** _Ptr)
        {
        }

        internal static unsafe int GetViewInfo(agg* cache, uint viewIdx, char** title, uint* titleCanonical)
        {
            return 0;
        }

        /// <summary>
        /// Moves the byte span between _First and _Last with memmove and returns _Dest advanced by
        /// that many bytes.
        /// </summary>
        internal static unsafe afh** CopyUninitialized(afh** _First, afh** _Last, afh** _Dest)
        {
            uint byteCount = (uint)(int)((byte*)_Last - (byte*)_First);
            memmove((void*)_Dest, (void*)_First, byteCount);
            return (afh**)((byte*)_Dest + (int)byteCount);
        }

        internal static void InitializeGuid4()
        {
            hwk = GUID_NULL;
        }

        internal static unsafe AFX_MSGMAP* GetMessageMap(CmxwDataViewClosedDlg* dialog)
        {
            // Returns the dialog's static message map; the dialog argument is not used.
            return DataViewClosedDlgGetThisMessageMap();
        }

        /// <summary>
        /// DDX_Check moves the state of check box control 1101 into or out of the int at +168,
        /// depending on the exchange direction carried by pDX.
        /// </summary>
        internal static unsafe void DoDataExchange(CmxwDataViewClosedDlg* dialog, CDataExchange* pDX)
        {
            DDX_Check(pDX, 1101, (int*)((byte*)dialog + 168));
        }

        internal static unsafe void OnOK(CmxwDataViewClosedDlg* dialog)
        {
            // CDialog::OnOK: +168 takes the check box's state (DoDataExchange) and the dialog ends.
            CDialogOnOK(dialog, &DoDataExchange);
        }

        internal static unsafe void Cleanup(CNIIM* imaging)
        {
            // Passes the imaging object to NIIMCleanup.
            NIIMCleanup((__MIDL___MIDL_itf_niim_0000_0000_0001*)imaging);
        }

        internal static void InitializeGuid5()
        {
            ibk = GUID_NULL;
        }

        internal static unsafe int Create(CmxwDataViewTool* tool, IniStream* storage)
        {
            ToolLoad((CmxwTool*)tool, storage);
            return 0;
        }

        /// <summary>
        /// Writes the tool's settings into the new storage through ToolSave and returns 0.
        /// </summary>
        internal static unsafe int InitNew(CmxwDataViewTool* tool, IniStream* storage)
        {
            ToolSave((CmxwTool*)tool, storage);
            return 0;
        }

        internal static unsafe int Load(CmxwDataViewTool* tool, IniStream* storage, __MIDL___MIDL_itf_PluginInterface_0000_0000_0003
          options)
        {
            // Unlike Create, this returns the load routine's own result.
            return ToolLoadWithOptions((CmxwTool*)tool, storage, options);
        }

        /// <summary>
        /// Creates the tool views object, which may be aggregated under outer, then initializes it
        /// with its owning tool and container. Finally it stores the tool pointer inside the new
        /// object.
        /// </summary>
        internal static unsafe int InvokeCreateToolView(CmxwDataViewTool* tool, ImxwToolViewsContainer* container, IUnknown* outer,
          IUnknown** toolViews)
        {
            aha* mergedThis = CreateDataViewToolViews(outer, toolViews);
            // Steps back 4 bytes from the incoming pointer to reach the tool object that
            // InitToolViews expects. The same adjusted pointer is stored at +112 of the new tool
            // views, linking them back to their tool.
            CmxwDataViewTool* pThis = (CmxwDataViewTool*)((byte*)tool - 4);
            InitToolViews((CmxwToolViews*)mergedThis, (CmxwTool*)pThis, container);
            *(int*)((byte*)mergedThis + 112) = (int)pThis;
            return 0;
        }

        internal static unsafe void Load(CmxwDataViewTool* tool, CmxwInStream* ar)
        {
            // Reads the tool's fields from the input stream through ToolReadFrom.
            ToolReadFrom((CmxwTool*)tool, ar);
        }

        internal static unsafe void Save(CmxwDataViewTool* tool, CmxwOutStream* ar)
        {
            // Writes the tool's fields to the output stream through ToolWriteTo.
            ToolWriteTo((CmxwTool*)tool, ar);
        }

        internal static unsafe int GetNewTool(CmxwDataViewTool* tool, _GUID id, ImxwETool** newTool)
        {
            // The pointer is moved back 44 bytes before the call; the method returns 0.
            DataViewToolGetNewTool((CmxwDataViewTool*)((byte*)tool - 44), id, newTool);
            return 0;
        }

        /// <summary>
        /// Creates the data-view tool's proxy on first request and returns the stored one after
        /// that.
        /// </summary>
        internal static unsafe CmxwDataViewTool.delegate_proxy_type __Request(msclr.delegate_map.@internal.ra*
          _map, CmxwDataViewTool* pNativeTarget)
        {
            msclr.delegate_map.@internal.ra* __map = (msclr.delegate_map.@internal.ra*)((byte*)_map + 4);
            if (__SearchMap((re*)__map) == null)
            {
                __AddMap((re*)__map, new CmxwDataViewTool.delegate_proxy_type(pNativeTarget));
            }

            return __SearchMap((re*)__map);
        }

        internal static unsafe void FreeNode(std.agv* holder)
        {
            // Frees one 76-byte node.
            Deallocate((void*)*(int*)holder, 1u, 76u);
        }

        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe CmxwDataViewTool.delegate_proxy_type __FromHandle(re* h)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)h);
            return (CmxwDataViewTool.delegate_proxy_type)handle.Target;
        }

        /// <summary>
        /// Returns the stored proxy, or null before one is added.
        /// </summary>
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe CmxwDataViewTool.delegate_proxy_type __SearchMap(re* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            return (CmxwDataViewTool.delegate_proxy_type)handle.Target;
        }

        [ SecurityCriticalAttribute() ]
        [ DebuggerStepThroughAttribute() ]
        internal static unsafe re* __AddMap(re* _Ptr, CmxwDataViewTool.delegate_proxy_type _t)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Target = _t;
            return _Ptr;
        }

        [ DebuggerStepThroughAttribute() ]
        [ SecurityCriticalAttribute() ]
        internal static unsafe void __RemoveMap(re* _Ptr)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
            handle.Free();
            *(int*)_Ptr = 0;
        }

        [ DebuggerStepThroughAttribute() ]
        [ SecuritySafeCriticalAttribute() ]
        internal static unsafe re* __InitMap(re* _Ptr)
        {
            IntPtr _Gch_pm = (IntPtr)GCHandle.Alloc(null);
            *(int*)_Ptr = _Gch_pm.ToInt32();
            return _Ptr;
        }

        internal static unsafe std.agx* Begin(std.agu* container, std.agx* result)
        {
            *(int*)result = *(int*)container;
            return result;
        }

        /// <summary>
        /// Clears the words at +116 and +96 of the tool views; nothing those words point to is
        /// freed here.
        /// </summary>
        internal static unsafe void Reset(aha* toolViews)
        {
            *(int*)((byte*)toolViews + 116) = 0;
            *(int*)((byte*)toolViews + 96) = 0;
        }

        internal static unsafe void Destroy(ahf* toolViews)
        {
            // Hands teardown to DataViewToolViewsDestroy.
            DataViewToolViewsDestroy((aha*)toolViews);
        }

        /// <summary>
        /// Fills rect with a solid color on the device context whose handle is stored at +4, then
        /// restores the previous background color.
        /// </summary>
        internal static unsafe void FillSolidRect(CniDC* dc, CniRect* rect, uint color)
        {
            uint previousColor = GetBkColor(*(int*)((byte*)dc + 4));
            SetBkColor(*(int*)((byte*)dc + 4), color);
            // Option 2 is ETO_OPAQUE; with no text, ExtTextOutW only fills the rectangle with the
            // current background color.
            ExtTextOutW(*(int*)((byte*)dc + 4), 0, 0, 2u, (tagRECT*)rect, 0, 0u, 0);
            // Restoring the old color leaves the device context in the state the caller set.
            SetBkColor(*(int*)((byte*)dc + 4), previousColor);
        }

        internal static void InitializeGuid6()
        {
            ifg = GUID_NULL;
        }

        internal static unsafe void RegisterCleanup5()
        {
            // Registers the tool-view map cleanup to run at shutdown through _atexit_m.
            _atexit_m((delegate*<void>)&DataViewToolViewMapCleanup);
        }

        internal static unsafe void RegisterCleanup6()
        {
            _atexit_m((delegate*<void>)&DataViewToolViewManifestCleanup);
        }

        internal static void InitializeStaticData3()
        {
            // Caches the data-view tool view IID in a static field.
            g_IID_CmxwDataViewToolView = GetDataViewToolViewIid();
        }

        /// <summary>
        /// Normalizes the enabled test to exactly 1 or 0.
        /// </summary>
        internal static unsafe int QueryCommand(CmxwDataViewToolView* view, _mxCmdID* cmd)
        {
            int result;
            if (ItemIsCommandEnabled((CmxItemUITearoff*)view, cmd) != 0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Normalizes the checked test to exactly 1 or 0.
        /// </summary>
        internal static unsafe int QueryCommandState(CmxwDataViewToolView* view, _mxCmdID* cmd)
        {
            int result;
            if (ItemIsCommandChecked((CmxItemUITearoff*)view, cmd) != 0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        internal static unsafe AFX_MSGMAP* GetMessageMap(CmxwDataViewToolView* view)
        {
            return DataViewToolViewGetThisMessageMap();
        }

        /// <summary>
        /// Nonzero tells Windows the background is already handled, so no default erase occurs.
        /// </summary>
        internal static unsafe int OnEraseBkgnd(CmxwDataViewToolView* view, CDC* _dc)
        {
            return 1;
        }

        /// <summary>
        /// Resizing needs no layout work in this view, so the handler is empty.
        /// </summary>
        internal static unsafe void OnSize(CmxwDataViewToolView* view, uint nType, int cx, int cy)
        {
        }

        /// <summary>
        /// Creation defers to the base window's OnCreate and returns its result.
        /// </summary>
        internal static unsafe int OnCreate(CmxwDataViewToolView* view, tagCREATESTRUCTW* cs)
        {
            return WindowOnCreate((CWnd*)view);
        }

        internal static unsafe void OnSetFocus(CmxwDataViewToolView* view, CWnd* A_0)
        {
        }

        /// <summary>
        /// Performs only base window teardown; unlike the shared-variable block view, no control
        /// events are detached here.
        /// </summary>
        internal static unsafe void OnDestroy(CmxwDataViewToolView* view)
        {
            WindowOnDestroy((CWnd*)view);
        }
    }

#pragma warning restore 1591

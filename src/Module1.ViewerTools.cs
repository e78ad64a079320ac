/*
 * Backs several viewer plug-in components (a thermometer tool, a floating item view, a drop-block
 * popup, a main viewer, a designer tool and view, and a properties tool and view). It reads and
 * writes 4-byte fields at fixed byte offsets of native objects and hands work to shared tool and
 * view helpers. Init routines store GUIDs and IIDs in globals and pass cleanup functions to
 * _atexit_m. Each tool CreateViews method builds a views object, links it with InitToolViews and
 * stores the tool address at offset 112 of it. Designer and properties views reach their hosted
 * WinForms control through a control-site pointer and forward focus, refresh and edit commands to
 * it. Container helpers release vector buffers held as start, used-end and capacity-end triples,
 * free sentinel-terminated trees of fixed-size nodes, and tidy a wide-character stream buffer,
 * while delegate proxies live in a GCHandle slot that must be allocated before its target is
 * assigned or read.
 */
using System;

internal partial class Module1 {
    /// <summary>
    /// The other Init...Guid routines here store GUID_NULL, but this one copies lgh into
    /// thermometerToolGuid, so the field gets whatever lgh holds at the moment this runs.
    /// </summary>
    internal static void InitThermometerToolGuid() {
        thermometerToolGuid = lgh;
    }
    /// <summary>
    /// Builds the views object for the thermometer tool and links it back to the tool. The d
    /// argument is the tool pointer offset by 4, and the result is 0 whatever the helper calls do.
    /// </summary>
    internal static unsafe int ThermometerToolCreateViews(CmxwThermometerTool* d, ImxwToolViewsContainer* container, IUnknown* outer, IUnknown** toolViews) {
        CmxwThermometerTool* e;
        // The outer and toolViews arguments go to CreateThermometerToolViews unchanged, and the
        // returned views pointer h is what the following steps set up.
        CmxwThermometerToolViews* h = CreateThermometerToolViews(outer, (IUnknown**) toolViews);
        // d points 4 bytes into the thermometer tool object. Subtracting 4 gets the address of the
        // whole tool, and that address is what InitToolViews and the back-pointer below expect.
        e = (CmxwThermometerTool*)((nint)d + (nint)(-4));
        InitToolViews((CmxwToolViews*)h, (CmxwTool*)e, (ImxwToolViewsContainer*)container);
        *(int*)((nint)h + 112) = (int)e;
        return 0;
    }
    /// <summary>
    /// Zeroes the 4-byte fields at offsets 116 and 96 of the views object and releases nothing, so
    /// whatever those fields referred to is not freed here.
    /// </summary>
    internal static unsafe void ThermometerToolViewsClear(CmxwThermometerToolViews* d) {
        *(int*)((nint)d + (nint)116) = 0;
        *(int*)((nint)d + (nint)96) = 0;
    }
    /// <summary>
    /// The holder pointer is passed on unchanged as the views object, so the holder and the views
    /// object must begin at the same address.
    /// </summary>
    internal static unsafe void ThermometerToolViewsHolderDestroy(ari* d) {
        ThermometerToolViewsDestroy((CmxwThermometerToolViews*) d);
    }
    /// <summary>
    /// Resets thermometerViewGuid to GUID_NULL.
    /// </summary>
    internal static void InitThermometerViewGuid() {
        thermometerViewGuid = GUID_NULL;
    }
    /// <summary>
    /// Only the address of ThermometerViewMapCleanup is handed to _atexit_m here; the cleanup
    /// itself runs later, at exit, not during this call.
    /// </summary>
    internal static unsafe void RegisterThermometerViewMapCleanup() {
        _atexit_m((delegate*<void>) (&ThermometerViewMapCleanup));
    }
    /// <summary>
    /// This is the same deferred registration as above, for ThermometerViewManifestCleanup.
    /// </summary>
    internal static unsafe void RegisterThermometerViewManifestCleanup() {
        _atexit_m((delegate*<void>) (&ThermometerViewManifestCleanup));
    }
    /// <summary>
    /// Fetches the view IID from GetThermometerToolViewIid and caches it in the global, so code
    /// reading g_IID_CmxwThermometerToolView sees this value only after this has run.
    /// </summary>
    internal static void InitThermometerViewIid() {
        g_IID_CmxwThermometerToolView = GetThermometerToolViewIid();
    }
    /// <summary>
    /// The result does not depend on d, so every thermometer view shares the single map returned by
    /// ThermometerViewGetThisMessageMap.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ThermometerViewGetMessageMap(CmxwThermometerToolView* d) {
        return ThermometerViewGetThisMessageMap();
    }
    /// <summary>
    /// Idle handling is left entirely to the base viewer view. The cast assumes the base view part
    /// starts at the same address as the thermometer view.
    /// </summary>
    internal static unsafe void ThermometerViewOnIdle(CmxwThermometerToolView* d) {
        BaseViewerViewOnIdle((CmxwBaseViewerView*)d);
    }
    /// <summary>
    /// Records the update reason on the base viewer view and does no redrawing itself. The why
    /// value is passed through without any check.
    /// </summary>
    internal static unsafe void ThermometerViewOnUpdate(CmxwThermometerToolView* d, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004 why) {
        BaseViewerViewSetUpdateReason((CmxwBaseViewerView*)d, (__MIDL___MIDL_itf_PluginInterface_0000_0000_0004) why);
    }
    /// <summary>
    /// Returns the hosted data view control, or null when the view has no control site.
    /// </summary>
    internal static unsafe NationalInstruments.SignalExpress.Plugins.DataView ThermometerViewGetDataView(CmxwThermometerToolView* d) {
        // The hosted WinForms control site is stored at offset 340 of the thermometer view. If no
        // site is present, h stays null and the cast below returns null rather than throwing.
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)340);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        // This is an explicit reference cast, so a non-null control of some other type throws
        // InvalidCastException instead of giving null.
        return (NationalInstruments.SignalExpress.Plugins.DataView)h;
    }
    /// <summary>
    /// Copies the 4-byte value at offset 4 of d into the first field of e and returns e, so a
    /// caller can fill and use the result in one expression. wju does the same with offset 0.
    /// </summary>
    internal static unsafe std.arq* wjt(std.ars* d, std.arq* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)4);
        return e;
    }
    /// <summary>
    /// Copies the first field of d into the first field of e and returns e.
    /// </summary>
    internal static unsafe std.arq* wju(std.ars* d, std.arq* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same single-field copy from offset 0 as wju, for another pair of container
    /// types.
    /// </summary>
    internal static unsafe std.art* wjw(std.aru* d, std.art* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy again. The object d is only read, and e is the only memory
    /// written.
    /// </summary>
    internal static unsafe std.arv* wjy(std.arx* d, std.arv* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// Forwards to wki, which releases the buffer and resets its three pointers.
    /// </summary>
    internal static unsafe void wke(std.ars* d) {
        wki((std.ars*) d);
    }
    /// <summary>
    /// Passes the pointer at offset 0 to Deallocate as one 80-byte element. The field itself keeps
    /// its old address afterwards.
    /// </summary>
    internal static unsafe void wkf(std.ase* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)80);
    }
    /// <summary>
    /// This is the same single-element release as wkf, but for a 72-byte block.
    /// </summary>
    internal static unsafe void wkg(std.asf* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)72);
    }
    /// <summary>
    /// Releases a buffer described by three pointers: start at 0, used end at 4 and capacity end at
    /// 8. It then zeroes all three, and because the start is 0 after that, a second call does
    /// nothing.
    /// </summary>
    internal static unsafe void wki(std.ars* d) {
        // Offset 0 holds the start of the buffer. A zero start means nothing was ever allocated,
        // and the release is skipped.
        uint e = (uint)(*(int*)((nint)d + (nint)0));
        if (e != (uint)0) {
            // The element count is the capacity end at offset 8 minus the start, shifted right by
            // 2 for 4-byte elements. For example, start 0x1000 and end 0x1010 give 16 bytes, which
            // is 4 elements, and Deallocate receives count 4 and size 4.
            Deallocate((void*)e, (uint)((int)((uint)(*(int*)((nint)d + (nint)8)) - e) >> 2), (uint)4);
            *(int*)((nint)d + (nint)0) = 0;
            *(int*)((nint)d + (nint)4) = 0;
            *(int*)((nint)d + (nint)8) = 0;
        }
    }
    /// <summary>
    /// Frees every node from _Rootnode down, and d is only passed along to the recursive calls. For
    /// example, take a root R whose offset-8 link is A and whose offset-0 link is B, where both
    /// links of A and of B are the sentinel. The call on A frees A, the loop then frees R and moves
    /// to B, the next pass frees B, and the loop stops at B's sentinel link.
    /// </summary>
    internal static unsafe void wkr(std.aru* d, std.asb* _Rootnode) {
        std.asb* e = _Rootnode;
        // A nonzero byte at offset 13 marks the sentinel node, which is never freed. An empty tree
        // passes the sentinel as the root and returns at once.
        if (*(sbyte*)((nint)_Rootnode + (nint)13) == (sbyte)0) {
            do {
                // The subtree reached through offset 8 is freed recursively, while the one through
                // offset 0 is walked by the loop. This keeps recursion depth to one side of the
                // tree only.
                wkr((std.aru*) d, (std.asb*) *(int*)((nint)e + (nint)8));
                // The next node is read before the current node is freed, because its fields are
                // not valid after Deallocate.
                e = (std.asb*) *(int*)((nint)e + (nint)0);
                // Each node is released as one 80-byte block. This size must match the size the
                // nodes were allocated with.
                Deallocate((void*) _Rootnode, (uint)1, (uint)80);
                // After this step _Rootnode and e name the same node, so the next pass recurses
                // into that node's offset-8 side and then frees it.
                _Rootnode = e;
            } while (*(sbyte*)((nint)e + (nint)13) == (sbyte)0);
        }
    }
    internal static unsafe void wkz(std.asg* d, std.asb** _Ptr) {
    }
    internal static unsafe void wla(std.ash* d, std.asd** _Ptr) {
    }
    /// <summary>
    /// Moves the pointers from _First up to _Last over to _Dest and returns the end of the
    /// destination range. When _First equals _Last, 0 bytes move and _Dest itself is returned.
    /// </summary>
    internal static unsafe arr** wlb(arr** _First, arr** _Last, arr** _Dest) {
        // The byte count is the pointer difference, so 3 pointers give 12 bytes. memmove is used
        // because the source and destination ranges may overlap.
        uint d = (uint)((int)((nint)_Last - (nint)_First));
        memmove((void*) _Dest, (void*) _First, d);
        // The return value is one past the last copied element in the destination. For example, a
        // destination at 0x2000 with 12 bytes copied returns 0x200C.
        return (arr**)((int)d + (nint)_Dest);
    }
    /// <summary>
    /// Resets floatingItemViewGuid to GUID_NULL.
    /// </summary>
    internal static void InitFloatingItemViewGuid() {
        floatingItemViewGuid = GUID_NULL;
    }
    /// <summary>
    /// Queues FloatingItemViewStaticCleanup with _atexit_m so it runs at exit rather than here.
    /// </summary>
    internal static unsafe void RegisterFloatingItemViewStaticCleanup() {
        _atexit_m((delegate*<void>) (&FloatingItemViewStaticCleanup));
    }
    /// <summary>
    /// This is the same deferred registration, for FloatingItemViewManifestCleanup.
    /// </summary>
    internal static unsafe void RegisterFloatingItemViewManifestCleanup() {
        _atexit_m((delegate*<void>) (&FloatingItemViewManifestCleanup));
    }
    /// <summary>
    /// Caches the floating item view IID, taken from GetFloatingItemViewIid, in its global.
    /// </summary>
    internal static void InitFloatingItemViewIid() {
        g_IID_CmxwFloatingItemView = GetFloatingItemViewIid();
    }
    /// <summary>
    /// The hint is ignored and the result is always 0, so an update leaves this style as it was.
    /// </summary>
    internal static unsafe int ViewerIntegratedStyleOnUpdate(CmxwViewerIntegratedStyle* d, ImxwUpdateHint* hint) {
        return 0;
    }
    /// <summary>
    /// Destroys the buffer part of the wide-string stream, which sits 104 bytes into the stream
    /// object.
    /// </summary>
    internal static unsafe void WideStringStreamDestroy(std.asw* d) {
        std.asw* e = (std.asw*)((nint)d + (nint)104);
        // WideStringBufTidy runs first because it reads the get and put pointers through the
        // streambuf accessors to size the release, so it needs them before the base part is
        // destroyed.
        WideStringBufTidy((std.atv*) e);
        StreambufDestroy((std.ef*) e);
    }
    /// <summary>
    /// Writes the fixed value 512 into viewType for every floating item view and returns 0. The
    /// viewType pointer must be writable, as it is written without a check.
    /// </summary>
    internal static unsafe int FloatingItemViewGetViewType(CmxwFloatingItemView* d, __MIDL___MIDL_itf_MxProviderInterface_0000_0000_0009* viewType) {
        *(int*)((nint)viewType + (nint)0) = (int)512;
        return 0;
    }
    /// <summary>
    /// Reports the item's position and size. All four out pointers must be valid, because each is
    /// written without a check, and the result is always 0.
    /// </summary>
    internal static unsafe int FloatingItemViewGetBounds(CmxwFloatingItemView* d, int* x, int* y, int* cx, int* cy) {
        // The item's rectangle starts 4 bytes into the object as left, top, right, bottom. Both x
        // and the rectangle are read from there.
        CmxwFloatingItemView* e = (CmxwFloatingItemView*)((nint)d + (nint)4);
        *(int*)((nint)x + (nint)0) = *(int*)((nint)e + (nint)0);
        *(int*)((nint)y + (nint)0) = *(int*)((nint)d + (nint)8);
        // The y written above reads d plus 8, which is e plus 4, the rectangle's top. So x and y
        // together give the left-top corner.
        CniRect* h;
        // The cx value is the absolute width, right at offset 8 minus left at offset 0, so a
        // rectangle stored with left greater than right still gives a positive size. Left 10 and
        // right 110 give 100, and so do left 110 and right 10.
        CniRect* i = (CniRect*)e;
        *(int*)((nint)cx + (nint)0) = System.Math.Abs((int)(*(int*)((nint)i + (nint)8) - *(int*)((nint)i + (nint)0)));
        // The cy value is computed the same way from bottom at offset 12 and top at offset 4, so
        // top 20 and bottom 70 give 50.
        h = (CniRect*)e;
        *(int*)((nint)cy + (nint)0) = System.Math.Abs((int)(*(int*)((nint)h + (nint)12) - *(int*)((nint)h + (nint)4)));
        return 0;
    }
    /// <summary>
    /// Queues DropBlockPopupStaticCleanup with _atexit_m to run at exit.
    /// </summary>
    internal static unsafe void RegisterDropBlockPopupStaticCleanup() {
        _atexit_m((delegate*<void>) (&DropBlockPopupStaticCleanup));
    }
    /// <summary>
    /// This is the same deferred registration, for DropBlockPopupManifestCleanup.
    /// </summary>
    internal static unsafe void RegisterDropBlockPopupManifestCleanup() {
        _atexit_m((delegate*<void>) (&DropBlockPopupManifestCleanup));
    }
    /// <summary>
    /// Caches the drop-block popup IID from GetDropBlockPopupIid in its global.
    /// </summary>
    internal static void InitDropBlockPopupIid() {
        g_IID_CmxwDropBlockPopup = GetDropBlockPopupIid();
    }
    internal static unsafe void wnr(CmxwDropBlockPopup* d) {
    }
    /// <summary>
    /// Copies the field at offset 4 of d into e and returns e, while wnt below copies offset 0
    /// instead.
    /// </summary>
    internal static unsafe std.atb* wns(std.atd* d, std.atb* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)4);
        return e;
    }
    /// <summary>
    /// Copies the first field of d into e and returns e.
    /// </summary>
    internal static unsafe std.atb* wnt(std.atd* d, std.atb* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy as wnt, for another pair of types.
    /// </summary>
    internal static unsafe std.ate* wnv(std.atf* d, std.ate* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy again.
    /// </summary>
    internal static unsafe std.atg* wnx(std.ath* d, std.atg* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This copies offset 4 like wns, for other container types, while woa below copies offset 0.
    /// </summary>
    internal static unsafe std.atj* wnz(std.atl* d, std.atj* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)4);
        return e;
    }
    /// <summary>
    /// Copies the first field of d into e and returns e.
    /// </summary>
    internal static unsafe std.atj* woa(std.atl* d, std.atj* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy.
    /// </summary>
    internal static unsafe std.atm* woc(std.atn* d, std.atm* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy for the last pair of these types.
    /// </summary>
    internal static unsafe std.ato* woe(std.atq* d, std.ato* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// Forwards to wpf for the three-pointer release.
    /// </summary>
    internal static unsafe void wot(std.atd* d) {
        wpf((std.atd*) d);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 112-byte element without clearing the field.
    /// </summary>
    internal static unsafe void wou(std.aua* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)112);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 88-byte element without clearing the field.
    /// </summary>
    internal static unsafe void wov(std.aub* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)88);
    }
    /// <summary>
    /// Forwards to wpk for the three-pointer release.
    /// </summary>
    internal static unsafe void wox(std.atl* d) {
        wpk((std.atl*) d);
    }
    /// <summary>
    /// This is a 112-byte single-element release with the same shape as wou.
    /// </summary>
    internal static unsafe void woy(std.aug* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)112);
    }
    /// <summary>
    /// This is an 88-byte single-element release with the same shape as wov.
    /// </summary>
    internal static unsafe void woz(std.auh* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)88);
    }
    /// <summary>
    /// Releases the character buffer only when the ownership flag is set. It then empties the get
    /// and put areas and clears that flag, so a second call finds nothing to release.
    /// </summary>
    internal static unsafe void WideStringBufTidy(std.atv* d) {
        // Bit 1 of the flags word at offset 60 records that the buffer was allocated here. Only in
        // that case is it released.
        if ((*(int*)((nint)d + (nint)60) & (int)1) != 0) {
            char* h;
            // A non-null put pointer means a put area exists, and its end marks how far the
            // allocation reaches; otherwise the end of the get area is used. This choice decides
            // the character count handed to Deallocate.
            if (StreambufPptr((std.ee*) d) != null) {
                h = StreambufEpptr((std.ee*) d);
            } else {
                h = StreambufEgptr((std.ee*) d);
            }
            // The character count is the end pointer minus the base, shifted right by 1 because
            // the characters are 2 bytes wide. For example, 20 bytes give 10 characters.
            uint e = (uint)((int)((nint)h - (nint)StreambufEback((std.ee*) d) >> 1));
            // The start of the get area is the start of the allocation, so it serves both as the
            // base for the count above and as the pointer given back.
            Deallocate((void*) StreambufEback((std.ee*) d), e, (uint)2);
        }
        // The get and put areas are reset to empty after the release, so no pointer into the freed
        // buffer remains.
        StreambufSetg((std.ee*) d, (nuint)0, 0, (char)0);
        // After the put area is emptied, offset 56 is set to 0 and offset 60 is masked with -2.
        // This clears only the lowest bit and keeps every other flag bit, and with that bit clear
        // a later call skips the release.
        StreambufSetp((std.ee*) d, (nuint)0, (char)0);
        *(int*)((nint)d + (nint)56) = 0;
        *(int*)((nint)d + (nint)60) = *(int*)((nint)d + (nint)60) & (int)-2;
    }
    /// <summary>
    /// This is the same three-pointer release as wki. The count is the capacity end minus the
    /// start, divided by 4, and all three fields are zeroed, so a repeat call does nothing.
    /// </summary>
    internal static unsafe void wpf(std.atd* d) {
        uint e = (uint)(*(int*)((nint)d + (nint)0));
        if (e != (uint)0) {
            Deallocate((void*)e, (uint)((int)((uint)(*(int*)((nint)d + (nint)8)) - e) >> 2), (uint)4);
            *(int*)((nint)d + (nint)0) = 0;
            *(int*)((nint)d + (nint)4) = 0;
            *(int*)((nint)d + (nint)8) = 0;
        }
    }
    /// <summary>
    /// This is the identical three-pointer release for the container type that wox forwards.
    /// </summary>
    internal static unsafe void wpk(std.atl* d) {
        uint e = (uint)(*(int*)((nint)d + (nint)0));
        if (e != (uint)0) {
            Deallocate((void*)e, (uint)((int)((uint)(*(int*)((nint)d + (nint)8)) - e) >> 2), (uint)4);
            *(int*)((nint)d + (nint)0) = 0;
            *(int*)((nint)d + (nint)4) = 0;
            *(int*)((nint)d + (nint)8) = 0;
        }
    }
    /// <summary>
    /// Stream mode bits are translated into the flag word used by the buffer. The result starts at
    /// 0 if bit 1 is set and at 4 otherwise. Bit 2 clear adds 2, bit 8 maps to 8, and bit 4 maps to
    /// 16. For example, mode 1 gives 2, mode 2 gives 4, and mode 3 gives 0.
    /// </summary>
    internal static unsafe int WideStringBufModeToState(std.atv* d, int _Mode) {
        // Mode 12 has bit 1 clear, so e starts at 4. Bit 2 is clear and adds 2, bit 8 adds 8 and
        // bit 4 adds 16, giving 30.
        int e = 0;
        int h;
        if ((_Mode & (int)1) != 0) {
            h = e;
        } else {
            h = (int)4;
        }
        e = h;
        if ((_Mode & (int)2) == 0) {
            e = e | (int)2;
        }
        if ((_Mode & (int)8) != 0) {
            e = e | (int)8;
        }
        if ((_Mode & (int)4) != 0) {
            e = e | (int)16;
        }
        return e;
    }
    /// <summary>
    /// Frees a tree of 112-byte nodes and stops at nodes with a nonzero byte at offset 13. As in
    /// wkr, the offset-8 side is freed by recursion and the offset-0 chain by the loop.
    /// </summary>
    internal static unsafe void wpz(std.atf* d, std.atx* _Rootnode) {
        std.atx* e = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + (nint)13) == (sbyte)0) {
            do {
                wpz((std.atf*) d, (std.atx*) *(int*)((nint)e + (nint)8));
                e = (std.atx*) *(int*)((nint)e + (nint)0);
                // The tree nodes here are 112-byte blocks, unlike the 80-byte nodes freed by wkr.
                Deallocate((void*) _Rootnode, (uint)1, (uint)112);
                _Rootnode = e;
            } while (*(sbyte*)((nint)e + (nint)13) == (sbyte)0);
        }
    }
    /// <summary>
    /// This is the same tree release as wpz, with 112-byte nodes, for another tree type.
    /// </summary>
    internal static unsafe void wqh(std.atn* d, std.aud* _Rootnode) {
        std.aud* e = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + (nint)13) == (sbyte)0) {
            do {
                wqh((std.atn*) d, (std.aud*) *(int*)((nint)e + (nint)8));
                e = (std.aud*) *(int*)((nint)e + (nint)0);
                Deallocate((void*) _Rootnode, (uint)1, (uint)112);
                _Rootnode = e;
            } while (*(sbyte*)((nint)e + (nint)13) == (sbyte)0);
        }
    }
    internal static unsafe void wrd(std.aui* d, std.atx** _Ptr) {
    }
    internal static unsafe void wre(std.auj* d, std.atz** _Ptr) {
    }
    internal static unsafe void wrf(std.auk* d, std.aud** _Ptr) {
    }
    internal static unsafe void wrg(std.aul* d, std.auf** _Ptr) {
    }
    /// <summary>
    /// All arguments are ignored and the result is always 0, and nothing is written through A_1 or
    /// A_2.
    /// </summary>
    internal static unsafe int wrh(auq* d, uint A_0, char** A_1, uint* A_2) {
        return 0;
    }
    /// <summary>
    /// This behaves like wrh: the arguments are ignored and 0 is returned.
    /// </summary>
    internal static unsafe int wrm(aur* d, uint A_0, char** A_1, uint* A_2) {
        return 0;
    }
    /// <summary>
    /// This is the same memmove-based range move as wlb. The result is _Dest plus the byte length
    /// of the range.
    /// </summary>
    internal static unsafe atc** wsb(atc** _First, atc** _Last, atc** _Dest) {
        uint d = (uint)((int)((nint)_Last - (nint)_First));
        memmove((void*) _Dest, (void*) _First, d);
        return (atc**)((int)d + (nint)_Dest);
    }
    /// <summary>
    /// This is the same range move again, for atk pointers.
    /// </summary>
    internal static unsafe atk** wsc(atk** _First, atk** _Last, atk** _Dest) {
        uint d = (uint)((int)((nint)_Last - (nint)_First));
        memmove((void*) _Dest, (void*) _First, d);
        return (atk**)((int)d + (nint)_Dest);
    }
    /// <summary>
    /// Resets mainViewerGuid to GUID_NULL.
    /// </summary>
    internal static void InitMainViewerGuid() {
        mainViewerGuid = GUID_NULL;
    }
    internal static unsafe int MainViewerOnUpdate(CewbMainViewer* d, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004 reason) {
        // The same fixed status value is returned whatever the reason is.
        return 262675;
    }
    /// <summary>
    /// Sets mbn to GUID_NULL. Because wua copies mbn, wtt has to run before wua for mao to receive
    /// this value.
    /// </summary>
    internal static void wtt() {
        mbn = GUID_NULL;
    }
    /// <summary>
    /// The mao field takes whatever mbn holds at the moment this runs.
    /// </summary>
    internal static void wua() {
        mao = mbn;
    }
    /// <summary>
    /// Resets mainViewerViewGuid to GUID_NULL.
    /// </summary>
    internal static void InitMainViewerViewGuid() {
        mainViewerViewGuid = GUID_NULL;
    }
    /// <summary>
    /// Queues MainViewerStaticCleanup with _atexit_m to run at exit.
    /// </summary>
    internal static unsafe void RegisterMainViewerStaticCleanup() {
        _atexit_m((delegate*<void>) (&MainViewerStaticCleanup));
    }
    /// <summary>
    /// This is the same deferred registration, for MainViewerManifestCleanup.
    /// </summary>
    internal static unsafe void RegisterMainViewerManifestCleanup() {
        _atexit_m((delegate*<void>) (&MainViewerManifestCleanup));
    }
    /// <summary>
    /// Caches the main viewer IID from GetMainViewerIid in its global.
    /// </summary>
    internal static void InitMainViewerIid() {
        g_IID_CewbMainViewer = GetMainViewerIid();
    }
    /// <summary>
    /// Copies the field at offset 4 of d into e and returns e, while wun copies offset 0.
    /// </summary>
    internal static unsafe std.avi* wum(std.avk* d, std.avi* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)4);
        return e;
    }
    /// <summary>
    /// Copies the first field of d into e and returns e.
    /// </summary>
    internal static unsafe std.avi* wun(std.avk* d, std.avi* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy.
    /// </summary>
    internal static unsafe std.avl* wuo(std.avm* d, std.avl* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy.
    /// </summary>
    internal static unsafe std.avn* wup(std.avp* d, std.avn* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// Forwards to wuz for the three-pointer release.
    /// </summary>
    internal static unsafe void wuv(std.avk* d) {
        wuz((std.avk*) d);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 80-byte element.
    /// </summary>
    internal static unsafe void wuw(std.avw* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)80);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 72-byte element.
    /// </summary>
    internal static unsafe void wux(std.avx* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)72);
    }
    /// <summary>
    /// This is the same three-pointer release as wki, and it leaves all three fields zero.
    /// </summary>
    internal static unsafe void wuz(std.avk* d) {
        uint e = (uint)(*(int*)((nint)d + (nint)0));
        if (e != (uint)0) {
            Deallocate((void*)e, (uint)((int)((uint)(*(int*)((nint)d + (nint)8)) - e) >> 2), (uint)4);
            *(int*)((nint)d + (nint)0) = 0;
            *(int*)((nint)d + (nint)4) = 0;
            *(int*)((nint)d + (nint)8) = 0;
        }
    }
    /// <summary>
    /// This is a tree release of 80-byte nodes with the same shape as wkr.
    /// </summary>
    internal static unsafe void wvi(std.avm* d, std.avt* _Rootnode) {
        std.avt* e = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + (nint)13) == (sbyte)0) {
            do {
                wvi((std.avm*) d, (std.avt*) *(int*)((nint)e + (nint)8));
                e = (std.avt*) *(int*)((nint)e + (nint)0);
                Deallocate((void*) _Rootnode, (uint)1, (uint)80);
                _Rootnode = e;
            } while (*(sbyte*)((nint)e + (nint)13) == (sbyte)0);
        }
    }
    internal static unsafe void wvo(std.avy* d, std.avt** _Ptr) {
    }
    internal static unsafe void wvp(std.avz* d, std.avv** _Ptr) {
    }
    /// <summary>
    /// This is the same range move as wlb, for avj pointers.
    /// </summary>
    internal static unsafe avj** wvq(avj** _First, avj** _Last, avj** _Dest) {
        uint d = (uint)((int)((nint)_Last - (nint)_First));
        memmove((void*) _Dest, (void*) _First, d);
        return (avj**)((int)d + (nint)_Dest);
    }
    /// <summary>
    /// Resets designerToolGuid to GUID_NULL.
    /// </summary>
    internal static void InitDesignerToolGuid() {
        designerToolGuid = GUID_NULL;
    }
    /// <summary>
    /// Loading is done entirely by the shared ToolLoad on the base tool, and 0 is returned whatever
    /// ToolLoad does.
    /// </summary>
    internal static unsafe int DesignerToolLoad(CmxwDesignerTool* d, IniStream* storage) {
        ToolLoad((CmxwTool*)d, (IniStream*)storage);
        return 0;
    }
    /// <summary>
    /// Saving is likewise left to ToolSave, and 0 is always returned.
    /// </summary>
    internal static unsafe int DesignerToolSave(CmxwDesignerTool* d, IniStream* storage) {
        ToolSave((CmxwTool*)d, (IniStream*)storage);
        return 0;
    }
    /// <summary>
    /// This follows the same CreateViews pattern as the thermometer tool, with
    /// CreateDesignerToolViews making the views object.
    /// </summary>
    internal static unsafe int DesignerToolCreateViews(CmxwDesignerTool* d, ImxwToolViewsContainer* container, IUnknown* outer, IUnknown** toolViews) {
        CmxwDesignerTool* e;
        CmxwDesignerToolViews* h = CreateDesignerToolViews(outer, (IUnknown**) toolViews);
        // This uses the same minus-4 adjustment as the thermometer tool, and it relies on the same
        // object layout.
        e = (CmxwDesignerTool*)((nint)d + (nint)(-4));
        InitToolViews((CmxwToolViews*)h, (CmxwTool*)e, (ImxwToolViewsContainer*)container);
        *(int*)((nint)h + 112) = (int)e;
        return 0;
    }
    internal static unsafe byte[] DesignerToolGetState(CmxwDesignerTool* d) {
        // The byte array is built from the member at offset 52. The length reported by DesignerToolGetStateSize is read
        // from offset 56, just after it.
        return __FromHandle((aep*)((nint)d + (nint)52));
    }
    /// <summary>
    /// The 4-byte field is read as a signed int and reinterpreted as unsigned, so a stored -1 would
    /// be reported as 4294967295.
    /// </summary>
    internal static unsafe uint DesignerToolGetStateSize(CmxwDesignerTool* d) {
        return (uint)(*(int*)((nint)d + (nint)56));
    }
    /// <summary>
    /// Always reports that the tool may close.
    /// </summary>
    internal static unsafe int DesignerToolCanClose(CmxwDesignerTool* d) {
        return (int)1;
    }
    /// <summary>
    /// This is the same two-field reset as ThermometerToolViewsClear, at offsets 116 and 96, and
    /// nothing is released.
    /// </summary>
    internal static unsafe void DesignerToolViewsClear(CmxwDesignerToolViews* d) {
        *(int*)((nint)d + (nint)116) = 0;
        *(int*)((nint)d + (nint)96) = 0;
    }
    /// <summary>
    /// The holder pointer is passed on unchanged as the designer views object.
    /// </summary>
    internal static unsafe void DesignerToolViewsHolderDestroy(awe* d) {
        DesignerToolViewsDestroy((CmxwDesignerToolViews*) d);
    }
    /// <summary>
    /// Resets designerViewGuid to GUID_NULL.
    /// </summary>
    internal static void InitDesignerViewGuid() {
        designerViewGuid = GUID_NULL;
    }
    /// <summary>
    /// Queues DesignerViewMapCleanup with _atexit_m to run at exit.
    /// </summary>
    internal static unsafe void RegisterDesignerViewMapCleanup() {
        _atexit_m((delegate*<void>) (&DesignerViewMapCleanup));
    }
    /// <summary>
    /// This is the same deferred registration, for DesignerViewManifestCleanup.
    /// </summary>
    internal static unsafe void RegisterDesignerViewManifestCleanup() {
        _atexit_m((delegate*<void>) (&DesignerViewManifestCleanup));
    }
    /// <summary>
    /// Caches the designer view IID from GetDesignerToolViewIid in its global.
    /// </summary>
    internal static void InitDesignerViewIid() {
        g_IID_CmxwDesignerToolView = GetDesignerToolViewIid();
    }
    /// <summary>
    /// The result does not depend on d, so every designer view shares one message map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* DesignerViewGetMessageMap(CmxwDesignerToolView* d) {
        return DesignerViewGetThisMessageMap();
    }
    /// <summary>
    /// The forms control wrapper is destroyed as a plain window through WindowDestroy. The cast
    /// assumes its window part starts at the same address.
    /// </summary>
    internal static unsafe void DesignerFormsControlDestroy(Microsoft.VisualC.MFC.awv* d) {
        WindowDestroy((CWnd*) d);
    }
    /// <summary>
    /// This returns 1 without drawing anything; the hosted control paints the area itself.
    /// </summary>
    internal static unsafe int DesignerViewOnEraseBackground(CmxwDesignerToolView* d, CDC* _dc) {
        return (int)1;
    }
    internal static unsafe void DesignerViewOnSize(CmxwDesignerToolView* d, uint nType, int cx, int cy) {
        // The new size and type are ignored, and the layout is always redone by DesignerViewLayout.
        DesignerViewLayout((CmxwDesignerToolView*)d);
    }
    /// <summary>
    /// Moves keyboard focus to the designer control and then calls DoSelect on it as a
    /// DesignerView.
    /// </summary>
    internal static unsafe void DesignerViewOnSetFocus(CmxwDesignerToolView* d, CWnd* A_0) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e;
        // The designer's control site is stored at offset 308. Cut, copy, paste, select-all and
        // delete all look it up there.
        Microsoft.VisualC.MFC.CWinFormsControlSite* h = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control i = null;
        if (h != null) {
            i = GetSiteControl(h);
        }
        // Focus is given first, and DoSelect runs after it. The control is looked up from the site
        // again before the second call.
        i.Focus();
        e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control o = null;
        if (e != null) {
            o = GetSiteControl(e);
        }
        ((NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)o).DoSelect();
    }
    /// <summary>
    /// The site pointer for refresh is read from offset 180. The control found there is cast to
    /// DesignerView, ValidateState is called on it, and 0 is returned.
    /// </summary>
    internal static unsafe int DesignerViewOnRefresh(CmxwDesignerToolView* d) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)180);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        ((NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)h).ValidateState();
        return 0;
    }
    internal static unsafe void DesignerViewOnUpdate(CmxwDesignerToolView* d, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004 reason) {
    }
    /// <summary>
    /// Each edit command takes the same route. The site at offset 308 gives the control, which is
    /// cast to DesignerView, and GlobalInvoke receives the matching StandardCommands id; a control
    /// of another type makes the cast throw InvalidCastException.
    /// </summary>
    internal static unsafe void DesignerViewCut(CmxwDesignerToolView* d) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        ((NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)h).GlobalInvoke(System.ComponentModel.Design.StandardCommands.Cut);
    }
    /// <summary>
    /// Copy uses the same lookup and passes StandardCommands.Copy.
    /// </summary>
    internal static unsafe void DesignerViewCopy(CmxwDesignerToolView* d) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        ((NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)h).GlobalInvoke(System.ComponentModel.Design.StandardCommands.Copy);
    }
    /// <summary>
    /// Paste uses the same lookup and passes StandardCommands.Paste.
    /// </summary>
    internal static unsafe void DesignerViewPaste(CmxwDesignerToolView* d) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        ((NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)h).GlobalInvoke(System.ComponentModel.Design.StandardCommands.Paste);
    }
    /// <summary>
    /// Select-all uses the same lookup and passes StandardCommands.SelectAll.
    /// </summary>
    internal static unsafe void DesignerViewSelectAll(CmxwDesignerToolView* d) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        ((NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)h).GlobalInvoke(System.ComponentModel.Design.StandardCommands.SelectAll);
    }
    /// <summary>
    /// Delete uses the same lookup and passes StandardCommands.Delete.
    /// </summary>
    internal static unsafe void DesignerViewDelete(CmxwDesignerToolView* d) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        ((NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)h).GlobalInvoke(System.ComponentModel.Design.StandardCommands.Delete);
    }
    internal static unsafe void xao(CmxwDesignerToolView* d, object sender, System.EventArgs empty) {
    }
    internal static unsafe void xap(CmxwDesignerToolView* d, object sender, System.EventArgs empty) {
    }
    /// <summary>
    /// Returns the designer control from the site at offset 308, or null when no site is stored
    /// there. A non-null control of another type throws on the cast.
    /// </summary>
    internal static unsafe NationalInstruments.SignalExpress.Plugins.Designer.DesignerView DesignerViewGetDesignerView(CmxwDesignerToolView* d) {
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)308);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        return (NationalInstruments.SignalExpress.Plugins.Designer.DesignerView)h;
    }
    /// <summary>
    /// Copies the field at offset 4 of d into e and returns e, while xbd copies offset 0.
    /// </summary>
    internal static unsafe std.awx* xbc(std.awz* d, std.awx* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)4);
        return e;
    }
    /// <summary>
    /// Copies the first field of d into e and returns e.
    /// </summary>
    internal static unsafe std.awx* xbd(std.awz* d, std.awx* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy.
    /// </summary>
    internal static unsafe std.axa* xbf(std.axc* d, std.axa* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy.
    /// </summary>
    internal static unsafe std.axd* xbh(std.axe* d, std.axd* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// Returns the proxy delegate bound to pNativeTarget, creating it the first time it is needed.
    /// </summary>
    internal static unsafe CmxwDesignerToolView.delegate_proxy_type GetDesignerViewDelegateProxy(msclr.delegate_map.@internal.awb* d, CmxwDesignerToolView* pNativeTarget) {
        // The GC handle slot is 4 bytes into d, and its handle must already exist.
        // DesignerViewProxyValue and DesignerViewProxyAssign turn the stored int straight into a
        // GCHandle, and a zero value makes that conversion throw InvalidOperationException.
        msclr.delegate_map.@internal.awb* e = (msclr.delegate_map.@internal.awb*)((nint)d + (nint)4);
        // The proxy delegate is created only on the first request. Later calls return the same
        // instance held in the GC handle.
        if (DesignerViewProxyValue((awc*) e) == null) {
            DesignerViewProxyAssign((awc*) e, (CmxwDesignerToolView.delegate_proxy_type) new CmxwDesignerToolView.delegate_proxy_type((CmxwDesignerToolView*)pNativeTarget));
        }
        // The delegate is read again from the handle, so the caller gets the instance now stored
        // there, whether it was just created or made earlier.
        return DesignerViewProxyValue((awc*) e);
    }
    /// <summary>
    /// Forwards to xbz for the three-pointer release.
    /// </summary>
    internal static unsafe void xbq(std.awz* d) {
        xbz((std.awz*) d);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 80-byte element.
    /// </summary>
    internal static unsafe void xbr(std.axm* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)80);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 72-byte element.
    /// </summary>
    internal static unsafe void xbs(std.axn* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)72);
    }
    /// <summary>
    /// Reads the managed delegate back from the handle in the slot. The result is null after
    /// DesignerViewProxyAlloc until DesignerViewProxyAssign has stored a target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CmxwDesignerToolView.delegate_proxy_type DesignerViewProxyTarget(awc* d) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        // The int at offset 0 is a GCHandle value. It is turned back into a handle so the managed
        // target can be read from native memory.
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        return (CmxwDesignerToolView.delegate_proxy_type) h.Target;
    }
    /// <summary>
    /// This does the same as DesignerViewProxyTarget, and it is the one
    /// GetDesignerViewDelegateProxy uses for its null test and its result.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CmxwDesignerToolView.delegate_proxy_type DesignerViewProxyValue(awc* d) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        return (CmxwDesignerToolView.delegate_proxy_type) h.Target;
    }
    /// <summary>
    /// Stores t as the handle's target and returns d so that calls can be chained.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe awc* DesignerViewProxyAssign(awc* d, CmxwDesignerToolView.delegate_proxy_type t) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        // Only the handle's target is replaced; the handle itself stays allocated and keeps the
        // same value.
        h.Target = (object) t;
        return d;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot. Any later Value, Target, Assign or Free on the slot
    /// then throws when converting 0 to a GCHandle, rather than using a freed handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void DesignerViewProxyFree(awc* d) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        ((System.Runtime.InteropServices.GCHandle) h).Free();
        *(int*)((nint)d + (nint)0) = 0;
    }
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe awc* DesignerViewProxyAlloc(awc* d) {
        // The handle is allocated with a null target so it exists before any delegate is created.
        // The target is filled in later by DesignerViewProxyAssign.
        System.IntPtr e = (IntPtr) System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)((nint)d + (nint)0) = (int)e.ToPointer();
        // The slot now holds the handle as an int, ready for DesignerViewProxyAssign, and
        // DesignerViewProxyValue on it returns null until then.
        return d;
    }
    /// <summary>
    /// This is the same three-pointer release as wki.
    /// </summary>
    internal static unsafe void xbz(std.awz* d) {
        uint e = (uint)(*(int*)((nint)d + (nint)0));
        if (e != (uint)0) {
            Deallocate((void*)e, (uint)((int)((uint)(*(int*)((nint)d + (nint)8)) - e) >> 2), (uint)4);
            *(int*)((nint)d + (nint)0) = 0;
            *(int*)((nint)d + (nint)4) = 0;
            *(int*)((nint)d + (nint)8) = 0;
        }
    }
    /// <summary>
    /// This is a tree release of 80-byte nodes with the same shape as wkr.
    /// </summary>
    internal static unsafe void xci(std.axc* d, std.axj* _Rootnode) {
        std.axj* e = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + (nint)13) == (sbyte)0) {
            do {
                xci((std.axc*) d, (std.axj*) *(int*)((nint)e + (nint)8));
                e = (std.axj*) *(int*)((nint)e + (nint)0);
                Deallocate((void*) _Rootnode, (uint)1, (uint)80);
                _Rootnode = e;
            } while (*(sbyte*)((nint)e + (nint)13) == (sbyte)0);
        }
    }
    internal static unsafe void xda(std.axo* d, std.axj** _Ptr) {
    }
    internal static unsafe void xdb(std.axp* d, std.axl** _Ptr) {
    }
    /// <summary>
    /// The arguments are ignored and the result is always 0.
    /// </summary>
    internal static unsafe int xdf(axy* d, uint A_0, char** A_1, uint* A_2) {
        return 0;
    }
    /// <summary>
    /// This is the same range move as wlb, for awy pointers.
    /// </summary>
    internal static unsafe awy** xdw(awy** _First, awy** _Last, awy** _Dest) {
        uint d = (uint)((int)((nint)_Last - (nint)_First));
        memmove((void*) _Dest, (void*) _First, d);
        return (awy**)((int)d + (nint)_Dest);
    }
    /// <summary>
    /// Resets propertiesToolGuid to GUID_NULL.
    /// </summary>
    internal static void InitPropertiesToolGuid() {
        propertiesToolGuid = GUID_NULL;
    }
    /// <summary>
    /// Activation is handled by the shared ToolActivate, and 0 is returned regardless.
    /// </summary>
    internal static unsafe int PropertiesToolActivate(CmxwPropertiesTool* d) {
        ToolActivate((CmxwTool*)d);
        return 0;
    }
    /// <summary>
    /// Loading is left to ToolLoad on the base tool, and the result is always 0.
    /// </summary>
    internal static unsafe int PropertiesToolLoad(CmxwPropertiesTool* d, IniStream* storage) {
        ToolLoad((CmxwTool*)d, (IniStream*)storage);
        return 0;
    }
    /// <summary>
    /// Saving is left to ToolSave on the base tool, and the result is always 0.
    /// </summary>
    internal static unsafe int PropertiesToolSave(CmxwPropertiesTool* d, IniStream* storage) {
        ToolSave((CmxwTool*)d, (IniStream*)storage);
        return 0;
    }
    /// <summary>
    /// This is the same CreateViews pattern, but the views object here is a property grid views
    /// object from CreatePropertyGridToolViews, linked to the tool found 4 bytes before d.
    /// </summary>
    internal static unsafe int PropertiesToolCreateViews(CmxwPropertiesTool* d, ImxwToolViewsContainer* container, IUnknown* outer, IUnknown** toolViews) {
        CmxwPropertiesTool* e;
        CmxwPropertyGridToolViews* h = CreatePropertyGridToolViews(outer, (IUnknown**) toolViews);
        e = (CmxwPropertiesTool*)((nint)d + (nint)(-4));
        InitToolViews((CmxwToolViews*)h, (CmxwTool*)e, (ImxwToolViewsContainer*)container);
        *(int*)((nint)h + 112) = (int)e;
        return 0;
    }
    /// <summary>
    /// Reading from the stream is left wholly to ToolReadFrom on the base tool.
    /// </summary>
    internal static unsafe void PropertiesToolReadFrom(CmxwPropertiesTool* d, CmxwInStream* ar) {
        ToolReadFrom((CmxwTool*)d, (CmxwInStream*)ar);
    }
    /// <summary>
    /// Writing to the stream is left wholly to ToolWriteTo on the base tool.
    /// </summary>
    internal static unsafe void PropertiesToolWriteTo(CmxwPropertiesTool* d, CmxwOutStream* ar) {
        ToolWriteTo((CmxwTool*)d, (CmxwOutStream*)ar);
    }
    /// <summary>
    /// Always reports that the properties tool may close.
    /// </summary>
    internal static unsafe int PropertiesToolCanClose(CmxwPropertiesTool* d) {
        return (int)1;
    }
    internal static unsafe CmxwPropertiesTool.delegate_proxy_type GetPropertiesToolDelegateProxy(msclr.delegate_map.@internal.qz* d, CmxwPropertiesTool* pNativeTarget) {
        // The properties proxy slot is also 4 bytes into the map object. It must hold a handle
        // from PropertiesToolProxyAlloc, because a zero slot makes the GCHandle conversion throw.
        msclr.delegate_map.@internal.qz* e = (msclr.delegate_map.@internal.qz*)((nint)d + (nint)4);
        // This follows the same lazy creation as GetDesignerViewDelegateProxy, but for the properties tool's proxy
        // delegate.
        if (PropertiesToolProxyValue((rd*) e) == null) {
            PropertiesToolProxyAssign((rd*) e, (CmxwPropertiesTool.delegate_proxy_type) new CmxwPropertiesTool.delegate_proxy_type((CmxwPropertiesTool*)pNativeTarget));
        }
        return PropertiesToolProxyValue((rd*) e);
    }
    /// <summary>
    /// This is the same handle read as DesignerViewProxyTarget, for the properties tool's delegate
    /// type.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CmxwPropertiesTool.delegate_proxy_type PropertiesToolProxyTarget(rd* d) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        return (CmxwPropertiesTool.delegate_proxy_type) h.Target;
    }
    /// <summary>
    /// This does the same as PropertiesToolProxyTarget, and it is the one the lazy getter uses.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe CmxwPropertiesTool.delegate_proxy_type PropertiesToolProxyValue(rd* d) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        return (CmxwPropertiesTool.delegate_proxy_type) h.Target;
    }
    /// <summary>
    /// Replaces only the handle's target, keeps the handle value in the slot, and returns d.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe rd* PropertiesToolProxyAssign(rd* d, CmxwPropertiesTool.delegate_proxy_type t) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        h.Target = (object) t;
        return d;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot, so later conversions of the slot throw
    /// InvalidOperationException.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void PropertiesToolProxyFree(rd* d) {
        nint e = new System.IntPtr(*(int*)((nint)d + (nint)0));
        System.Runtime.InteropServices.GCHandle h = (System.Runtime.InteropServices.GCHandle) e;
        ((System.Runtime.InteropServices.GCHandle) h).Free();
        *(int*)((nint)d + (nint)0) = 0;
    }
    /// <summary>
    /// Creates a handle with a null target and stores it in the slot as an int.
    /// PropertiesToolProxyValue returns null from it until a target is assigned.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe rd* PropertiesToolProxyAlloc(rd* d) {
        System.IntPtr e = (IntPtr) System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)((nint)d + (nint)0) = (int)e.ToPointer();
        return d;
    }
    /// <summary>
    /// This is the same two-field reset at offsets 116 and 96, and nothing is released.
    /// </summary>
    internal static unsafe void PropertiesToolViewsClear(CmxwPropertyGridToolViews* d) {
        *(int*)((nint)d + (nint)116) = 0;
        *(int*)((nint)d + (nint)96) = 0;
    }
    /// <summary>
    /// The holder pointer is passed on unchanged as the property grid views object.
    /// </summary>
    internal static unsafe void PropertiesToolViewsHolderDestroy(aya* d) {
        PropertyGridToolViewsDestroy((CmxwPropertyGridToolViews*) d);
    }
    /// <summary>
    /// Resets propertiesViewGuid to GUID_NULL.
    /// </summary>
    internal static void InitPropertiesViewGuid() {
        propertiesViewGuid = GUID_NULL;
    }
    /// <summary>
    /// Queues PropertiesViewMapCleanup with _atexit_m to run at exit.
    /// </summary>
    internal static unsafe void RegisterPropertiesViewMapCleanup() {
        _atexit_m((delegate*<void>) (&PropertiesViewMapCleanup));
    }
    /// <summary>
    /// This is the same deferred registration, for PropertiesViewManifestCleanup.
    /// </summary>
    internal static unsafe void RegisterPropertiesViewManifestCleanup() {
        _atexit_m((delegate*<void>) (&PropertiesViewManifestCleanup));
    }
    /// <summary>
    /// Caches the properties view IID from GetPropertiesToolViewIid in its global.
    /// </summary>
    internal static void InitPropertiesViewIid() {
        g_IID_CmxwPropertiesToolView = GetPropertiesToolViewIid();
    }
    internal static unsafe int PropertiesViewIsCommandEnabled(CmxwPropertiesToolView* d, _mxCmdID* cmd) {
        int e;
        // Any nonzero result from ItemIsCommandEnabled becomes exactly 1, so callers see only 0 or 1.
        if (ItemIsCommandEnabled((CmxItemUITearoff*) d, (_mxCmdID*) cmd) != (int)0) {
            e = (int)1;
        } else {
            e = (int)0;
        }
        return e;
    }
    internal static unsafe int PropertiesViewIsCommandChecked(CmxwPropertiesToolView* d, _mxCmdID* cmd) {
        int e;
        // Any nonzero result from ItemIsCommandChecked becomes exactly 1 in the same way.
        if (ItemIsCommandChecked((CmxItemUITearoff*) d, (_mxCmdID*) cmd) != (int)0) {
            e = (int)1;
        } else {
            e = (int)0;
        }
        return e;
    }
    /// <summary>
    /// The result does not depend on d, so every properties view shares one message map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* PropertiesViewGetMessageMap(CmxwPropertiesToolView* d) {
        return PropertiesViewGetThisMessageMap();
    }
    /// <summary>
    /// The forms control wrapper is destroyed as a plain window through WindowDestroy.
    /// </summary>
    internal static unsafe void PropertiesFormsControlDestroy(Microsoft.VisualC.MFC.ayh* d) {
        WindowDestroy((CWnd*) d);
    }
    /// <summary>
    /// Returns 1 without drawing, in the same way as DesignerViewOnEraseBackground.
    /// </summary>
    internal static unsafe int PropertiesViewOnEraseBackground(CmxwPropertiesToolView* d, CDC* _dc) {
        return (int)1;
    }
    /// <summary>
    /// The nType, cx and cy arguments are ignored, and PropertiesViewLayout is called on every size
    /// change whatever the new size is.
    /// </summary>
    internal static unsafe void PropertiesViewOnSize(CmxwPropertiesToolView* d, uint nType, int cx, int cy) {
        PropertiesViewLayout((CmxwPropertiesToolView*)d);
    }
    internal static unsafe void PropertiesViewOnSetFocus(CmxwPropertiesToolView* d, CWnd* A_0) {
        // The property grid's control site is stored at offset 300, not at 308 as in the designer
        // view.
        Microsoft.VisualC.MFC.CWinFormsControlSite* e = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((nint)d + (nint)300);
        System.Windows.Forms.Control h = null;
        if (e != null) {
            h = GetSiteControl(e);
        }
        h.Focus();
    }
    internal static unsafe void PropertiesViewOnDestroy(CmxwPropertiesToolView* d) {
        // Drag and drop is revoked on the window handle at offset 32 before WindowOnDestroy runs, while that
        // handle is still valid.
        RevokeDragDrop(*(int*)((nint)d + (nint)32));
        WindowOnDestroy((CWnd*) d);
    }
    internal static unsafe void xiq(CmxwPropertiesToolView* d) {
    }
    internal static unsafe void PropertiesViewOnUpdate(CmxwPropertiesToolView* d, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004 why) {
    }
    /// <summary>
    /// Ignores d and always returns 0.
    /// </summary>
    internal static unsafe int xis(CmxwPropertiesToolView* d) {
        return 0;
    }
    /// <summary>
    /// Copies the field at offset 4 of d into e and returns e, while xiu copies offset 0.
    /// </summary>
    internal static unsafe std.ayj* xit(std.ayl* d, std.ayj* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)4);
        return e;
    }
    /// <summary>
    /// Copies the first field of d into e and returns e.
    /// </summary>
    internal static unsafe std.ayj* xiu(std.ayl* d, std.ayj* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy.
    /// </summary>
    internal static unsafe std.aym* xiw(std.ayn* d, std.aym* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// This is the same offset-0 copy.
    /// </summary>
    internal static unsafe std.ayo* xiy(std.ayq* d, std.ayo* e) {
        *(int*)((nint)e + (nint)0) = *(int*)((nint)d + (nint)0);
        return e;
    }
    /// <summary>
    /// Forwards to TidyVectorAyl.
    /// </summary>
    internal static unsafe void xje(std.ayl* d) {
        TidyVectorAyl((std.ayl*) d);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 80-byte element.
    /// </summary>
    internal static unsafe void xjf(std.ayx* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)80);
    }
    /// <summary>
    /// Releases the pointer at offset 0 as one 72-byte element.
    /// </summary>
    internal static unsafe void xjg(std.ayy* d) {
        Deallocate((void*)*(int*)((nint)d + (nint)0), (uint)1, (uint)72);
    }
}

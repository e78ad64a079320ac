/*
 * Tests that drive Module1 functions against native memory built by hand with Native.Alloc,
 * storing pointers as 32-bit ints at fixed offsets, so every layout here assumes 4-byte pointers.
 * Results are read back through the Freed header check and through host recorders such as
 * HostCalls, ToolRegistry, MfcModuleState, HostCommandState and ViewerHelperItems, or through
 * GCHandles. Several of these recorders and Module1 statics persist across tests. For that reason,
 * tests capture counts before acting, read only the newest record, and restore any GUIDs they
 * overwrite. ModuleUninitializer unloads run whatever cleanups have been queued so far and reset
 * the view message maps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NationalInstruments.NetworkVariable;
using NationalInstruments.SignalExpress.Plugins;
using NUnit.Framework;
using D = msclr.delegate_map.@internal;

/// <summary>Containers, tool registration and views, the viewer tool base, module
/// lifetime, managed objects held by native code, the floating item view.</summary>
public unsafe class ModuleTests
{
    /// <summary>A block of the low region is freed when its header's in-use word (8 bytes before it) is 0.</summary>
    private static bool Freed(void* p)
    {
        // Reads the int 8 bytes before the block. This is only meaningful for a pointer exactly as
        // Native.Alloc returned it, never for an offset into a block.
        return *(int*)((byte*)p - 8) == 0;
    }

    /// <summary>
    /// A nonzero marker GUID. Tests store it in a field to check whether an initializer overwrites
    /// or zeroes that field.
    /// </summary>
    private static readonly _GUID Junk = Module1.MakeGuid(1, 2, 3, 4);

    // ---- containers ----

    [Test]
    public void VectorBeginEndMoveAndTidy()
    {
        // A vector here is three pointer words: first at +0, last at +4 and end of storage at +8.
        // Here 12 of the 40 buffer bytes are in use. The it block is the out slot where the begin
        // and end functions write the iterator they return.
        byte* v = Native.Alloc(12), w = Native.Alloc(12), it = Native.Alloc(4);
        byte* buffer = Native.Alloc(40);
        *(int*)v = (int)buffer;
        *(int*)(v + 4) = (int)(buffer + 12);
        *(int*)(v + 8) = (int)(buffer + 40);
        // Each function writes the chosen pointer into it and returns it. Dereferencing the result
        // therefore gives first, then last (buffer + 12).
        Assert.AreEqual((int)buffer, *(int*)Module1.VectorPfBegin((std.pf*)v, (std.pl*)it));
        Assert.AreEqual((int)(buffer + 12), *(int*)Module1.VectorPfEnd((std.pf*)v, (std.pl*)it));

        Module1.MoveAssign((std.pf*)w, (std.pf*)v);
        Assert.AreEqual(new[] { (int)buffer, (int)(buffer + 12), (int)(buffer + 40) }, new[] { *(int*)w, *(int*)(w + 4), *(int*)(w + 8) });
        Assert.AreEqual(new[] { 0, 0, 0 }, new[] { *(int*)v, *(int*)(v + 4), *(int*)(v + 8) });

        // Tidy frees the storage and zeroes the triple. The calls after the asserts tidy the
        // already zeroed w and the moved-from v, which must not touch any buffer.
        Module1.TidyVectorPf((std.pf*)w);
        Assert.IsTrue(Freed(buffer));
        Assert.AreEqual(new[] { 0, 0, 0 }, new[] { *(int*)w, *(int*)(w + 4), *(int*)(w + 8) });
        Module1.TidyVectorPf((std.pf*)w);
        Module1.TidyVectorPf((std.pf*)v);
    }

    /// <summary>Five nodes under a head: root(left a, right b), a.right c, b.left d. Index 0 is the head.</summary>
    private static byte*[] Tree(int size)
    {
        // Builds six blocks: index 0 is the head and 1 to 5 are nodes. Word +0 is the left link
        // and word +8 is the right link. Word +4 is never changed from the head, because the erase
        // walks down through the left and right links only.
        var n = new byte*[6];
        for (int i = 0; i < 6; i++)
            n[i] = Native.Alloc(Math.Max(size, 32));
        for (int i = 0; i < 6; i++)
        {
            *(int*)n[i] = (int)n[0];
            *(int*)(n[i] + 4) = (int)n[0];
            *(int*)(n[i] + 8) = (int)n[0];
        }
        // Marks the head. The erase treats a link to a block with this byte set as an empty
        // subtree, which is what stops it at the leaves and leaves the head allocated.
        n[0][13] = 1;
        *(int*)n[1] = (int)n[2];
        *(int*)(n[1] + 8) = (int)n[3];
        *(int*)(n[2] + 8) = (int)n[4];
        *(int*)n[3] = (int)n[5];
        return n;
    }

    [Test]
    public void EveryTreeEraseFreesEachNodeButNotTheHead()
    {
        var erases = new List<(int Size, Action<IntPtr> Erase)>
        {
            (80, r => Module1.EraseTreeNodes(null, (std.oc*)r)),
            (80, r => Module1.wkr(null, (std.asb*)r)),
            (112, r => Module1.wpz(null, (std.atx*)r)),
            (112, r => Module1.wqh(null, (std.aud*)r)),
            (80, r => Module1.wvi(null, (std.avt*)r)),
            (80, r => Module1.xci(null, (std.axj*)r)),
            (80, r => Module1.ToolboxTreeErase(null, (std.ToolboxTreeNode*)r)),
            (80, r => Module1.ToolboxMapErase(null, (std.ToolboxMapNode*)r)),
            (80, r => Module1.EventMapErase(null, (std.EventMapNode*)r)),
            (112, r => Module1._Tidy((std.bdu*)null, (std.beb*)r)),
            (20, r => Module1._Tidy((std.bgw*)null, (std.bho*)r)),
            (44, r => Module1._Tidy((std.bfy*)null, (std.bgy*)r)),
            (32, r => Module1._Tidy((std.bgc*)null, (std.bhc*)r)),
            (32, r => Module1._Tidy((std.bge*)null, (std.bhg*)r)),
            (80, r => Module1._Tidy((std.bgl*)null, (std.bhq*)r)),
            (64, r => Module1._Tidy((std.bgp*)null, (std.bhk*)r)),
            (32, r => Module1.Erase((std.acy*)null, (std.adr*)r)),
            (112, r => Module1.Erase((std.adg*)null, (std.adv*)r)),
            (80, r => Module1.Erase((std.afk*)null, (std.afq*)r)),
        };
        for (int k = 0; k < erases.Count; k++)
        {
            // A fresh tree is built for each routine, because an erase frees nodes 1 to 5.
            byte*[] n = Tree(erases[k].Size);
            // The bge tree's value at +16 holds a vector (first at +4 of it): it is tidied first.
            byte* held = Native.Alloc(16);
            *(int*)(n[1] + 20) = (int)held;
            *(int*)(n[1] + 28) = (int)(held + 16);
            // Starting at the root n[1], the erase recurses into both subtrees. It frees n[2] to
            // n[5] and then n[1] itself.
            erases[k].Erase((IntPtr)n[1]);
            for (int i = 1; i < 6; i++)
                Assert.IsTrue(Freed(n[i]), "erase " + k + " node " + i);
            // The head is reached only as a link target, so it must still be allocated.
            Assert.IsFalse(Freed(n[0]), "erase " + k + " head");
            // The vector words at +20 and +28 are plain data for every node type except bge, so
            // held stays allocated for the other 18 routines.
            Assert.AreEqual(k == 13, Freed(held), "erase " + k + " value");
            // Starting the erase at the head must do nothing at all, because the head's own marker
            // byte ends the walk at once.
            erases[k].Erase((IntPtr)n[0]);
            Assert.IsFalse(Freed(n[0]));
        }
    }

    [Test]
    public void PointerRangeCopiesMoveOverlappingRangesAndReturnTheEnd()
    {
        // Sixteen range copies, each taking first, last and destination and returning the
        // destination end. Each is called on the same int array, whatever its declared element
        // type.
        var copies = new Func<IntPtr, IntPtr, IntPtr, IntPtr>[]
        {
            (f, l, d) => (IntPtr)Module1.CopyChangePointers((CmxwDotNetChange**)f, (CmxwDotNetChange**)l, (CmxwDotNetChange**)d),
            (f, l, d) => (IntPtr)Module1.CopyChangePointersWithAllocator((CmxwDotNetChange**)f, (CmxwDotNetChange**)l, (CmxwDotNetChange**)d, null),
            (f, l, d) => (IntPtr)Module1.CopyParameterPointers((ImxwProgrammaticParameter**)f, (ImxwProgrammaticParameter**)l, (ImxwProgrammaticParameter**)d),
            (f, l, d) => (IntPtr)Module1.CopyGuids((_GUID*)f, (_GUID*)l, (_GUID*)d),
            (f, l, d) => (IntPtr)Module1.wlb((arr**)f, (arr**)l, (arr**)d),
            (f, l, d) => (IntPtr)Module1.wsb((atc**)f, (atc**)l, (atc**)d),
            (f, l, d) => (IntPtr)Module1.wsc((atk**)f, (atk**)l, (atk**)d),
            (f, l, d) => (IntPtr)Module1.wvq((avj**)f, (avj**)l, (avj**)d),
            (f, l, d) => (IntPtr)Module1.xdw((awy**)f, (awy**)l, (awy**)d),
            (f, l, d) => (IntPtr)Module1.CopyToolboxEntries((ToolboxEntry**)f, (ToolboxEntry**)l, (ToolboxEntry**)d),
            (f, l, d) => (IntPtr)Module1.CopyToolboxViewEntries((ToolboxViewEntry**)f, (ToolboxViewEntry**)l, (ToolboxViewEntry**)d),
            (f, l, d) => (IntPtr)Module1.CopyEventViewEntries((EventViewEntry**)f, (EventViewEntry**)l, (EventViewEntry**)d),
            (f, l, d) => (IntPtr)Module1._Copy((bdr**)f, (bdr**)l, (bdr**)d),
            (f, l, d) => (IntPtr)Module1._Umove((bgh**)f, (bgh**)l, (bgh**)d),
            (f, l, d) => (IntPtr)Module1.CopyUninitialized((adc**)f, (adc**)l, (adc**)d),
            (f, l, d) => (IntPtr)Module1.CopyUninitialized((afh**)f, (afh**)l, (afh**)d),
        };
        // Each copy gets its own 20-byte array, because the first call shifts the contents.
        foreach (var copy in copies)
        {
            int* a = (int*)Native.Alloc(20);
            for (int i = 0; i < 4; i++)
                a[i] = 10 + i;
            // [a, a+3) to a+1: the ranges overlap, so a plain forward copy would repeat 10.
            Assert.AreEqual((IntPtr)(a + 4), copy((IntPtr)a, (IntPtr)(a + 3), (IntPtr)(a + 1)));
            Assert.AreEqual(new[] { 10, 10, 11, 12 }, new[] { a[0], a[1], a[2], a[3] });
            // An empty range (first == last) copies nothing and returns the destination unchanged,
            // so a[2] keeps the 11 from the move above.
            Assert.AreEqual((IntPtr)(a + 2), copy((IntPtr)a, (IntPtr)a, (IntPtr)(a + 2)));
            Assert.AreEqual(11, a[2]);
        }
    }

    [Test]
    public void MenuVectorTidyDestroysTheLiveItemsOnly()
    {
        // Items are 96 bytes each and there are three slots. With last at items + 192, only items
        // 0 and 1 are live, while end at +288 covers the third slot.
        byte* v = Native.Alloc(12), items = Native.Alloc(3 * 96);
        byte* text = Native.Alloc(32), spare = Native.Alloc(32);
        // Item 0's second string (+24) is on the heap (capacity 15); item 2 is past the end.
        *(int*)(items + 24) = (int)text;
        *(int*)(items + 40) = 3;
        *(int*)(items + 44) = 15;
        *(int*)(items + 96 + 20) = 7;
        *(int*)(items + 192) = (int)spare;
        *(int*)(items + 192 + 20) = 15;
        *(int*)v = (int)items;
        *(int*)(v + 4) = (int)(items + 192);
        *(int*)(v + 8) = (int)(items + 288);
        // Destroys each item in [first, last), frees the item array, and zeroes the three vector
        // words.
        Module1.MenuVectorTidy((std.MenuVector*)v);
        Assert.IsTrue(Freed(text));
        // spare belongs to item 2, which lies at last, so the tidy must not reach it.
        Assert.IsFalse(Freed(spare));
        Assert.IsTrue(Freed(items));
        Assert.AreEqual(new[] { 0, 0, 0 }, new[] { *(int*)v, *(int*)(v + 4), *(int*)(v + 8) });
    }

    [Test]
    public void ConstructElementAndTrmCopyTheValueAndSkipANullSlot()
    {
        // src holds the bytes 1 to 64. dst has 68 bytes, so the byte after each expected copy can
        // be checked to be left at zero.
        byte* src = Native.Alloc(64), dst = Native.Alloc(68);
        for (int i = 0; i < 64; i++)
            src[i] = (byte)(i + 1);
        // The bfw element is 28 bytes, so dst[27] gets src[27] (28) and dst[28] stays 0.
        Module1.ConstructElement(null, (std.bfw*)dst, (std.bfw*)src);
        Assert.AreEqual(28, dst[27]);
        Assert.AreEqual(0, dst[28]);
        // The os element is 64 bytes: dst[63] becomes 64 and the extra byte dst[64] stays 0.
        Module1.trm(null, (std.os*)dst, (std.os*)src);
        Assert.AreEqual(64, dst[63]);
        Assert.AreEqual(0, dst[64]);
        // A null destination slot makes both constructors do nothing instead of writing through
        // null.
        Module1.ConstructElement(null, null, (std.bfw*)src);
        Module1.trm(null, null, (std.os*)src);
    }

    [Test]
    public void StreamBufferTidyFreesOnlyItsOwnBufferAndModeFlags()
    {
        // The state word at +60 decides ownership. With state 5 the tidy frees the text, and with
        // state 4 it does not. Both cases must end with state 4 and with the pointer and count
        // words +4 to +56 zeroed.
        foreach (int state in new[] { 5, 4 })
        {
            byte* b = Native.Alloc(64);
            char* text = (char*)Native.Alloc(20);
            *(int*)(b + 4) = (int)text;
            *(int*)(b + 20) = (int)text;
            *(int*)(b + 36) = 10;
            *(int*)(b + 8) = (int)text;
            *(int*)(b + 24) = (int)(text + 2);
            *(int*)(b + 40) = 8;
            *(int*)(b + 56) = 5;
            *(int*)(b + 60) = state;
            Module1.WideStringBufTidy((std.atv*)b);
            Assert.AreEqual(state == 5, Freed(text));
            for (int off = 4; off <= 56; off += 4)
                Assert.AreEqual(0, *(int*)(b + off), "offset " + off);
            Assert.AreEqual(4, *(int*)(b + 60));
        }
        // Pairs each mode passed to WideStringBufModeToState with the flag word it must return.
        // For example, mode 3 maps to 0 and mode 8 maps to 14.
        int[] modes = { 1, 2, 3, 8, 4 }, flags = { 2, 4, 0, 14, 22 };
        for (int i = 0; i < modes.Length; i++)
            Assert.AreEqual(flags[i], Module1.WideStringBufModeToState(null, modes[i]), "mode " + modes[i]);
    }

    // ---- tool registration and views ----

    [Test]
    public void EachInitializeToolLeavesOneRecordInTheRegistry()
    {
        // Sixteen tool initializers in a fixed order. Each appends one record, and the record's
        // type index must equal the initializer's position here, so reordering this array changes
        // the expected indices.
        var inits = new Action[]
        {
            () => Module1.InitializeHWTableTool(null), () => Module1.InitializeEventViewer(null),
            () => Module1.InitializeDataViewTool(null), () => Module1.InitializeDesignerTool(null),
            () => Module1.InitializePropertiesTool(null), () => Module1.InitializeToolboxTool(null),
            () => Module1.InitializeGaugeTool(null), () => Module1.InitializeLargeDisplayTool(null),
            () => Module1.InitializeLEDTool(null), () => Module1.InitializeMeterTool(null),
            () => Module1.InitializeSliderTool(null), () => Module1.InitializeTableDisplayTool(null),
            () => Module1.InitializeTankTool(null), () => Module1.InitializeThermometerTool(null),
            () => Module1.InitializeLogTableTool(null), () => Module1.InitializeLogEventViewer(null),
        };
        var names = new HashSet<string>();
        for (int i = 0; i < inits.Length; i++)
        {
            // The registry persists across tests, so the new record is found at the old count
            // rather than at index i.
            int before = ToolRegistry.Records.Count;
            inits[i]();
            Assert.AreEqual(before + 1, ToolRegistry.Records.Count);
            IntPtr info = ToolRegistry.Records[before];
            Assert.AreEqual(1, ToolRegistry.Version(info));
            // Each record also carries the word 300 at +4, next to version 1, and a name that no
            // other tool in this list uses.
            Assert.AreEqual(300, *(int*)((byte*)info + 4));
            Assert.AreEqual(i, ToolRegistry.TypeIndex(info));
            Assert.IsTrue(names.Add(ToolRegistry.Name(info)));
        }
    }

    [Test]
    public void EveryToolCreatesItsViewsBoundToItselfAndTheirDestroyFreesThem()
    {
        // Seven tools, each paired with the destroy routine for the views holder that its create
        // call makes.
        var tools = new (Func<IntPtr, IntPtr, IntPtr, int> Create, Action<IntPtr> Destroy)[]
        {
            ((s, c, t) => Module1.ThermometerToolCreateViews((CmxwThermometerTool*)s, (ImxwToolViewsContainer*)c, null, (IUnknown**)t), v => Module1.ThermometerToolViewsHolderDestroy((ari*)v)),
            ((s, c, t) => Module1.DesignerToolCreateViews((CmxwDesignerTool*)s, (ImxwToolViewsContainer*)c, null, (IUnknown**)t), v => Module1.DesignerToolViewsHolderDestroy((awe*)v)),
            ((s, c, t) => Module1.PropertiesToolCreateViews((CmxwPropertiesTool*)s, (ImxwToolViewsContainer*)c, null, (IUnknown**)t), v => Module1.PropertiesToolViewsHolderDestroy((aya*)v)),
            ((s, c, t) => Module1.InvokeCreateToolView((CmxwDataViewTool*)s, (ImxwToolViewsContainer*)c, null, (IUnknown**)t), v => Module1.Destroy((ahf*)v)),
            ((s, c, t) => Module1.CreateToolViews((CmxwTableTool*)s, (ImxwToolViewsContainer*)c, null, (IUnknown**)t), v => Module1.Destroy((beq*)v)),
            ((s, c, t) => Module1.ToolboxToolCreateViews((CmxwToolboxTool*)s, (ImxwToolViewsContainer*)c, null, (IUnknown**)t), v => Module1.ToolboxToolViewsHolderDestroy((ToolboxToolViewsHolder*)v)),
            ((s, c, t) => Module1.BaseEventViewerCreateViews((CmxwBaseEventViewer*)s, (ImxwToolViewsContainer*)c, null, (IUnknown**)t), v => Module1.EventViewerToolViewsHolderDestroy((EventViewerToolViewsHolder*)v)),
        };
        foreach (var tool in tools)
        {
            // self points 4 bytes into its block, as an interface pointer inside a tool object
            // would. The created views must hold the object start (self - 4) at +112 and +88, and
            // the container at +92.
            byte* self = Native.Alloc(64) + 4, container = Native.Alloc(8), slot = Native.Alloc(8);
            // Create returns 0 and writes the new holder into slot.
            Assert.AreEqual(0, tool.Create((IntPtr)self, (IntPtr)container, (IntPtr)slot));
            byte* views = *(byte**)slot;
            Assert.AreEqual((int)(self - 4), *(int*)(views + 112));
            Assert.AreEqual((int)(self - 4), *(int*)(views + 88));
            Assert.AreEqual((int)container, *(int*)(views + 92));
            tool.Destroy((IntPtr)views);
            // Destroy must free the holder block itself.
            Assert.IsTrue(Freed(views));
        }
    }

    [Test]
    public void ViewsReportTheirOwnCommandState()
    {
        // Five views, each paired as enabled query and checked query.
        var views = new (Func<IntPtr, IntPtr, int> Enabled, Func<IntPtr, IntPtr, int> Checked)[]
        {
            ((v, c) => Module1.ToolboxViewIsCommandEnabled((CmxwToolboxToolView*)v, (_mxCmdID*)c), (v, c) => Module1.ToolboxViewIsCommandChecked((CmxwToolboxToolView*)v, (_mxCmdID*)c)),
            ((v, c) => Module1.EventViewIsCommandEnabled((CmxwEventView*)v, (_mxCmdID*)c), (v, c) => Module1.EventViewIsCommandChecked((CmxwEventView*)v, (_mxCmdID*)c)),
            ((v, c) => Module1.PropertiesViewIsCommandEnabled((CmxwPropertiesToolView*)v, (_mxCmdID*)c), (v, c) => Module1.PropertiesViewIsCommandChecked((CmxwPropertiesToolView*)v, (_mxCmdID*)c)),
            ((v, c) => Module1.QueryCommand((CmxwBaseViewerView*)v, (_mxCmdID*)c), (v, c) => Module1.QueryCommandState((CmxwBaseViewerView*)v, (_mxCmdID*)c)),
            ((v, c) => Module1.QueryCommand((CmxwDataViewToolView*)v, (_mxCmdID*)c), (v, c) => Module1.QueryCommandState((CmxwDataViewToolView*)v, (_mxCmdID*)c)),
        };
        foreach (var view in views)
        {
            byte* v = Native.Alloc(16), other = Native.Alloc(16), cmd = Native.Alloc(16);
            // Command 7 is enabled but not checked on v, and command 8 is checked but not enabled.
            // Command 9 is set only on the other view, so v must report 0 and 0 for it, which
            // shows the state is kept per view.
            HostCommandState.Set(v, 7, true, false);
            HostCommandState.Set(v, 8, false, true);
            HostCommandState.Set(other, 9, true, true);
            // Pairs of (enabled, checked) for ids 7, 8 and 9. The value for id is read at (id - 7)
            // * 2; for example, id 8 reads expected[2] = 0 and expected[3] = 1.
            int[] expected = { 1, 0, 0, 1, 0, 0 };
            for (uint id = 7; id <= 9; id++)
            {
                *(uint*)cmd = id;
                Assert.AreEqual(expected[(id - 7) * 2], view.Enabled((IntPtr)v, (IntPtr)cmd), "enabled " + id);
                Assert.AreEqual(expected[(id - 7) * 2 + 1], view.Checked((IntPtr)v, (IntPtr)cmd), "checked " + id);
            }
        }
    }

    /// <summary>
    /// Ten message-map getters in a fixed order. Indices 0 to 7 are the ones whose cleanups are
    /// registered in RegisteredExitCleanupsFreeTheViewMessageMapsAtUnload.
    /// </summary>
    private static Func<IntPtr>[] MessageMapGetters()
    {
        return new Func<IntPtr>[]
        {
            () => (IntPtr)Module1.ThermometerViewGetMessageMap(null), () => (IntPtr)Module1.DesignerViewGetMessageMap(null), () => (IntPtr)Module1.PropertiesViewGetMessageMap(null),
            () => (IntPtr)Module1.GetMessageMap((CmxwBaseViewerView*)null), () => (IntPtr)Module1.GetMessageMap((CmxwDataViewToolView*)null),
            () => (IntPtr)Module1.ToolboxViewGetMessageMap(null), () => (IntPtr)Module1.EventViewGetMessageMap(null),
            () => (IntPtr)Module1.GetMessageMap((CmxwTableToolView*)null), () => (IntPtr)Module1.GetMessageMap((CmxwDataViewClosedDlg*)null),
            () => (IntPtr)Module1.SharedVariableBlockViewGetMessageMap(null),
        };
    }

    [Test]
    public void EachViewClassHasOneMessageMapOfItsOwn()
    {
        var maps = new HashSet<IntPtr>();
        foreach (var get in MessageMapGetters())
        {
            // The first call creates the map lazily, and the second must return the same pointer.
            byte* map = (byte*)get();
            Assert.AreEqual((IntPtr)map, get());
            Assert.IsTrue(maps.Add((IntPtr)map));
            // The word at +4 must point 8 bytes into the map, and the six words from +8 to +28
            // must be zero.
            Assert.AreEqual((int)(map + 8), *(int*)(map + 4));
            for (int i = 8; i < 32; i += 4)
                Assert.AreEqual(0, *(int*)(map + i));
        }
    }

    /// <summary>
    /// Puts Junk into the field first, so a passing check shows that init actually wrote the
    /// all-zero GUID rather than leaving an old zero.
    /// </summary>
    private static void ResetsToNull(ref _GUID field, Action init)
    {
        field = Junk;
        init();
        Assert.AreEqual(default(_GUID), field);
    }

    [Test]
    public void StaticInitializersSetTheirGuidsInterfaceIdsAndModel()
    {
        ResetsToNull(ref Module1.thermometerViewGuid, Module1.InitThermometerViewGuid);
        ResetsToNull(ref Module1.designerViewGuid, Module1.InitDesignerViewGuid);
        ResetsToNull(ref Module1.hhq, Module1.InitializeGuid1);
        ResetsToNull(ref Module1.ifg, Module1.InitializeGuid6);
        ResetsToNull(ref Module1.gtl, Module1.toy);
        ResetsToNull(ref Module1.g_CLSID_CmxwTableTool, Module1.ResetTableToolClsid);
        ResetsToNull(ref Module1.toolboxViewGuid, Module1.InitToolboxViewGuid);
        ResetsToNull(ref Module1.cgm, Module1.InitializeCgmGuid);

        // Saves lgh and mbn, because the checks below overwrite them and the statics outlive this
        // test.
        _GUID lgh = Module1.lgh, mbn = Module1.mbn;
        Module1.lgh = Junk;
        // InitThermometerToolGuid copies lgh into thermometerToolGuid, and wua copies mbn into
        // mao.
        Module1.InitThermometerToolGuid();
        Assert.AreEqual(Junk, Module1.thermometerToolGuid);
        Module1.mbn = Module1.MakeGuid(9, 9, 9, 9);
        Module1.wua();
        Assert.AreEqual(Module1.mbn, Module1.mao);
        // Restores both source GUIDs and their copies to the saved values.
        Module1.lgh = Module1.thermometerToolGuid = lgh;
        Module1.mbn = Module1.mao = mbn;

        // Twelve interface-id initializers. Each must set a nonzero id that differs from every
        // other id in this list.
        var ids = new HashSet<_GUID>();
        foreach (Func<_GUID> init in new Func<_GUID>[]
        {
            () => { Module1.InitThermometerViewIid(); return Module1.g_IID_CmxwThermometerToolView; }, () => { Module1.InitFloatingItemViewIid(); return Module1.g_IID_CmxwFloatingItemView; },
            () => { Module1.InitDropBlockPopupIid(); return Module1.g_IID_CmxwDropBlockPopup; }, () => { Module1.InitMainViewerIid(); return Module1.g_IID_CewbMainViewer; },
            () => { Module1.InitDesignerViewIid(); return Module1.g_IID_CmxwDesignerToolView; }, () => { Module1.InitPropertiesViewIid(); return Module1.g_IID_CmxwPropertiesToolView; },
            () => { Module1.InitializeStaticData1(); return Module1.g_IID_CmxwBaseViewerPopupMenu; }, () => { Module1.InitializeStaticData2(); return Module1.g_IID_CmxwBaseViewerView; },
            () => { Module1.InitializeStaticData3(); return Module1.g_IID_CmxwDataViewToolView; }, () => { Module1.InitToolboxViewIid(); return Module1.g_IID_CmxwToolboxToolView; },
            () => { Module1.InitEventViewIid(); return Module1.g_IID_CmxwEventView; }, () => { Module1.Initialize(); return Module1.g_IID_CmxwTableToolView; },
        })
        {
            _GUID id = init();
            Assert.AreNotEqual(default(_GUID), id);
            Assert.IsTrue(ids.Add(id));
        }

        // InitializeModel must store the host's model in g_model.
        Module1.InitializeModel();
        Assert.AreNotEqual(0, Module1.g_model);
        Assert.AreEqual(HostCalls.Model, Module1.g_model);
    }

    [Test]
    public void RegisteredExitCleanupsFreeTheViewMessageMapsAtUnload()
    {
        // Fetches the eight maps first, so that each one exists and its pointer can be checked as
        // freed after the unload.
        Func<IntPtr>[] get = MessageMapGetters();
        int[] withCleanup = { 0, 1, 2, 3, 4, 5, 6, 7 };
        var maps = new IntPtr[withCleanup.Length];
        for (int i = 0; i < withCleanup.Length; i++)
            maps[i] = get[withCleanup[i]]();
        // These register eight exit cleanups. The unload must free each of the eight maps and
        // reset each static map pointer to 0.
        Module1.RegisterThermometerViewMapCleanup();
        Module1.RegisterDesignerViewMapCleanup();
        Module1.RegisterPropertiesViewMapCleanup();
        Module1.RegisterCleanup3();
        Module1.RegisterCleanup5();
        Module1.RegisterToolboxViewMapCleanup();
        Module1.RegisterEventViewMapCleanup();
        Module1.RegisterTableToolViewDestructor();
        ModuleUninitializer._ModuleUninitializer.Unload();
        for (int i = 0; i < maps.Length; i++)
            Assert.IsTrue(Freed((void*)maps[i]), "map " + i);
        Assert.AreEqual(new[] { 0, 0, 0, 0, 0, 0, 0, 0 }, new[] { Module1.thermometerViewMap, Module1.designerViewMap,
            Module1.propertiesViewMap, Module1.baseViewerViewMap, Module1.dataViewViewMap, Module1.toolboxViewMap,
            Module1.eventViewMap, Module1.tableViewMap });
        // A view made after the unload gets a map again.
        Assert.AreNotEqual(IntPtr.Zero, get[0]());
    }

    // ---- viewer tool base and data view tool ----

    [Test]
    public void ViewerToolAddsListsDeletesRemovesClearsAndSimulatesItems()
    {
        // The host calls the item-list group (+4) with tool + 48, OnUpdate and GetNewTool with tool + 44, the rest with the tool.
        byte* tool = Native.Alloc(200);
        // t is the tool, and list is the interface at tool + 48 that the item-list calls take. The
        // values 0x1110 and 0x2220 are opaque item tokens that nothing dereferences.
        CmxwBaseViewerTool* t = (CmxwBaseViewerTool*)tool, list = (CmxwBaseViewerTool*)(tool + 48);
        int* items = (int*)Native.Alloc(8);
        items[0] = 0x1110;
        items[1] = 0x2220;
        // The helper at tool + 52 records what the tool shows, deletes and simulates.
        ViewerHelperItems shown = ViewerHelperItems.Of(tool + 52);
        // CanAddEData is true before the item is listed and false afterwards, so the same item is
        // not added twice.
        Assert.IsTrue(Module1.CanAddEData(t, (ImxwEData*)0x1110));
        Assert.AreEqual(0, Module1.AddIUnknownItems(list, (IUnknown**)items, 2, 5, 6));
        Assert.AreEqual(new[] { 0x1110, 0x2220 }, shown.Items);
        Assert.IsFalse(Module1.CanAddEData(t, (ImxwEData*)0x1110));
        ImxwEData** children;
        uint count;
        // Returns the two listed items, with 0x2220 second.
        Module1.GetEDataChildren(list, 1, 0, &children, &count);
        Assert.AreEqual(2u, count);
        Assert.AreEqual(0x2220, ((int*)children)[1]);

        // Deleting the first item removes it from Items and records it in Deleted. RemoveEData
        // then drops the second item.
        Module1.DeleteFromDisplay(list, (ImxwEData**)items, 1);
        Assert.AreEqual(new[] { 0x2220 }, shown.Items);
        Assert.AreEqual(new[] { 0x1110 }, shown.Deleted);
        Module1.RemoveEData(list, (ImxwEData**)(items + 1), 1);
        Assert.IsEmpty(shown.Items);
        // Lists both items again, so that Clear has two items to empty.
        Module1.AddIUnknownItems(list, (IUnknown**)items, 2, 0, 0);
        Module1.Clear(list);
        Assert.IsEmpty(shown.Items);

        // Simulation records the items in the order given.
        Module1.SimulateDisplayItems(t, (ImxwEData**)items, 2);
        Assert.AreEqual(new[] { 0x1110, 0x2220 }, shown.Simulated);
        // A vector whose first and last words span both items.
        byte* vector = Native.Alloc(12);
        *(int*)vector = (int)items;
        *(int*)(vector + 4) = (int)(items + 2);
        // IsValidEDataObject returns 1 for the two nonzero entries and 0 once the second entry is
        // set to 0.
        Assert.AreEqual(1, Module1.IsValidEDataObject(t, (std.dz*)vector, 0, 0));
        items[1] = 0;
        Assert.AreEqual(0, Module1.IsValidEDataObject(t, (std.dz*)vector, 0, 0));
    }

    [Test]
    public void ViewerToolKeepsItsStateBytesAndView()
    {
        byte* tool = Native.Alloc(200), view = Native.Alloc(8);
        // The word at +160 is the state holder, set up by __InitMap. GetState returns null until
        // SetState runs, and each later SetState replaces the stored array.
        Module1.__InitMap((aep*)(tool + 160));
        Assert.IsNull(Module1.GetState((CmxwBaseViewerTool*)tool));
        byte[] first = { 1, 2 }, second = { 3 };
        Module1.SetState((CmxwBaseViewerTool*)tool, first);
        Assert.AreSame(first, Module1.GetState((CmxwBaseViewerTool*)tool));
        Module1.SetState((CmxwBaseViewerTool*)tool, second);
        Assert.AreSame(second, Module1.GetState((CmxwBaseViewerTool*)tool));
        // __RemoveMap releases the holder and zeroes its word.
        Module1.__RemoveMap((aep*)(tool + 160));
        Assert.AreEqual(0, *(int*)(tool + 160));
        // AttachView stores the view at +164. OnUpdate, called through tool + 44, then forwards
        // the (view, hint) pair to the host and leaves the hint with the helper at +52.
        Module1.AttachView((CmxwBaseViewerTool*)tool, (CmxwBaseViewerView*)view);
        Assert.AreEqual((int)view, *(int*)(tool + 164));
        Module1.OnUpdate((CmxwBaseViewerTool*)(tool + 44), (ImxwUpdateHint*)0x4440);
        Assert.AreEqual(((long)view, 0x4440L), HostCalls.ViewerToolUpdates[HostCalls.ViewerToolUpdates.Count - 1]);
        Assert.AreEqual(0x4440, ViewerHelperItems.Of(tool + 52).LastHint);
    }

    [Test]
    public void ClosedDialogOkKeepsTheCheckAndEndsTheDialog()
    {
        // The dialog keeps the check-box value in the int at +168.
        byte* dialog = Native.Alloc(172), dx = Native.Alloc(8);
        MfcWindowState.SetCheck(dialog, 1101, 1);
        // OnOK reads control 1101 into +168 and ends the dialog with result 1.
        Module1.OnOK((CmxwDataViewClosedDlg*)dialog);
        Assert.AreEqual(1, *(int*)(dialog + 168));
        Assert.AreEqual(1, MfcWindowState.Of(dialog).EndResult);
        *(int*)(dialog + 168) = 0;
        *(int*)(dx + 4) = (int)dialog;
        Module1.DoDataExchange((CmxwDataViewClosedDlg*)dialog, (CDataExchange*)dx);
        Assert.AreEqual(0, MfcWindowState.GetCheck(dialog, 1101));
    }

    [Test]
    public void FillSolidRectFillsInTheColourAndKeepsTheBackground()
    {
        // The device context keeps its handle at +4. The rectangle is left, top, right and bottom.
        byte* dc = Native.Alloc(8);
        int* rect = (int*)Native.Alloc(16);
        int hdc = 0x7A10;
        *(int*)(dc + 4) = hdc;
        rect[0] = 1; rect[1] = 2; rect[2] = 30; rect[3] = 40;
        Module1.SetBkColor(hdc, 0x123456);
        // The fill must use the given colour over the exact rectangle and leave the background
        // colour set before the call (0x123456) in place afterwards.
        Module1.FillSolidRect((CniDC*)dc, (CniRect*)rect, 0xFF00);
        Module1.OpaqueFill fill = Module1.DeviceContext(hdc).Fills[Module1.DeviceContext(hdc).Fills.Count - 1];
        Assert.AreEqual(new[] { 1, 2, 30, 40 }, new[] { fill.Left, fill.Top, fill.Right, fill.Bottom });
        Assert.AreEqual(0xFF00u, fill.Color);
        Assert.AreEqual(0x123456u, Module1.GetBkColor(hdc));
    }

    [Test]
    public void ViewerToolCommandQueriesAndDataViewNewTool()
    {
        // The item-list interface is at tool + 48 and the helper list is at tool + 52.
        byte* tool = Native.Alloc(200);
        CmxwBaseViewerTool* list = (CmxwBaseViewerTool*)(tool + 48);
        // CanClear reports 1 with an empty list and 0 once the helper lists an item. CanCut and
        // CanCopy report 0, while CanAutoSize and CanReset report 1.
        Assert.AreEqual(1, Module1.CanClear(list));
        ViewerHelperItems.Of(tool + 52).Items.Add(0x3330);
        Assert.AreEqual(0, Module1.CanClear(list));
        Assert.AreEqual(0, Module1.CanCut(list));
        Assert.AreEqual(0, Module1.CanCopy(list));
        Assert.AreEqual(1, Module1.CanAutoSize((CmxwBaseViewerTool*)tool));
        Assert.AreEqual(1, Module1.CanReset((CmxwBaseViewerTool*)tool));

        _GUID type = Junk;
        ImxwETool* made;
        // Called through tool + 44, GetNewTool must pass the tool's start and the type converted
        // by FromGUID to the host, then return the host's new tool in made.
        Assert.AreEqual(0, Module1.GetNewTool((CmxwDataViewTool*)(tool + 44), type, &made));
        var last = HostCalls.NewTools[HostCalls.NewTools.Count - 1];
        Assert.AreEqual((long)tool, last.Tool);
        Assert.AreEqual(Module1.FromGUID(&type), last.Type);
        Assert.AreEqual(last.NewTool, (int)made);
    }

    // ---- module lifetime ----

    [Test]
    public void EnterAttachesTheModuleAndTheExitFunctionDetachesIt()
    {
        // The record holds a DLL flag at +0 and the instance handle at +4. enter sets the flag to
        // 1, stores the handle, and attaches the module.
        byte* post = Native.Alloc(8);
        Module1.enter((PostDllMain*)post);
        Assert.AreEqual(1, *(int*)post);
        Assert.AreEqual(MfcModuleState.InstanceHandle, *(int*)(post + 4));
        Assert.IsTrue(MfcModuleState.Attached);
        Assert.AreEqual(MfcModuleState.InstanceHandle, MfcModuleState.AttachedInstance);
        Module1._CallExitFunction((PostDllMain*)post);
        Assert.IsFalse(MfcModuleState.Attached);
        // A record of a module that is not a DLL detaches nothing.
        Module1.enter((PostDllMain*)post);
        *(int*)post = 0;
        Module1._CallExitFunction((PostDllMain*)post);
        Assert.IsTrue(MfcModuleState.Attached);
        *(int*)post = 1;
        Module1._CallExitFunction((PostDllMain*)post);
        Module1.enter((PostRawDllMain*)post);
        Assert.IsTrue(MfcModuleState.RawAttached);
    }

    [Test]
    public void ExitQueueRunsLastRegisteredFirstAndOnce()
    {
        // Unload runs the cleanups in reverse order of registration. The later handler sees the
        // raw attachment; then what RegisterDestructorsInOrder queued clears it before the first
        // handler runs.
        var order = new List<string>();
        Module1.AddModuleCleanupHandler((s, e) => order.Add("first raw " + MfcModuleState.RawAttached));
        Module1.RegisterDestructorsInOrder();
        Assert.IsTrue(MfcModuleState.RawAttached);
        Module1.AddModuleCleanupHandler((s, e) => order.Add("last raw " + MfcModuleState.RawAttached));
        ModuleUninitializer._ModuleUninitializer.Unload();
        Assert.AreEqual(new[] { "last raw True", "first raw False" }, order);
        // Run cleanups are dropped, so a second unload adds nothing to order.
        ModuleUninitializer._ModuleUninitializer.Unload();
        Assert.AreEqual(2, order.Count);
    }

    [Test]
    public void LoadFailuresThrowModuleLoadExceptions()
    {
        // HandleException must throw a ModuleLoadExceptionHandlerException carrying both
        // exceptions. ThrowModuleLoadException keeps its message and, when given, its inner
        // exception.
        var inner = new InvalidOperationException("inner");
        var nested = new ArgumentException("nested");
        var handler = Assert.Throws<ModuleLoadExceptionHandlerException>(() => Module1.HandleException(inner, nested));
        Assert.AreSame(inner, handler.InnerException);
        Assert.AreSame(nested, handler.NestedException);
        Assert.AreEqual("no app", Assert.Throws<ModuleLoadException>(() => Module1.ThrowModuleLoadException("no app")).Message);
        Assert.AreSame(inner, Assert.Throws<ModuleLoadException>(() => Module1.ThrowModuleLoadException("x", inner)).InnerException);
    }

    [Test]
    public void FinalizeDestroyAppAndDebugReportsReachTheHost()
    {
        // Takes the counters as baselines, because they are shared statics that other tests also
        // move.
        int uninitialized = DotNetCSHelpers.UninitializeCount, shutdowns = HostCalls.UIShutdowns;
        HostCalls.NetUIManager = 0x4440;
        // mxwFinalize uninitializes the helpers once, clears the host's UI manager, and shuts the
        // UI down once.
        Module1.mxwFinalize();
        Assert.AreEqual(uninitialized + 1, DotNetCSHelpers.UninitializeCount);
        Assert.AreEqual(0, HostCalls.NetUIManager);
        Assert.AreEqual(shutdowns + 1, HostCalls.UIShutdowns);

        byte* app = Native.Alloc(200);
        Module1.DestroyPluginsApp((CmxwDotNetPluginsApp*)app);
        Assert.Contains((long)app, MfcModuleState.DestroyedApps);

        // Each report is logged as its kind, level, file(line) and function, followed by the
        // expression for asserts and then the message.
        char* file = Native.Text("f.cpp"), func = Native.Text("Fn"), msg = Native.Text("m"), expr = Native.Text("x>0");
        int n = HostCalls.DebugLog.Count;
        Module1.mxwDisplayDebugMsg(1, file, 10, func, msg);
        Module1.mxwDisplayDebugFail(2, file, 11, func, msg);
        Module1.mxwDisplayDebugAssert(3, expr, file, 12, func, msg);
        Assert.AreEqual(new[] { "Msg 1 f.cpp(10) Fn: m", "Fail 2 f.cpp(11) Fn: m", "Assert 3 f.cpp(12) Fn: x>0: m" },
            HostCalls.DebugLog.GetRange(n, 3));
    }

    [Test]
    public void RestartFlagsAreTheMaskedBitsOfTheApp()
    {
        // The restart flags word is at 0xac. Each query returns the flags masked with its own bit.
        // For example, 0x15 = 0x10 | 0x4 | 0x1 gives 1, 4 and 0x10 and zero for the other three
        // queries.
        byte* app = Native.Alloc(0xb0);
        *(int*)(app + 0xac) = 0x15;
        var a = (CWinApp*)app;
        Assert.AreEqual(new[] { 1, 0, 4, 0, 0x10, 0 }, new[] { Module1.SupportsRestartManager(a), Module1.SupportsApplicationRecovery(a),
            Module1.SupportsAutosaveAtRestart(a), Module1.SupportsAutosaveAtInterval(a), Module1.ReopenPreviousFilesAtRestart(a),
            Module1.RestoreAutosavedFilesAtRestart(a) });
        *(int*)(app + 0xac) = 0x2A;
        // 0x2A sets exactly the other three bits, 2, 8 and 0x20.
        Assert.AreEqual(new[] { 0, 2, 0, 8, 0, 0x20 }, new[] { Module1.SupportsRestartManager(a), Module1.SupportsApplicationRecovery(a),
            Module1.SupportsAutosaveAtRestart(a), Module1.SupportsAutosaveAtInterval(a), Module1.ReopenPreviousFilesAtRestart(a),
            Module1.RestoreAutosavedFilesAtRestart(a) });
        // These three report fixed values: restart flags 0, a null recovery parameter, and a ping
        // interval of 5000.
        Assert.AreEqual(0u, Module1.GetApplicationRestartFlags(a));
        Assert.IsTrue(Module1.GetApplicationRecoveryParameter(a) == null);
        Assert.AreEqual(5000u, Module1.GetApplicationRecoveryPingInterval(a));
    }

    // ---- managed objects held by native code ----

    [Test]
    public void UIManagerGetsOneDelegateProxyHeldInItsMap()
    {
        // The map's GCHandle slot is the word at +4. Alloc makes that handle, the first lookup
        // creates the proxy in it, and the second lookup must return the same object.
        byte* map = Native.Alloc(8), manager = Native.Alloc(16);
        Module1.Alloc((rc*)(map + 4));
        var proxy = Module1.GetUIManagerDelegateProxy((D.qy*)map, (CmxwDotNetUIManager*)manager);
        Assert.IsNotNull(proxy);
        Assert.AreSame(proxy, Module1.GetUIManagerDelegateProxy((D.qy*)map, (CmxwDotNetUIManager*)manager));
        Assert.AreSame(proxy, GCHandle.FromIntPtr((IntPtr)(*(int*)(map + 4))).Target);
        // Free releases the handle and zeroes the slot.
        Module1.Free((rc*)(map + 4));
        Assert.AreEqual(0, *(int*)(map + 4));
    }

    [Test]
    public void EveryLazyDelegateProxyIsMadeOncePerObject()
    {
        // Nine proxy kinds, each paired as its slot allocator and its lookup.
        var proxies = new (Action<IntPtr> Alloc, Func<IntPtr, IntPtr, object> Get)[]
        {
            (s => Module1.DesignerViewProxyAlloc((awc*)s), (m, t) => Module1.GetDesignerViewDelegateProxy((D.awb*)m, (CmxwDesignerToolView*)t)),
            (s => Module1.PropertiesToolProxyAlloc((rd*)s), (m, t) => Module1.GetPropertiesToolDelegateProxy((D.qz*)m, (CmxwPropertiesTool*)t)),
            (s => Module1.Alloc((ny*)s), (m, t) => Module1.GetOptionsDlgDelegateProxy((D.ns*)m, (CmxwOptionsDlg*)t)),
            (s => Module1.__InitMap((abs*)s), (m, t) => Module1.__Request((D.abl*)m, (CSharedVariableBlockView*)t)),
            (s => Module1.__InitMap((aea*)s), (m, t) => Module1.__Request((D.adn*)m, (CmxwBaseViewerView*)t)),
            (s => Module1.__InitMap((re*)s), (m, t) => Module1.__Request((D.ra*)m, (CmxwDataViewTool*)t)),
            (s => Module1.ToolboxProxyAlloc((ToolboxProxyRoot*)s), (m, t) => Module1.GetToolboxDelegateProxy((ToolboxDelegateMap*)m, (CmxwToolboxToolView*)t)),
            (s => Module1.EventProxyAlloc((EventProxyRoot*)s), (m, t) => Module1.GetEventViewDelegateProxy((EventDelegateMap*)m, (CmxwEventView*)t)),
            (s => Module1.Alloc((aao*)s), (m, t) => Module1._GetDelegate((D.aan*)m, (CmxwTableToolView*)t)),
        };
        foreach (var p in proxies)
        {
            // Two maps share one target. Distinct proxies from them show that the proxy lives in
            // the map's slot, not on the target object.
            byte* map = Native.Alloc(8), other = Native.Alloc(8), target = Native.Alloc(16);
            p.Alloc((IntPtr)(map + 4));
            p.Alloc((IntPtr)(other + 4));
            object proxy = p.Get((IntPtr)map, (IntPtr)target);
            Assert.IsNotNull(proxy);
            Assert.AreSame(proxy, p.Get((IntPtr)map, (IntPtr)target));
            Assert.AreSame(proxy, GCHandle.FromIntPtr((IntPtr)(*(int*)(map + 4))).Target);
            Assert.AreNotSame(proxy, p.Get((IntPtr)other, (IntPtr)target));
        }
    }

    [Test]
    public void HandleSlotsAllocSetGetFreeAndCopy()
    {
        // Four handle slots live at +0, +4, +8 and +12 of s.
        byte* s = Native.Alloc(32);
        var manager = new CmxwDotNetUIManager.delegate_proxy_type(null);
        Module1.Alloc((rc*)s);
        Assert.AreNotEqual(0, *(int*)s);
        // A newly allocated handle slot holds null until Set stores an object.
        Assert.IsNull(Module1.GetValue((rc*)s));
        Module1.Set((rc*)s, manager);
        Assert.AreSame(manager, Module1.Get((rc*)s));
        Module1.Free((rc*)s);
        Assert.AreEqual(0, *(int*)s);

        var subscriber = new NetworkVariableBufferedSubscriber<object>("//host/v");
        Module1.Alloc((abp*)(s + 4));
        Module1.Set((abp*)(s + 4), subscriber);
        // The two-argument Alloc makes a second handle to the same subscriber. Freeing the source
        // therefore zeroes only its own slot, and the copy still resolves.
        Module1.Alloc((abp*)(s + 8), (abp*)(s + 4));
        Assert.AreNotEqual(*(int*)(s + 4), *(int*)(s + 8));
        Module1.Free((abp*)(s + 4));
        Assert.AreEqual(0, *(int*)(s + 4));
        Assert.AreSame(subscriber, Module1.Get((abp*)(s + 8)));
        Module1.Free((abp*)(s + 8));

        var list = new List<SharedVarInfo>();
        Module1.Alloc((bgt*)(s + 12));
        Assert.IsNull(Module1.Get((bgt*)(s + 12)));
        Module1.Set((bgt*)(s + 12), list);
        Assert.AreSame(list, Module1.GetValue((bgt*)(s + 12)));
        Module1.Free((bgt*)(s + 12));
        Assert.AreEqual(0, *(int*)(s + 12));

        byte* info = Native.Alloc(8);
        *(int*)info = 5;
        // Initializing the creation info overwrites the 5 at +0 with 0 and puts a handle with a
        // null target at +4. Releasing it zeroes +4.
        Module1.InitializeControlCreationInfo((Microsoft.VisualC.MFC.CControlCreationInfoEx*)info);
        Assert.AreEqual(0, *(int*)info);
        Assert.IsNull(GCHandle.FromIntPtr((IntPtr)(*(int*)(info + 4))).Target);
        Module1.ReleaseControlCreationInfo((Microsoft.VisualC.MFC.CControlCreationInfoEx*)info);
        Assert.AreEqual(0, *(int*)(info + 4));
    }

    // ---- floating item view ----

    [Test]
    public void FloatingItemViewReportsItsRectangleAndViewType()
    {
        int* view = (int*)Native.Alloc(24);
        // The view words 1 to 4 are 30, 40, 10 and 100. From them, GetBounds must report x 30, y
        // 40, cx 20 and cy 60, and return 0.
        view[1] = 30; view[2] = 40; view[3] = 10; view[4] = 100;
        int x, y, cx, cy;
        Assert.AreEqual(0, Module1.FloatingItemViewGetBounds((CmxwFloatingItemView*)view, &x, &y, &cx, &cy));
        Assert.AreEqual(new[] { 30, 40, 20, 60 }, new[] { x, y, cx, cy });
        int type = 0;
        // GetViewType returns 0 and writes 512.
        Assert.AreEqual(0, Module1.FloatingItemViewGetViewType((CmxwFloatingItemView*)view, (__MIDL___MIDL_itf_MxProviderInterface_0000_0000_0009*)&type));
        Assert.AreEqual(512, type);
    }
}

// Stand-in for the host program's native plug-in framework as the module calls it: the base
// classes its tools and views derive from (CmxwTool, CmxwToolViews, CmxItemUITearoff,
// CewbSharedViewerHelper, CmxwBlock, CmxwBaseBlockViews) and the host calls it makes (debug
// reports, UI manager, go to item, command refresh, model, task handles, new tools, viewers).
// The host's objects are native pointers; what the framework keeps for them is held here by
// address, so the module's calls run and tests can read what the host was told.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>What the host keeps for one native object, found by the object's address.</summary>
internal class ByAddress<T> where T : ByAddress<T>, new()
{
    internal static readonly Dictionary<long, T> All = new Dictionary<long, T>();

    internal static unsafe T Of(void* address)
    {
        T state;
        if (!All.TryGetValue((long)(nint)address, out state))
        {
            state = new T();
            All[(long)(nint)address] = state;
        }
        return state;
    }
}

/// <summary>The base state of one tool (CmxwTool), by address: active, and the last load options.</summary>
internal sealed class HostToolState : ByAddress<HostToolState>
{
    internal bool Active;
    internal int LoadOptions;
}

/// <summary>
/// One IniStream, CmxwInStream or CmxwOutStream, by address: the values written to it in order,
/// and how far reading has gone.
/// </summary>
internal sealed class HostStream : ByAddress<HostStream>
{
    internal readonly List<int> Values = new List<int>();
    internal int ReadPosition;

    internal bool TryRead(out int value)
    {
        if (ReadPosition < Values.Count)
        {
            value = Values[ReadPosition++];
            return true;
        }
        value = 0;
        return false;
    }
}

/// <summary>
/// The enabled and checked state of commands per tearoff (a view), as the host sets them. The
/// command id is the 32-bit number at +0 of the _mxCmdID record.
/// </summary>
internal static class HostCommandState
{
    internal static readonly Dictionary<(long, uint), bool> Enabled = new Dictionary<(long, uint), bool>();
    internal static readonly Dictionary<(long, uint), bool> Checked = new Dictionary<(long, uint), bool>();

    internal static unsafe void Set(void* tearoff, uint cmd, bool enabled, bool isChecked)
    {
        Enabled[((long)(nint)tearoff, cmd)] = enabled;
        Checked[((long)(nint)tearoff, cmd)] = isChecked;
    }
}

/// <summary>
/// What one CewbSharedViewerHelper (by address) holds: the data items it displays, the items
/// deleted from display, the items of the last simulation, the last update hint and drop point.
/// </summary>
internal sealed class ViewerHelperItems : ByAddress<ViewerHelperItems>
{
    internal readonly List<int> Items = new List<int>();
    internal readonly List<int> Deleted = new List<int>();
    internal readonly List<int> Simulated = new List<int>();
    internal bool AcceptsItems = true;
    internal int UpdateCount;
    internal int LastHint;
    internal int StorageRefs;
    internal int LastX, LastY;
}

/// <summary>A block's base state (CmxwBlock), by address.</summary>
internal sealed class HostBlockState : ByAddress<HostBlockState>
{
    internal bool Initialized;
    internal int LoadedFrom;
    internal readonly List<int> Loaded = new List<int>();
}

/// <summary>A block views object's base state (CmxwBaseBlockViews), by address.</summary>
internal sealed class HostBlockViewsState : ByAddress<HostBlockViewsState>
{
    internal int ParametersWindowDestroyed;
    internal int PreviewWindowDestroyed;
}

/// <summary>What the module told the host through its calls.</summary>
internal static class HostCalls
{
    internal static readonly List<string> DebugLog = new List<string>();
    internal static int NetUIManager;
    internal static int UIShutdowns;
    internal static readonly List<(int Target, int Id)> GoToItems = new List<(int, int)>();
    internal static readonly List<(int Target, uint Id, int Block)> SendToAddBlock = new List<(int, uint, int)>();
    internal static readonly List<(long Viewer, uint Command)> UpdatedCommands = new List<(long, uint)>();
    internal static readonly List<long> NiimCleaned = new List<long>();
    internal static readonly List<int> ReleasedContexts = new List<int>();
    internal static readonly List<long> BlockConfigurationChanges = new List<long>();
    internal static readonly List<long> OptionsApplied = new List<long>();
    internal static readonly Dictionary<long, long> TaskHandles = new Dictionary<long, long>();
    internal static long NextTaskHandle = 1;
    internal static int Model;
    internal static readonly List<(long Tool, Guid Type, int NewTool)> NewTools = new List<(long, Guid, int)>();
    internal static readonly List<(long View, long Hint)> ViewerToolUpdates = new List<(long, long)>();
    internal static readonly Dictionary<long, int> ViewIdles = new Dictionary<long, int>();
    internal static readonly Dictionary<long, int> ViewReasons = new Dictionary<long, int>();
    internal static readonly Dictionary<long, int> ViewApplies = new Dictionary<long, int>();

    internal static unsafe string Text(char* s)
    {
        return s == null ? string.Empty : new string(s);
    }

    /// <summary>Low-region block of a size, zeroed.</summary>
    internal static unsafe byte* AllocZeroed(uint size)
    {
        byte* p = (byte*)Module1.CoTaskMemAlloc(size);
        for (uint i = 0; i < size; i++)
        {
            p[i] = 0;
        }
        return p;
    }

    internal static void Count(Dictionary<long, int> counts, long key)
    {
        int n;
        counts.TryGetValue(key, out n);
        counts[key] = n + 1;
    }
}

internal partial class Module1
{
    // ---- CmxwTool ----

    internal static unsafe int ToolActivate(CmxwTool* tool)
    {
        HostToolState.Of(tool).Active = true;
        return 0;
    }

    internal static unsafe int ToolDeactivate(CmxwTool* tool)
    {
        HostToolState.Of(tool).Active = false;
        return 0;
    }

    /// <summary>Load: the tool's active flag is read back from the storage, when it holds one.</summary>
    internal static unsafe int ToolLoad(CmxwTool* tool, IniStream* storage)
    {
        int value;
        if (HostStream.Of(storage).TryRead(out value))
        {
            HostToolState.Of(tool).Active = value != 0;
        }
        return 0;
    }

    /// <summary>Save: the tool's active flag is written to the storage.</summary>
    internal static unsafe int ToolSave(CmxwTool* tool, IniStream* storage)
    {
        HostStream.Of(storage).Values.Add(HostToolState.Of(tool).Active ? 1 : 0);
        return 0;
    }

    /// <summary>Load with options: the options are kept, then the load runs as ToolLoad's.</summary>
    internal static unsafe int ToolLoadWithOptions(CmxwTool* tool, IniStream* storage, __MIDL___MIDL_itf_PluginInterface_0000_0000_0003 options)
    {
        HostToolState.Of(tool).LoadOptions = (int)options;
        return ToolLoad(tool, storage);
    }

    /// <summary>Read from an archive stream: as ToolLoad.</summary>
    internal static unsafe int ToolReadFrom(CmxwTool* tool, CmxwInStream* ar)
    {
        return ToolLoad(tool, (IniStream*)ar);
    }

    /// <summary>Write to an archive stream: as ToolSave.</summary>
    internal static unsafe int ToolWriteTo(CmxwTool* tool, CmxwOutStream* ar)
    {
        return ToolSave(tool, (IniStream*)ar);
    }

    // ---- CmxwToolViews ----

    /// <summary>
    /// The views record their tool at +88 and their container at +92. The module's own views
    /// fields start at +96 (the initializers reset +96 and +116, the create calls set +112 to
    /// the tool), so the base part ends there; its last two words hold these.
    /// </summary>
    internal static unsafe void InitToolViews(CmxwToolViews* views, CmxwTool* tool, ImxwToolViewsContainer* container)
    {
        *(int*)((byte*)views + 88) = (int)tool;
        *(int*)((byte*)views + 92) = (int)container;
    }

    // ---- CmxItemUITearoff ----

    internal static unsafe int ItemIsCommandEnabled(CmxItemUITearoff* tearoff, _mxCmdID* cmd)
    {
        bool enabled;
        return HostCommandState.Enabled.TryGetValue(((long)(nint)tearoff, *(uint*)cmd), out enabled) && enabled ? 1 : 0;
    }

    internal static unsafe int ItemIsCommandChecked(CmxItemUITearoff* tearoff, _mxCmdID* cmd)
    {
        bool isChecked;
        return HostCommandState.Checked.TryGetValue(((long)(nint)tearoff, *(uint*)cmd), out isChecked) && isChecked ? 1 : 0;
    }

    /// <summary>Destructor: the tearoff's command states go.</summary>
    internal static unsafe void ItemUITearoffDestroy(CmxItemUITearoff* tearoff)
    {
        long key = (long)(nint)tearoff;
        foreach ((long, uint) k in new List<(long, uint)>(HostCommandState.Enabled.Keys))
        {
            if (k.Item1 == key) HostCommandState.Enabled.Remove(k);
        }
        foreach ((long, uint) k in new List<(long, uint)>(HostCommandState.Checked.Keys))
        {
            if (k.Item1 == key) HostCommandState.Checked.Remove(k);
        }
    }

    // ---- CewbSharedViewerHelper ----

    /// <summary>Update: the hint is recorded.</summary>
    internal static unsafe void ViewerHelperOnUpdate(CewbSharedViewerHelper* helper, ImxwUpdateHint* hint)
    {
        ViewerHelperItems state = ViewerHelperItems.Of(helper);
        state.UpdateCount++;
        state.LastHint = (int)hint;
    }

    /// <summary>
    /// Children: a CoTaskMem array of the items (the caller frees it) and its count. Item arrays
    /// here, given or returned, hold 32-bit pointers, as the module's native layouts do.
    /// </summary>
    internal static unsafe int ViewerHelperGetEDataChildren(CewbSharedViewerHelper* helper, int recursive, int includeGroups, ImxwEData*** data, uint* count)
    {
        List<int> items = ViewerHelperItems.Of(helper).Items;
        int* array = null;
        if (items.Count != 0)
        {
            array = (int*)CoTaskMemAlloc((uint)(items.Count * 4));
            for (int i = 0; i < items.Count; i++)
            {
                array[i] = items[i];
            }
        }
        *data = (ImxwEData**)array;
        *count = (uint)items.Count;
        return 0;
    }

    /// <summary>Remove: the items leave the helper.</summary>
    internal static unsafe int ViewerHelperRemoveEData(CewbSharedViewerHelper* helper, ImxwEData** data, uint count)
    {
        List<int> items = ViewerHelperItems.Of(helper).Items;
        for (uint i = 0; i < count; i++)
        {
            items.Remove(((int*)data)[i]);
        }
        return 0;
    }

    /// <summary>Set: the helper's items become the elements of the vector (first +0, last +4).</summary>
    internal static unsafe bool ViewerHelperSetEDataObject(CewbSharedViewerHelper* helper, std.dz* data, std.dz* unusedData, int flags)
    {
        List<int> items = ViewerHelperItems.Of(helper).Items;
        items.Clear();
        for (int* p = (int*)*(int*)data; p != (int*)*(int*)((byte*)data + 4); p++)
        {
            items.Add(*p);
        }
        return true;
    }

    /// <summary>Delete from display: the items leave the display and are kept as deleted.</summary>
    internal static unsafe int ViewerHelperDeleteFromDisplay(CewbSharedViewerHelper* helper, ImxwEData** data, uint count)
    {
        ViewerHelperItems state = ViewerHelperItems.Of(helper);
        for (uint i = 0; i < count; i++)
        {
            int item = ((int*)data)[i];
            if (state.Items.Remove(item))
            {
                state.Deleted.Add(item);
            }
        }
        return 0;
    }

    internal static unsafe int ViewerHelperClear(CewbSharedViewerHelper* helper)
    {
        ViewerHelperItems.Of(helper).Items.Clear();
        return 0;
    }

    /// <summary>Add: each new item is appended; the drop point is kept.</summary>
    internal static unsafe int ViewerHelperAddIUnknownItems(CewbSharedViewerHelper* helper, IUnknown** items, uint count, int x, int y)
    {
        ViewerHelperItems state = ViewerHelperItems.Of(helper);
        for (uint i = 0; i < count; i++)
        {
            int item = ((int*)items)[i];
            if (item != 0 && !state.Items.Contains(item))
            {
                state.Items.Add(item);
            }
        }
        state.LastX = x;
        state.LastY = y;
        return 0;
    }

    /// <summary>Export string: a BSTR with one line per item, its address in hex.</summary>
    internal static unsafe int ViewerHelperGetIndirectDataEx(CewbSharedViewerHelper* helper, char** exportStr)
    {
        List<int> items = ViewerHelperItems.Of(helper).Items;
        string[] lines = new string[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            lines[i] = items[i].ToString("X8");
        }
        fixed (char* text = string.Join("\n", lines))
        {
            *exportStr = SysAllocString(text);
        }
        return 0;
    }

    /// <summary>Whether the helper takes items to display (the host sets AcceptsItems).</summary>
    internal static unsafe bool ViewerHelperCanAddToDisplay(CewbSharedViewerHelper* helper)
    {
        return ViewerHelperItems.Of(helper).AcceptsItems;
    }

    /// <summary>An item can be added when it is not null and not held yet.</summary>
    internal static unsafe bool ViewerHelperCanAddEData(CewbSharedViewerHelper* helper, ImxwEData* data)
    {
        return data != null && !ViewerHelperItems.Of(helper).Items.Contains((int)data);
    }

    /// <summary>The display storage is referenced once more.</summary>
    internal static unsafe void ViewerHelperGetDisplayStorageRef(CewbSharedViewerHelper* helper)
    {
        ViewerHelperItems.Of(helper).StorageRefs++;
    }

    /// <summary>Clear state: there is something to clear.</summary>
    internal static unsafe bool ViewerHelperCanClear(CewbSharedViewerHelper* helper)
    {
        return ViewerHelperItems.Of(helper).Items.Count != 0;
    }

    /// <summary>Valid: the vector holds items and none is null.</summary>
    internal static unsafe bool ViewerHelperIsValidEDataObject(CewbSharedViewerHelper* helper, std.dz* data, int x, int y)
    {
        int* first = (int*)*(int*)data;
        int* last = (int*)*(int*)((byte*)data + 4);
        if (first == last)
        {
            return false;
        }
        for (int* p = first; p != last; p++)
        {
            if (*p == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Cut state: there is something to cut.</summary>
    internal static unsafe bool ViewerHelperCanCut(CewbSharedViewerHelper* helper)
    {
        return ViewerHelperItems.Of(helper).Items.Count != 0;
    }

    /// <summary>Copy state: there is something to copy.</summary>
    internal static unsafe bool ViewerHelperCanCopy(CewbSharedViewerHelper* helper)
    {
        return ViewerHelperItems.Of(helper).Items.Count != 0;
    }

    /// <summary>Simulate: the items shown for a simulation replace the last ones.</summary>
    internal static unsafe void ViewerHelperSimulateDisplayItems(CewbSharedViewerHelper* helper, ImxwEData** data, uint count)
    {
        List<int> simulated = ViewerHelperItems.Of(helper).Simulated;
        simulated.Clear();
        for (uint i = 0; i < count; i++)
        {
            simulated.Add(((int*)data)[i]);
        }
    }

    // ---- CmxwBlock, CmxwBaseBlockViews ----

    /// <summary>The block's base initialization.</summary>
    internal static unsafe int BlockInitialize(CmxwBlock* block)
    {
        HostBlockState.Of(block).Initialized = true;
        return 0;
    }

    /// <summary>The block's base load: the stream's unread values are taken in.</summary>
    internal static unsafe int BlockLoad(CmxwBlock* block, IniStream* stream)
    {
        HostBlockState state = HostBlockState.Of(block);
        HostStream source = HostStream.Of(stream);
        state.LoadedFrom = (int)stream;
        int value;
        while (source.TryRead(out value))
        {
            state.Loaded.Add(value);
        }
        return 0;
    }

    /// <summary>The base block views destroy their parameters window.</summary>
    internal static unsafe void BaseBlockViewsDestroyParametersWindow(CmxwBaseBlockViews* views)
    {
        HostBlockViewsState.Of(views).ParametersWindowDestroyed++;
    }

    /// <summary>The base block views destroy their preview window.</summary>
    internal static unsafe void BaseBlockViewsDestroyPreviewWindow(CmxwBaseBlockViews* views)
    {
        HostBlockViewsState.Of(views).PreviewWindowDestroyed++;
    }

    // ---- Host calls ----

    internal static unsafe void mxwDisplayDebugMsgW(int traceLevel, char* fileName, int lineNumber, char* functionName, char* msg)
    {
        HostCalls.DebugLog.Add("Msg " + traceLevel + " " + HostCalls.Text(fileName) + "(" + lineNumber + ") " + HostCalls.Text(functionName) + ": " + HostCalls.Text(msg));
    }

    internal static unsafe void mxwDisplayDebugFailW(int traceLevel, char* fileName, int lineNumber, char* functionName, char* msg)
    {
        HostCalls.DebugLog.Add("Fail " + traceLevel + " " + HostCalls.Text(fileName) + "(" + lineNumber + ") " + HostCalls.Text(functionName) + ": " + HostCalls.Text(msg));
    }

    internal static unsafe void mxwDisplayDebugAssertW(int traceLevel, char* expression, char* fileName, int lineNumber, char* functionName, char* msg)
    {
        HostCalls.DebugLog.Add("Assert " + traceLevel + " " + HostCalls.Text(fileName) + "(" + lineNumber + ") " + HostCalls.Text(functionName) + ": " + HostCalls.Text(expression) + ": " + HostCalls.Text(msg));
    }

    /// <summary>Registers the module's UI manager with the host; 0 clears it.</summary>
    internal static void mxwSetNetUIManager(int manager)
    {
        HostCalls.NetUIManager = manager;
    }

    /// <summary>The host's UI shuts down.</summary>
    internal static void ShutdownHostUI()
    {
        HostCalls.UIShutdowns++;
    }

    internal static void GoToItem(int target, int id)
    {
        HostCalls.GoToItems.Add((target, id));
    }

    internal static void OnSendToAddBlock(int target, uint id, int block)
    {
        HostCalls.SendToAddBlock.Add((target, id, block));
    }

    /// <summary>The host refreshes the state of a command of the event viewer.</summary>
    internal static unsafe void BaseEventViewerUpdateCommand(CmxwBaseEventViewer* viewer, uint cmd)
    {
        HostCalls.UpdatedCommands.Add(((long)(nint)viewer, cmd));
    }

    internal static unsafe void NIIMCleanup(__MIDL___MIDL_itf_niim_0000_0000_0001* imaging)
    {
        HostCalls.NiimCleaned.Add((long)(nint)imaging);
    }

    internal static void ReleaseContext(int context)
    {
        HostCalls.ReleasedContexts.Add(context);
    }

    /// <summary>A task's handle: the one the host gave it (TaskHandles), else a new number, kept.</summary>
    internal static unsafe void* GetTaskHandle(ImxwTask* task)
    {
        long handle;
        if (!HostCalls.TaskHandles.TryGetValue((long)(nint)task, out handle))
        {
            handle = HostCalls.NextTaskHandle++;
            HostCalls.TaskHandles[(long)(nint)task] = handle;
        }
        return (void*)(nint)handle;
    }

    /// <summary>
    /// The host's model: one 64-byte object in low memory, made on first use. Its address comes
    /// back as a 32-bit int (the caller, InitializeModel, is not an unsafe method).
    /// </summary>
    internal static unsafe int GetModel()
    {
        if (HostCalls.Model == 0)
        {
            HostCalls.Model = (int)HostCalls.AllocZeroed(64u);
        }
        return HostCalls.Model;
    }

    /// <summary>Data view tool: the host makes a new tool (a 64-byte object) of the type id.</summary>
    internal static unsafe int DataViewToolGetNewTool(CmxwDataViewTool* tool, _GUID id, ImxwETool** newTool)
    {
        int created = (int)HostCalls.AllocZeroed(64u);
        HostCalls.NewTools.Add(((long)(nint)tool, *(Guid*)&id, created));
        *newTool = (ImxwETool*)created;
        return 0;
    }

    /// <summary>Viewer tool update of the view it is handed (the one AttachView keeps).</summary>
    internal static unsafe void ViewerToolUpdateView(uint view, ImxwUpdateHint* hint)
    {
        HostCalls.ViewerToolUpdates.Add((view, (long)(nint)hint));
    }

    /// <summary>Base viewer view: idle.</summary>
    internal static unsafe void BaseViewerViewOnIdle(CmxwBaseViewerView* view)
    {
        HostCalls.Count(HostCalls.ViewIdles, (long)(nint)view);
    }

    /// <summary>Base viewer view: the last update reason.</summary>
    internal static unsafe void BaseViewerViewSetUpdateReason(CmxwBaseViewerView* view, __MIDL___MIDL_itf_PluginInterface_0000_0000_0004 why)
    {
        HostCalls.ViewReasons[(long)(nint)view] = (int)why;
    }

    /// <summary>Base viewer view: apply.</summary>
    internal static unsafe void BaseViewerViewApply(CmxwBaseViewerView* view)
    {
        HostCalls.Count(HostCalls.ViewApplies, (long)(nint)view);
    }
}

// The module's own start-up and objects: the tool records it hands the host, the tool-views
// objects, view layout, message maps, the per-file statics and the exit cleanups.

using System;
using System.Windows.Forms;
using Microsoft.VisualC.MFC;

internal partial class Module1
{
    // ---- Statics set at start-up --------------------------------------------------------------

    internal static readonly _GUID GUID_NULL;

    // Per-file GUID statics, each set to GUID_NULL (or copied from another) by its file's initializer.
    internal static _GUID cgm, cja, fgi, gpl, grh, gtl, gzb, hdm, hhq, hlb, hpt, hwk, ibk, ifg, lgh, mbn, mao;
    internal static _GUID thermometerToolGuid, thermometerViewGuid, floatingItemViewGuid, mainViewerGuid,
        mainViewerViewGuid, designerToolGuid, designerViewGuid, propertiesToolGuid, propertiesViewGuid;
    internal static _GUID menuGuid, toolboxToolGuid, toolboxViewGuid, eventViewGuid, eventViewerGuid, baseEventViewerGuid;
    internal static _GUID viewerGuidA, viewerGuidB, viewerGuidC;
    internal static _GUID g_CLSID_CmxwChannelViewStyle, g_CLSID_CmxwExcelExportExt, g_CLSID_CmxwTableTool;

    // View interface ids, each set from its view's getter below.
    internal static _GUID g_IID_CmxwThermometerToolView, g_IID_CmxwFloatingItemView, g_IID_CmxwDropBlockPopup,
        g_IID_CewbMainViewer, g_IID_CmxwDesignerToolView, g_IID_CmxwPropertiesToolView,
        g_IID_CmxwBaseViewerPopupMenu, g_IID_CmxwBaseViewerView, g_IID_CmxwDataViewToolView,
        g_IID_CmxwToolboxToolView, g_IID_CmxwEventView, g_IID_CmxwTableToolView;

    // The host's model, as GetModel hands it.
    internal static int g_model;

    internal static _GUID MakeGuid(uint data1, ushort data2, ushort data3, ulong data4)
    {
        _GUID g;
        g.Data1 = data1;
        g.Data2 = data2;
        g.Data3 = data3;
        g.Data4 = data4;
        return g;
    }

    // The view interface ids. The module's code does not hold the real values: these are stand-in
    // constants, one per view class, each distinct.
    internal static _GUID GetThermometerToolViewIid() { return MakeGuid(0x990F3E2F, 0x49D0, 0x426E, 0x8207DFA92BCA03B0); } // thermometer tool view
    internal static _GUID GetFloatingItemViewIid() { return MakeGuid(0xB7EB2E31, 0xF051, 0x4074, 0xD7A394C71F6987A4); } // floating item view
    internal static _GUID GetDropBlockPopupIid() { return MakeGuid(0xCB60603B, 0x6872, 0x4416, 0x288261D6E0627B80); } // drop block popup
    internal static _GUID GetMainViewerIid() { return MakeGuid(0xD963230D, 0xB4AA, 0x4682, 0x36F03F4B9D6F9CAC); } // main viewer
    internal static _GUID GetDesignerToolViewIid() { return MakeGuid(0x3E5180E1, 0x1885, 0x41BC, 0xC05D545329D72496); } // designer tool view
    internal static _GUID GetPropertiesToolViewIid() { return MakeGuid(0x90F423C9, 0x1A54, 0x479F, 0x89649D3C2C68B0B0); } // properties tool view
    internal static _GUID GetBaseViewerPopupMenuIid() { return MakeGuid(0xEA0C1F2D, 0x8E52, 0x4BA9, 0x57F660C70F12E7A2); } // base viewer popup menu
    internal static _GUID GetBaseViewerViewIid() { return MakeGuid(0x37E475AA, 0x1068, 0x4B5F, 0x4D5CC06378A273A1); } // base viewer view
    internal static _GUID GetDataViewToolViewIid() { return MakeGuid(0xF22FEF7D, 0x6038, 0x429E, 0x09DD367E9A9A3BA5); } // data view tool view
    internal static _GUID GetToolboxToolViewIid() { return MakeGuid(0x2E00FA82, 0xC994, 0x4FB5, 0x16DF049AA3871BBC); } // toolbox tool view
    internal static _GUID GetEventViewIid() { return MakeGuid(0xA56E38D1, 0xFD4E, 0x4A44, 0x2FAE2A3A23206089); } // event view
    internal static _GUID _get_CmxwTableToolView_UIID() { return MakeGuid(0xEB4283E6, 0x1674, 0x472C, 0xB7F607107371BF94); } // table tool view

    /// <summary>
    /// Tidies a vector of 4-byte elements, as wki and xbz do; the properties view file's vector
    /// destroy, xje, calls it.
    /// </summary>
    internal static unsafe void TidyVectorAyl(std.ayl* d)
    {
        uint first = (uint)(*(int*)d);
        if (first != 0)
        {
            Deallocate((void*)first, (uint)((int)((uint)(*(int*)((byte*)d + 8)) - first) >> 2), 4u);
            *(int*)d = 0;
            *(int*)((byte*)d + 4) = 0;
            *(int*)((byte*)d + 8) = 0;
        }
    }

    // ---- Tool registration ---------------------------------------------------------------------
    // CmxwToolInitInfo, 300 bytes: +0 version, +4 record size, +8 class id (16 bytes),
    // +24 tool type index, +28 flags, +32 tool name (UTF-16, 128 chars with its terminating 0),
    // +288 to +300 reserved. stubs/ToolRegistry.cs reads the same layout.

    internal static unsafe CmxwToolInitInfo* ToolInitInfoConstruct(CmxwToolInitInfo* info, int version)
    {
        for (int i = 0; i < 300; i += 4)
        {
            *(int*)((byte*)info + i) = 0;
        }
        *(int*)info = version;
        *(int*)((byte*)info + 4) = 300;
        return info;
    }

    /// <summary>
    /// Writes the tool's class id, type index and name into the record. The name is cut to 127
    /// characters so the terminating 0 always fits.
    /// </summary>
    internal static unsafe void DescribeTool(CmxwToolInitInfo* info, _GUID classId, int typeIndex, string name)
    {
        *(_GUID*)((byte*)info + 8) = classId;
        *(int*)((byte*)info + 24) = typeIndex;
        char* text = (char*)((byte*)info + 32);
        int count = Math.Min(name.Length, 127);
        for (int i = 0; i < count; i++)
        {
            text[i] = name[i];
        }
        text[count] = '\0';
    }

    /// <summary>
    /// Hands the record to the host's tool registry, which keeps it from then on.
    /// </summary>
    internal static unsafe void RegisterToolInfo(CmxwToolInitInfo* info)
    {
        ToolRegistry.Register((IntPtr)info);
    }

    // One pair per Initialize*Tool of Module1.Runtime.cs. The type index is the tool's place in that
    // list. The module's code does not hold the real class ids: these are stand-in constants, one
    // per tool.
    internal static unsafe void DescribeHWTableTool(CmxwToolInitInfo* info, CmxwHWTableTool* unused) { DescribeTool(info, MakeGuid(0xEB115BAB, 0x5A96, 0x4A2A, 0x3111465D7E7D608B), 0, "HWTable"); }
    internal static unsafe void RegisterHWTableToolInfo(CmxwToolInitInfo* info, CmxwHWTableTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeEventViewer(CmxwToolInitInfo* info, CmxwEventViewer* unused) { DescribeTool(info, MakeGuid(0xB852DF06, 0x275B, 0x4664, 0xCA1E2EFCDA4BF1B4), 1, "EventViewer"); }
    internal static unsafe void RegisterEventViewerInfo(CmxwToolInitInfo* info, CmxwEventViewer* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeDataViewTool(CmxwToolInitInfo* info, CmxwDataViewTool* unused) { DescribeTool(info, MakeGuid(0x316FC6B0, 0x17B1, 0x472C, 0x8894680320FC4084), 2, "DataView"); }
    internal static unsafe void RegisterDataViewToolInfo(CmxwToolInitInfo* info, CmxwDataViewTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeDesignerTool(CmxwToolInitInfo* info, CmxwDesignerTool* unused) { DescribeTool(info, MakeGuid(0xCF756060, 0x9899, 0x4670, 0x7E342B8B8E726C87), 3, "Designer"); }
    internal static unsafe void RegisterDesignerToolInfo(CmxwToolInitInfo* info, CmxwDesignerTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribePropertiesTool(CmxwToolInitInfo* info, CmxwPropertiesTool* unused) { DescribeTool(info, MakeGuid(0x8806E015, 0xA591, 0x4768, 0x0270EC27E7EAECAC), 4, "Properties"); }
    internal static unsafe void RegisterPropertiesToolInfo(CmxwToolInitInfo* info, CmxwPropertiesTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeToolboxTool(CmxwToolInitInfo* info, CmxwToolboxTool* unused) { DescribeTool(info, MakeGuid(0x4EE4E94A, 0x04B5, 0x49A3, 0x70B72B3F9E1D919D), 5, "Toolbox"); }
    internal static unsafe void RegisterToolboxToolInfo(CmxwToolInitInfo* info, CmxwToolboxTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeGaugeTool(CmxwToolInitInfo* info, CmxwGaugeTool* unused) { DescribeTool(info, MakeGuid(0xD4CC2E61, 0x234C, 0x463F, 0xB41906CE4D12DF8F), 6, "Gauge"); }
    internal static unsafe void RegisterGaugeToolInfo(CmxwToolInitInfo* info, CmxwGaugeTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeLargeDisplayTool(CmxwToolInitInfo* info, CmxwLargeDisplayTool* unused) { DescribeTool(info, MakeGuid(0xBEEF41DC, 0x5FE9, 0x41BF, 0x3F6316CDB93BCDAD), 7, "LargeDisplay"); }
    internal static unsafe void RegisterLargeDisplayToolInfo(CmxwToolInitInfo* info, CmxwLargeDisplayTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeLEDTool(CmxwToolInitInfo* info, CmxwLEDTool* unused) { DescribeTool(info, MakeGuid(0x20152B2F, 0xECAB, 0x43A6, 0x3D770F7A05FBCF83), 8, "LED"); }
    internal static unsafe void RegisterLEDToolInfo(CmxwToolInitInfo* info, CmxwLEDTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeMeterTool(CmxwToolInitInfo* info, CmxwMeterTool* unused) { DescribeTool(info, MakeGuid(0x0FCD67FA, 0x85A3, 0x4394, 0x6D7E7526A492A785), 9, "Meter"); }
    internal static unsafe void RegisterMeterToolInfo(CmxwToolInitInfo* info, CmxwMeterTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeSliderTool(CmxwToolInitInfo* info, CmxwSliderTool* unused) { DescribeTool(info, MakeGuid(0x7682C757, 0xB8B6, 0x4CF8, 0x1B351B708966C891), 10, "Slider"); }
    internal static unsafe void RegisterSliderToolInfo(CmxwToolInitInfo* info, CmxwSliderTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeTableDisplayTool(CmxwToolInitInfo* info, CmxwTableDisplayTool* unused) { DescribeTool(info, MakeGuid(0x4562F72C, 0xFA8A, 0x4381, 0x01E08683291D34AA), 11, "TableDisplay"); }
    internal static unsafe void RegisterTableDisplayToolInfo(CmxwToolInitInfo* info, CmxwTableDisplayTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeTankTool(CmxwToolInitInfo* info, CmxwTankTool* unused) { DescribeTool(info, MakeGuid(0xB8354351, 0x6922, 0x4F41, 0x099F2A11F9569F9C), 12, "Tank"); }
    internal static unsafe void RegisterTankToolInfo(CmxwToolInitInfo* info, CmxwTankTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeThermometerTool(CmxwToolInitInfo* info, CmxwThermometerTool* unused) { DescribeTool(info, MakeGuid(0x0982A9FB, 0x39FF, 0x43D5, 0x274498A35E9BC09A), 13, "Thermometer"); }
    internal static unsafe void RegisterThermometerToolInfo(CmxwToolInitInfo* info, CmxwThermometerTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeLogTableTool(CmxwToolInitInfo* info, CmxwLogTableTool* unused) { DescribeTool(info, MakeGuid(0xDE4778FB, 0xE9CA, 0x4D8B, 0xDE68FF75092CCF80), 14, "LogTable"); }
    internal static unsafe void RegisterLogTableToolInfo(CmxwToolInitInfo* info, CmxwLogTableTool* unused) { RegisterToolInfo(info); }
    internal static unsafe void DescribeLogEventViewer(CmxwToolInitInfo* info, CmxwLogEventViewer* unused) { DescribeTool(info, MakeGuid(0xE50E53B2, 0xB48D, 0x4D7E, 0x195562B7F0A731AA), 15, "LogEventViewer"); }
    internal static unsafe void RegisterLogEventViewerInfo(CmxwToolInitInfo* info, CmxwLogEventViewer* unused) { RegisterToolInfo(info); }

    // ---- Tool-views objects ----------------------------------------------------------------------
    // One 120-byte block per tool-views object: +96 and +116 are reset by its initializer, +112
    // holds the tool (set by the tool's create-views call), and InitToolViews records the tool and the
    // container. The outer (aggregating) unknown is not kept.

    internal const uint ToolViewsSize = 120;

    /// <summary>
    /// Allocates a zeroed tool-views block and stores it in *toolViews.
    /// </summary>
    internal static unsafe byte* NewToolViews(IUnknown** toolViews)
    {
        byte* views = (byte*)@new(ToolViewsSize);
        for (int i = 0; i < (int)ToolViewsSize; i += 4)
        {
            *(int*)(views + i) = 0;
        }
        *toolViews = (IUnknown*)views;
        return views;
    }

    internal static unsafe CmxwThermometerToolViews* CreateThermometerToolViews(IUnknown* outer, IUnknown** toolViews)
    {
        CmxwThermometerToolViews* views = (CmxwThermometerToolViews*)NewToolViews(toolViews);
        ThermometerToolViewsClear(views);
        return views;
    }

    internal static unsafe CmxwDesignerToolViews* CreateDesignerToolViews(IUnknown* outer, IUnknown** toolViews)
    {
        CmxwDesignerToolViews* views = (CmxwDesignerToolViews*)NewToolViews(toolViews);
        DesignerToolViewsClear(views);
        return views;
    }

    internal static unsafe CmxwPropertyGridToolViews* CreatePropertyGridToolViews(IUnknown* outer, IUnknown** toolViews)
    {
        CmxwPropertyGridToolViews* views = (CmxwPropertyGridToolViews*)NewToolViews(toolViews);
        PropertiesToolViewsClear(views);
        return views;
    }

    internal static unsafe aha* CreateDataViewToolViews(IUnknown* outer, IUnknown** toolViews)
    {
        aha* views = (aha*)NewToolViews(toolViews);
        Reset(views);
        return views;
    }

    internal static unsafe beo* Create(IUnknown* outer, IUnknown** toolViews)
    {
        beo* views = (beo*)NewToolViews(toolViews);
        _Initialize(views);
        return views;
    }

    internal static unsafe ToolboxToolViews* CreateToolboxToolViews(IUnknown* outer, IUnknown** toolViews)
    {
        ToolboxToolViews* views = (ToolboxToolViews*)NewToolViews(toolViews);
        ToolboxToolViewsClear(views);
        return views;
    }

    internal static unsafe EventViewerToolViews* CreateEventViewerToolViews(IUnknown* outer, IUnknown** toolViews)
    {
        EventViewerToolViews* views = (EventViewerToolViews*)NewToolViews(toolViews);
        EventViewerToolViewsClear(views);
        return views;
    }

    /// <summary>
    /// Releases a tool-views object: its fields are reset and its block freed.
    /// </summary>
    internal static unsafe void DeleteToolViews(void* views)
    {
        *(int*)((byte*)views + 116) = 0;
        *(int*)((byte*)views + 112) = 0;
        *(int*)((byte*)views + 96) = 0;
        delete(views, ToolViewsSize);
    }

    internal static unsafe void ThermometerToolViewsDestroy(CmxwThermometerToolViews* views) { DeleteToolViews(views); }
    internal static unsafe void DesignerToolViewsDestroy(CmxwDesignerToolViews* views) { DeleteToolViews(views); }
    internal static unsafe void PropertyGridToolViewsDestroy(CmxwPropertyGridToolViews* views) { DeleteToolViews(views); }
    internal static unsafe void DataViewToolViewsDestroy(aha* views) { DeleteToolViews(views); }
    internal static unsafe void DestroyToolViews(beo* views) { DeleteToolViews(views); }
    internal static unsafe void ToolboxToolViewsDestroy(ToolboxToolViews* views) { DeleteToolViews(views); }
    internal static unsafe void EventViewerToolViewsDestroy(EventViewerToolViews* views) { DeleteToolViews(views); }

    // ---- Layout ----------------------------------------------------------------------------------
    // A view's client rectangle runs from (0, 0) to the size of its window rectangle, the one
    // SetWindowPos last stored for it (MFC stand-in). The OnSize handlers drop cx and cy and call
    // these, which read that size themselves.

    /// <summary>
    /// The hosted control (its site at +siteOffset of the view) fills the view's client rectangle.
    /// Before the control is created there is nothing to place.
    /// </summary>
    internal static unsafe void FillClientWithControl(void* view, int siteOffset)
    {
        CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)view + siteOffset);
        if (site == null)
        {
            return;
        }
        Control control = GetSiteControl(site);
        MfcWindowState window = MfcWindowState.Of(view);
        control.SetBounds(0, 0, window.Right - window.Left, window.Bottom - window.Top);
    }

    internal static unsafe void SharedVariableBlockViewLayout(CSharedVariableBlockView* view) { FillClientWithControl(view, 300); }
    internal static unsafe void DesignerViewLayout(CmxwDesignerToolView* view) { FillClientWithControl(view, 308); }
    internal static unsafe void PropertiesViewLayout(CmxwPropertiesToolView* view) { FillClientWithControl(view, 300); }
    internal static unsafe void ToolboxViewLayout(CmxwToolboxToolView* view) { FillClientWithControl(view, 308); }
    internal static unsafe void EventViewLayout(CmxwEventView* view) { FillClientWithControl(view, 316); }
    internal static unsafe void Adjust_ChannelPanel_Size(CmxwTableToolView* view) { FillClientWithControl(view, 308); }

    /// <summary>
    /// The table view tells the host that the channel table now shows another view type.
    /// </summary>
    internal static unsafe void OnViewChanged(CmxwTableToolView* view)
    {
        CWinFormsControlSite* site = (CWinFormsControlSite*)*(int*)((byte*)view + 308);
        NationalInstruments.SignalExpress.Plugins.ChannelView channelView = null;
        if (site != null)
        {
            channelView = (NationalInstruments.SignalExpress.Plugins.ChannelView)GetSiteControl(site);
        }
        ToolRegistry.ViewTypeChanged((long)(nint)view, channelView.VisibleViewType);
    }

    // ---- Message maps ----------------------------------------------------------------------------
    // Each view class has its own AFX_MSGMAP, allocated once: +0 the base map getter (none here),
    // +4 the entries, which point at the 24-byte all-zero end entry that follows at +8. The block
    // lives in the class's static slot until its file's exit cleanup frees it.

    internal static int blockViewMap, thermometerViewMap, designerViewMap, propertiesViewMap;
    internal static int baseViewerViewMap, closedDialogMap, dataViewViewMap, tableViewMap;
    internal static int toolboxViewMap, eventViewMap;

    internal static unsafe AFX_MSGMAP* MessageMapOnce(ref int slot)
    {
        if (slot == 0)
        {
            byte* map = (byte*)malloc(32);
            for (int i = 0; i < 32; i += 4)
            {
                *(int*)(map + i) = 0;
            }
            *(int*)(map + 4) = (int)(map + 8);
            slot = (int)map;
        }
        return (AFX_MSGMAP*)slot;
    }

    internal static unsafe AFX_MSGMAP* SharedVariableBlockViewGetThisMessageMap() { return MessageMapOnce(ref blockViewMap); }
    internal static unsafe AFX_MSGMAP* ThermometerViewGetThisMessageMap() { return MessageMapOnce(ref thermometerViewMap); }
    internal static unsafe AFX_MSGMAP* DesignerViewGetThisMessageMap() { return MessageMapOnce(ref designerViewMap); }
    internal static unsafe AFX_MSGMAP* PropertiesViewGetThisMessageMap() { return MessageMapOnce(ref propertiesViewMap); }
    internal static unsafe AFX_MSGMAP* BaseViewerViewGetThisMessageMap() { return MessageMapOnce(ref baseViewerViewMap); }
    internal static unsafe AFX_MSGMAP* DataViewClosedDlgGetThisMessageMap() { return MessageMapOnce(ref closedDialogMap); }
    internal static unsafe AFX_MSGMAP* DataViewToolViewGetThisMessageMap() { return MessageMapOnce(ref dataViewViewMap); }
    internal static unsafe AFX_MSGMAP* GetThisMessageMap() { return MessageMapOnce(ref tableViewMap); }
    internal static unsafe AFX_MSGMAP* ToolboxViewGetThisMessageMap() { return MessageMapOnce(ref toolboxViewMap); }
    internal static unsafe AFX_MSGMAP* EventViewGetThisMessageMap() { return MessageMapOnce(ref eventViewMap); }

    // ---- Exit cleanups ---------------------------------------------------------------------------
    // Each view file keeps two static native blocks: its static object (the message map, where the
    // file has one) and its manifest resource bytes. The pair its initializers register with
    // _atexit_m frees each one when set and clears the slot.

    internal static int thermometerViewManifest, floatingViewStatic, floatingViewManifest;
    internal static int dropPopupStatic, dropPopupManifest, mainViewerStatic, mainViewerManifest;
    internal static int designerViewManifest, propertiesViewManifest, popupMenuStatic, popupMenuManifest;
    internal static int baseViewerViewManifest, dataViewViewManifest, toolboxViewManifest;
    internal static int eventViewManifest, menuStatic, menuManifest, tableViewManifest;

    internal static unsafe void FreeStatic(ref int slot)
    {
        if (slot != 0)
        {
            free((void*)slot);
            slot = 0;
        }
    }

    internal static void ThermometerViewMapCleanup() { FreeStatic(ref thermometerViewMap); }
    internal static void ThermometerViewManifestCleanup() { FreeStatic(ref thermometerViewManifest); }
    internal static void FloatingItemViewStaticCleanup() { FreeStatic(ref floatingViewStatic); }
    internal static void FloatingItemViewManifestCleanup() { FreeStatic(ref floatingViewManifest); }
    internal static void DropBlockPopupStaticCleanup() { FreeStatic(ref dropPopupStatic); }
    internal static void DropBlockPopupManifestCleanup() { FreeStatic(ref dropPopupManifest); }
    internal static void MainViewerStaticCleanup() { FreeStatic(ref mainViewerStatic); }
    internal static void MainViewerManifestCleanup() { FreeStatic(ref mainViewerManifest); }
    internal static void DesignerViewMapCleanup() { FreeStatic(ref designerViewMap); }
    internal static void DesignerViewManifestCleanup() { FreeStatic(ref designerViewManifest); }
    internal static void PropertiesViewMapCleanup() { FreeStatic(ref propertiesViewMap); }
    internal static void PropertiesViewManifestCleanup() { FreeStatic(ref propertiesViewManifest); }
    internal static void BaseViewerPopupMenuStaticCleanup() { FreeStatic(ref popupMenuStatic); }
    internal static void BaseViewerPopupMenuManifestCleanup() { FreeStatic(ref popupMenuManifest); }
    internal static void BaseViewerViewMapCleanup() { FreeStatic(ref baseViewerViewMap); }
    internal static void BaseViewerViewManifestCleanup() { FreeStatic(ref baseViewerViewManifest); }
    internal static void DataViewToolViewMapCleanup() { FreeStatic(ref dataViewViewMap); }
    internal static void DataViewToolViewManifestCleanup() { FreeStatic(ref dataViewViewManifest); }
    internal static void ToolboxViewCleanup() { FreeStatic(ref toolboxViewManifest); }
    internal static void ToolboxViewMapCleanup() { FreeStatic(ref toolboxViewMap); }
    internal static void EventViewCleanup() { FreeStatic(ref eventViewManifest); }
    internal static void EventViewMapCleanup() { FreeStatic(ref eventViewMap); }
    internal static void MenuCleanupA() { FreeStatic(ref menuStatic); }
    internal static void MenuCleanupB() { FreeStatic(ref menuManifest); }
    internal static void exit_CmxwTableToolView_0000() { FreeStatic(ref tableViewMap); }
    internal static void DeleteManifestResouceBytes() { FreeStatic(ref tableViewManifest); }
}

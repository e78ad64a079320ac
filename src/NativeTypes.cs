// Native classes, STL and ATL instances, and MIDL types of the module. Only pointers to them
// are used, so each is an empty value type, declared once here in the namespace the files name.
// The nested delegate proxy classes are in DelegateProxies.cs.

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Empty value types that give each native class, STL or ATL instance, MIDL type and Win32 handle
/// its own pointer type, so native pointers keep distinct types when the stubs pass them around.
/// The declared types stay empty, except _GUID and CWinFormsEventsHelper. The stubs never read
/// these types through their own fields. They either key host state by the pointer's address
/// through ByAddress.Of, or cast the pointer to byte* or int* and read at fixed offsets, as
/// InitToolViews does at +88 and +92. C# gives an empty struct a size of 1, so sizes and offsets
/// come from explicit numbers in the calling code, never from sizeof of these declarations.
/// </summary>
internal struct AFX_MSGMAP { }
internal struct CControlCreationInfo
{
    /// <summary>
    /// No named members, so values of this enum are produced only by casts from integers.
    /// </summary>
    internal enum HandleKind { }
}
internal struct CDC { }
internal struct CDataExchange { }
internal struct CNIIM { }
internal struct CSharedVariableBlock { }
internal partial struct CSharedVariableBlockView { }
internal struct CWinApp { }
internal struct CWnd { }
internal struct CewbConfigurationView { }
internal struct CewbConfigurationViewSubclass { }
internal struct CewbDigitalGraph { }
internal struct CewbDigitalGraphSubclass { }
internal struct CewbFrequencyGraph { }
internal struct CewbFrequencyGraphSubclass { }
internal struct CewbHistogramGraph { }
internal struct CewbMainViewer { }
internal struct CewbNyquistGraph { }
internal struct CewbReplacementContainer { }
internal struct CewbReplacementContainerSubclass { }
internal struct CewbScalarChart { }
internal struct CewbScalarChartSubclass { }
internal struct CewbScalarGraph { }
internal struct CewbScalarGraphSubclass { }
internal struct CewbScalarXYGraph { }
/// <summary>
/// The viewer helper stubs key their item lists, update count, last hint and drop point on the
/// address of this type through ViewerHelperItems.Of. Two pointers to the same helper therefore see
/// the same items.
/// </summary>
internal struct CewbSharedViewerHelper { }
internal struct CewbTimeWaveformGraph { }
internal struct CewbTimeWaveformGraphSubclass { }
internal struct CewbTimeXYGraph { }
internal struct CewbWaveformChart { }
internal struct CewbXYGraph { }
internal struct CewbXYGraphSubclass { }
/// <summary>
/// Command enabled and checked flags are stored per (address of this tearoff, command id).
/// ItemUITearoffDestroy removes every pair whose address part matches.
/// </summary>
internal struct CmxItemUITearoff { }
internal struct CmxwAnalyzer { }
/// <summary>
/// Destroy counts for the parameters and preview windows are kept per address in
/// HostBlockViewsState.
/// </summary>
internal struct CmxwBaseBlockViews { }
internal struct CmxwBaseEventViewer { }
internal struct CmxwBaseViewerPopupMenu { }
internal struct CmxwBaseViewerTool { }
internal partial struct CmxwBaseViewerView { }
/// <summary>
/// Base initialization and load state is kept per address in HostBlockState. BlockLoad drains every
/// unread value of the given stream into the block's Loaded list.
/// </summary>
internal struct CmxwBlock { }
internal struct CmxwBlockWnd { }
internal struct CmxwBoolDotNetChange { }
internal struct CmxwChannelViewStyle { }
internal struct CmxwDataViewClosedDlg { }
internal partial struct CmxwDataViewTool { }
internal struct CmxwDataViewToolView { }
internal struct CmxwDesignerTool { }
internal partial struct CmxwDesignerToolView { }
internal struct CmxwDesignerToolViews { }
internal struct CmxwDotNetChange { }
internal struct CmxwDotNetPluginsApp { }
internal partial struct CmxwDotNetUIManager { }
internal struct CmxwDoubleDotNetChange { }
internal struct CmxwDropBlockPopup { }
internal partial struct CmxwEventView { }
internal struct CmxwEventViewer { }
internal struct CmxwExcelExportExt { }
internal struct CmxwFloatingItemView { }
internal struct CmxwGaugeTool { }
internal struct CmxwHWTableTool { }
internal struct CmxwInStream { }
internal struct CmxwLEDTool { }
internal struct CmxwLargeDisplayTool { }
internal struct CmxwLogEventViewer { }
internal struct CmxwLogTableTool { }
internal struct CmxwMeterTool { }
internal struct CmxwMsgInfo { }
internal partial struct CmxwOptionsDlg { }
internal struct CmxwOutStream { }
internal partial struct CmxwPropertiesTool { }
internal struct CmxwPropertiesToolView { }
internal struct CmxwPropertyGridToolViews { }
internal struct CmxwShortDotNetChange { }
internal struct CmxwSliderTool { }
internal struct CmxwTableDisplayTool { }
internal struct CmxwTableTool { }
internal partial struct CmxwTableToolView { }
internal struct CmxwTankTool { }
internal struct CmxwThermometerTool { }
internal struct CmxwThermometerToolView { }
internal struct CmxwThermometerToolViews { }
/// <summary>
/// Active flag and last load options are kept per address in HostToolState. ToolSave writes the
/// flag as 1 or 0, and ToolLoad sets it from the next unread value when one exists.
/// </summary>
internal struct CmxwTool { }
internal struct CmxwToolInitInfo { }
/// <summary>
/// InitToolViews stores the tool pointer at +88 and the container pointer at +92 of this type, each
/// truncated to a 32-bit int.
/// </summary>
internal struct CmxwToolViews { }
internal struct CmxwToolboxTool { }
internal partial struct CmxwToolboxToolView { }
internal struct CmxwUINTDotNetChange { }
internal struct CmxwUpdateSharedVarModifier { }
internal struct CmxwViewerIntegratedStyle { }
internal struct CniDC { }
internal struct CniGuidWrapper { }
internal struct CniHResult { }
internal struct CniIcon { }
internal struct CniPoint { }
internal struct CniRect { }
internal struct CustomSettings { }
internal struct EventDelegateMap { }
internal struct EventProxyRoot { }
internal struct EventViewEntry { }
internal struct EventViewFormsControl { }
internal struct EventViewerToolViews { }
internal struct EventViewerToolViewsHolder { }
/// <summary>
/// Each Win32 handle kind is a pointer to its own empty struct, so one handle kind cannot be passed
/// where another is expected without an explicit cast.
/// </summary>
internal struct HICON__ { }
internal struct HINSTANCE__ { }
internal struct HWND__ { }
internal struct ImxwBlockViews { }
internal struct ImxwEBlock { }
/// <summary>
/// The stubs pass arrays of these pointers as consecutive 32-bit ints. They read element i as
/// ((int*)data)[i], not as 8-byte pointers.
/// </summary>
internal struct ImxwEData { }
/// <summary>
/// DataViewToolGetNewTool hands back a new tool of this type as a zeroed 64-byte block from low
/// memory, cast from its 32-bit address.
/// </summary>
internal struct ImxwETool { }
internal struct ImxwProgrammaticParameter { }
/// <summary>
/// GetTaskHandle maps each address of this type to a handle. A handle already in TaskHandles is
/// reused; otherwise the next value of a counter starting at 1 is assigned and kept.
/// </summary>
internal struct ImxwTask { }
internal struct ImxwToolViewsContainer { }
/// <summary>
/// Update hints are only recorded as addresses, never dereferenced: as an int in
/// ViewerHelperOnUpdate and as a long in ViewerToolUpdateView.
/// </summary>
internal struct ImxwUpdateHint { }
internal struct IniLVBroker { }
/// <summary>
/// Stream values are kept per address in HostStream. ToolReadFrom and ToolWriteTo cast CmxwInStream
/// and CmxwOutStream pointers to this type, so an archive stream shares one value list and read
/// position with an IniStream at the same address.
/// </summary>
internal struct IniStream { }
internal struct LStr { }
internal struct LV_Error_struct { }
internal struct MaxCmdKey { }
internal struct MenuBase { }
internal struct PostDllMain { }
internal struct PostRawDllMain { }
internal struct TextProviderA { }
internal struct TextProviderB { }
internal struct TextProviderC { }
internal struct TextProviderD { }
internal struct ToolboxDelegateMap { }
internal struct ToolboxEntry { }
internal struct ToolboxFormsControl { }
internal struct ToolboxProxyRoot { }
internal struct ToolboxToolViews { }
internal struct ToolboxToolViewsHolder { }
internal struct ToolboxViewEntry { }
/// <summary>
/// Declared empty, so this type has none of the native structure's storage. Memory for one cannot
/// be sized from this declaration.
/// </summary>
internal struct _RTL_CRITICAL_SECTION { }
internal struct __MIDL___MIDL_itf_MxProviderInterface_0000_0000_0009 { }
/// <summary>The load options.</summary>
internal enum __MIDL___MIDL_itf_PluginInterface_0000_0000_0003 { }
/// <summary>The view update reason.</summary>
internal enum __MIDL___MIDL_itf_PluginInterface_0000_0000_0004 { }
internal struct __MIDL___MIDL_itf_PluginInterface_0000_0000_0018 { }
internal struct __MIDL___MIDL_itf_PluginInterface_0000_0000_0049 { }
/// <summary>The option value type: 0 Int32, 1 Double, 3 string enum.</summary>
internal enum __MIDL___MIDL_itf_PluginInterface_0000_0000_0085 { }
internal struct __MIDL___MIDL_itf_PluginInterface_0000_0320_0004 { }
/// <summary>
/// NIIMCleanup only records the address of a pointer of this type.
/// </summary>
internal struct __MIDL___MIDL_itf_niim_0000_0000_0001 { }
/// <summary>
/// The command id is the 32-bit unsigned value at +0 of this record. The tearoff stubs read it with
/// *(uint*)cmd and use it as the second part of their dictionary key.
/// </summary>
internal struct _mxCmdID { }
internal struct aao { }
internal struct abm { }
internal struct abp { }
internal struct abs { }
internal struct abv { }
internal struct aca { }
internal struct acb { }
internal struct adc { }
internal struct aea { }
internal struct aep { }
internal struct aet { }
internal struct afh { }
internal struct agg { }
internal struct aha { }
internal struct ahf { }
internal struct ari { }
internal struct arr { }
internal struct atc { }
internal struct atk { }
internal struct auq { }
internal struct aur { }
internal struct avj { }
internal struct awc { }
internal struct awe { }
internal struct awy { }
internal struct axy { }
internal struct aya { }
internal struct bdr { }
internal struct beo { }
internal struct beq { }
internal struct bgh { }
internal struct bgt { }
internal struct bgu { }
internal struct bip { }
internal struct biq { }
internal struct eb { }
internal struct nl { }
internal struct nm { }
internal struct nn { }
internal struct ny { }
internal struct rc { }
internal struct rd { }
internal struct re { }
internal struct rk { }
internal struct rl { }
internal struct rm { }
internal struct rn { }
internal struct ro { }
internal struct rq { }
internal struct rs { }
internal struct ru { }
internal struct rw { }
internal struct ry { }
internal struct sa { }
internal struct sc { }
internal struct sf { }
internal struct sh { }
internal struct sj { }
internal struct sl { }
internal struct sn { }
internal struct sp { }
internal struct sr { }
internal struct su { }
internal struct sv { }
internal struct sw { }
internal struct sy { }
internal struct ta { }
/// <summary>
/// These Win32 message structures are declared empty. Any field of theirs would have to be read
/// through a byte pointer at a fixed offset.
/// </summary>
internal struct tagCREATESTRUCTW { }
internal struct tagMINMAXINFO { }
internal struct tagRECT { }
internal struct tb { }
internal struct tc { }
internal struct td { }
internal struct te { }
internal struct tf { }
internal struct tg { }
internal struct th { }
internal struct ti { }
internal struct tj { }
internal struct tk { }
internal struct tl { }
internal struct tm { }
internal struct tn { }
internal struct tp { }
internal struct tq { }
internal struct ts { }
internal struct tu { }
internal struct tw { }
internal struct ty { }
internal struct ua { }
internal struct uc { }
internal struct ue { }
internal struct ug { }
internal struct ui { }
internal struct uk { }
internal struct um { }
internal struct uo { }
internal struct uq { }
internal struct ur { }
internal struct ut { }
internal struct uu { }
internal struct uw { }
internal struct va { }
internal struct ve { }
internal struct vi { }
internal struct vm { }
internal struct vq { }
internal struct vv { }
internal struct vz { }
internal struct wd { }
internal struct wf { }
internal struct wg { }
internal struct wi { }
internal struct wj { }
internal struct wl { }
internal struct wm { }
internal struct wo { }
internal struct wp { }
internal struct wr { }
internal struct ws { }
internal struct wu { }
internal struct wv { }
internal struct wx { }
internal struct wz { }
internal struct xa { }
internal struct xf { }
internal struct xh { }
internal struct xj { }
internal struct xl { }
internal struct xn { }
internal struct xp { }
internal struct xr { }
internal struct xt { }
internal struct xv { }
internal struct xx { }
internal struct xz { }
internal struct yb { }
internal struct yd { }
internal struct yf { }
internal struct yh { }
internal struct yj { }
internal struct yl { }

/// <summary>A 16-byte GUID, copied by value.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
    /// <summary>
    /// Offsets 0 to 3 under the sequential layout.
    /// </summary>
    internal uint Data1;
    /// <summary>
    /// Offsets 4 to 5.
    /// </summary>
    internal ushort Data2;
    /// <summary>
    /// Offsets 6 to 7.
    /// </summary>
    internal ushort Data3;
    /// <summary>
    /// The last eight bytes, offsets 8 to 15, held as one ulong. Only their order in memory
    /// matters, not the number. The fields fill the declared 16 bytes exactly, so
    /// DataViewToolGetNewTool can reinterpret a copy of this struct as a System.Guid, whose int,
    /// short, short and eight-byte layout lines up field by field.
    /// </summary>
    internal ulong Data4;
}

/// <summary>
/// ViewerHelperAddIUnknownItems reads arrays of these pointers as 32-bit ints. It skips zero
/// entries and entries already held.
/// </summary>
internal struct IUnknown { }

namespace std
{
    /// <summary>
    /// STL containers, iterators, nodes and allocators, as empty pointer targets in the std
    /// namespace. Their element layouts are not declared here.
    /// </summary>
    internal struct EventAllocator { }
    internal struct EventContainerProxy { }
    internal struct EventMap { }
    internal struct EventMapIterator { }
    internal struct EventMapNode { }
    internal struct EventMapNodeAllocator { }
    internal struct EventMapNodeHolder { }
    internal struct EventMapValue { }
    internal struct EventMapValueAllocator { }
    internal struct EventSet { }
    internal struct EventSetIterator { }
    internal struct EventSetNodeHolder { }
    internal struct EventVector { }
    internal struct EventVectorIterator { }
    internal struct MenuIterator { }
    internal struct MenuPointerConstIterator { }
    internal struct MenuPointerIterator { }
    internal struct MenuPointerVector { }
    internal struct MenuVector { }
    internal struct ToolboxHandleVector { }
    internal struct ToolboxMap { }
    internal struct ToolboxMapIterator { }
    internal struct ToolboxMapNode { }
    internal struct ToolboxMapNodeAllocator { }
    internal struct ToolboxMapNodeHolder { }
    internal struct ToolboxMapValue { }
    internal struct ToolboxMapValueAllocator { }
    internal struct ToolboxNodeAllocator { }
    internal struct ToolboxSet { }
    internal struct ToolboxSetIterator { }
    internal struct ToolboxSetNodeHolder { }
    internal struct ToolboxTree { }
    internal struct ToolboxTreeNode { }
    internal struct ToolboxTreeValue { }
    internal struct ToolboxValueAllocator { }
    internal struct ToolboxVector { }
    internal struct ToolboxVectorIterator { }
    internal struct ViewerVector { }
    internal struct _Container_base12 { }
    /// <summary>
    /// The nested tag type is named as std.abg._Copy_tag.
    /// </summary>
    internal struct abg
    {
        internal struct _Copy_tag { }
    }
    internal struct abn { }
    internal struct abo { }
    internal struct abt { }
    internal struct acd { }
    internal struct acq { }
    internal struct acy { }
    internal struct adb { }
    internal struct ade { }
    internal struct adf { }
    internal struct adg { }
    internal struct adh { }
    internal struct adi { }
    internal struct adm { }
    internal struct adp { }
    internal struct adr { }
    internal struct ads { }
    internal struct adt { }
    internal struct adv { }
    internal struct adx { }
    internal struct ady { }
    internal struct adz { }
    internal struct aeb { }
    internal struct aec { }
    internal struct afg { }
    internal struct afi { }
    internal struct afj { }
    internal struct afk { }
    internal struct afl { }
    internal struct afm { }
    internal struct afq { }
    internal struct afs { }
    internal struct aft { }
    internal struct afu { }
    internal struct afv { }
    internal struct afw { }
    internal struct agu { }
    internal struct agv { }
    internal struct agx { }
    internal struct arq { }
    internal struct ars { }
    internal struct art { }
    internal struct aru { }
    internal struct arv { }
    internal struct arx { }
    internal struct asb { }
    internal struct asd { }
    internal struct ase { }
    internal struct asf { }
    internal struct asg { }
    internal struct ash { }
    internal struct asw { }
    internal struct atb { }
    internal struct atd { }
    internal struct ate { }
    internal struct atf { }
    internal struct atg { }
    internal struct ath { }
    internal struct atj { }
    internal struct atl { }
    internal struct atm { }
    internal struct atn { }
    internal struct ato { }
    internal struct atq { }
    internal struct atv { }
    internal struct atx { }
    internal struct atz { }
    internal struct aua { }
    internal struct aub { }
    internal struct aud { }
    internal struct auf { }
    internal struct aug { }
    internal struct auh { }
    internal struct aui { }
    internal struct auj { }
    internal struct auk { }
    internal struct aul { }
    internal struct avi { }
    internal struct avk { }
    internal struct avl { }
    internal struct avm { }
    internal struct avn { }
    internal struct avp { }
    internal struct avt { }
    internal struct avv { }
    internal struct avw { }
    internal struct avx { }
    internal struct avy { }
    internal struct avz { }
    internal struct awx { }
    internal struct awz { }
    internal struct axa { }
    internal struct axc { }
    internal struct axd { }
    internal struct axe { }
    internal struct axj { }
    internal struct axl { }
    internal struct axm { }
    internal struct axn { }
    internal struct axo { }
    internal struct axp { }
    internal struct ayj { }
    internal struct ayl { }
    internal struct aym { }
    internal struct ayn { }
    internal struct ayo { }
    internal struct ayq { }
    internal struct ayx { }
    internal struct ayy { }
    internal struct bdq { }
    internal struct bds { }
    internal struct bdt { }
    internal struct bdu { }
    internal struct bdv { }
    internal struct bdx { }
    internal struct beb { }
    internal struct bed { }
    internal struct bee { }
    internal struct bef { }
    internal struct beg { }
    internal struct beh { }
    internal struct bfg { }
    internal struct bfh { }
    internal struct bfq { }
    internal struct bfs { }
    internal struct bfu { }
    internal struct bfw { }
    internal struct bfx { }
    internal struct bfy { }
    internal struct bfz { }
    internal struct bga { }
    internal struct bgb { }
    internal struct bgc { }
    internal struct bgd { }
    internal struct bge { }
    internal struct bgg { }
    internal struct bgi { }
    internal struct bgj { }
    internal struct bgl { }
    internal struct bgm { }
    internal struct bgn { }
    internal struct bgo { }
    internal struct bgp { }
    internal struct bgv { }
    internal struct bgw { }
    internal struct bgy { }
    internal struct bgz { }
    internal struct bhc { }
    internal struct bhd { }
    internal struct bhe { }
    internal struct bhg { }
    internal struct bhh { }
    internal struct bhi { }
    internal struct bhk { }
    internal struct bho { }
    internal struct bhq { }
    internal struct bhs { }
    internal struct bht { }
    internal struct bhu { }
    internal struct bhv { }
    internal struct bhw { }
    internal struct bhx { }
    internal struct bhy { }
    internal struct bhz { }
    internal struct bia { }
    internal struct bib { }
    internal struct biw { }
    internal struct biz { }
    internal struct bja { }
    internal struct bjb { }
    internal struct bjd { }
    internal struct bjg { }
    internal struct bjh { }
    internal struct bjj { }
    internal struct bjl { }
    internal struct bjm { }
    internal struct bjp { }
    internal struct ca { }
    /// <summary>
    /// ViewerHelperSetEDataObject and ViewerHelperIsValidEDataObject read a pointer of this type as
    /// two 32-bit words: a first-element address at +0 and an end address at +4. They walk 4-byte
    /// elements from first up to end. Equal addresses mean an empty range, which
    /// ViewerHelperIsValidEDataObject rejects.
    /// </summary>
    internal struct dv { }
    internal struct dz { }
    internal struct ee { }
    internal struct ef { }
    internal struct np { }
    internal struct nq { }
    internal struct nr { }
    internal struct oc { }
    internal struct oq { }
    internal struct os { }
    internal struct pf { }
    internal struct pi { }
    internal struct pj { }
    internal struct pk { }
    internal struct pl { }
    internal struct po { }
    internal struct pq { }
    internal struct px { }
    internal struct qa { }
    internal struct rb { }
    internal struct rg { }
    internal struct xc { }
    internal struct xd { }
}

namespace ATL
{
    /// <summary>
    /// ATL module, registry and parser types, as empty pointer targets.
    /// </summary>
    internal struct CAtlModule { }
    internal struct CComModule { }
    internal struct CExpansionVector { }
    internal struct CRegKey { }
    internal struct CRegObject { }
    /// <summary>
    /// The nested buffer type is reached as ATL.CRegParser.CParseBuffer.
    /// </summary>
    internal struct CRegParser
    {
        internal struct CParseBuffer { }
    }
    internal struct _ATL_MODULE70 { }
    internal struct _ATL_REGMAP_ENTRY { }
    internal struct eg { }
    internal struct eh { }
    internal struct ei { }
    internal struct ej { }
    internal struct ek { }
}

namespace msclr.delegate_map.@internal
{
    /// <summary>
    /// The last namespace segment is the C# keyword internal, so it needs the @ escape in the
    /// declaration and in every qualified reference to these types.
    /// </summary>
    internal struct aan { }
    internal struct abl { }
    internal struct adn { }
    internal struct awb { }
    internal struct ns { }
    internal struct qy { }
    internal struct qz { }
    internal struct ra { }
}

namespace msclr.interop.details
{
    internal struct bjf { }
}

namespace nNISS100
{
    internal struct ov { }
}

namespace Microsoft.VisualC.MFC
{
    /// <summary>
    /// Types from the MFC Windows Forms hosting namespace, kept empty like the rest.
    /// </summary>
    internal struct CControlCreationInfoEx { }
    internal struct CWinFormsControlSite { }
    /// <summary>Holds the Windows Forms control of a hosted control site.</summary>
    internal class CWinFormsEventsHelper
    {
        /// <summary>
        /// A managed reference and the only reference-typed field in this document. Its class
        /// cannot be the target of an unmanaged pointer, unlike the empty structs. The field is
        /// null until assigned.
        /// </summary>
        internal System.Windows.Forms.Control m_pControl;
    }
    internal struct acj { }
    internal struct awv { }
    internal struct ayh { }
    internal struct bfm { }
}

// Stand-in for MFC (the Microsoft Foundation Classes) as the module calls it: CWnd create and
// destroy, the hosted Windows Forms control window and its site, SetWindowPos, DDX_Check and
// CDialog::OnOK, the control creation info, the application destructor and the DLL attach and
// detach of the module.
// Windows are native objects the module owns; their MFC state is kept here by address.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// What MFC knows of one window (CWnd), by its address: create and OnDestroy seen, the rectangle
/// SetWindowPos stored, the check state of its controls by control id (DDX_Check) and the result
/// a dialog ended with.
/// </summary>
internal sealed class MfcWindowState : ByAddress<MfcWindowState>
{
    internal bool Created;
    internal bool Destroyed;
    internal int Left, Top, Right, Bottom;
    internal uint PosFlags;
    internal int InsertAfter;
    internal int EndResult;
    internal readonly Dictionary<int, int> Checks = new Dictionary<int, int>();

    /// <summary>The host or a test sets the check state of a dialog control.</summary>
    internal static unsafe void SetCheck(void* wnd, int id, int state)
    {
        Of(wnd).Checks[id] = state;
    }

    internal static unsafe int GetCheck(void* wnd, int id)
    {
        int state;
        return Of(wnd).Checks.TryGetValue(id, out state) ? state : 0;
    }
}

/// <summary>The module's MFC state: DLL attach (InternalDllMain), raw attach (RawDllMain), apps destroyed.</summary>
internal static class MfcModuleState
{
    internal static bool Attached;
    internal static int AttachedInstance;
    internal static bool RawAttached;
    internal static int InstanceHandle;
    internal static readonly List<long> DestroyedApps = new List<long>();
}

internal partial class Module1
{
    /// <summary>CWnd::OnDestroy: the window has seen its destroy message.</summary>
    internal static unsafe void WindowOnDestroy(CWnd* wnd)
    {
        MfcWindowState.Of(wnd).Destroyed = true;
    }

    /// <summary>CWnd::OnCreate: the window is created; 0 lets creation go on.</summary>
    internal static unsafe int WindowOnCreate(CWnd* wnd)
    {
        MfcWindowState.Of(wnd).Created = true;
        return 0;
    }

    /// <summary>
    /// Destroys a hosted-control window (the holder): its site at +116 (AttachControlSite's record,
    /// the GCHandle at +244 and the record itself) is released, the handle at +32 cleared and
    /// the window's MFC state dropped.
    /// </summary>
    internal static unsafe void WindowDestroy(CWnd* wnd)
    {
        byte* site = (byte*)*(int*)((byte*)wnd + 116);
        if (site != null)
        {
            int handle = *(int*)(site + 244);
            if (handle != 0)
            {
                GCHandle.FromIntPtr(new IntPtr(handle)).Free();
            }
            CoTaskMemFree(site);
            *(int*)((byte*)wnd + 116) = 0;
        }
        *(int*)((byte*)wnd + 32) = 0;
        MfcWindowState.All.Remove((long)(nint)wnd);
    }

    /// <summary>CWinApp destructor: the application object is recorded as destroyed.</summary>
    internal static unsafe void WinAppDestroy(CWinApp* app)
    {
        MfcModuleState.DestroyedApps.Add((long)(nint)app);
    }

    /// <summary>
    /// CDataExchange, as the tests build it: +0 the save flag (nonzero: control to value), +4 the
    /// dialog window. Save reads the control's check state into the int, load writes it.
    /// </summary>
    internal static unsafe void DDX_Check(CDataExchange* pDX, int nIDC, int* value)
    {
        void* dialog = (void*)*(int*)((byte*)pDX + 4);
        if (*(int*)pDX != 0)
        {
            *value = MfcWindowState.GetCheck(dialog, nIDC);
        }
        else
        {
            MfcWindowState.SetCheck(dialog, nIDC, *value);
        }
    }

    /// <summary>
    /// CDialog::OnOK: UpdateData(TRUE) runs the dialog's DoDataExchange (its virtual, handed in
    /// here) with the save flag set, and the dialog ends with IDOK (1), kept as EndResult.
    /// </summary>
    internal static unsafe void CDialogOnOK<T>(T* dialog, delegate*<T*, CDataExchange*, void> doDataExchange) where T : unmanaged
    {
        int* exchange = stackalloc int[2];
        exchange[0] = 1;
        exchange[1] = (int)dialog;
        doDataExchange(dialog, (CDataExchange*)exchange);
        MfcWindowState.Of(dialog).EndResult = 1;
    }

    internal static void AfxThrowInvalidArgException()
    {
        throw new ArgumentException("Invalid argument.");
    }

    /// <summary>
    /// Stores the window rectangle; SWP_NOSIZE (1) keeps the size, SWP_NOMOVE (2) the position.
    /// </summary>
    internal static unsafe int SetWindowPos(CWnd* wnd, int insertAfter, int x, int y, int cx, int cy, uint flags)
    {
        MfcWindowState state = MfcWindowState.Of(wnd);
        int width = state.Right - state.Left;
        int height = state.Bottom - state.Top;
        if ((flags & 2u) == 0)
        {
            state.Left = x;
            state.Top = y;
        }
        if ((flags & 1u) == 0)
        {
            width = cx;
            height = cy;
        }
        state.Right = state.Left + width;
        state.Bottom = state.Top + height;
        state.PosFlags = flags;
        state.InsertAfter = insertAfter;
        return 1;
    }

    /// <summary>
    /// A control holder (CWinFormsControl&lt;T&gt;) gets its control and site: a new T, a 248-byte
    /// site record holding at +244 a GCHandle to the events helper whose m_pControl is the
    /// control, the record's address at +116 of the holder (where GetSiteControl's callers read it), and the
    /// control's window handle at +32.
    /// </summary>
    internal static unsafe void AttachControlSite<T>(CWnd* wnd) where T : System.Windows.Forms.Control, new()
    {
        Microsoft.VisualC.MFC.CWinFormsEventsHelper helper = new Microsoft.VisualC.MFC.CWinFormsEventsHelper();
        helper.m_pControl = new T();
        byte* site = (byte*)CoTaskMemAlloc(248u);
        for (int i = 0; i < 248; i += 4)
        {
            *(int*)(site + i) = 0;
        }
        *(int*)(site + 244) = GCHandle.ToIntPtr(GCHandle.Alloc(helper)).ToInt32();
        *(int*)((byte*)wnd + 116) = (int)site;
        *(int*)((byte*)wnd + 32) = helper.m_pControl.Handle.ToInt32();
    }

    /// <summary>CControlCreationInfo constructor: the handle kind at +0 and the handle at +4 start at 0.</summary>
    internal static unsafe void ControlCreationInfoConstruct(CControlCreationInfo* info)
    {
        *(int*)info = 0;
        *(int*)((byte*)info + 4) = 0;
    }

    /// <summary>The module is a DLL.</summary>
    internal static int AfxIsModuleDll()
    {
        return 1;
    }

    /// <summary>The module's instance handle: one low address, taken once.</summary>
    internal static unsafe HINSTANCE__* AfxGetInstanceHandleHelper()
    {
        if (MfcModuleState.InstanceHandle == 0)
        {
            MfcModuleState.InstanceHandle = (int)CoTaskMemAlloc(4u);
        }
        return (HINSTANCE__*)MfcModuleState.InstanceHandle;
    }

    /// <summary>Reason 1 attaches the module with its instance, 0 detaches it.</summary>
    internal static unsafe int InternalDllMain(HINSTANCE__* instance, uint reason, int reserved)
    {
        if (reason == 1u)
        {
            MfcModuleState.Attached = true;
            MfcModuleState.AttachedInstance = (int)instance;
        }
        else if (reason == 0u)
        {
            MfcModuleState.Attached = false;
        }
        return 1;
    }

    /// <summary>Reason 1 attaches the module's raw state, 0 detaches it.</summary>
    internal static int RawDllMain(int instance, uint reason, int reserved)
    {
        if (reason == 1u)
        {
            MfcModuleState.RawAttached = true;
        }
        else if (reason == 0u)
        {
            MfcModuleState.RawAttached = false;
        }
        return 1;
    }
}

using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>Builds the native objects the host hands the module, in the module's low memory.</summary>
internal static unsafe class Native
{
    /// <summary>A zeroed block of the given size.</summary>
    internal static byte* Alloc(int size)
    {
        byte* p = (byte*)Module1.CoTaskMemAlloc((uint)size);
        for (int i = 0; i < size; i++)
            p[i] = 0;
        return p;
    }

    /// <summary>A NUL-terminated UTF-16 copy of the text.</summary>
    internal static char* Text(string s)
    {
        char* p = (char*)Alloc((s.Length + 1) * 2);
        for (int i = 0; i < s.Length; i++)
            p[i] = s[i];
        return p;
    }

    /// <summary>A hosted-control site record holding the control, stored at view + offset.</summary>
    internal static void Site(byte* view, int offset, Control control)
    {
        byte* site = Alloc(248);
        var helper = new Microsoft.VisualC.MFC.CWinFormsEventsHelper { m_pControl = control };
        *(int*)(site + 244) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(helper));
        *(int*)(view + offset) = (int)site;
    }
}

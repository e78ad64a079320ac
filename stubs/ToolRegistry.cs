// Stands in for the host's tool registry: the host keeps every CmxwToolInitInfo record a module
// hands it (Module1's Initialize*Tool calls), in the order they came, and owns them from then on.
// Record layout (300 bytes, written by Module1.ToolInitInfoConstruct and the describe half of each pair):
// +0 version, +4 record size, +8 class id (16 bytes), +24 tool type index, +28 flags,
// +32 tool name (UTF-16, 0-terminated, 128 chars at most), +288 reserved.
// It also hears from the tools' views: a view whose view type changed reports it here.

using System;
using System.Collections.Generic;

internal static class ToolRegistry
{
    /// <summary>The records handed to the host, oldest first (each a native CmxwToolInitInfo*).</summary>
    internal static readonly List<IntPtr> Records = new List<IntPtr>();

    internal static void Register(IntPtr info)
    {
        Records.Add(info);
    }

    /// <summary>The view type changes views reported: the view's address and its new view type.</summary>
    internal static readonly List<(long View, string ViewType)> ViewTypeChanges = new List<(long, string)>();

    internal static void ViewTypeChanged(long view, string viewType)
    {
        ViewTypeChanges.Add((view, viewType));
    }

    internal static unsafe int Version(IntPtr info) { return *(int*)info; }

    internal static unsafe int TypeIndex(IntPtr info) { return *(int*)((byte*)info + 24); }

    internal static unsafe string Name(IntPtr info) { return new string((char*)((byte*)info + 32)); }
}

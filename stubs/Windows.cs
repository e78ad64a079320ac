// Stand-in for the Windows API the module calls (kernel32, advapi32, user32, gdi32, ole32 and
// oleaut32). Memory and BSTRs come from liboleaut32.so (stubs/oleaut32.c), which maps one region
// below 2 GiB so the module's 32-bit pointer slots hold them. The rest keeps its state here:
// the last error per thread, critical sections keyed by their record, an in-memory registry,
// destroyed icons, drop-target windows and device contexts. Handles are plain int values.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	[DllImport("oleaut32")]
	internal static extern unsafe void* CoTaskMemAlloc(uint cb);

	[DllImport("oleaut32")]
	internal static extern unsafe void* CoTaskMemRealloc(void* pv, uint cb);

	[DllImport("oleaut32")]
	internal static extern unsafe void CoTaskMemFree(void* pv);

	/// <summary>The size last asked for the block (not a Windows export; _recalloc needs it).</summary>
	[DllImport("oleaut32")]
	internal static extern unsafe uint StandInBlockSize(void* pv);

	[DllImport("oleaut32")]
	internal static extern unsafe char* SysAllocString(char* psz);

	private static readonly object windowsStateLock = new object();

	// ---- last error ----

	[ThreadStatic]
	private static uint lastError;

	internal static uint GetLastError()
	{
		return lastError;
	}

	internal static void SetLastError(uint dwErrCode)
	{
		lastError = dwErrCode;
	}

	// ---- system messages ----

	/// <summary>
	/// The system text of the error codes and HRESULTs the module and these stand-ins report;
	/// an HRESULT of FACILITY_WIN32 (0x8007xxxx) reads as its Win32 code. Null for any other code.
	/// </summary>
	internal static string SystemMessage(uint code)
	{
		if ((code & 0xFFFF0000u) == 0x80070000u)
		{
			code &= 0xFFFFu;
		}
		switch (code)
		{
			case 0: return "The operation completed successfully.";
			case 5: return "Access is denied.";
			case 6: return "The handle is invalid.";
			case 13: return "The data is invalid.";
			case 14: return "Not enough memory resources are available to complete this operation.";
			case 87: return "The parameter is incorrect.";
			case 122: return "The data area passed to a system call is too small.";
			case 317: return "The system cannot find message text for message number 0x%1 in the message file for %2.";
			case 534: return "Arithmetic result exceeded 32 bits.";
			case 1402: return "Invalid cursor handle.";
			case 1813: return "The specified resource type cannot be found in the image file.";
			case 0x80004001u: return "Not implemented";
			case 0x80004005u: return "Unspecified error";
			case 0x80040100u: return "Trying to revoke a drop target that has not been registered";
			case 0x80040101u: return "This window has already been registered as a drop target";
			case 0x80040102u: return "Invalid window handle";
			default: return null;
		}
	}

	/// <summary>
	/// Only FORMAT_MESSAGE_FROM_SYSTEM (0x1000) texts exist here; the module has no message table.
	/// The text ends with "\r\n" and is written as is (inserts are never expanded). With
	/// FORMAT_MESSAGE_ALLOCATE_BUFFER (0x100) lpBuffer is the 32-bit slot that receives a buffer
	/// from CoTaskMemAlloc (free it with CoTaskMemFree); otherwise lpBuffer holds nSize chars.
	/// Returns the chars written without the terminator, or 0 with the last error set.
	/// </summary>
	internal static unsafe uint FormatMessageW(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
	{
		string text = (dwFlags & 0x1000u) != 0 ? SystemMessage(dwMessageId) : null;
		if (text == null)
		{
			SetLastError(317);
			return 0;
		}
		text += "\r\n";
		uint needed = (uint)text.Length + 1;
		char* output = lpBuffer;
		if ((dwFlags & 0x100u) != 0)
		{
			output = (char*)CoTaskMemAlloc(Math.Max(needed, nSize) * 2);
			if (output == null)
			{
				SetLastError(8);
				return 0;
			}
			*(int*)lpBuffer = (int)output;
		}
		else if (nSize < needed)
		{
			SetLastError(122);
			return 0;
		}
		for (int i = 0; i < text.Length; i++)
		{
			output[i] = text[i];
		}
		output[text.Length] = '\0';
		return (uint)text.Length;
	}

	// ---- critical sections ----

	private static readonly Dictionary<IntPtr, object> criticalSections = new Dictionary<IntPtr, object>();

	/// <summary>The lock of a critical section record, made on its first use.</summary>
	private static unsafe object CriticalSectionLock(_RTL_CRITICAL_SECTION* lpCriticalSection)
	{
		lock (windowsStateLock)
		{
			object sectionLock;
			if (!criticalSections.TryGetValue((IntPtr)lpCriticalSection, out sectionLock))
			{
				sectionLock = new object();
				criticalSections.Add((IntPtr)lpCriticalSection, sectionLock);
			}
			return sectionLock;
		}
	}

	/// <summary>Re-entrant for the owning thread, as a Windows critical section.</summary>
	internal static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
	{
		Monitor.Enter(CriticalSectionLock(lpCriticalSection));
	}

	internal static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection)
	{
		Monitor.Exit(CriticalSectionLock(lpCriticalSection));
	}

	// ---- registry ----

	/// <summary>One registry value: its type (REG_SZ 1, REG_MULTI_SZ 7 ...) and its bytes.</summary>
	internal sealed class RegistryValue
	{
		internal uint Type;
		internal byte[] Data;
	}

	// Keys by path, values by name (the default value is ""), both case-insensitive as on Windows.
	private static readonly Dictionary<string, Dictionary<string, RegistryValue>> registryKeys =
		new Dictionary<string, Dictionary<string, RegistryValue>>(StringComparer.OrdinalIgnoreCase);
	private static readonly Dictionary<int, string> openRegistryKeys = new Dictionary<int, string>();
	private static int nextRegistryKey = 0x100;

	/// <summary>
	/// Nothing in the module opens a key: the host does and hands over the handle. This opens
	/// (creating when missing) the key at path and returns a new handle for it.
	/// </summary>
	internal static int RegistryOpenKey(string path)
	{
		lock (windowsStateLock)
		{
			if (!registryKeys.ContainsKey(path))
			{
				registryKeys.Add(path, new Dictionary<string, RegistryValue>(StringComparer.OrdinalIgnoreCase));
			}
			int hKey = nextRegistryKey;
			nextRegistryKey += 4;
			openRegistryKeys.Add(hKey, path);
			return hKey;
		}
	}

	/// <summary>The value stored under the key at path and name ("" or null: the default value), or null.</summary>
	internal static RegistryValue RegistryGetValue(string path, string name)
	{
		lock (windowsStateLock)
		{
			Dictionary<string, RegistryValue> values;
			RegistryValue value;
			if (registryKeys.TryGetValue(path, out values) && values.TryGetValue(name ?? "", out value))
			{
				return value;
			}
			return null;
		}
	}

	/// <summary>Stores cbData bytes of lpData with their type. 0, or 6 (ERROR_INVALID_HANDLE) for a key not open.</summary>
	internal static unsafe int RegSetValueExW(int hKey, char* lpValueName, uint Reserved, uint dwType, byte* lpData, uint cbData)
	{
		lock (windowsStateLock)
		{
			string path;
			if (!openRegistryKeys.TryGetValue(hKey, out path))
			{
				return 6;
			}
			byte[] data = new byte[cbData];
			if (cbData != 0)
			{
				Marshal.Copy((IntPtr)lpData, data, 0, (int)cbData);
			}
			string name = lpValueName == null ? "" : new string(lpValueName);
			registryKeys[path][name] = new RegistryValue { Type = dwType, Data = data };
			return 0;
		}
	}

	/// <summary>0, or 6 (ERROR_INVALID_HANDLE) for a key not open. The values stay under the key's path.</summary>
	internal static int RegCloseKey(uint hKey)
	{
		lock (windowsStateLock)
		{
			return openRegistryKeys.Remove((int)hKey) ? 0 : 6;
		}
	}

	// ---- icons ----

	private static readonly HashSet<int> destroyedIcons = new HashSet<int>();

	/// <summary>1, or 0 with ERROR_INVALID_CURSOR_HANDLE (1402) for a null or already destroyed icon.</summary>
	internal static unsafe int DestroyIcon(HICON__* hIcon)
	{
		lock (windowsStateLock)
		{
			if (hIcon == null || !destroyedIcons.Add((int)hIcon))
			{
				SetLastError(1402);
				return 0;
			}
			return 1;
		}
	}

	internal static bool IconDestroyed(int hIcon)
	{
		lock (windowsStateLock)
		{
			return destroyedIcons.Contains(hIcon);
		}
	}

	// ---- drag and drop ----

	private static readonly Dictionary<int, IntPtr> dropTargets = new Dictionary<int, IntPtr>();

	/// <summary>S_OK; DRAGDROP_E_INVALIDHWND for window 0, DRAGDROP_E_ALREADYREGISTERED for a second registration.</summary>
	internal static unsafe int RegisterDragDrop(int hwnd, void* pDropTarget)
	{
		lock (windowsStateLock)
		{
			if (hwnd == 0)
			{
				return unchecked((int)0x80040102);
			}
			if (dropTargets.ContainsKey(hwnd))
			{
				return unchecked((int)0x80040101);
			}
			dropTargets.Add(hwnd, (IntPtr)pDropTarget);
			return 0;
		}
	}

	/// <summary>S_OK; DRAGDROP_E_INVALIDHWND for window 0, DRAGDROP_E_NOTREGISTERED for a window with no drop target.</summary>
	internal static int RevokeDragDrop(int hwnd)
	{
		lock (windowsStateLock)
		{
			if (hwnd == 0)
			{
				return unchecked((int)0x80040102);
			}
			return dropTargets.Remove(hwnd) ? 0 : unchecked((int)0x80040100);
		}
	}

	internal static bool DragDropRegistered(int hwnd)
	{
		lock (windowsStateLock)
		{
			return dropTargets.ContainsKey(hwnd);
		}
	}

	// ---- device contexts ----

	/// <summary>A rectangle filled by ExtTextOutW with ETO_OPAQUE, and the colour it was filled with.</summary>
	internal struct OpaqueFill
	{
		internal int Left, Top, Right, Bottom;
		internal uint Color;
	}

	/// <summary>The state of one device context: its background colour (white at first) and its fills in order.</summary>
	internal sealed class DeviceContextState
	{
		internal uint BkColor = 0x00FFFFFFu;
		internal readonly List<OpaqueFill> Fills = new List<OpaqueFill>();
	}

	private static readonly Dictionary<int, DeviceContextState> deviceContexts = new Dictionary<int, DeviceContextState>();

	/// <summary>The state of the device context hdc, made on its first use; null for 0.</summary>
	internal static DeviceContextState DeviceContext(int hdc)
	{
		if (hdc == 0)
		{
			return null;
		}
		lock (windowsStateLock)
		{
			DeviceContextState state;
			if (!deviceContexts.TryGetValue(hdc, out state))
			{
				state = new DeviceContextState();
				deviceContexts.Add(hdc, state);
			}
			return state;
		}
	}

	/// <summary>The background colour, or CLR_INVALID (0xFFFFFFFF) for DC 0.</summary>
	internal static uint GetBkColor(int hdc)
	{
		DeviceContextState state = DeviceContext(hdc);
		return state == null ? 0xFFFFFFFFu : state.BkColor;
	}

	/// <summary>Returns the previous background colour, or CLR_INVALID (0xFFFFFFFF) for DC 0.</summary>
	internal static uint SetBkColor(int hdc, uint color)
	{
		DeviceContextState state = DeviceContext(hdc);
		if (state == null)
		{
			return 0xFFFFFFFFu;
		}
		uint previous = state.BkColor;
		state.BkColor = color;
		return previous;
	}

	/// <summary>
	/// With ETO_OPAQUE (2) and a rectangle, records the rectangle filled with the background
	/// colour. Text is not drawn here. Returns 0 for DC 0, else 1.
	/// </summary>
	internal static unsafe int ExtTextOutW(int hdc, int x, int y, uint options, tagRECT* lprect, int lpString, uint c, int lpDx)
	{
		DeviceContextState state = DeviceContext(hdc);
		if (state == null)
		{
			return 0;
		}
		if ((options & 2u) != 0 && lprect != null)
		{
			int* r = (int*)lprect;
			lock (windowsStateLock)
			{
				state.Fills.Add(new OpaqueFill { Left = r[0], Top = r[1], Right = r[2], Bottom = r[3], Color = state.BkColor });
			}
		}
		return 1;
	}
}

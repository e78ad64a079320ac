/*
 * Helpers that work directly on raw native memory, reading and writing fields at fixed byte
 * offsets inside native containers, strings, ATL objects and plugin structures. They tear down
 * tree nodes and vectors, copy and assign wide strings, and convert between native GUIDs and .NET
 * `Guid`. They also move change values into caller buffers, wrap registry and COM memory calls,
 * and build and register tool descriptors. Several routines depend on layout rules kept in step
 * with the native side: vector begin, end and capacity pointers at +0, +4 and +8, a string's
 * inline buffer chosen by its capacity field, and temp buffers compared against their inline
 * storage.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    // Methods
    internal static void EraseTreeNodes(std.np* d, std.oc* _Rootnode)
    {
        // Frees a subtree without recursing on both sides. It recurses on the child stored at +8
        // and loops along the child stored at +0, so stack depth follows only the +8 chain. A node
        // whose byte at +13 is nonzero ends the walk and is never freed. Each freed node is 80
        // bytes, and its value at +16 is destroyed before the node is released.
        std.oc* node = _Rootnode;
        if (*((sbyte*)_Rootnode + 13) == 0)
        {
            do
            {
                EraseTreeNodes(d, (std.oc*)*(int*)((byte*)node + 8));
                // The next node is read before `_Rootnode` is freed, because it is read out of the
                // node's own memory.
                node = (std.oc*)*(int*)node;
                _Destroy((std.os*)((byte*)_Rootnode + 16), 0);
                Deallocate((void*)_Rootnode, 1, 80);
                _Rootnode = node;
            }
            while (*((sbyte*)node + 13) == 0);
        }
    }

    internal static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        // Compares all 16 bytes one at a time and returns 1 only if every pair matches. A
        // difference at any byte, the first or the sixteenth, returns 0.
        uint remaining = 0x10;
        byte* left = (byte*)rguid1;
        byte* right = (byte*)rguid2;
        while (*left == *right)
        {
            if (remaining == 1)
            {
                return 1;
            }
            remaining--;
            left++;
            right++;
        }
        return 0;
    }

    internal static void InitializeCgmGuid()
    {
        cgm = GUID_NULL;
    }

    /// <summary>
    /// A null pointer gives an empty .NET string, not null, so callers never have to check for
    /// null.
    /// </summary>
    internal static string ToNETString(char* str)
    {
        if (str != null)
        {
            return Marshal.PtrToStringUni((IntPtr) ((void*) str));
        }
        return "";
    }

    internal static void SetLVData(byte* data, double dVal)
    {
        *((double*) data) = dVal;
    }

    /// <summary>
    /// Each Get*ChangeLVData copies the value stored 8 bytes into the change object into `data`, at
    /// that type's width. `broker` is not read.
    /// </summary>
    internal static void GetDoubleChangeLVData(CmxwDoubleDotNetChange* d, byte* data, IniLVBroker* broker)
    {
        *((double*) data) = *(double*)((byte*)d + 8);
    }

    /// <summary>
    /// Any nonzero source byte becomes 1 and zero stays 0, so the target holds a normalized 0/1
    /// flag. A source of 0x02 writes 1.
    /// </summary>
    internal static void GetBoolChangeLVData(CmxwBoolDotNetChange* d, byte* data, IniLVBroker* broker)
    {
        byte* valuePtr = (byte*)d + 8;
        *((sbyte*) data) = (sbyte)((*valuePtr == 0) ? 0 : 1);
    }

    internal static void GetUIntChangeLVData(CmxwUINTDotNetChange* d, byte* data, IniLVBroker* broker)
    {
        *((int*) data) = *(int*)((byte*)d + 8);
    }

    internal static void GetShortChangeLVData(CmxwShortDotNetChange* d, byte* data, IniLVBroker* broker)
    {
        *((short*) data) = *(short*)((byte*)d + 8);
    }

    /// <summary>
    /// Reads Data1 as a 4-byte value and Data2 and Data3 as 2-byte values in host byte order, then
    /// takes the last 8 bytes in storage order. The result has the same binary layout as the native
    /// GUID.
    /// </summary>
    internal static Guid FromGUID(_GUID* guid)
    {
        return new Guid(*(uint*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
    }

    /// <summary>
    /// Writes the rate into the double field at +0x30 of the modifier and makes no range check.
    /// </summary>
    internal static void SetSharedVarUpdateRate(CmxwUpdateSharedVarModifier* d, double rate)
    {
        *(double*)((byte*)d + 0x30) = rate;
    }

    internal static void DestroyVectorPj(std.pj* d)
    {
        TidyVectorPj(d);
    }

    /// <summary>
    /// Copies the vector's end pointer at +4 into the caller's iterator slot and returns that slot.
    /// VectorPfBegin does the same with the begin pointer at +0.
    /// </summary>
    internal static std.pl* VectorPfEnd(std.pf* d, std.pl* e)
    {
        *((int*) e) = *(int*)((byte*)d + 4);
        return e;
    }

    internal static std.pl* VectorPfBegin(std.pf* d, std.pl* e)
    {
        *((int*) e) = *((int*) d);
        return e;
    }

    internal static void DestroyVectorPf(std.pf* d)
    {
        TidyVectorPf(d);
    }

    internal static void DestroyVectorPi(std.pi* d)
    {
        TidyVectorPi(d);
    }

    internal static std.ca* AssignCString(std.ca* d, char* _Ptr)
    {
        uint length;
        // Scans to the terminator to find the length in characters. "abc" gives 3, and an empty
        // string gives 0 without entering the loop.
        if (*_Ptr == '\0')
        {
            length = 0;
        }
        else
        {
            char* end = _Ptr;
            do
            {
                end++;
            }
            while (*end != '\0');
            length = (uint)(end - _Ptr);
        }
        return StlStringAssignChars(d, _Ptr, length);
    }

    internal static std.ca* AssignString(std.ca* d, std.ca* _Right)
    {
        // Self-assignment is skipped, so the string never copies from itself while it may be
        // reallocating. The count 0xffffffff asks for everything from offset 0 to the end.
        if (d != _Right)
        {
            StlStringAssignSubstring(d, _Right, 0, 0xffffffff);
        }
        return d;
    }

    internal static void TidyVectorPj(std.pj* d)
    {
        uint first = *(uint*)d;
        if (first != 0)
        {
            // The count passed to Deallocate is the capacity in 4-byte elements, taken from the
            // end-of-storage pointer and not the end of the data. 40 bytes gives 10. All three
            // pointers are then zeroed, so a second call does nothing.
            Deallocate((void*)first, (uint)((int)(*(uint*)((byte*)d + 8) - first) >> 2), 4);
            *((int*) d) = 0;
            *(int*)((byte*)d + 4) = 0;
            *(int*)((byte*)d + 8) = 0;
        }
    }

    internal static std.po* VectorPjBegin(std.pj* d, std.po* e)
    {
        *((int*) e) = *((int*) d);
        return e;
    }

    /// <summary>
    /// Same release as TidyVectorPj: 4-byte elements, count taken from the capacity pointer, then
    /// all three pointers zeroed.
    /// </summary>
    internal static void TidyVectorPf(std.pf* d)
    {
        uint first = *(uint*)d;
        if (first != 0)
        {
            Deallocate((void*)first, (uint)((int)(*(uint*)((byte*)d + 8) - first) >> 2), 4);
            *((int*) d) = 0;
            *(int*)((byte*)d + 4) = 0;
            *(int*)((byte*)d + 8) = 0;
        }
    }

    internal static CmxwDotNetChange** CopyChangePointers(CmxwDotNetChange** _First, CmxwDotNetChange** _Last, CmxwDotNetChange** _Dest)
    {
        // `memmove` is used, so the source and destination ranges may overlap. Three pointers on a
        // 32-bit layout are 12 bytes, and the returned pointer is `_Dest` plus 12, one past the
        // last copied element.
        uint byteCount = (uint)((byte*)_Last - (byte*)_First);
        memmove((void*) _Dest, (void*) _First, byteCount);
        return (CmxwDotNetChange**)((byte*)_Dest + byteCount);
    }

    internal static CmxwDotNetChange** CopyChangePointersWithAllocator(CmxwDotNetChange** _First, CmxwDotNetChange** _Last, CmxwDotNetChange** _Dest, std.pq* _Al)
    {
        // Same copy as CopyChangePointers. `_Al` is not read.
        uint byteCount = (uint)((byte*)_Last - (byte*)_First);
        memmove((void*) _Dest, (void*) _First, byteCount);
        return (CmxwDotNetChange**)((byte*)_Dest + byteCount);
    }

    internal static ImxwProgrammaticParameter** CopyParameterPointers(ImxwProgrammaticParameter** _First, ImxwProgrammaticParameter** _Last, ImxwProgrammaticParameter** _Dest)
    {
        uint byteCount = (uint)((byte*)_Last - (byte*)_First);
        memmove((void*) _Dest, (void*) _First, byteCount);
        return (ImxwProgrammaticParameter**)((byte*)_Dest + byteCount);
    }

    internal static void InitializeCjaGuid()
    {
        cja = GUID_NULL;
    }

    internal static void* CoTaskMemAllocArray(uint nCount, uint nSize)
    {
        // The product is formed in 64 bits so overflow is caught before allocating. 0x10000 *
        // 0x10000 is 2^32, which exceeds `uint.MaxValue`, so null is returned without calling the
        // allocator.
        UInt64 num = ((UInt64) nCount) * nSize;
        if (num <= uint.MaxValue)
        {
            return CoTaskMemAlloc((uint) num);
        }
        return null;
    }

    internal static void* CoTaskMemReallocArray(void* pvMemory, uint nCount, uint nSize)
    {
        // Same overflow guard as CoTaskMemAllocArray. On overflow `pvMemory` is left untouched and
        // null is returned.
        UInt64 num = ((UInt64) nCount) * nSize;
        if (num <= uint.MaxValue)
        {
            return CoTaskMemRealloc(pvMemory, (uint) num);
        }
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ocscpy_s(char* dest, uint maxSize, char* src)
    {
        uint num;
        // The length is counted in characters and excludes the terminator. A null `src` counts as
        // length 0.
        if (src == null)
        {
            num = 0;
        }
        else
        {
            char* chPtr = src;
            if (*src != '\0')
            {
                do
                {
                    chPtr++;
                }
                while (*chPtr != '\0');
            }
            num = (uint)(chPtr - src);
        }
        // Sizes are in bytes: the capacity is maxSize * 2 and the copy is the length * 2 + 2 with
        // its terminator. "abc" copies 8 bytes. It returns true only when memcpy_s returns 0.
        return (0 == memcpy_s((void*)dest, maxSize << 1, (void*)src, (uint) ((num * 2) + 2)));
    }

    internal static int HResultFromLastError()
    {
        return HResultFromWin32(GetLastError());
    }

    internal static int HResultFromWin32(uint nError)
    {
        // Values that are zero or negative when read as `int` are returned unchanged. Others keep
        // their low 16 bits under the 0x8007 high word, so 5 becomes 0x80070005.
        if ((int)nError <= 0)
        {
            return (int) nError;
        }
        return (int) ((nError & 0xffff) | 0x80070000u);
    }

    internal static void DeletePointer(void* p)
    {
        delete(p);
    }

    internal static int GetLockCount(ATL.CAtlModule* d)
    {
        // Reads the lock count as the int stored at +8 in the module object.
        return *(int*)((byte*)d + 8);
    }

    internal static void EscapeSingleQuotes(char* lpDest, uint destSizeInChars, char* lp)
    {
        // Copies `lp` and doubles every single quote, writing at most `destSizeInChars - 1`
        // characters plus a terminator. `num` counts the characters written. If `destSizeInChars`
        // is 0, nothing is written, not even the terminator.
        if (destSizeInChars != 0)
        {
            uint num = 0;
            // With `destSizeInChars` 1 this test fails, so only the terminator is written.
            if (0 < (destSizeInChars - 1))
            {
                do
                {
                    char current = *lp;
                    if (current == '\0')
                    {
                        break;
                    }
                    *lpDest = current;
                    lpDest++;
                    // A quote is doubled only if the second copy still fits. With size 2 and input
                    // "'", the result is a single quote followed by the terminator.
                    if (*lp == '\'')
                    {
                        num++;
                        if (num < (destSizeInChars - 1))
                        {
                            *lpDest = '\'';
                            lpDest++;
                        }
                    }
                    lp++;
                    // Trace with size 5 and input "a'b": a (num 1), then ' and a second ' (num 3),
                    // then b (num 4). The loop stops and the output is "a''b".
                    num++;
                }
                while (num < (destSizeInChars - 1));
            }
            *lpDest = '\0';
        }
    }

    internal static void InitializeModuleData(ATL._ATL_MODULE70* d)
    {
    }

    internal static int UpdateRegistryFromResourceStatic(ATL.CComModule* d, char* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        // Both Static overloads ignore their arguments and return the same fixed failure code.
        return -2147467259;
    }

    internal static int UpdateRegistryFromResourceStatic(ATL.CComModule* d, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return -2147467259;
    }

    internal static int UpdateRegistryFromResourceDynamic(ATL.CComModule* d, char* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        // Both Dynamic overloads forward unchanged to UpdateRegistryFromResourceD, treating the
        // module as a CAtlModule.
        return UpdateRegistryFromResourceD((ATL.CAtlModule*)d, lpszRes, bRegister, pMapEntries);
    }

    internal static int UpdateRegistryFromResourceDynamic(ATL.CComModule* d, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return UpdateRegistryFromResourceD((ATL.CAtlModule*)d, nResID, bRegister, pMapEntries);
    }

    internal static void CloseRegKey(ATL.CRegKey* d)
    {
        // The key handle at +0 is closed and cleared only when it is nonzero. The field at +4 is
        // cleared in every case, so calling this twice is harmless.
        uint num = *(uint*)d;
        if (num != 0)
        {
            RegCloseKey(num);
            *((int*) d) = 0;
        }
        *(int*)((byte*)d + 4) = 0;
    }

    internal static int SetRegStringValue(ATL.CRegKey* d, char* pszValueName, char* pszValue, uint dwType)
    {
        if (pszValue != null)
        {
            char* chPtr = pszValue;
            if (*pszValue != '\0')
            {
                do
                {
                    chPtr++;
                }
                while (*chPtr != '\0');
            }
            // The byte size includes the terminator: "ab" gives (2 * 2) + 2 = 6 bytes. A null
            // value skips the call and returns 13.
            return RegSetValueExW(*(int*)d, pszValueName, 0, dwType, (byte*) pszValue, (uint)(((chPtr - pszValue) * 2) + 2));
        }
        return 13;
    }

    internal static int SetRegMultiStringValue(ATL.CRegKey* d, char* pszValueName, char* pszValue)
    {
        if (pszValue == null)
        {
            return 13;
        }
        uint length;
        uint num = 0;
        char* current = pszValue;
        // Walks a run of terminated strings and stops after the empty one, which has length 1 (its
        // terminator alone). For "a\0bc\0\0" the lengths are 2, 3 and 1, giving 6 characters or 12
        // bytes, final terminator included.
        do
        {
            char* chPtr = current;
            if (*current != '\0')
            {
                do
                {
                    chPtr++;
                }
                while (*chPtr != '\0');
            }
            length = (uint)(chPtr - current) + 1;
            current += length;
            num += length * 2;
        }
        while (length != 1);
        // The key handle is read from +0 and the value is written with type 7.
        return RegSetValueExW(*(int*)d, pszValueName, 0, 7, (byte*) pszValue, num);
    }

    internal static ATL.CRegParser.CParseBuffer* InitializeParseBuffer(ATL.CRegParser.CParseBuffer* d, int nInitial)
    {
        // Sizes under 100 are replaced by 1000, so 50 becomes 1000 while 100 stays 100. The fields
        // are: position at +0, capacity in characters at +4, data pointer at +8.
        if (nInitial < 100)
        {
            nInitial = 1000;
        }
        *((int*) d) = 0;
        *(int*)((byte*)d + 4) = nInitial;
        void* pvData = CoTaskMemAllocArray((uint) nInitial, 2);
        *(int*)((byte*)d + 8) = (int)pvData;
        // If allocation fails, the pointer field holds 0 and no terminator is written. Callers
        // must check the field at +8 before use.
        if (pvData != null)
        {
            *((short*) pvData) = 0;
        }
        return d;
    }

    internal static void FreeParseBuffer(ATL.CRegParser.CParseBuffer* d)
    {
        // Frees the data pointer at +8 but does not clear it, so a second call would free the same
        // pointer again.
        CoTaskMemFree((void*)*(int*)((byte*)d + 8));
    }

    internal static int RegObjectQueryInterface(ATL.CRegObject* d, _GUID* A_0, void** A_1)
    {
        // Returns a fixed failure for every interface ID and leaves `A_1` unwritten.
        return -2147467263;
    }

    internal static uint RegObjectAddRef(ATL.CRegObject* d)
    {
        // AddRef and Release return constants and keep no count, so nothing here frees the object.
        return 1;
    }

    internal static uint RegObjectRelease(ATL.CRegObject* d)
    {
        return 0;
    }

    internal static int RegObjectClearReplacements(ATL.CRegObject* d)
    {
        // The replacement vector at +4 is cleared under the critical section at +0x10, so it is
        // not cleared while another thread holds that section.
        _RTL_CRITICAL_SECTION* lpCriticalSection = (_RTL_CRITICAL_SECTION*)((byte*)d + 0x10);
        EnterCriticalSection(lpCriticalSection);
        int num = ExpansionVectorClearReplacements((ATL.CExpansionVector*)((byte*)d + 4));
        LeaveCriticalSection(lpCriticalSection);
        return num;
    }

    internal static byte HexDigitValue([MarshalAs(UnmanagedType.U2)] char ch)
    {
        // Maps a hex digit to its value. 'A' - '7' is 65 - 55 = 10 and 'a' - 'W' is 97 - 87 = 10.
        // Any non-hex character returns 0, the same as '0'.
        if (ch >= '0' && ch <= '9')
        {
            return (byte) (ch - '0');
        }
        if (ch >= 'A' && ch <= 'F')
        {
            return (byte) (ch - '7');
        }
        if (ch >= 'a' && ch <= 'f')
        {
            return (byte) (ch - 'W');
        }
        return 0;
    }

    internal static int SupportsRestartManager(CWinApp* d)
    {
        return (*(int*)((byte*)d + 0xac) & 1);
    }

    internal static int SupportsApplicationRecovery(CWinApp* d)
    {
        return (*(int*)((byte*)d + 0xac) & 2);
    }

    internal static int SupportsAutosaveAtRestart(CWinApp* d)
    {
        return (*(int*)((byte*)d + 0xac) & 4);
    }

    internal static int SupportsAutosaveAtInterval(CWinApp* d)
    {
        return (*(int*)((byte*)d + 0xac) & 8);
    }

    internal static int ReopenPreviousFilesAtRestart(CWinApp* d)
    {
        return (*(int*)((byte*)d + 0xac) & 0x10);
    }

    internal static int RestoreAutosavedFilesAtRestart(CWinApp* d)
    {
        return (*(int*)((byte*)d + 0xac) & 0x20);
    }

    internal static uint GetApplicationRestartFlags(CWinApp* d)
    {
        // Constant results: restart flags 0, recovery parameter null, ping interval 0x1388. None
        // of them reads `d`.
        return 0;
    }

    internal static void* GetApplicationRecoveryParameter(CWinApp* d)
    {
        return null;
    }

    internal static uint GetApplicationRecoveryPingInterval(CWinApp* d)
    {
        return 0x1388;
    }

    internal static int NIIsEqualUnknown(_GUID* rguid1)
    {
        // Returns 1 only if the first 8 bytes are zero, the third dword is 0xc000 or 0xc0, and the
        // fourth dword is 0x46000000.
        if ((*((int*) rguid1) == 0) && (*(int*)((byte*)rguid1 + 4) == 0))
        {
            int num = *(int*)((byte*)rguid1 + 8);
            if (((num == 0xc000) || (num == 0xc0)) && (*(int*)((byte*)rguid1 + 12) == 0x46000000))
            {
                return 1;
            }
        }
        return 0;
    }

    internal static CniHResult* InitializeHResult(CniHResult* d)
    {
        *((sbyte*) d) = 0;
        *(int*)((byte*)d + 4) = 0;
        return d;
    }

    internal static void mxwDisplayDebugMsg(int traceLevel, char* fileName, int lineNumber, char* functionName, char* msg)
    {
        mxwDisplayDebugMsgW(traceLevel, fileName, lineNumber, functionName, msg);
    }

    internal static CniIcon* SetIcon(CniIcon* d, HICON__* icon)
    {
        // The old icon is destroyed only when the ownership byte at +12 is set. The new icon is
        // stored with that byte cleared, so a later SetIcon will not destroy it.
        HICON__* hIcon = (HICON__*)*(int*)((byte*)d + 4);
        if ((hIcon != null) && (*((byte*)d + 12) != 0))
        {
            DestroyIcon(hIcon);
        }
        *((sbyte*)d + 12) = 0;
        *(int*)((byte*)d + 4) = (int)icon;
        return d;
    }

    internal static void InitializeFgiGuid()
    {
        fgi = GUID_NULL;
    }

    internal static void DestroyPluginsApp(CmxwDotNetPluginsApp* d)
    {
        WinAppDestroy((CWinApp*)d);
    }

    internal static void mxwFinalize()
    {
        NationalInstruments.SignalExpress.Plugins.DotNetCSHelpers.Uninitialize();
        mxwSetNetUIManager(0);
        ShutdownHostUI();
    }

    internal static void ClearVectorDv(std.dv* d)
    {
        *(int*)((byte*)d + 4) = *((int*) d);
    }

    internal static void DestroyVectorDv(std.dv* d)
    {
        TidyVectorDv(d);
    }

    internal static void ReleaseTempBufferEg(ATL.eg* d)
    {
        // The buffer pointer at +0 equals the inline storage at +4 when no heap block was taken.
        // Only a heap block is freed.
        if ((byte*)*(int*)d != (byte*)d + 4)
        {
            FreeTempBufferEg(d);
        }
    }

    internal static void ReleaseTempBufferEh(ATL.eh* d)
    {
        if ((byte*)*(int*)d != (byte*)d + 4)
        {
            FreeTempBufferEh(d);
        }
    }

    internal static void ReleaseTempBufferEi(ATL.ei* d)
    {
        if ((byte*)*(int*)d != (byte*)d + 4)
        {
            FreeTempBufferEi(d);
        }
    }

    internal static void ReleaseEjPointer(ATL.ej* d)
    {
        // Deletes the held block and zeroes the pointer, so a second call passes null.
        DeleteHeldBlock((int*)*((int*) d));
        *((int*) d) = 0;
    }

    internal static void RemoveAllMapEntries(ATL.ek* d)
    {
        // Frees the two parallel arrays (keys at +0, values at +4), clears each pointer, and
        // resets the count at +8 to 0. The strings those arrays point to are not freed here.
        void* keys = (void*)*(int*)d;
        if (keys != null)
        {
            free(keys);
            *((int*) d) = 0;
        }
        void* values = (void*)*(int*)((byte*)d + 4);
        if (values != null)
        {
            free(values);
            *(int*)((byte*)d + 4) = 0;
        }
        *(int*)((byte*)d + 8) = 0;
    }

    internal static int AddMapEntry(ATL.ek* d, char** key, char** val)
    {
        int* count = (int*)((byte*)d + 8);
        // Grows the key and value arrays by one slot each with `_recalloc`. If the key array grows
        // but the value array fails, 0 is returned with the larger key array kept and the count
        // unchanged.
        int* keys = (int*) _recalloc((void*)*(int*)d, (uint)(*count + 1), 4);
        if (keys == null)
        {
            return 0;
        }
        *(int*)d = (int)keys;
        int* valuesField = (int*)((byte*)d + 4);
        int* values = (int*) _recalloc((void*)*valuesField, (uint)(*count + 1), 4);
        if (values == null)
        {
            return 0;
        }
        *valuesField = (int)values;
        int index = *count;
        // Stores the pointers themselves, not copies of the strings, so the map only references
        // `*key` and `*val`.
        int* keySlot = (int*)*(int*)d + index;
        if (keySlot != null)
        {
            *keySlot = (int)*key;
        }
        int* valueSlot = (int*)*valuesField + index;
        if (valueSlot != null)
        {
            *valueSlot = (int)*val;
        }
        *count += 1;
        return 1;
    }

    internal static void DestroyMap(ATL.ek* d)
    {
        RemoveAllMapEntries(d);
    }

    internal static void TidyVectorDv(std.dv* d)
    {
        uint first = *(uint*)d;
        if (first != 0)
        {
            // Elements here are 16 bytes, so the byte span is shifted by 4: a 64-byte capacity
            // frees 4 elements.
            Deallocate((void*)first, (uint)((int)(*(uint*)((byte*)d + 8) - first) >> 4), 0x10);
            *((int*) d) = 0;
            *(int*)((byte*)d + 4) = 0;
            *(int*)((byte*)d + 8) = 0;
        }
    }

    internal static std.qa* VectorDvEnd(std.dv* d, std.qa* e)
    {
        *((int*) e) = *(int*)((byte*)d + 4);
        return e;
    }

    internal static std.qa* VectorDvBegin(std.dv* d, std.qa* e)
    {
        *((int*) e) = *((int*) d);
        return e;
    }

    internal static void FreeTempBufferEg(ATL.eg* d)
    {
        free((void*)*((int*) d));
    }

    internal static void FreeTempBufferEh(ATL.eh* d)
    {
        free((void*)*((int*) d));
    }

    internal static void FreeTempBufferEi(ATL.ei* d)
    {
        free((void*)*((int*) d));
    }

    internal static void FillStringChars(std.ca* d, uint _Off, uint _Count, [MarshalAs(UnmanagedType.U2)] char _Ch)
    {
        if (_Count == 1)
        {
            char* chPtr;
            // A capacity at +0x14 under 8 means the characters sit inline in the object; otherwise
            // the buffer pointer is at +0. A `_Count` of 0 writes nothing.
            if (8 > *(uint*)((byte*)d + 0x14))
            {
                chPtr = (char*) d;
            }
            else
            {
                chPtr = (char*)*(int*)d;
            }
            chPtr[_Off] = _Ch;
        }
        else
        {
            char* chPtr2;
            if (8 > *(uint*)((byte*)d + 0x14))
            {
                chPtr2 = (char*) d;
            }
            else
            {
                chPtr2 = (char*)*(int*)d;
            }
            uint num = _Count;
            char* chPtr3 = chPtr2 + _Off;
            while (num > 0)
            {
                *chPtr3 = _Ch;
                chPtr3++;
                num--;
            }
        }
    }

    internal static void AllocateTempBufferEg(ATL.eg* d, uint nBytes)
    {
        // On `malloc` failure AtlThrow is called with a fixed code. On success the block is stored
        // at +0, the same field ReleaseTempBufferEg compares with inline storage.
        byte* lpMem = (byte*) malloc(nBytes);
        if (lpMem == null)
        {
            AtlThrow(-2147024882);
        }
        *(int*)d = (int)lpMem;
    }

    internal static void AllocateTempBufferEh(ATL.eh* d, uint nBytes)
    {
        char* lpMem = (char*) malloc(nBytes);
        if (lpMem == null)
        {
            AtlThrow(-2147024882);
        }
        *(int*)d = (int)lpMem;
    }

    internal static void AllocateTempBufferEi(ATL.ei* d, uint nBytes)
    {
        char* lpMem = (char*) malloc(nBytes);
        if (lpMem == null)
        {
            AtlThrow(-2147024882);
        }
        *(int*)d = (int)lpMem;
    }

    internal static void InitializeHWTableTool(CmxwHWTableTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Allocates 300 bytes and constructs a descriptor with argument 1. If construction throws,
        // the finally block frees the raw block. If `@new` returns null, `pInfo` is null and is
        // passed on.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        // Describe must run before Register, so the descriptor is filled in before it is
        // registered.
        DescribeHWTableTool(pInfo, unused);
        RegisterHWTableToolInfo(pInfo, unused);
    }

    internal static void InitializeEventViewer(CmxwEventViewer* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build as InitializeHWTableTool, followed by the event viewer's Describe then
        // Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeEventViewer(pInfo, unused);
        RegisterEventViewerInfo(pInfo, unused);
    }

    internal static void InitializeDataViewTool(CmxwDataViewTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the data view tool's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeDataViewTool(pInfo, unused);
        RegisterDataViewToolInfo(pInfo, unused);
    }

    internal static void InitializeDesignerTool(CmxwDesignerTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the designer's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeDesignerTool(pInfo, unused);
        RegisterDesignerToolInfo(pInfo, unused);
    }

    internal static void InitializePropertiesTool(CmxwPropertiesTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the properties tool's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribePropertiesTool(pInfo, unused);
        RegisterPropertiesToolInfo(pInfo, unused);
    }

    internal static void InitializeToolboxTool(CmxwToolboxTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the toolbox's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeToolboxTool(pInfo, unused);
        RegisterToolboxToolInfo(pInfo, unused);
    }

    internal static void InitializeGaugeTool(CmxwGaugeTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the gauge's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeGaugeTool(pInfo, unused);
        RegisterGaugeToolInfo(pInfo, unused);
    }

    internal static void InitializeLargeDisplayTool(CmxwLargeDisplayTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the large display's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeLargeDisplayTool(pInfo, unused);
        RegisterLargeDisplayToolInfo(pInfo, unused);
    }

    internal static void InitializeLEDTool(CmxwLEDTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the LED tool's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeLEDTool(pInfo, unused);
        RegisterLEDToolInfo(pInfo, unused);
    }

    internal static void InitializeMeterTool(CmxwMeterTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the meter's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeMeterTool(pInfo, unused);
        RegisterMeterToolInfo(pInfo, unused);
    }

    internal static void InitializeSliderTool(CmxwSliderTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the slider's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeSliderTool(pInfo, unused);
        RegisterSliderToolInfo(pInfo, unused);
    }

    internal static void InitializeTableDisplayTool(CmxwTableDisplayTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the table display's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeTableDisplayTool(pInfo, unused);
        RegisterTableDisplayToolInfo(pInfo, unused);
    }

    internal static void InitializeTankTool(CmxwTankTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the tank's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeTankTool(pInfo, unused);
        RegisterTankToolInfo(pInfo, unused);
    }

    internal static void InitializeThermometerTool(CmxwThermometerTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the thermometer's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeThermometerTool(pInfo, unused);
        RegisterThermometerToolInfo(pInfo, unused);
    }

    internal static void InitializeLogTableTool(CmxwLogTableTool* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the log table's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeLogTableTool(pInfo, unused);
        RegisterLogTableToolInfo(pInfo, unused);
    }

    internal static void InitializeLogEventViewer(CmxwLogEventViewer* unused)
    {
        CmxwToolInitInfo* pInfo;
        // Same build, then the log event viewer's Describe then Register.
        CmxwToolInitInfo* info = (CmxwToolInitInfo*) @new(300);
        bool constructed = false;
        try
        {
            pInfo = (info != null) ? ToolInitInfoConstruct(info, 1) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*) info, 300);
            }
        }
        DescribeLogEventViewer(pInfo, unused);
        RegisterLogEventViewerInfo(pInfo, unused);
    }

    /// <summary>
    /// Same 64-bit check as CoTaskMemAllocArray. On overflow it reports through AtlThrow and returns 0.
    /// </summary>
    internal static uint MultiplyChecked(uint tLeft, uint tRight)
    {
        // 0x10000 * 0x10000 = 2^32 overflows; 3 * 4 = 12 is returned unchanged.
        UInt64 num = ((UInt64) tLeft) * tRight;
        if (num <= uint.MaxValue)
        {
            return (uint) num;
        }
        AtlThrow(-2147024362);
        return 0;
    }

    internal static void PlacementDelete(void* A_0, char** A_1)
    {
    }

    internal static int GetRkText(rk* d, uint A_0, char** A_1, uint* A_2)
    {
        // GetRkText and GetRlText return 0 without writing `A_1` or `A_2`.
        return 0;
    }

    internal static int GetRlText(rl* d, uint A_0, char** A_1, uint* A_2)
    {
        return 0;
    }

    internal static void PushBackString(std.rb* d, std.ca* _Val)
    {
        // Elements are 24 bytes. +0 is begin, +4 is end, +8 is end of capacity; end equal to
        // capacity means the vector is full.
        byte* last = (byte*)*(int*)((byte*)d + 4);
        // _Val may point at an element of this same vector. Growing it through StlStringVectorReserve can move the
        // storage, so this case must not keep using the raw _Val pointer after growth.
        bool inside = ((byte*)_Val < last) && ((byte*)*(int*)d <= (byte*)_Val);
        if (inside)
        {
            // Saves `_Val` as an index before any growth. A `_Val` 48 bytes past begin gives index
            // 2, and that element is found again from the new begin after the reserve.
            long index = ((byte*)_Val - (byte*)*(int*)d) / 0x18;
            if (last == (byte*)*(int*)((byte*)d + 8))
            {
                StlStringVectorReserve(d, 1);
            }
            // Re-read after the reserve, since growth may have moved the end pointer.
            std.ca* slot = (std.ca*)*(int*)((byte*)d + 4);
            std.ca* source = (std.ca*)((byte*)*(int*)d + (index * 0x18));
            bool constructed = false;
            try
            {
                // The element is built in place at the old end. The end pointer advances only
                // after StlStringCopyConstruct has returned.
                if (slot != null)
                {
                    StlStringCopyConstruct(slot, source);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*) slot, (void*) slot);
                }
            }
            *(int*)((byte*)d + 4) += 0x18;
        }
        else
        {
            // `_Val` lies outside the vector, so it stays valid across growth and can be copied
            // directly into the end slot.
            if (last == (byte*)*(int*)((byte*)d + 8))
            {
                StlStringVectorReserve(d, 1);
            }
            StlStringAllocatorConstruct((std.rg*) d, (std.ca*)*(int*)((byte*)d + 4), _Val);
            *(int*)((byte*)d + 4) += 0x18;
        }
    }
}

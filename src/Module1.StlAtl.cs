using System;

// The module's own STL and ATL pieces, on MSVC's 32-bit layouts. Every pointer is kept in a
// 32-bit int: tree nodes hold their links at +0/+4/+8, the colour at +12, the head (nil) flag at
// +13 and the value from +16; list nodes hold next/prev at +0/+4; vectors keep first/last/end at
// +0/+4/+8; a wstring (std.ca, 24 bytes) holds 8 inline chars or a pointer at +0, the size at
// +16 and the capacity at +20 (inline while the capacity is below 8). Values whose layout no
// caller shows are plain bytes: they are copied as bytes and need nothing freed.
internal partial class Module1
{
    // ---- wstring ----

    /// <summary>
    /// The chars of a wstring: inside the object while the capacity is below 8, else the pointer
    /// at +0.
    /// </summary>
    internal static unsafe char* StlStringPtr(std.ca* d)
    {
        if (8u <= *(uint*)((byte*)d + 20))
        {
            return (char*)*(int*)d;
        }
        return (char*)d;
    }

    /// <summary>
    /// Sets the size and writes the terminator after the last char.
    /// </summary>
    internal static unsafe void StlStringEos(std.ca* d, uint _Newsize)
    {
        *(int*)((byte*)d + 16) = (int)_Newsize;
        StlStringPtr(d)[_Newsize] = '\0';
    }

    /// <summary>
    /// Destroys a wstring: frees a heap buffer of capacity + 1 chars and leaves the string empty
    /// and inline (capacity 7), so a second call does nothing.
    /// </summary>
    internal static unsafe void StlStringTidy(std.ca* d)
    {
        uint res = *(uint*)((byte*)d + 20);
        if (8u <= res)
        {
            Deallocate((void*)*(int*)d, res + 1, 2u);
        }
        *(int*)((byte*)d + 20) = 7;
        StlStringEos(d, 0);
    }

    /// <summary>
    /// Grows the wstring to hold _Newsize chars, or, with _Trim, moves a short text back inside
    /// the object. It returns true when there are chars to write (_Newsize above 0); false when
    /// there are none, or when no buffer could be allocated (the text is then left as it was).
    /// </summary>
    internal static unsafe bool StlStringGrow(std.ca* self, uint _Newsize, bool _Trim)
    {
        const uint maxSize = 0x7ffffffe;
        if (maxSize < _Newsize)
        {
            return false;
        }
        uint res = *(uint*)((byte*)self + 20);
        uint size = *(uint*)((byte*)self + 16);
        if (res < _Newsize)
        {
            // The new capacity is rounded up to 8k - 1 chars, or 1.5 times the old one when
            // that is more: 10 chars on a capacity of 7 give 15.
            uint newres = _Newsize | 7u;
            if (maxSize < newres)
            {
                newres = _Newsize;
            }
            else if (res / 2 > newres / 3)
            {
                newres = (res <= maxSize - res / 2) ? res + res / 2 : maxSize;
            }
            char* buffer;
            try
            {
                buffer = (char*)@new((newres + 1) * 2);
            }
            catch (OutOfMemoryException)
            {
                // Retry without the rounding up; when that fails too, the text is kept.
                newres = _Newsize;
                try
                {
                    buffer = (char*)@new((newres + 1) * 2);
                }
                catch (OutOfMemoryException)
                {
                    return false;
                }
            }
            if (size > 0)
            {
                memmove((void*)buffer, (void*)StlStringPtr(self), size * 2);
            }
            if (8u <= res)
            {
                Deallocate((void*)*(int*)self, res + 1, 2u);
            }
            *(int*)self = (int)buffer;
            *(int*)((byte*)self + 20) = (int)newres;
            StlStringEos(self, size);
        }
        else if (_Trim && _Newsize < 8u)
        {
            // Back to the inline buffer, keeping at most _Newsize chars.
            uint keep = (_Newsize < size) ? _Newsize : size;
            if (8u <= res)
            {
                char* heap = (char*)*(int*)self;
                if (keep > 0)
                {
                    memmove((void*)self, (void*)heap, keep * 2);
                }
                Deallocate((void*)heap, res + 1, 2u);
            }
            *(int*)((byte*)self + 20) = 7;
            StlStringEos(self, keep);
        }
        else if (_Newsize == 0)
        {
            StlStringEos(self, 0);
        }
        return 0 < _Newsize;
    }

    /// <summary>
    /// Assigns _Count chars from _Ptr. Chars taken from this same string are assigned as a
    /// substring, so they are read before the buffer changes.
    /// </summary>
    internal static unsafe std.ca* StlStringAssignChars(std.ca* d, char* _Ptr, uint _Count)
    {
        char* own = StlStringPtr(d);
        if (_Ptr != null && own <= _Ptr && _Ptr < own + *(uint*)((byte*)d + 16))
        {
            return StlStringAssignSubstring(d, d, (uint)(_Ptr - own), _Count);
        }
        if (StlStringGrow(d, _Count, false))
        {
            memmove((void*)StlStringPtr(d), (void*)_Ptr, _Count * 2);
            StlStringEos(d, _Count);
        }
        return d;
    }

    /// <summary>
    /// Assigns up to _Count chars of _Right from _Roff (0xffffffff: to the end). An offset past
    /// the end of _Right throws, as std::out_of_range does.
    /// </summary>
    internal static unsafe std.ca* StlStringAssignSubstring(std.ca* d, std.ca* _Right, uint _Roff, uint _Count)
    {
        uint rightSize = *(uint*)((byte*)_Right + 16);
        if (rightSize < _Roff)
        {
            throw new ArgumentOutOfRangeException("_Roff", "invalid string position");
        }
        uint num = rightSize - _Roff;
        if (_Count < num)
        {
            num = _Count;
        }
        if (d == _Right)
        {
            // A substring of itself: the kept chars move to the front.
            char* own = StlStringPtr(d);
            memmove((void*)own, (void*)(own + _Roff), num * 2);
            StlStringEos(d, num);
        }
        else if (StlStringGrow(d, num, false))
        {
            memmove((void*)StlStringPtr(d), (void*)(StlStringPtr(_Right) + _Roff), num * 2);
            StlStringEos(d, num);
        }
        return d;
    }

    /// <summary>
    /// Copy-constructs a wstring in raw memory: starts empty and inline, then takes all of source.
    /// </summary>
    internal static unsafe std.ca* StlStringCopyConstruct(std.ca* slot, std.ca* source)
    {
        *(int*)((byte*)slot + 20) = 7;
        StlStringEos(slot, 0);
        return StlStringAssignSubstring(slot, source, 0, 0xffffffff);
    }

    // ---- vector<wstring> (24-byte elements) ----

    /// <summary>
    /// Makes room for _Count more elements: when the spare capacity is short, the storage grows
    /// to 1.5 times its capacity or to what is needed, whichever is more. Elements move by their
    /// bytes (a wstring holds no pointer to itself), and the old block is freed.
    /// </summary>
    internal static unsafe void StlStringVectorReserve(std.rb* d, uint _Count)
    {
        uint first = *(uint*)d;
        uint size = (uint)((*(int*)((byte*)d + 4) - (int)first) / 24);
        uint capacity = (uint)((*(int*)((byte*)d + 8) - (int)first) / 24);
        if (capacity - size >= _Count)
        {
            return;
        }
        uint newcap = capacity + capacity / 2;
        if (newcap < size + _Count)
        {
            newcap = size + _Count;
        }
        byte* storage = (byte*)@new(newcap * 24);
        if (first != 0)
        {
            memmove((void*)storage, (void*)first, size * 24);
            Deallocate((void*)first, capacity, 24u);
        }
        *(int*)d = (int)storage;
        *(int*)((byte*)d + 4) = (int)(storage + size * 24);
        *(int*)((byte*)d + 8) = (int)(storage + newcap * 24);
    }

    /// <summary>
    /// Constructs a copy of _Val in the slot at the end of the vector; the caller moves the end.
    /// </summary>
    internal static unsafe void StlStringAllocatorConstruct(std.rg* d, std.ca* slot, std.ca* _Val)
    {
        if (slot != null)
        {
            StlStringCopyConstruct(slot, _Val);
        }
    }

    /// <summary>
    /// Destroys every string from first to last, frees the storage and zeroes the three words.
    /// </summary>
    internal static unsafe void StlStringVectorTidy(std.rb* self)
    {
        uint first = *(uint*)self;
        if (first != 0)
        {
            uint last = *(uint*)((byte*)self + 4);
            for (uint item = first; item != last; item += 24)
            {
                StlStringTidy((std.ca*)item);
            }
            Deallocate((void*)first, (uint)((*(int*)((byte*)self + 8) - (int)first) / 24), 24u);
            *(int*)self = 0;
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }
    }

    /// <summary>
    /// A menu item of 96 bytes is four wstrings, at +0, +24, +48 and +72.
    /// </summary>
    internal static unsafe void MenuBaseDestroy(MenuBase* item)
    {
        StlStringTidy((std.ca*)((byte*)item + 72));
        StlStringTidy((std.ca*)((byte*)item + 48));
        StlStringTidy((std.ca*)((byte*)item + 24));
        StlStringTidy((std.ca*)item);
    }

    // ---- vectors of 4-byte elements: the same release as TidyVectorPj ----

    internal static unsafe void TidyVectorPi(std.pi* d)
    {
        TidyVectorPj((std.pj*)d);
    }

    internal static unsafe void TidyVectorDz(std.dz* vector)
    {
        TidyVectorPj((std.pj*)vector);
    }

    internal static unsafe void MenuPointerVectorTidy(std.MenuPointerVector* self)
    {
        TidyVectorPj((std.pj*)self);
    }

    internal static unsafe void ViewerVectorTidy(std.ViewerVector* self)
    {
        TidyVectorPj((std.pj*)self);
    }

    // ---- tree and list nodes ----

    /// <summary>
    /// A tree head (nil) node of nodeSize bytes: its three links point at itself, its colour is
    /// black (1) and its nil flag is set, so the root and both ends of an empty tree are the head.
    /// </summary>
    internal static unsafe int StlTreeHead(uint nodeSize)
    {
        byte* node = (byte*)@new(nodeSize);
        *(int*)node = (int)node;
        *(int*)(node + 4) = (int)node;
        *(int*)(node + 8) = (int)node;
        *(node + 12) = 1;
        *(node + 13) = 1;
        return (int)node;
    }

    /// <summary>
    /// A list node of nodeSize bytes linked to _Next and _Prev; a list head (_Next 0) links to
    /// itself both ways.
    /// </summary>
    internal static unsafe int StlListHead(uint nodeSize, int _Next, int _Prev)
    {
        byte* node = (byte*)@new(nodeSize);
        if (_Next == 0)
        {
            _Next = (int)node;
            _Prev = (int)node;
        }
        *(int*)node = _Next;
        *(int*)(node + 4) = _Prev;
        return (int)node;
    }

    /// <summary>
    /// Frees a subtree of plain-byte nodes: recursion down the right link (+8), a loop down the
    /// left one (+0), stopping at a node with the nil flag.
    /// </summary>
    internal static unsafe void StlTreeErase(int node, uint nodeSize)
    {
        while (*((byte*)node + 13) == 0)
        {
            StlTreeErase(*(int*)((byte*)node + 8), nodeSize);
            int next = *(int*)node;
            Deallocate((void*)node, 1u, nodeSize);
            node = next;
        }
    }

    /// <summary>
    /// Copies the subtree at source under parent, each node's value as plain bytes and with its
    /// colour; nil links become the head. Returns the new subtree's root (the head when empty).
    /// </summary>
    internal static unsafe int StlTreeCopy(int source, int parent, int head, uint nodeSize)
    {
        if (*((byte*)source + 13) != 0)
        {
            return head;
        }
        byte* node = (byte*)@new(nodeSize);
        memmove((void*)(node + 16), (void*)((byte*)source + 16), nodeSize - 16);
        *(int*)node = head;
        *(int*)(node + 4) = parent;
        *(int*)(node + 8) = head;
        *(node + 12) = *((byte*)source + 12);
        *(node + 13) = 0;
        *(int*)node = StlTreeCopy(*(int*)source, (int)node, head, nodeSize);
        *(int*)(node + 8) = StlTreeCopy(*(int*)((byte*)source + 8), (int)node, head, nodeSize);
        return (int)node;
    }

    // Tree heads; each is as big as the nodes its Destroy frees (bgz 44, bhd and bhh 32, abt 48,
    // ads 32).
    internal static unsafe void* _Buynode(std.bgz* pThis)
    {
        return (void*)StlTreeHead(44u);
    }

    internal static unsafe void* _Buynode(std.bhd* pThis)
    {
        return (void*)StlTreeHead(32u);
    }

    internal static unsafe void* _Buynode(std.bhh* pThis)
    {
        return (void*)StlTreeHead(32u);
    }

    internal static unsafe int _Buynode(std.abt* self)
    {
        return StlTreeHead(48u);
    }

    internal static unsafe void* _Buynode(std.ads* holder)
    {
        return (void*)StlTreeHead(32u);
    }

    // List heads: 12-byte nodes (next, prev, a 4-byte value), the size the list Destroy frees.
    internal static unsafe void* _Buynode0(std.bjj* pThis, int _Next, int _Prev)
    {
        return (void*)StlListHead(12u, _Next, _Prev);
    }

    internal static unsafe void* _Buynode(std.bjl* ptr, int _Next, int _Prev)
    {
        return (void*)StlListHead(12u, _Next, _Prev);
    }

    /// <summary>
    /// Like its list twins: head 0 and size 0, then a 12-byte head linked to itself. No Destroy
    /// of this type shows its node size; 12 bytes is that of the other lists.
    /// </summary>
    internal static unsafe std.bfz* _Construct(std.bfz* pThis)
    {
        *(int*)pThis = 0;
        *(int*)((nint)pThis + 4) = 0;
        *(int*)pThis = StlListHead(12u, 0, 0);
        return pThis;
    }

    // ---- the tree of 48-byte nodes (head made by _Buynode, freed by tua) ----

    /// <summary>
    /// clear(): frees every node, points the head at itself and sets the size at +4 to 0.
    /// </summary>
    internal static unsafe void ClearTreeAbg(std.abg* self)
    {
        int head = *(int*)self;
        StlTreeErase(*(int*)((byte*)head + 4), 48u);
        *(int*)head = head;
        *(int*)((byte*)head + 4) = head;
        *(int*)((byte*)head + 8) = head;
        *(int*)((byte*)self + 4) = 0;
    }

    /// <summary>
    /// Copies the nodes of _Right into this (emptied) tree, then the size and both ends.
    /// </summary>
    internal static unsafe void CopyTreeAbg(std.abg* self, std.abg* _Right, std.abg._Copy_tag tag)
    {
        int head = *(int*)self;
        int root = StlTreeCopy(*(int*)(*(int*)_Right + 4), head, head, 48u);
        *(int*)((byte*)head + 4) = root;
        *(int*)((byte*)self + 4) = *(int*)((byte*)_Right + 4);
        int leftmost = head;
        int rightmost = head;
        if (*((byte*)root + 13) == 0)
        {
            leftmost = root;
            while (*((byte*)*(int*)leftmost + 13) == 0)
            {
                leftmost = *(int*)leftmost;
            }
            rightmost = root;
            while (*((byte*)*(int*)((byte*)rightmost + 8) + 13) == 0)
            {
                rightmost = *(int*)((byte*)rightmost + 8);
            }
        }
        *(int*)head = leftmost;
        *(int*)((byte*)head + 8) = rightmost;
    }

    /// <summary>
    /// The tree's destructor: all nodes, then the head.
    /// </summary>
    internal static unsafe void DestroyTreeAbo(std.abo* self)
    {
        ClearTreeAbg((std.abg*)self);
        Deallocate((void*)*(int*)self, 1u, 48u);
    }

    // ---- node values whose layout no caller shows: plain bytes ----

    /// <summary>
    /// Destroys the 64-byte value of an 80-byte node: plain bytes hold nothing to free.
    /// </summary>
    internal static unsafe void _Destroy(std.os* d, uint flags)
    {
    }

    /// <summary>
    /// Constructs a copy of the 64-byte value _Val at _Ptr.
    /// </summary>
    internal static unsafe void construct(std.os* _Ptr, std.os* _Val)
    {
        memmove((void*)_Ptr, (void*)_Val, 64u);
    }

    /// <summary>
    /// Constructs a copy of the 28-byte value e (of a 44-byte node) at _Ptr.
    /// </summary>
    internal static unsafe void construct(std.bfw* _Ptr, std.bfw* e)
    {
        memmove((void*)_Ptr, (void*)e, 28u);
    }

    /// <summary>
    /// Destroys the 28-byte value of a 44-byte node: plain bytes hold nothing to free.
    /// </summary>
    internal static unsafe void _Destroy_in_place(std.bfw* _Ptr)
    {
    }

    /// <summary>
    /// Destroys the 16-byte value of a 32-byte node: plain bytes hold nothing to free.
    /// </summary>
    internal static unsafe void _Destroy(std.bfu* _Ptr, uint flags)
    {
    }

    /// <summary>
    /// Destroys the 48-byte value of a 64-byte node: plain bytes hold nothing to free.
    /// </summary>
    internal static unsafe void _Destroy(std.bfq* _Ptr, uint flags)
    {
    }

    // ---- wide streambuf (basic_streambuf<wchar_t>, 56 bytes) ----
    // +0 vtable, +4 get-area first, +8 put-area first, +12/+16 pointers to those two, +20 get
    // next, +24 put next, +28/+32 pointers to those, +36 get count, +40 put count, +44/+48
    // pointers to the counts, +52 the locale; a stringbuf adds +56 (seek high) and +60 (state),
    // the offsets WideStringBufTidy uses. The members below read and write the fields themselves, which the
    // pointer fields point at.

    /// <summary>
    /// The destructor: deletes the locale object the buffer holds.
    /// </summary>
    internal static unsafe void StreambufDestroy(std.ef* d)
    {
        int locale = *(int*)((byte*)d + 52);
        if (locale != 0)
        {
            delete((void*)locale);
            *(int*)((byte*)d + 52) = 0;
        }
    }

    /// <summary>
    /// setp(first, last): the put area runs from first to last and starts at first.
    /// </summary>
    internal static unsafe void StreambufSetp(std.ee* d, nuint _First, nuint _Last)
    {
        *(int*)((byte*)d + 8) = (int)_First;
        *(int*)((byte*)d + 24) = (int)_First;
        *(int*)((byte*)d + 40) = (int)(((long)_Last - (long)_First) >> 1);
    }

    /// <summary>
    /// setg(first, next, last): the get area runs from first to last, reading at next.
    /// </summary>
    internal static unsafe void StreambufSetg(std.ee* d, nuint _First, nuint _Next, nuint _Last)
    {
        *(int*)((byte*)d + 4) = (int)_First;
        *(int*)((byte*)d + 20) = (int)_Next;
        *(int*)((byte*)d + 36) = (int)(((long)_Last - (long)_Next) >> 1);
    }

    /// <summary>
    /// epptr(): the end of the put area, put next plus put count.
    /// </summary>
    internal static unsafe char* StreambufEpptr(std.ee* d)
    {
        return (char*)*(int*)((byte*)d + 24) + *(int*)((byte*)d + 40);
    }

    /// <summary>
    /// egptr(): the end of the get area, get next plus get count.
    /// </summary>
    internal static unsafe char* StreambufEgptr(std.ee* d)
    {
        return (char*)*(int*)((byte*)d + 20) + *(int*)((byte*)d + 36);
    }

    /// <summary>
    /// pptr(): the next put position.
    /// </summary>
    internal static unsafe char* StreambufPptr(std.ee* d)
    {
        return (char*)*(int*)((byte*)d + 24);
    }

    /// <summary>
    /// eback(): the start of the get area.
    /// </summary>
    internal static unsafe char* StreambufEback(std.ee* d)
    {
        return (char*)*(int*)((byte*)d + 4);
    }

    // ---- ATL ----

    /// <summary>
    /// Deletes the block an ATL auto pointer holds; the caller clears the pointer.
    /// </summary>
    internal static unsafe void DeleteHeldBlock(int* p)
    {
        delete((void*)p);
    }

    /// <summary>
    /// ClearReplacements: the map (keys +0, values +4, count +8) holds CoTaskMem strings; each
    /// key and value is freed, then RemoveAllMapEntries frees both arrays. Returns S_OK.
    /// </summary>
    internal static unsafe int ExpansionVectorClearReplacements(ATL.CExpansionVector* d)
    {
        int count = *(int*)((byte*)d + 8);
        for (int i = 0; i < count; i++)
        {
            CoTaskMemFree((void*)*(int*)(*(int*)d + i * 4));
            CoTaskMemFree((void*)*(int*)(*(int*)((byte*)d + 4) + i * 4));
        }
        RemoveAllMapEntries((ATL.ek*)d);
        return 0;
    }

    /// <summary>
    /// The registrar would run the module's registry script from its resources. The module
    /// ships no such script, so both forms report the missing resource:
    /// HRESULT_FROM_WIN32(ERROR_RESOURCE_TYPE_NOT_FOUND) = 0x80070715.
    /// </summary>
    internal static unsafe int UpdateRegistryFromResourceD(ATL.CAtlModule* d, char* lpszRes, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return HResultFromWin32(1813u);
    }

    internal static unsafe int UpdateRegistryFromResourceD(ATL.CAtlModule* d, uint nResID, int bRegister, ATL._ATL_REGMAP_ENTRY* pMapEntries)
    {
        return HResultFromWin32(1813u);
    }

    // ---- GUID vector ----

    /// <summary>
    /// Copies the vector of 16-byte GUIDs at address vector (first +0, last +4) into a new
    /// CoTaskMem array the caller frees; an empty vector gives null and 0.
    /// </summary>
    internal static unsafe void CopyGuidVector(int vector, _GUID** categoryIDs, uint* numCategoryIDs)
    {
        int first = *(int*)vector;
        uint count = (uint)((*(int*)(vector + 4) - first) >> 4);
        _GUID* ids = null;
        if (count != 0)
        {
            ids = (_GUID*)CoTaskMemAllocArray(count, 16u);
            if (ids == null)
            {
                count = 0;
            }
            else
            {
                memmove((void*)ids, (void*)first, count * 16);
            }
        }
        *categoryIDs = ids;
        *numCategoryIDs = count;
    }
}

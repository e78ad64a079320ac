internal partial class Module1
{
    /// <summary>
    /// Returns S_OK without writing to values or count, so callers see whatever those outputs held
    /// before the call.
    /// </summary>
    internal static unsafe int pso(rm* self, uint index, char** values, uint* count)
    {
        // index is never compared with anything, so index 0 and index 5000 give the same S_OK. A
        // caller that reads *values or *count afterwards gets only what it stored there before the
        // call.
        return 0;
    }

    /// <summary>
    /// The returned string is newly allocated, so the caller owns it and frees it with
    /// SysFreeString. The return value is always S_OK.
    /// </summary>
    internal static unsafe int GetName(ro* self, char** name)
    {
        // Every pointer in this file is read as a 32-bit int, so this layout only holds for a
        // 32-bit process. The object at self+16 holds its string fields 24 bytes apart: 80, 104,
        // 128, 152, and later 392, 416, 440.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 80;
        // The string fields have a 24-byte layout: a 16-byte area at +0, a length at +16 and a
        // capacity at +20, counted in UTF-16 units. A capacity of 8 or more means the text lives
        // on the heap and +0 holds a 32-bit pointer to it. A smaller capacity means the text sits
        // inline in the 16 bytes, which is 7 characters plus the terminator. Reading the wrong
        // branch would hand SysAllocString either pointer bits or raw characters.
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        // Only the capacity at +20 of the slot is read, never the length at +16. SysAllocString
        // copies up to the terminator, so the copy ends wherever the first zero unit is found.
        return 0;
    }

    /// <summary>
    /// Reads the string field at +104, which is one 24-byte slot after the name at +80.
    /// </summary>
    internal static unsafe int GetDescription(ro* self, char** description)
    {
        // Slot +104 spans bytes 104 to 127 of the object. Its capacity is read at 104 + 20 = 124,
        // and its heap pointer, when it has one, at 104 itself.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 104;
        // Example: a capacity of 7 at +124 fails the 8u <= test, so chars is +104 and the
        // characters are copied from the object's own bytes. A capacity of 15 passes, so the int
        // stored at +104 is used as the text address.
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *description = SysAllocString(chars);
        // SysAllocString makes its own copy, so the returned BSTR does not change when the
        // object's string is later changed or tidied.
        return 0;
    }

    /// <summary>
    /// Reads the string field at +128, the slot that the other GetFilter overloads read on their own
    /// objects.
    /// </summary>
    internal static unsafe int GetFilter(ro* self, char** filter)
    {
        // The capacity for this slot sits at 128 + 20 = 148. The slot ends at 151, just before the
        // extension slot at +152.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 128;
        // The capacity is compared as a uint, so a field with its top bit set still counts as 8 or
        // more and takes the heap branch.
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *filter = SysAllocString(chars);
        // Only *filter is written. self and the object behind it are read but left unchanged.
        return 0;
    }

    /// <summary>
    /// Reads the string field at +152, the last slot of the 80..152 run.
    /// </summary>
    internal static unsafe int GetExtension(ro* self, char** extension)
    {
        // 152 is three 24-byte steps past the name at +80 (80 + 3 × 24). Its capacity is read at
        // +172, and the slot ends at 175, right before the +176 field passed to CopyGuidVector.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 152;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *extension = SysAllocString(chars);
        // The four getters for +80, +104, +128 and +152 differ only in that offset. A layout
        // change has to reach each of them.
        return 0;
    }

    /// <summary>
    /// Ignores hostname and reports success without storing it.
    /// </summary>
    internal static unsafe int SetHostname(ro* self, char* hostname)
    {
        // hostname is never dereferenced, so null or any other pointer gets the same S_OK. Later
        // GetName, GetFilter or ptw calls read exactly what they read before.
        return 0;
    }

    /// <summary>
    /// Returns S_OK no matter what CopyGuidVector does.
    /// </summary>
    internal static unsafe int GetCategoryIDs(ro* self, _GUID** categoryIDs, uint* numCategoryIDs)
    {
        // CopyGuidVector is given the address of the +176 field as an int, so this also assumes 32-bit
        // pointers. Whatever categoryIDs and numCategoryIDs receive comes from CopyGuidVector alone.
        CopyGuidVector(*(int*)((byte*)self + 16) + 176, categoryIDs, numCategoryIDs);
        // Between +176 and the next string slot this file reads at +392, the bytes are reached
        // only through CopyGuidVector.
        return 0;
    }

    /// <summary>
    /// Reads the string field at +392. The +416 and +440 fields in ptx and pty follow in 24-byte
    /// steps.
    /// </summary>
    internal static unsafe int ptw(ro* self, char** value)
    {
        // 392 is thirteen 24-byte steps past +80 (80 + 13 × 24), so ptw, ptx and pty keep the same
        // stride as the lower slots. Here the capacity is read at +412.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 392;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the slot at +416, one step after ptw's, into value. Its capacity is read at +436, and
    /// the result is always S_OK.
    /// </summary>
    internal static unsafe int ptx(ro* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 416;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the slot at +440, capacity at +460. This is the highest offset any ro method reads,
    /// so the object at self+16 must span at least 464 bytes for this read to stay inside it.
    /// </summary>
    internal static unsafe int pty(ro* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 440;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The rq accessors read the same offsets as the ro ones (80, 104, 128, 152, 176, 392, 416,
    /// 440). Both types therefore have to point at objects with the same field layout.
    /// </summary>
    internal static unsafe int GetName(rq* self, char** name)
    {
        // Example: a 10-character name cannot fit the 7 inline units, so by the layout above its
        // capacity is 8 or more and the int at +80 is followed to the heap text.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 80;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the +104 slot of the object at self+16 into description, with the capacity read at
    /// +124, and returns S_OK.
    /// </summary>
    internal static unsafe int GetDescription(rq* self, char** description)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 104;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *description = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the +128 slot into filter, with the capacity test at +148.
    /// </summary>
    internal static unsafe int GetFilter(rq* self, char** filter)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 128;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *filter = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the +152 slot into extension, with the capacity test at +172.
    /// </summary>
    internal static unsafe int GetExtension(rq* self, char** extension)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 152;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *extension = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// As on ro, hostname is dropped and neither self nor its object changes.
    /// </summary>
    internal static unsafe int SetHostname(rq* self, char* hostname)
    {
        return 0;
    }

    /// <summary>
    /// categoryIDs and numCategoryIDs receive only what CopyGuidVector writes. The S_OK below does
    /// not depend on it.
    /// </summary>
    internal static unsafe int GetCategoryIDs(rq* self, _GUID** categoryIDs, uint* numCategoryIDs)
    {
        // Example: if the int at self+16 were 0x1000, CopyGuidVector would be given 0x10B0, the
        // int sum 0x1000 + 176.
        CopyGuidVector(*(int*)((byte*)self + 16) + 176, categoryIDs, numCategoryIDs);
        return 0;
    }

    /// <summary>
    /// Copies the +392 slot, the first of the three upper slots, into value. Its capacity is read
    /// at +412.
    /// </summary>
    internal static unsafe int pvk(rq* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 392;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the +416 slot into value, with its capacity at +436.
    /// </summary>
    internal static unsafe int pvl(rq* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 416;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the +440 slot into value, with its capacity at +460. It is the last of the three
    /// upper slots rq reads.
    /// </summary>
    internal static unsafe int pvm(rq* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 440;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// In HRESULT terms, this returns S_FALSE (1) when the flag byte at self+16 is zero and S_OK
    /// (0) otherwise.
    /// </summary>
    internal static unsafe int pwa(rn* self)
    {
        // Example: a flag byte of 1 or of 0xFF gives 0, and only an exact 0 gives 1. Bytes 17 to
        // 19 lie between the flag and the object pointer at +20 and are not read.
        return *((byte*)self + 16) == 0 ? 1 : 0;
    }

    internal static unsafe int GetName(rn* self, char** name)
    {
        // On rn the backing object pointer is at self+20, not +16, because +16 holds the flag byte
        // that pwa tests. The name slot starts at +20 within that object.
        byte* str = (byte*)(*(int*)((byte*)self + 20)) + 20;
        // For the name slot at +20 of the object, the capacity is read at +40 and the heap
        // pointer, when used, at +20.
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int GetText(rn* self, char** text)
    {
        // The text slot is at +68, two 24-byte slots after the name at +20. The slot between them
        // at +44 is not read on rn.
        byte* str = (byte*)(*(int*)((byte*)self + 20)) + 68;
        // The capacity of the text slot is read at 68 + 20 = 88. The slot ends at 91.
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Unlike every other GetDescription in this file, which takes char**, this one takes a pointer
    /// of a different type, and the code never dereferences it.
    /// </summary>
    internal static unsafe int GetDescription(rn* self, __MIDL___MIDL_itf_PluginInterface_0000_0000_0049* description)
    {
        // Always returns E_NOTIMPL and leaves description untouched, so callers must not read it
        // after this call.
        return -2147467263;
    }

    internal static unsafe int GetError(rn* self, char** error)
    {
        // The error text slot is at +320 in the object referenced from self+20.
        byte* str = (byte*)(*(int*)((byte*)self + 20)) + 320;
        // The capacity of the error slot is read at +340, and the slot ends at 343.
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *error = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The rs, ru, rw, ry, sa, sc, sf, sh, sj, sl, sn, sp, sr, su, sw and sy accessors all share
    /// one layout. The object pointer is at self+16, with name at +20, menu at +44 and text at +68,
    /// each slot 24 bytes apart.
    /// </summary>
    internal static unsafe int pxj(rs* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        // Each call makes a fresh BSTR, so two pxj calls give two separate strings, each to be
        // freed on its own.
        return 0;
    }

    /// <summary>
    /// Menu slot at +44, between the name and text slots.
    /// </summary>
    internal static unsafe int pxk(rs* self, char** menu)
    {
        // The capacity of the menu slot is read at 44 + 20 = 64. The slot ends at 67, just before
        // the text slot at +68.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the text slot at +68 of the object at self+16, with its capacity at +88, into text.
    /// </summary>
    internal static unsafe int pxl(rs* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Reads the name slot at +20 of the object at self+16, by the same path as pxj.
    /// </summary>
    internal static unsafe int pyl(ru* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Reads the menu slot at +44, the same as pxk.
    /// </summary>
    internal static unsafe int pym(ru* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Reads the text slot at +68, the same as pxl.
    /// </summary>
    internal static unsafe int pyn(ru* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The rw name getter, with the same +16 object and +20 slot as pxj and pyl.
    /// </summary>
    internal static unsafe int pzn(rw* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int pzo(rw* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int pzp(rw* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The ry name getter. Its menu (qaq) and text (qar) partners below use +44 and +68.
    /// </summary>
    internal static unsafe int qap(ry* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qaq(ry* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qar(ry* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sa name getter, at +20. The heap-or-inline choice is made per call from the capacity at
    /// +40.
    /// </summary>
    internal static unsafe int qbr(sa* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qbs(sa* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qbt(sa* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sc name getter, at +20. qcu and qcv follow with +44 and +68.
    /// </summary>
    internal static unsafe int qct(sc* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qcu(sc* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qcv(sc* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sf name getter. Like each name, menu and text getter, it returns S_OK once *name is set.
    /// </summary>
    internal static unsafe int qdw(sf* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qdx(sf* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qdy(sf* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sh name getter, at +20 of the object at self+16.
    /// </summary>
    internal static unsafe int qey(sh* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qez(sh* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qfa(sh* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sj name getter. qgb and qgc follow with the menu and text slots.
    /// </summary>
    internal static unsafe int qga(sj* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qgb(sj* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qgc(sj* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sl name getter, at +20.
    /// </summary>
    internal static unsafe int qhc(sl* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qhd(sl* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qhe(sl* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sn name getter, at +20. qif and qig read +44 and +68.
    /// </summary>
    internal static unsafe int qie(sn* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qif(sn* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qig(sn* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sp name getter, at +20.
    /// </summary>
    internal static unsafe int qjg(sp* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qjh(sp* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qji(sp* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sr name getter. qkj and qkk follow with +44 and +68.
    /// </summary>
    internal static unsafe int qki(sr* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qkj(sr* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qkk(sr* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The su name getter, at +20.
    /// </summary>
    internal static unsafe int qlk(su* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qll(su* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qlm(su* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// On the icon types the object pointer is at self+12 rather than +16, and the file name slot
    /// is at +56 within that object. Changing either offset affects every sv..tm accessor that
    /// copies this pattern.
    /// </summary>
    internal static unsafe int qmv(sv* self, char** iconFileName)
    {
        // For the icon file name slot at +56, the capacity is read at +76, so the slot spans bytes
        // 56 to 79.
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        // The copy outlives the icon object: IconObjectDestroy tidies the +56 string through the
        // same +12 pointer, but the BSTR made here is a separate allocation.
        return 0;
    }

    /// <summary>
    /// The sw name getter, at +20 of the object at self+16.
    /// </summary>
    internal static unsafe int qnd(sw* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qne(sw* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qnf(sw* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The sy name getter. qog and qoh follow with +44 and +68.
    /// </summary>
    internal static unsafe int qof(sy* self, char** name)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 20;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qog(sy* self, char** menu)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 44;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *menu = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qoh(sy* self, char** text)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 68;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *text = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The icon file name for ta, by the same +12 and +56 path as qmv.
    /// </summary>
    internal static unsafe int qpr(ta* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qqj(tb* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qrb(tc* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The icon file name for td, at +56 of the object at self+12, with the capacity at +76.
    /// </summary>
    internal static unsafe int qrt(td* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qsl(te* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qtd(tf* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qtv(tg* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qun(th* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The icon file name for ti, by the same +12 and +56 path.
    /// </summary>
    internal static unsafe int qvf(ti* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qvx(tj* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qwp(tk* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int qxh(tl* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// The icon file name for tm, the last of the icon getters, with the same offsets as qmv.
    /// </summary>
    internal static unsafe int qxz(tm* self, char** iconFileName)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 12)) + 56;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *iconFileName = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// tn repeats the ro and rq offsets exactly, so any change to that shared layout has to be made
    /// in all three sets.
    /// </summary>
    internal static unsafe int GetName(tn* self, char** name)
    {
        // For the +80 name slot on tn, the capacity is read at +100, as on ro and rq.
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 80;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *name = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int GetDescription(tn* self, char** description)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 104;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *description = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int GetFilter(tn* self, char** filter)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 128;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *filter = SysAllocString(chars);
        return 0;
    }

    internal static unsafe int GetExtension(tn* self, char** extension)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 152;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *extension = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Ignores hostname and returns S_OK.
    /// </summary>
    internal static unsafe int SetHostname(tn* self, char* hostname)
    {
        return 0;
    }

    /// <summary>
    /// Same +176 hand-off to CopyGuidVector as GetCategoryIDs and GetCategoryIDs.
    /// </summary>
    internal static unsafe int GetCategoryIDs(tn* self, _GUID** categoryIDs, uint* numCategoryIDs)
    {
        CopyGuidVector(*(int*)((byte*)self + 16) + 176, categoryIDs, numCategoryIDs);
        return 0;
    }

    /// <summary>
    /// Copies the +392 slot, matching ptw on ro and pvk on rq.
    /// </summary>
    internal static unsafe int qzc(tn* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 392;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the +416 slot, matching ptx and pvl.
    /// </summary>
    internal static unsafe int qzd(tn* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 416;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Copies the +440 slot, matching pty and pvm. The object at self+16 has to reach at least 464
    /// bytes.
    /// </summary>
    internal static unsafe int qze(tn* self, char** value)
    {
        byte* str = (byte*)(*(int*)((byte*)self + 16)) + 440;
        char* chars = 8u <= *(uint*)(str + 20) ? (char*)(*(int*)str) : (char*)str;
        *value = SysAllocString(chars);
        return 0;
    }

    /// <summary>
    /// Like pso, this returns S_OK and leaves values and count unwritten for every index.
    /// </summary>
    internal static unsafe int rak(tp* self, uint index, char** values, uint* count)
    {
        // index is never read, so index 0 and index 1000 both give S_OK with nothing written.
        return 0;
    }

    /// <summary>
    /// Returns S_OK and leaves values and count unwritten for any index, the same as pso and rak.
    /// </summary>
    internal static unsafe int req(uq* self, uint index, char** values, uint* count)
    {
        return 0;
    }

    /// <summary>
    /// Returns S_OK with no outputs written, whatever index is.
    /// </summary>
    internal static unsafe int rfd(ut* self, uint index, char** values, uint* count)
    {
        return 0;
    }

    /// <summary>
    /// Returns S_OK. index, values and count are never read or written.
    /// </summary>
    internal static unsafe int rkx(wf* self, uint index, char** values, uint* count)
    {
        return 0;
    }

    /// <summary>
    /// Returns S_OK with values and count left as the caller set them.
    /// </summary>
    internal static unsafe int rlk(wi* self, uint index, char** values, uint* count)
    {
        return 0;
    }

    /// <summary>
    /// Returns S_OK for any index, without touching values or count.
    /// </summary>
    internal static unsafe int rlx(wl* self, uint index, char** values, uint* count)
    {
        return 0;
    }

    /// <summary>
    /// Like pso, rak, req, rfd, rkx, rlk and rlx, this produces only S_OK, so callers get nothing
    /// back through values or count.
    /// </summary>
    internal static unsafe int rmk(wo* self, uint index, char** values, uint* count)
    {
        return 0;
    }
}

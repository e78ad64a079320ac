/*
 * Checks the module's core routines against native memory. Each test lays out native records byte
 * by byte with Native.Alloc and Native.Text at fixed offsets, calls a Module1 routine, and reads
 * the result back at the same offsets. The first group checks one behaviour per area. The second
 * pins the edge rules behind them: message sizes, key ordering, shift counts, overflow, quoting
 * and buffer growth. Registry, icon and last-error results are read back through the in-memory
 * state kept by Module1's Windows part, so they need no real system. Pointers are stored and
 * compared as 32-bit ints, so every address must fit in an int.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using NationalInstruments.SignalExpress.Plugins;
using NUnit.Framework;
using Msg = __MIDL___MIDL_itf_PluginInterface_0000_0000_0049;

/// <summary>
/// The module's core: message records, keys and GUIDs, spreadsheet export, LabVIEW data,
/// registry writing, native strings, 128-bit integers, error codes and checked memory.
/// </summary>
public unsafe class CoreTests
{
    /// <summary>A message of the given size: codes at +4, +12, +20 and texts at +8, +16, +24.</summary>
    private static Msg* Message(int size)
    {
        // Seven ints: the size at +0, then three code/text pairs. The size decides how much
        // CopyMessageInfo takes, as the 20- and 24-byte test shows.
        int* f = (int*)Native.Alloc(28);
        f[0] = size;
        f[1] = 11;
        f[2] = (int)Native.Text("first");
        f[3] = 33;
        f[4] = (int)Native.Text("second");
        f[5] = 55;
        f[6] = (int)Native.Text("third");
        return (Msg*)f;
    }

    private static string Bstr(int p)
    {
        // Reads up to the first null char. Address 0 maps to null, so an empty text slot can be
        // asserted as null.
        return p == 0 ? null : new string((char*)p);
    }

    private static int[] Fields(CmxwMsgInfo* info)
    {
        int* f = (int*)info;
        // All seven ints, so a whole-record assert also covers the size at +0 and the 1 that the
        // clear puts at +20.
        return new[] { f[0], f[1], f[2], f[3], f[4], f[5], f[6] };
    }

    private static _GUID* NativeGuid(string text)
    {
        byte* p = Native.Alloc(16);
        // Guid.ToByteArray gives the first three fields little-endian, the same bytes a _GUID
        // holds, so FromGUID should return the same Guid.
        Marshal.Copy(new Guid(text).ToByteArray(), 0, (IntPtr)p, 16);
        return (_GUID*)p;
    }

    /// <summary>A wstring (24 bytes) holding the text.</summary>
    private static std.ca* Str(string text)
    {
        // Capacity 7 at +20 marks the record as holding its chars inline before the assignment
        // runs.
        std.ca* s = (std.ca*)Native.Alloc(24);
        *(int*)((byte*)s + 20) = 7;
        Module1.AssignCString(s, Native.Text(text));
        return s;
    }

    private static string Read(std.ca* s)
    {
        // A capacity at +20 of 8 or more means +0 holds a pointer to the chars; below that, the
        // chars sit inline from +0. The length comes from +16, so no terminator is read.
        char* chars = *(uint*)((byte*)s + 20) >= 8 ? (char*)*(int*)s : (char*)s;
        return new string(chars, 0, *(int*)((byte*)s + 16));
    }

    // ---- one test for each thing the module does ----

    [Test]
    public void MessageRecordCopiesAMessageAndReleasesIt()
    {
        CmxwMsgInfo* info = (CmxwMsgInfo*)Native.Alloc(28);
        Module1.InitializeMessageInfo(info);
        // InitializeMessageInfo leaves only the size 28 at +0 and the code 1 at +20; every other
        // field is 0.
        Assert.AreEqual(new[] { 28, 0, 0, 0, 0, 1, 0 }, Fields(info));
        Msg* message = Message(28);
        Module1.CopyMessageInfo(info, message);
        int* f = (int*)info;
        Assert.AreEqual(new[] { 28, 11, 33, 55 }, new[] { f[0], f[1], f[3], f[5] });
        Assert.AreEqual(new[] { "first", "second", "third" }, new[] { Bstr(f[2]), Bstr(f[4]), Bstr(f[6]) });
        // Copies as BSTRs: new blocks with their byte length in front.
        Assert.AreNotEqual(((int*)message)[2], f[2]);
        // A BSTR keeps its byte length in the int just before its chars: "first" is 5 chars of 2
        // bytes each, which gives 10.
        Assert.AreEqual(10, *(int*)(f[2] - 4));
        // The release frees the copied texts and returns the record to exactly its initialized
        // state.
        Module1.ReleaseMessageInfo(info);
        Assert.AreEqual(new[] { 28, 0, 0, 0, 0, 1, 0 }, Fields(info));
    }

    [Test]
    public void KeysAndGuidsCompareInOrder()
    {
        byte* a = Native.Alloc(24), b = Native.Alloc(24);
        a[3] = 1;
        b[3] = 2;
        *(int*)(a + 20) = 9;
        // Bytes before +20 decide first: a's byte 3 is 1 and b's is 2, so a sorts first even
        // though a's number at +20 (9) is above b's (0).
        Assert.IsTrue(Module1.IsCommandKeyLess((MaxCmdKey*)a, (MaxCmdKey*)b));
        Assert.IsFalse(Module1.IsCommandKeyLess((MaxCmdKey*)b, (MaxCmdKey*)a));

        _GUID* g = NativeGuid("6b29fc40-ca47-1067-b31d-00dd010662da");
        _GUID* same = NativeGuid("6b29fc40-ca47-1067-b31d-00dd010662da");
        _GUID* next = NativeGuid("6b29fc40-ca47-1067-b31d-00dd010662db");
        Assert.AreEqual(new Guid("6b29fc40-ca47-1067-b31d-00dd010662da"), Module1.FromGUID(g));
        Assert.AreEqual(1, Module1.IsEqualGUID(g, same));
        Assert.AreEqual(0, Module1.IsEqualGUID(g, next));
        // g and next differ only in their last byte (0xda against 0xdb). The equal pair gives
        // false both ways, so the order is strict.
        Assert.IsTrue(Module1.GuidLessThan((CniGuidWrapper*)g, next));
        Assert.IsFalse(Module1.GuidLessThan((CniGuidWrapper*)next, g));
        Assert.IsFalse(Module1.GuidLessThan((CniGuidWrapper*)g, same));
        // NIIsEqualUnknown returns 1 only for this fixed GUID among those tried here.
        Assert.AreEqual(1, Module1.NIIsEqualUnknown(NativeGuid("00000000-0000-0000-c000-000000000046")));
        Assert.AreEqual(0, Module1.NIIsEqualUnknown(g));
    }

    [Test]
    public void SpreadsheetExportAnswersCopiesAndNamesItems()
    {
        // The flag starts true, so reading false proves that the call writes the slot rather than
        // leaving it alone; the call still returns 0.
        bool installed = true;
        int rows = 0;
        Assert.AreEqual(0, Module1.IsExcelInstalled(&installed));
        Assert.IsFalse(installed);
        Assert.AreEqual(0, Module1.ExcelGetRowLimit(&rows));
        Assert.AreEqual(65536, rows);
        // A 0 return means the range is accepted. "A1:B2" passes, while "A0", whose row number is
        // 0, gives 1.
        Assert.AreEqual(0, Module1.ExcelIsRangeValid(Native.Text("A1:B2")));
        Assert.AreEqual(1, Module1.ExcelIsRangeValid(Native.Text("A0")));
        Assert.AreEqual(0, Module1.ExcelCopyToSheet((CmxwDotNetUIManager*)Native.Alloc(64), Native.Text("Results")));
        // The copy returns 0 and leaves the sheet name in Helpers.LastSheetName, which is the only
        // place the test can see it.
        Assert.AreEqual("Results", Helpers.LastSheetName);

        byte* item = Native.Alloc(60);
        string[] labels = { "Name", "Date", "Time", "X Value", "Value", "Unit", "X Dim", "X0", "dX" };
        for (int i = 0; i < labels.Length; i++)
            *(int*)(item + 24 + 4 * i) = (int)Native.Text(labels[i]);
        ExcelExportItemNames names = Module1.ConvertToStruct(null, (__MIDL___MIDL_itf_PluginInterface_0000_0320_0004*)item);
        Assert.AreEqual(labels, new[] { names.name, names.date, names.time, names.xValue, names.value,
            names.unitLabel, names.xDimension, names.x0, names.deltaX });

        byte* settings = Native.Alloc(32);
        for (int i = 0; i < 32; i++)
            settings[i] = 0xFF;
        Module1.InitializeSettings((CustomSettings*)settings);
        Assert.AreEqual(0.0, *(double*)settings);
        Assert.AreEqual(0.0, *(double*)(settings + 8));
        Assert.AreEqual(1000, *(int*)(settings + 16));
        for (int i = 20; i < 30; i++)
            Assert.AreEqual(0, settings[i], "byte " + i);
        Assert.AreEqual(0xFF, settings[30]);
    }

    [Test]
    public void LabVIEWDataIsSetAndTakenFromChanges()
    {
        byte* data = Native.Alloc(8), change = Native.Alloc(64);
        Module1.SetLVData(data, 2.5);
        Assert.AreEqual(2.5, *(double*)data);
        *(double*)(change + 8) = -4.25;
        // Each change reader takes its value from +8 of the change record and writes it into data.
        Module1.GetDoubleChangeLVData((CmxwDoubleDotNetChange*)change, data, null);
        Assert.AreEqual(-4.25, *(double*)data);
        *(int*)(change + 8) = 0x40;
        Module1.GetBoolChangeLVData((CmxwBoolDotNetChange*)change, data, null);
        // A 0x40 in the change comes out as 1, not as the raw byte.
        Assert.AreEqual(1, data[0]);
        *(int*)(change + 8) = -3;
        Module1.GetUIntChangeLVData((CmxwUINTDotNetChange*)change, data, null);
        // -3 arrives unchanged when read back as an int.
        Assert.AreEqual(-3, *(int*)data);
        *(int*)data = 0;
        *(short*)(change + 8) = 1234;
        Module1.GetShortChangeLVData((CmxwShortDotNetChange*)change, data, null);
        // Data was zeroed first, so the int read sees 1234 whether the call writes two bytes or
        // four.
        Assert.AreEqual(1234, *(int*)data);
        Module1.SetSharedVarUpdateRate((CmxwUpdateSharedVarModifier*)change, 0.5);
        // The update rate is stored as a double at +0x30 of the modifier.
        Assert.AreEqual(0.5, *(double*)(change + 0x30));
    }

    [Test]
    public void RegistryKeyTakesStringsAndCloses()
    {
        const string path = @"Software\CoreTests\Key";
        ATL.CRegKey* key = (ATL.CRegKey*)Native.Alloc(8);
        *(int*)key = Module1.RegistryOpenKey(path);
        *(int*)((byte*)key + 4) = 5;
        Assert.AreEqual(0, Module1.SetRegStringValue(key, Native.Text("Name"), Native.Text("abc"), 1));
        Module1.RegistryValue value = Module1.RegistryGetValue(path, "Name");
        Assert.AreEqual(1, value.Type);
        // Type 1 stores the text with its terminator: "abc" becomes 8 bytes, read back as "abc\0".
        Assert.AreEqual("abc\0", Encoding.Unicode.GetString(value.Data));
        Assert.AreEqual(0, Module1.SetRegMultiStringValue(key, Native.Text("List"), Native.Text("a\0bc\0")));
        value = Module1.RegistryGetValue(path, "List");
        Assert.AreEqual(7, value.Type);
        // Type 7 keeps each item's terminator and adds one more at the end of the list.
        Assert.AreEqual("a\0bc\0\0", Encoding.Unicode.GetString(value.Data));
        // Null data is refused with 13 (the invalid-data code) for both value types, and nothing
        // is stored under the name.
        Assert.AreEqual(13, Module1.SetRegMultiStringValue(key, Native.Text("None"), null));
        Assert.AreEqual(13, Module1.SetRegStringValue(key, Native.Text("None"), null, 1));
        Assert.IsNull(Module1.RegistryGetValue(path, "None"));

        Module1.CloseRegKey(key);
        Assert.AreEqual(0, *(int*)key);
        Assert.AreEqual(0, *(int*)((byte*)key + 4));
        // After the close, +0 holds 0. Handles are issued from 0x100 in steps of 4, so 0 is never
        // open and the write gets 6.
        Assert.AreEqual(6, Module1.SetRegStringValue(key, Native.Text("Late"), Native.Text("x"), 1));
    }

    [Test]
    public void NativeStringsAssignFillSearchAndCopy()
    {
        std.ca* s = Str("hello world");
        Assert.AreEqual("hello world", Read(s));
        std.ca* t = Str("");
        Module1.AssignString(t, s);
        Module1.FillStringChars(t, 0, 5, 'x');
        Module1.FillStringChars(t, 6, 1, 'W');
        Assert.AreEqual("xxxxx World", Read(t));
        // AssignString made a separate copy, so filling t leaves s unchanged.
        Assert.AreEqual("hello world", Read(s));
        // "o" occurs at 4 and 7 in "hello world". A start of uint.MaxValue searches from the end
        // and finds 7; a start of 6 finds the last match at or before 6, which is 4.
        Assert.AreEqual(7u, Module1.StlStringReverseFind(s, Native.Text("o"), uint.MaxValue, 1));
        Assert.AreEqual(4u, Module1.StlStringReverseFind(s, Native.Text("o"), 6, 1));

        std.ca* u = Str("abc");
        Module1.StlStringReserve(u, 20);
        // Reserving 20 pushes the capacity to 8 or more, so +0 now points to the chars, which is
        // why it can be handed to ToNETString directly.
        Assert.GreaterOrEqual(*(int*)((byte*)u + 20), 20);
        Assert.AreEqual("abc", Read(u));
        Assert.AreEqual("abc", Module1.ToNETString((char*)*(int*)u));
        Assert.AreEqual("", Module1.ToNETString(null));

        char* dest = (char*)Native.Alloc(8);
        // A size of 4 fits "abc" plus its terminator. A size of 3 leaves no room for the
        // terminator, so the copy reports false.
        Assert.IsTrue(Module1.ocscpy_s(dest, 4, Native.Text("abc")));
        Assert.AreEqual("abc", new string(dest));
        Assert.IsFalse(Module1.ocscpy_s(dest, 3, Native.Text("abc")));

        byte* vector = Native.Alloc(12);
        Module1.PushBackString((std.rb*)vector, s);
        // The zeroed 12-byte block has its begin pointer at +0 and its end pointer at +4. One push
        // moves the end 24 bytes past the begin, the size of one element.
        Assert.AreEqual(24, *(int*)(vector + 4) - *(int*)vector);
        Assert.AreEqual("hello world", Read((std.ca*)*(int*)vector));
    }

    [Test]
    public void Int128NegatesIncrementsShiftsAndSplits()
    {
        long* v = (long*)Native.Alloc(16);
        nNISS100.ov* n = (nNISS100.ov*)v;
        v[0] = 1;
        Module1.Negate(n);
        Assert.AreEqual(new long[] { -1, -1 }, new[] { v[0], v[1] });
        Module1.Increment(n);
        Assert.AreEqual(new long[] { 0, 0 }, new[] { v[0], v[1] });
        v[0] = -1;
        Module1.Increment(n);
        Assert.AreEqual(new long[] { 0, 1 }, new[] { v[0], v[1] });
        // A negative count shifts left: {0, 1} moved left 4 becomes {0, 16}.
        Module1.ShiftIn(n, -4, false);
        Assert.AreEqual(new long[] { 0, 16 }, new[] { v[0], v[1] });
        Module1.ShiftIn(n, 8, false);
        // Shifting right 8 carries the high word's 16 (bit 4) into the low word's bit 60.
        Assert.AreEqual(new long[] { 1L << 60, 0 }, new[] { v[0], v[1] });

        v[0] = 0x0000000200000001;
        v[1] = 0x0000000400000003;
        uint msb, ssb, tsb, lsb;
        Module1.DecomposeLong(n, &msb, &ssb, &tsb, &lsb);
        // The four 32-bit pieces come out from most to least significant: the high word's upper
        // and lower halves (4, 3), then the low word's (2, 1).
        Assert.AreEqual(new uint[] { 4, 3, 2, 1 }, new[] { msb, ssb, tsb, lsb });
    }

    [Test]
    public void ErrorCodesMessagesAndCheckedMemory()
    {
        Assert.AreEqual(unchecked((int)0x80070005), Module1.HResultFromWin32(5));
        Assert.AreEqual(0, Module1.HResultFromWin32(0));
        // 0 and values that already carry a failure HRESULT pass through unchanged; 5 gains the
        // 0x80070000 Win32 prefix.
        Assert.AreEqual(unchecked((int)0x80004005), Module1.HResultFromWin32(0x80004005));
        Module1.SetLastError(14);
        Assert.AreEqual(unchecked((int)0x8007000E), Module1.HResultFromLastError());
        char* text = (char*)Native.Alloc(200);
        // "Access is denied." is 17 chars; the added "\r\n" makes 19, and the count excludes the
        // terminator.
        Assert.AreEqual(19u, Module1.FormatMessage(0x1000, null, 5, 0, text, 100, null));
        Assert.AreEqual("Access is denied.\r\n", new string(text));

        int* array = (int*)Module1.CoTaskMemAllocArray(4, 4);
        array[3] = 77;
        // The block grows from 16 to 32 bytes and keeps its contents, so element 3 still reads 77.
        array = (int*)Module1.CoTaskMemReallocArray(array, 8, 4);
        Assert.AreEqual(77, array[3]);
        Assert.AreEqual(12u, Module1.MultiplyChecked(3, 4));

        byte* buffer = Native.Alloc(16);
        Module1.AllocateTempBufferEg((ATL.eg*)buffer, 40);
        // The call leaves a nonzero buffer pointer at +0 of the record.
        Assert.AreNotEqual(0, *(int*)buffer);
        Module1.ReleaseTempBufferEg((ATL.eg*)buffer);

        byte* hr = Native.Alloc(8);
        hr[0] = 1;
        *(int*)(hr + 4) = -1;
        Module1.InitializeHResult((CniHResult*)hr);
        // InitializeHResult clears the byte at +0 and the int at +4.
        Assert.AreEqual(new[] { 0, 0 }, new[] { hr[0], *(int*)(hr + 4) });

        byte* icon = Native.Alloc(16);
        *(int*)(icon + 4) = 0x7A01;
        icon[12] = 1;
        // The handle sits at +4 and a flag at +12. With the flag set, the old icon is destroyed,
        // the new one is stored and the flag is cleared.
        Module1.SetIcon((CniIcon*)icon, (HICON__*)0x7A02);
        Assert.IsTrue(Module1.IconDestroyed(0x7A01));
        Assert.AreEqual(new[] { 0x7A02, 0 }, new[] { *(int*)(icon + 4), icon[12] });
        Module1.SetIcon((CniIcon*)icon, (HICON__*)0x7A03);
        // The flag is now 0, so replacing 0x7A02 does not destroy it.
        Assert.IsFalse(Module1.IconDestroyed(0x7A02));
    }

    // ---- the rules those rest on ----

    [Test]
    public void MessagesOf20And24BytesLeaveTheTailAsTheClearSetIt()
    {
        CmxwMsgInfo* info = (CmxwMsgInfo*)Native.Alloc(28);
        int* f = (int*)info;
        Module1.InitializeMessageInfo(info);
        Module1.CopyMessageInfo(info, Message(28));
        // The copy first puts the record back in its cleared state. With size 20, the code at +12
        // arrives, but the text at +16 and the fields after it keep the cleared values 0, 1 and 0
        // rather than 28's second text and 55.
        Module1.CopyMessageInfo(info, Message(20));
        Assert.AreEqual(new[] { 11, 33, 0, 1, 0 }, new[] { f[1], f[3], f[4], f[5], f[6] });
        Assert.AreEqual("first", Bstr(f[2]));
        // With size 24, the code at +20 (55) arrives, but the text at +24 stays null.
        Module1.CopyMessageInfo(info, Message(24));
        Assert.AreEqual(new[] { "first", "second", null }, new[] { Bstr(f[2]), Bstr(f[4]), Bstr(f[6]) });
        Assert.AreEqual(55, f[5]);
        Module1.ClearMessageInfo(info);
        // A second clear over already-null texts is allowed and changes nothing.
        Module1.ClearMessageInfo(info);
        Assert.AreEqual(new[] { 28, 0, 0, 0, 0, 1, 0 }, Fields(info));
    }

    [Test]
    public void EqualCommandKeysNeverSortBeforeEachOther()
    {
        byte* a = Native.Alloc(28), b = Native.Alloc(28);
        a[0] = b[0] = 7;
        *(int*)(a + 20) = *(int*)(b + 20) = 3;
        // Bytes past the key's number must not take part.
        *(int*)(a + 24) = 1;
        *(int*)(b + 24) = 9;
        // All 24 key bytes are equal, so neither key sorts first, not even against itself.
        Assert.IsFalse(Module1.IsCommandKeyLess((MaxCmdKey*)a, (MaxCmdKey*)a));
        Assert.IsFalse(Module1.IsCommandKeyLess((MaxCmdKey*)a, (MaxCmdKey*)b));
        Assert.IsFalse(Module1.IsCommandKeyLess((MaxCmdKey*)b, (MaxCmdKey*)a));
        *(int*)(a + 20) = -1;
        // -1 at +20 sorts after 3, so b now comes first.
        Assert.IsTrue(Module1.IsCommandKeyLess((MaxCmdKey*)b, (MaxCmdKey*)a));
    }

    [Test]
    public void ShiftInAtZeroPast64Past128AndArithmetic()
    {
        long* v = (long*)Native.Alloc(16);
        nNISS100.ov* n = (nNISS100.ov*)v;
        v[0] = 5;
        v[1] = -1;
        // A count of 0 leaves the value as it was, even when arithmetic is asked for.
        Module1.ShiftIn(n, 0, true);
        Assert.AreEqual(new long[] { 5, -1 }, new[] { v[0], v[1] });

        v[0] = long.MinValue + 1;
        v[1] = 0;
        // Low word 0x8000000000000001: bit 0 moves to bit 70, which is bit 6 of the high word
        // (0x40), and bit 63 moves past 127 and is lost.
        Module1.ShiftIn(n, -70, false);
        Assert.AreEqual(new long[] { 0, 0x40 }, new[] { v[0], v[1] });
        // Shifting right 70 brings bit 70 back to bit 0.
        Module1.ShiftIn(n, 70, false);
        Assert.AreEqual(new long[] { 1, 0 }, new[] { v[0], v[1] });

        v[0] = 0;
        v[1] = -15;
        // High word -15 is 0x…FFF1. Its low nibble 1 lands at the top of the low word as 1 << 60,
        // and with true the sign fills the high word, giving -1.
        Module1.ShiftIn(n, 4, true);
        Assert.AreEqual(new long[] { 1L << 60, -1 }, new[] { v[0], v[1] });
        v[0] = 0;
        v[1] = -15;
        // With false, zeros fill the top nibble instead: 0x0FFFFFFFFFFFFFFF.
        Module1.ShiftIn(n, 4, false);
        Assert.AreEqual(new long[] { 1L << 60, 0x0FFFFFFFFFFFFFFF }, new[] { v[0], v[1] });
        v[0] = 0;
        v[1] = -2;
        // Shifting past 64 makes the low word the high word shifted right 1 (-2 becomes -1), and
        // the sign fills the high word.
        Module1.ShiftIn(n, 65, true);
        Assert.AreEqual(new long[] { -1, -1 }, new[] { v[0], v[1] });

        // At 128 or more, an arithmetic shift of a negative value leaves all ones, a logical one
        // leaves zeros, and a left shift leaves zeros.
        Module1.ShiftIn(n, 128, true);
        Assert.AreEqual(new long[] { -1, -1 }, new[] { v[0], v[1] });
        Module1.ShiftIn(n, 200, false);
        Assert.AreEqual(new long[] { 0, 0 }, new[] { v[0], v[1] });
        v[0] = v[1] = 3;
        Module1.ShiftIn(n, -128, true);
        Assert.AreEqual(new long[] { 0, 0 }, new[] { v[0], v[1] });
    }

    [Test]
    public void OverflowingSizesGiveNullOrThrow()
    {
        // 0x10000 × 0x10000 is 2^32, one past uint range, so both array calls return null instead
        // of a truncated size.
        Assert.IsTrue(Module1.CoTaskMemAllocArray(0x10000, 0x10000) == null);
        void* block = Module1.CoTaskMemAlloc(8);
        Assert.IsTrue(Module1.CoTaskMemReallocArray(block, 0x10000, 0x10000) == null);
        Assert.AreEqual(uint.MaxValue, Module1.MultiplyChecked(uint.MaxValue, 1));
        COMException e = Assert.Throws<COMException>(() => Module1.MultiplyChecked(0x10000, 0x10000));
        // 0x216 is Win32 534, "Arithmetic result exceeded 32 bits", carried in a FACILITY_WIN32
        // HRESULT.
        Assert.AreEqual(unchecked((int)0x80070216), e.ErrorCode);
    }

    [Test]
    public void RegistrationTextQuotesDigitsAndBuffers()
    {
        char* dest = (char*)Native.Alloc(40);
        // The size counts the terminator; each single quote is written twice.
        Module1.EscapeSingleQuotes(dest, 10, Native.Text("it's"));
        Assert.AreEqual("it''s", new string(dest));
        // Size 4 leaves room for three chars: the doubled quote does not fit and is dropped.
        Module1.EscapeSingleQuotes(dest, 4, Native.Text("ab'cd"));
        Assert.AreEqual("ab'", new string(dest));
        // A size of 1 holds only the terminator, so nothing is copied.
        Module1.EscapeSingleQuotes(dest, 1, Native.Text("abc"));
        Assert.AreEqual("", new string(dest));

        // Both 'B' and 'e' are read as hex digits; a char outside 0-9 and A-F, such as 'g', gives
        // 0.
        Assert.AreEqual(new byte[] { 7, 11, 14, 0 }, new[] { Module1.HexDigitValue('7'),
            Module1.HexDigitValue('B'), Module1.HexDigitValue('e'), Module1.HexDigitValue('g') });

        byte* parse = Native.Alloc(12);
        Module1.InitializeParseBuffer((ATL.CRegParser.CParseBuffer*)parse, 50);
        // With 50 asked for, +0 reads 0 and +4 reads 1000; +8 points to a buffer that starts with
        // a null char.
        Assert.AreEqual(new[] { 0, 1000 }, new[] { *(int*)parse, *(int*)(parse + 4) });
        Assert.AreEqual(0, *(short*)*(int*)(parse + 8));
        Module1.FreeParseBuffer((ATL.CRegParser.CParseBuffer*)parse);
        Module1.InitializeParseBuffer((ATL.CRegParser.CParseBuffer*)parse, 200);
        // 200 is kept as the value at +4.
        Assert.AreEqual(200, *(int*)(parse + 4));
        Module1.FreeParseBuffer((ATL.CRegParser.CParseBuffer*)parse);

        // Both the by-name and the by-number forms fail with Win32 1813, "The specified resource
        // type cannot be found in the image file."
        Assert.AreEqual(unchecked((int)0x80070715),
            Module1.UpdateRegistryFromResourceDynamic(null, Native.Text("REGISTRY"), 1, null));
        Assert.AreEqual(unchecked((int)0x80070715), Module1.UpdateRegistryFromResourceDynamic(null, 101u, 1, null));
    }

    [Test]
    public void MapTakesTwoEntriesAndEmpties()
    {
        byte* map = Native.Alloc(12);
        char* k1 = Native.Text("k1"), v1 = Native.Text("v1"), k2 = Native.Text("k2"), v2 = Native.Text("v2");
        // The map keeps its key array at +0, its value array at +4 and its count at +8. Each add
        // returns 1.
        Assert.AreEqual(1, Module1.AddMapEntry((ATL.ek*)map, &k1, &v1));
        Assert.AreEqual(1, Module1.AddMapEntry((ATL.ek*)map, &k2, &v2));
        int* keys = (int*)*(int*)map, values = (int*)*(int*)(map + 4);
        Assert.AreEqual(2, *(int*)(map + 8));
        // The arrays hold the very pointers passed in, not copies of the texts.
        Assert.AreEqual(new[] { (int)k1, (int)k2, (int)v1, (int)v2 }, new[] { keys[0], keys[1], values[0], values[1] });
        Module1.RemoveAllMapEntries((ATL.ek*)map);
        // RemoveAllMapEntries releases both arrays and zeroes all three fields.
        Assert.AreEqual(new[] { 0, 0, 0 }, new[] { *(int*)map, *(int*)(map + 4), *(int*)(map + 8) });
        Module1.DestroyMap((ATL.ek*)map);
        Assert.AreEqual(0, *(int*)(map + 8));

        // A registrar object holds its replacement map at +4 and its lock at +16.
        byte* registrar = Native.Alloc(64);
        Module1.AddMapEntry((ATL.ek*)(registrar + 4), &k1, &v1);
        // RegObjectClearReplacements returns 0 and empties the map held at +4 of the registrar.
        Assert.AreEqual(0, Module1.RegObjectClearReplacements((ATL.CRegObject*)registrar));
        Assert.AreEqual(new[] { 0, 0, 0 }, new[] { *(int*)(registrar + 4), *(int*)(registrar + 8), *(int*)(registrar + 12) });
    }

    [Test]
    public void ReverseFindWithEmptyAndTooLongPatterns()
    {
        std.ca* s = Str("hello");
        // An empty pattern matches at the start position capped to the length: 9 gives 5, and 2
        // gives 2.
        Assert.AreEqual(5u, Module1.StlStringReverseFind(s, Native.Text(""), 9, 0));
        Assert.AreEqual(2u, Module1.StlStringReverseFind(s, Native.Text(""), 2, 0));
        // A pattern longer than the 5 chars, or one that never occurs, gives uint.MaxValue.
        Assert.AreEqual(uint.MaxValue, Module1.StlStringReverseFind(s, Native.Text("hello!"), uint.MaxValue, 6));
        Assert.AreEqual(uint.MaxValue, Module1.StlStringReverseFind(s, Native.Text("z"), uint.MaxValue, 1));
        Assert.AreEqual(0u, Module1.StlStringReverseFind(s, Native.Text("hel"), uint.MaxValue, 3));
    }

    [Test]
    public void PushBackFromInsideTheVectorCopiesBeforeItMoves()
    {
        // A full vector of two strings: pushing its first element makes it grow and move.
        byte* storage = Native.Alloc(48);
        *(int*)(storage + 20) = 7;
        *(int*)(storage + 44) = 7;
        // The first element holds 3 chars inline; the second, at 15 chars, goes past capacity 7
        // and so needs separate storage.
        Module1.AssignCString((std.ca*)storage, Native.Text("abc"));
        Module1.AssignCString((std.ca*)(storage + 24), Native.Text("a longer string"));
        byte* vector = Native.Alloc(12);
        *(int*)vector = (int)storage;
        *(int*)(vector + 4) = *(int*)(vector + 8) = (int)(storage + 48);
        // End and the limit at +8 both sit at storage + 48, so the vector is full. The pushed
        // element must be copied before the old block is released.
        Module1.PushBackString((std.rb*)vector, (std.ca*)storage);
        byte* first = (byte*)*(int*)vector;
        Assert.AreNotEqual((int)storage, (int)first);
        // The new block holds three 24-byte elements, 72 bytes.
        Assert.AreEqual(72, *(int*)(vector + 4) - (int)first);
        Assert.AreEqual(new[] { "abc", "a longer string", "abc" },
            new[] { Read((std.ca*)first), Read((std.ca*)(first + 24)), Read((std.ca*)(first + 48)) });
    }

    [Test]
    public void ComInfoReadsInlineAndHeapStringsAndCategories()
    {
        // +80 holds the name, with its length at +96 and capacity at +100; +152 holds the
        // extension, with its length at +168 and capacity at +172. The GUID array runs from the
        // begin pointer at +176 to the end pointer at +180.
        byte* info = Native.Alloc(464);
        // +80: inline "ab" (capacity 7); +152: on the heap (capacity 13).
        ((char*)(info + 80))[0] = 'a';
        ((char*)(info + 80))[1] = 'b';
        *(int*)(info + 96) = 2;
        *(int*)(info + 100) = 7;
        *(int*)(info + 152) = (int)Native.Text("a longer text");
        *(int*)(info + 168) = 13;
        *(int*)(info + 172) = 13;
        byte* guids = Native.Alloc(32);
        Marshal.Copy(new Guid("6b29fc40-ca47-1067-b31d-00dd010662da").ToByteArray(), 0, (IntPtr)(guids + 16), 16);
        *(int*)(info + 176) = (int)guids;
        *(int*)(info + 180) = (int)(guids + 32);
        // GetName, GetExtension and GetCategoryIDs each find the info record through the pointer
        // at +16 of this object.
        byte* self = Native.Alloc(20);
        *(int*)(self + 16) = (int)info;

        char* name, extension;
        Assert.AreEqual(0, Module1.GetName((ro*)self, &name));
        Assert.AreEqual(0, Module1.GetExtension((ro*)self, &extension));
        Assert.AreEqual("ab", new string(name));
        Assert.AreEqual("a longer text", new string(extension));
        _GUID* ids;
        uint count;
        Assert.AreEqual(0, Module1.GetCategoryIDs((ro*)self, &ids, &count));
        // 32 bytes between begin and end make 2 GUIDs of 16 bytes each.
        Assert.AreEqual(2u, count);
        // The IDs come back in a new block, not the record's own array. The first GUID, at bytes 0
        // to 15 of that array, was never written, so it reads as Guid.Empty.
        Assert.AreNotEqual((int)guids, (int)ids);
        Assert.AreEqual(Guid.Empty, Module1.FromGUID(ids));
        Assert.AreEqual(new Guid("6b29fc40-ca47-1067-b31d-00dd010662da"), Module1.FromGUID(ids + 1));
    }
}

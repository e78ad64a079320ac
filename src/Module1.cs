using System;
using System.Runtime.InteropServices;
using NationalInstruments.SignalExpress.Plugins;

/// <summary>
/// Bridge functions between the native analyzer code and the managed plug-in classes.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Forwards a debug failure to the wide-character reporting function.
    /// </summary>
    internal static unsafe void mxwDisplayDebugFail(int traceLevel, char* fileName, int lineNumber, char* functionName, char* msg)
    {
        mxwDisplayDebugFailW(traceLevel, fileName, lineNumber, functionName, msg);
    }

    /// <summary>
    /// Forwards a failed debug assertion to the wide-character reporting function.
    /// </summary>
    internal static unsafe void mxwDisplayDebugAssert(int traceLevel, char* expression, char* fileName, int lineNumber, char* functionName, char* msg)
    {
        mxwDisplayDebugAssertW(traceLevel, expression, fileName, lineNumber, functionName, msg);
    }

    /// <summary>
    /// Sets a message record to its initial state: size 28, empty strings and codes.
    /// </summary>
    /// <param name="info">The message record to initialise.</param>
    /// <returns>The same message record.</returns>
    internal static unsafe CmxwMsgInfo* InitializeMessageInfo(CmxwMsgInfo* info)
    {
        int* fields = (int*)info;
        // The record is seven 4-byte fields, so its size is 7 × 4 = 28. The clear below never
        // changes this value.
        fields[0] = 28;
        fields[1] = 0;
        fields[2] = 0;
        fields[3] = 0;
        fields[4] = 0;
        // Field 5 starts at 1, not 0, and ClearMessageInfo sets it back to 1.
        fields[5] = 1;
        fields[6] = 0;
        return info;
    }

    /// <summary>
    /// Releases the strings held by a message record.
    /// </summary>
    /// <param name="info">The message record to release.</param>
    internal static unsafe void ReleaseMessageInfo(CmxwMsgInfo* info)
    {
        ClearMessageInfo(info);
    }

    /// <summary>
    /// Frees the strings held by a message record and resets its fields.
    /// </summary>
    /// <param name="info">The message record to clear.</param>
    internal static unsafe void ClearMessageInfo(CmxwMsgInfo* info)
    {
        int* fields = (int*)info;
        // The BSTR addresses in fields 2, 4 and 6 are freed before those fields are zeroed,
        // because zeroing first would lose the addresses. Zeroing them afterwards makes a second
        // clear harmless, since FreeBStr skips 0.
        FreeBStr(fields[2]);
        FreeBStr(fields[4]);
        FreeBStr(fields[6]);
        fields[1] = 0;
        fields[2] = 0;
        fields[3] = 0;
        fields[4] = 0;
        fields[6] = 0;
        fields[5] = 1;
    }

    /// <summary>
    /// Frees a BSTR given by its address, if there is one.
    /// </summary>
    private static void FreeBStr(int bstr)
    {
        if (bstr != 0)
        {
            Marshal.FreeBSTR(new IntPtr(bstr));
        }
    }

    /// <summary>
    /// Orders two command keys: first by their 16 identifier bytes, then by their trailing number.
    /// </summary>
    /// <param name="left">The first key.</param>
    /// <param name="right">The second key.</param>
    /// <returns>true if the first key sorts before the second.</returns>
    internal static unsafe bool IsCommandKeyLess(MaxCmdKey* left, MaxCmdKey* right)
    {
        byte* leftBytes = (byte*)left;
        byte* rightBytes = (byte*)right;
        // The bytes are compared as unsigned values in order, and the first byte that differs
        // decides the result. Equal identifiers fall through to the number after them.
        for (int i = 0; i < 16; i++)
        {
            if (leftBytes[i] < rightBytes[i])
                return true;
            if (leftBytes[i] > rightBytes[i])
                return false;
        }
        // Both numbers are cast to uint, so a stored -1 sorts after every non-negative value.
        return (uint)(*(int*)(leftBytes + 20)) < (uint)(*(int*)(rightBytes + 20));
    }

    /// <summary>
    /// Reports whether the spreadsheet exporter is available.
    /// </summary>
    /// <param name="installed">Receives the result, if not null.</param>
    /// <returns>Always 0.</returns>
    internal static unsafe int IsExcelInstalled(bool* installed)
    {
        // A null pointer gets no write, but the call still returns 0.
        if (installed != null)
        {
            *installed = ExcelExporter.IsExcelInstalled();
        }
        return 0;
    }

    /// <summary>
    /// Reports the worksheet row limit of the spreadsheet exporter.
    /// </summary>
    /// <param name="rowLimit">Receives the row limit, if not null.</param>
    /// <returns>Always 0.</returns>
    internal static unsafe int ExcelGetRowLimit(int* rowLimit)
    {
        if (rowLimit != null)
        {
            *rowLimit = ExcelExporter.GetRowLimit();
        }
        return 0;
    }

    /// <summary>
    /// Checks whether a named cell range is valid for the spreadsheet exporter.
    /// </summary>
    /// <param name="rangeName">The range name.</param>
    /// <returns>0 if the range is valid, 1 otherwise.</returns>
    internal static unsafe int ExcelIsRangeValid(char* rangeName)
    {
        // The exporter's true becomes 0, so 0 means a valid range.
        if (ExcelExporter.IsCellRangeValid(ToNETString(rangeName)))
            return 0;
        return 1;
    }
}

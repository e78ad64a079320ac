// Stand-in for the C and C++ runtime the module links against (the CRT heap and memory helpers,
// operator new/delete, the allocator's deallocate, AtlThrow and the managed exit list _atexit_m).
// All memory comes from the low region of liboleaut32.so through CoTaskMem* (Windows.cs).
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static unsafe void* malloc(uint size)
	{
		return CoTaskMemAlloc(size);
	}

	internal static unsafe void free(void* memblock)
	{
		CoTaskMemFree(memblock);
	}

	/// <summary>
	/// Resizes to count * size bytes; the old bytes are kept and the new ones zeroed. On overflow
	/// or failure it returns null and the old block is untouched.
	/// </summary>
	internal static unsafe void* _recalloc(void* memblock, uint count, uint size)
	{
		ulong bytes = (ulong)count * size;
		if (bytes > uint.MaxValue)
		{
			return null;
		}
		uint oldSize = StandInBlockSize(memblock);
		byte* p = (byte*)CoTaskMemRealloc(memblock, (uint)bytes);
		if (p != null)
		{
			for (uint i = oldSize; i < bytes; i++)
			{
				p[i] = 0;
			}
		}
		return p;
	}

	/// <summary>Copies count bytes; overlapping ranges are copied as if through a temporary.</summary>
	internal static unsafe void* memmove(void* dest, void* src, uint count)
	{
		byte* d = (byte*)dest;
		byte* s = (byte*)src;
		if (d < s)
		{
			for (uint i = 0; i < count; i++)
			{
				d[i] = s[i];
			}
		}
		else if (d > s)
		{
			for (uint i = count; i > 0; i--)
			{
				d[i - 1] = s[i - 1];
			}
		}
		return dest;
	}

	/// <summary>
	/// memcpy_s: 0 on success (also for a count of 0). EINVAL (22) for a null destination, or a
	/// null source (the destination is cleared); ERANGE (34) with the destination cleared when
	/// count is over destSize.
	/// </summary>
	internal static unsafe int memcpy_s(void* dest, uint destSize, void* src, uint count)
	{
		if (count == 0)
		{
			return 0;
		}
		if (dest == null)
		{
			return 22;
		}
		if (src == null || count > destSize)
		{
			for (uint i = 0; i < destSize; i++)
			{
				((byte*)dest)[i] = 0;
			}
			return src == null ? 22 : 34;
		}
		memmove(dest, src, count);
		return 0;
	}

	/// <summary>wmemcmp: -1, 0 or 1 by the first differing UTF-16 unit, compared unsigned.</summary>
	internal static unsafe int wmemcmp(char* first, char* second, uint count)
	{
		for (uint i = 0; i < count; i++)
		{
			if (first[i] != second[i])
			{
				return first[i] < second[i] ? -1 : 1;
			}
		}
		return 0;
	}

	/// <summary>AtlThrow: throws a COMException carrying the HRESULT.</summary>
	internal static void AtlThrow(int hr)
	{
		throw new COMException(SystemMessage((uint)hr), hr);
	}

	/// <summary>operator new: a failed allocation throws, as std::bad_alloc does.</summary>
	internal static unsafe void* @new(uint size)
	{
		void* p = CoTaskMemAlloc(size);
		if (p == null)
		{
			throw new OutOfMemoryException();
		}
		return p;
	}

	internal static unsafe void delete(void* p)
	{
		CoTaskMemFree(p);
	}

	/// <summary>Sized operator delete.</summary>
	internal static unsafe void delete(void* p, uint size)
	{
		CoTaskMemFree(p);
	}

	/// <summary>Placement operator delete: the memory was not allocated by new, so nothing is freed.</summary>
	internal static unsafe void delete(void* p, void* place)
	{
	}

	/// <summary>The allocator's deallocate of count elements of size bytes: frees the block.</summary>
	internal static unsafe void Deallocate(void* p, uint count, uint size)
	{
		CoTaskMemFree(p);
	}

	/// <summary>
	/// Registers a function to run once when the module unloads (ModuleUninitializer.Unload), with
	/// the cleanup handlers, last registered first. Returns 0.
	/// </summary>
	internal static unsafe int _atexit_m(delegate*<void> function)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(new ExitFunction((IntPtr)function).Run);
		return 0;
	}

	/// <summary>A function registered with _atexit_m, held as a cleanup handler.</summary>
	private sealed class ExitFunction
	{
		private readonly IntPtr function;

		internal ExitFunction(IntPtr function)
		{
			this.function = function;
		}

		internal unsafe void Run(object sender, EventArgs e)
		{
			((delegate*<void>)function)();
		}
	}
}

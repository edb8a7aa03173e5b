// Stand-in for the C++ standard library and runtime that the CIniFile helpers
// call: string's buffer, growth, assign, append, find and compare; memory;
// the library's errors; the stream mutex; pop_heap, median of three and rotate
// over records. The real ones cannot be had here: these do the same work in
// the 32-bit layout the helpers read (a string: +4 the text, inline while the
// capacity at +24 is below 16, else a pointer to it; +20 the size).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using std;

internal static partial class Module1
{
	internal static unsafe void* PrimaryFacet;

	internal static unsafe void* SecondaryFacet;

	private static readonly Dictionary<IntPtr, object> Mutexes = new Dictionary<IntPtr, object>();

	internal static unsafe sbyte* GetBuffer(BasicString* self)
	{
		if ((uint)(*(int*)((byte*)self + 24)) >= 16u)
		{
			return (sbyte*)(*(int*)((byte*)self + 4));
		}
		return (sbyte*)((byte*)self + 4);
	}

	internal static unsafe sbyte* GetMutableBuffer(BasicString* self)
	{
		return GetBuffer(self);
	}

	internal static unsafe void SetStringLength(BasicString* self, uint _Newsize)
	{
		*(int*)((byte*)self + 20) = (int)_Newsize;
		GetBuffer(self)[_Newsize] = 0;
	}

	internal static unsafe void GrowString(BasicString* self, uint _Newsize, uint _Oldlen)
	{
		// The new buffer holds exactly _Newsize chars plus the terminator, unlike the MSVC string,
		// which rounds the requested capacity up.
		sbyte* ptr = (sbyte*)Marshal.AllocHGlobal((IntPtr)((long)_Newsize + 1));
		memcpy_s(ptr, _Newsize, GetBuffer(self), _Oldlen);
		BasicString.ReleaseBuffer(self);
		*(int*)((byte*)self + 4) = (int)ptr;
		*(int*)((byte*)self + 24) = (int)_Newsize;
		SetStringLength(self, _Oldlen);
	}

	internal static unsafe BasicString* AssignSubstring(BasicString* self, BasicString* _Right, uint _Roff, uint _Count)
	{
		uint size = (uint)(*(int*)((byte*)_Right + 20));
		if (size < _Roff)
		{
			ThrowOutOfRange();
		}
		return AssignChars(self, GetBuffer(_Right) + _Roff, Math.Min(_Count, size - _Roff));
	}

	// _Ptr may point into self's own text: then it fits without growing.
	internal static unsafe BasicString* AssignChars(BasicString* self, sbyte* _Ptr, uint _Count)
	{
		if ((uint)(*(int*)((byte*)self + 24)) < _Count)
		{
			GrowString(self, _Count, 0u);
		}
		memcpy_s(GetBuffer(self), _Count, _Ptr, _Count);
		SetStringLength(self, _Count);
		return self;
	}

	internal static unsafe BasicString* AppendChars(BasicString* self, sbyte* _Ptr, uint _Count)
	{
		sbyte* text = GetBuffer(self);
		uint size = (uint)(*(int*)((byte*)self + 20));
		if (text <= _Ptr && _Ptr < text + size)
		{
			return AppendStringRange(self, self, (uint)(_Ptr - text), _Count);
		}
		uint num = ReserveForAppend(self, _Count);
		memcpy_s(GetBuffer(self) + size, _Count, _Ptr, _Count);
		SetStringLength(self, num);
		return self;
	}

	internal static unsafe BasicString* AppendRepeated(BasicString* self, uint _Count, sbyte _Ch)
	{
		uint size = (uint)(*(int*)((byte*)self + 20));
		uint num = ReserveForAppend(self, _Count);
		sbyte* text = GetBuffer(self);
		for (uint i = size; i < num; i++)
		{
			text[i] = _Ch;
		}
		SetStringLength(self, num);
		return self;
	}

	// Room for _Count more chars, keeping the text; returns the new size.
	private static unsafe uint ReserveForAppend(BasicString* self, uint _Count)
	{
		uint size = (uint)(*(int*)((byte*)self + 20));
		if (4294967294u - size < _Count)
		{
			ThrowLengthError();
		}
		if ((uint)(*(int*)((byte*)self + 24)) < size + _Count)
		{
			GrowString(self, size + _Count, size);
		}
		return size + _Count;
	}

	internal static unsafe uint FindChars(BasicString* self, sbyte* _Ptr, uint _Off, uint _Count)
	{
		uint size = (uint)(*(int*)((byte*)self + 20));
		if (_Off > size || _Count > size - _Off)
		{
			return uint.MaxValue;
		}
		for (uint i = _Off; i <= size - _Count; i++)
		{
			if (CompareChars(GetBuffer(self) + i, _Ptr, _Count) == 0)
			{
				return i;
			}
		}
		return uint.MaxValue;
	}

	internal static unsafe uint FindLastChars(BasicString* self, sbyte* _Ptr, uint _Off, uint _Count)
	{
		uint size = (uint)(*(int*)((byte*)self + 20));
		if (_Count > size)
		{
			return uint.MaxValue;
		}
		for (uint i = Math.Min(_Off, size - _Count); i != uint.MaxValue; i--)
		{
			if (CompareChars(GetBuffer(self) + i, _Ptr, _Count) == 0)
			{
				return i;
			}
		}
		return uint.MaxValue;
	}

	// memcmp's order: the first differing chars compared as unsigned.
	internal static unsafe int CompareChars(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		for (uint i = 0; i < _Count; i++)
		{
			int diff = (byte)_First1[i] - (byte)_First2[i];
			if (diff != 0)
			{
				return diff;
			}
		}
		return 0;
	}

	internal static unsafe int memcpy_s(void* _Dst, uint _DstSize, void* _Src, uint _Count)
	{
		// A destination too small throws ArgumentException here, unlike the CRT's memcpy_s, which
		// clears the destination and calls the invalid-parameter handler, whose default ends the
		// process.
		if (_DstSize < _Count)
		{
			_invalid_parameter_noinfo();
		}
		Buffer.MemoryCopy(_Src, _Dst, _DstSize, _Count);
		return 0;
	}

	internal static unsafe CIniFile.Record* AllocateRecords(RecordAllocator* _Al, uint _Count)
	{
		// The product of _Count and the record size is not checked for overflow here, unlike the
		// library allocator, which throws bad_alloc when it would overflow.
		return (CIniFile.Record*)Marshal.AllocHGlobal((IntPtr)((long)_Count * sizeof(CIniFile.Record)));
	}

	internal static unsafe BasicString* AllocateEntries(EntryAllocator* _Al, uint _Count)
	{
		return (BasicString*)Marshal.AllocHGlobal((IntPtr)((long)_Count * sizeof(BasicString)));
	}

	internal static unsafe void delete(void* _Ptr)
	{
		Marshal.FreeHGlobal((IntPtr)_Ptr);
	}

	internal static unsafe void DestroyEntriesWithAllocator(BasicString* _First, BasicString* _Last, EntryAllocator* _Al)
	{
		for (; _First != _Last; _First++)
		{
			BasicString.ReleaseBuffer(_First);
		}
	}

	internal static void ThrowOutOfRange()
	{
		throw new ArgumentOutOfRangeException(null, "invalid string position");
	}

	internal static void ThrowLengthError()
	{
		throw new ArgumentException("string too long");
	}

	internal static void ThrowRecordLengthError()
	{
		throw new ArgumentException("vector<Record> too long");
	}

	internal static void ThrowEntryLengthError()
	{
		throw new ArgumentException("vector<string> too long");
	}

	internal static void _invalid_parameter_noinfo()
	{
		throw new ArgumentException("invalid parameter");
	}

	internal static unsafe void LockMutex(_Mutex* self)
	{
		object gate;
		lock (Mutexes)
		{
			if (!Mutexes.TryGetValue((IntPtr)self, out gate))
			{
				Mutexes[(IntPtr)self] = gate = new object();
			}
		}
		Monitor.Enter(gate);
	}

	internal static unsafe void UnlockMutex(_Mutex* self)
	{
		lock (Mutexes)
		{
			Monitor.Exit(Mutexes[(IntPtr)self]);
		}
	}

	// The predicates are empty: their compares read nothing of them.
	internal static unsafe void PopHeapSections(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.AscendingSectionSort _Pred)
	{
		PopHeap(_First, _Last, (a, b) => IsSectionAscendingLess(null, a, b));
	}

	internal static unsafe void PopHeapDescending(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.DescendingRecordSort _Pred)
	{
		PopHeap(_First, _Last, (a, b) => IsRecordDescendingLess(null, a, b));
	}

	internal static unsafe void PopHeapAscending(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.AscendingRecordSort _Pred)
	{
		PopHeap(_First, _Last, (a, b) => IsRecordAscendingLess(null, a, b));
	}

	internal static unsafe void MedianOfThreeDescending(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, CIniFile.DescendingRecordSort _Pred)
	{
		MedianOfThree(_First, _Mid, _Last, (a, b) => IsRecordDescendingLess(null, a, b));
	}

	internal static unsafe void MedianOfThreeAscending(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, CIniFile.AscendingRecordSort _Pred)
	{
		MedianOfThree(_First, _Mid, _Last, (a, b) => IsRecordAscendingLess(null, a, b));
	}

	// rotate: [_First, _Last) so that _Mid comes first; the two tags are unused.
	internal static unsafe void RotateRecords(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, int _Diff, int _Ty)
	{
		Reverse(_First, _Mid);
		Reverse(_Mid, _Last);
		Reverse(_First, _Last);
	}

	private unsafe delegate bool RecordLess(CIniFile.Record* _Left, CIniFile.Record* _Right);

	// The greatest record goes to _Last - 1, and [_First, _Last - 1) is a heap again.
	private static unsafe void PopHeap(CIniFile.Record* _First, CIniFile.Record* _Last, RecordLess _Less)
	{
		long count = _Last - _First - 1;
		if (count < 1)
		{
			return;
		}
		SwapRecords(_First, _First + count);
		for (long hole = 0, child; (child = 2 * hole + 1) < count; hole = child)
		{
			if (child + 1 < count && _Less(_First + child, _First + child + 1))
			{
				child++;
			}
			if (!_Less(_First + hole, _First + child))
			{
				break;
			}
			SwapRecords(_First + hole, _First + child);
		}
	}

	private static unsafe void MedianOfThree(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, RecordLess _Less)
	{
		if (_Less(_Mid, _First))
		{
			SwapRecords(_Mid, _First);
		}
		if (_Less(_Last, _Mid))
		{
			SwapRecords(_Last, _Mid);
			if (_Less(_Mid, _First))
			{
				SwapRecords(_Mid, _First);
			}
		}
	}

	private static unsafe void Reverse(CIniFile.Record* _First, CIniFile.Record* _Last)
	{
		while (_First < --_Last)
		{
			SwapRecords(_First++, _Last);
		}
	}

	// A record owns its strings' buffers, so swapping the bytes swaps the records.
	private static unsafe void SwapRecords(CIniFile.Record* _Left, CIniFile.Record* _Right)
	{
		CIniFile.Record record = *_Left;
		*_Left = *_Right;
		*_Right = record;
	}
}

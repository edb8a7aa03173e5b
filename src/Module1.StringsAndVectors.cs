/*
 * Low-level helpers that read and write string and vector objects through fixed byte offsets, plus
 * the predicates that order INI records by their section or key text. A string keeps its
 * characters at offset 4, either inline or behind a pointer, with its length at offset 20 and its
 * capacity at offset 24. Most string operations resolve the buffer that way and pass a pointer and
 * a length to CompareStringRange, AppendStringRange or AssignSubstring. Record and entry vectors
 * hold first, last and end-of-storage pointers at offsets 4, 8 and 12, with 116-byte records and
 * 28-byte entries, so counts, capacities and positions are byte differences divided by those
 * sizes. Record and entry iterators pair an owner pointer in word 0 with an element pointer in
 * word 4; their comparisons and distances first check that both iterators have the same non-null
 * owner and call _invalid_parameter_noinfo otherwise.
 */
using System.Runtime.InteropServices;
using std;

internal partial class Module1
{
    /// <summary>
    /// Sort predicate that is true when the section string at offset 32 of Start orders strictly
    /// before the one in End. End's buffer is resolved here and passed as the right operand, so a
    /// negative CompareStringRange result means Start &lt; End. Equal names return false, as a
    /// strict ordering needs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSectionAscendingLess(CIniFile.AscendingSectionSort* self, CIniFile.Record* Start, CIniFile.Record* End)
    {
        BasicString* ptr = (BasicString*)((long)End + 32L);
        BasicString* ptr2 = (BasicString*)((long)Start + 32L);
        uint num = (uint)(*(int*)((long)ptr + 20L));
        sbyte* ptr3;
        // A capacity of 16 or more means offset 4 holds a heap pointer; below 16, the characters
        // sit inline starting at offset 4.
        if ((uint)(*(int*)((long)ptr + 24L)) >= 16U)
        {
            ptr3 = (sbyte*)(*(int*)((long)ptr + 4L));
        }
        else
        {
            ptr3 = (sbyte*)((long)ptr + 4L);
        }
        return (byte)((CompareStringRange(ptr2, 0U, (uint)(*(int*)((long)ptr2 + 20L)), ptr3, num) >= 0) ? 0 : 1) != 0;
    }

    /// <summary>
    /// This is the same comparison with the operands swapped: Start's name becomes the right
    /// operand. The result is true when End's section name orders before Start's, which gives a
    /// descending sort. Equal names still return false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSectionDescendingLess(CIniFile.DescendingSectionSort* self, CIniFile.Record* Start, CIniFile.Record* End)
    {
        BasicString* ptr = (BasicString*)((long)End + 32L);
        BasicString* ptr2 = (BasicString*)((long)Start + 32L);
        uint num = (uint)(*(int*)((long)ptr2 + 20L));
        sbyte* ptr3;
        if ((uint)(*(int*)((long)ptr2 + 24L)) >= 16U)
        {
            ptr3 = (sbyte*)(*(int*)((long)ptr2 + 4L));
        }
        else
        {
            ptr3 = (sbyte*)((long)ptr2 + 4L);
        }
        return (byte)((CompareStringRange(ptr, 0U, (uint)(*(int*)((long)ptr + 20L)), ptr3, num) >= 0) ? 0 : 1) != 0;
    }

    /// <summary>
    /// Ascending predicate over the string at offset 60 of each record instead of offset 32. It is
    /// true only when Start's string is strictly less than End's.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRecordAscendingLess(CIniFile.AscendingRecordSort* self, CIniFile.Record* Start, CIniFile.Record* End)
    {
        BasicString* ptr = (BasicString*)((long)End + 60L);
        BasicString* ptr2 = (BasicString*)((long)Start + 60L);
        uint num = (uint)(*(int*)((long)ptr + 20L));
        sbyte* ptr3;
        if ((uint)(*(int*)((long)ptr + 24L)) >= 16U)
        {
            ptr3 = (sbyte*)(*(int*)((long)ptr + 4L));
        }
        else
        {
            ptr3 = (sbyte*)((long)ptr + 4L);
        }
        return (byte)((CompareStringRange(ptr2, 0U, (uint)(*(int*)((long)ptr2 + 20L)), ptr3, num) >= 0) ? 0 : 1) != 0;
    }

    /// <summary>
    /// Descending form of the offset-60 comparison: true when End's string is strictly less than
    /// Start's.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRecordDescendingLess(CIniFile.DescendingRecordSort* self, CIniFile.Record* Start, CIniFile.Record* End)
    {
        BasicString* ptr = (BasicString*)((long)End + 60L);
        BasicString* ptr2 = (BasicString*)((long)Start + 60L);
        uint num = (uint)(*(int*)((long)ptr2 + 20L));
        sbyte* ptr3;
        if ((uint)(*(int*)((long)ptr2 + 24L)) >= 16U)
        {
            ptr3 = (sbyte*)(*(int*)((long)ptr2 + 4L));
        }
        else
        {
            ptr3 = (sbyte*)((long)ptr2 + 4L);
        }
        return (byte)((CompareStringRange(ptr, 0U, (uint)(*(int*)((long)ptr + 20L)), ptr3, num) >= 0) ? 0 : 1) != 0;
    }

    /// <summary>
    /// Releases any heap buffer and returns the string to the empty inline state: capacity 15,
    /// length 0 and a zero first character.
    /// </summary>
    internal static unsafe void ResetSectionName(CIniFile.RecordSectionIs* self)
    {
        CIniFile.RecordSectionIs* ptr = (CIniFile.RecordSectionIs*)((long)self + 24L);
        // The capacity must be tested before it is overwritten with 15, or a heap buffer would
        // never reach delete.
        if ((uint)(*(int*)ptr) >= 16U)
        {
            delete((void*)(*(int*)((long)self + 4L)));
        }
        *(int*)ptr = 15;
        *(int*)((long)self + 20L) = 0;
        *(sbyte*)((long)self + 4L) = 0;
    }

    /// <summary>
    /// Builds a copy: self is first set to an empty inline string without freeing anything, so self
    /// may be raw storage. AssignSubstring then copies other starting at offset 0.
    /// </summary>
    internal static unsafe CIniFile.RecordSectionIs* CopyAssignSectionName(CIniFile.RecordSectionIs* self, CIniFile.RecordSectionIs* other)
    {
        *(int*)((long)self + 24L) = 15;
        *(int*)((long)self + 20L) = 0;
        *(sbyte*)((long)self + 4L) = 0;
        AssignSubstring((BasicString*)self, (BasicString*)other, 0U, uint.MaxValue);
        return self;
    }

    internal static unsafe BasicString* AssignString(BasicString* self, BasicString* _Right)
    {
        return AssignSubstring(self, _Right, 0U, uint.MaxValue);
    }

    /// <summary>
    /// Measures zero-terminated text by scanning to its terminator, then assigns exactly that many
    /// characters. For "abc" the scan stops 3 bytes on, so 3 characters are passed and the
    /// terminator is not counted.
    /// </summary>
    internal static unsafe BasicString* AssignCString(BasicString* self, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        // The first byte is tested before the loop so that an empty string leaves ptr at _Ptr and
        // yields length 0.
        if (*_Ptr != 0)
        {
            do
            {
                ptr = (sbyte*)((ulong)ptr + 1UL);
            } while (*ptr != 0);
        }
        uint num = (uint)((long)ptr - (long)_Ptr);
        return AssignChars(self, _Ptr, num);
    }

    internal static unsafe BasicString* AppendString(BasicString* self, BasicString* _Right)
    {
        return AppendStringRange(self, _Right, 0U, uint.MaxValue);
    }

    /// <summary>
    /// Uses the same terminator scan as AssignCString, then appends the measured characters instead
    /// of assigning them.
    /// </summary>
    internal static unsafe BasicString* AppendCString(BasicString* self, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        if (*_Ptr != 0)
        {
            do
            {
                ptr = (sbyte*)((ulong)ptr + 1UL);
            } while (*ptr != 0);
        }
        uint num = (uint)((long)ptr - (long)_Ptr);
        return AppendChars(self, _Ptr, num);
    }

    /// <summary>
    /// A single character is appended as a run of length one.
    /// </summary>
    internal static unsafe BasicString* AppendChar(BasicString* self, sbyte _Ch)
    {
        return AppendRepeated(self, 1U, _Ch);
    }

    /// <summary>
    /// Only the length field at offset 20 is checked; the buffer is never read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmptyString(BasicString* self)
    {
        return (byte)((*(int*)((long)self + 20L) == 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Resolves _Right's buffer and length, then searches self for that character run starting at
    /// _Off; the position comes straight from FindChars.
    /// </summary>
    internal static unsafe uint FindStringFrom(BasicString* self, BasicString* _Right, uint _Off)
    {
        sbyte* ptr;
        uint num = (uint)(*(int*)((long)_Right + 20L));
        if ((uint)(*(int*)((long)_Right + 24L)) >= 16U)
        {
            ptr = (sbyte*)(*(int*)((long)_Right + 4L));
        }
        else
        {
            ptr = (sbyte*)((long)_Right + 4L);
        }
        return FindChars(self, ptr, _Off, num);
    }

    /// <summary>
    /// Reverse-search counterpart of FindStringFrom; _Off is passed through unchanged to
    /// FindLastChars.
    /// </summary>
    internal static unsafe uint FindLastStringFrom(BasicString* self, BasicString* _Right, uint _Off)
    {
        sbyte* ptr;
        uint num = (uint)(*(int*)((long)_Right + 20L));
        if ((uint)(*(int*)((long)_Right + 24L)) >= 16U)
        {
            ptr = (sbyte*)(*(int*)((long)_Right + 4L));
        }
        else
        {
            ptr = (sbyte*)((long)_Right + 4L);
        }
        return FindLastChars(self, ptr, _Off, num);
    }

    /// <summary>
    /// Three-way compare of all of self against all of _Right, giving negative, zero or positive as
    /// CompareStringRange decides.
    /// </summary>
    internal static unsafe int CompareString(BasicString* self, BasicString* _Right)
    {
        sbyte* ptr;
        uint num = (uint)(*(int*)((long)_Right + 20L));
        if ((uint)(*(int*)((long)_Right + 24L)) >= 16U)
        {
            ptr = (sbyte*)(*(int*)((long)_Right + 4L));
        }
        else
        {
            ptr = (sbyte*)((long)_Right + 4L);
        }
        return CompareStringRange(self, 0U, (uint)(*(int*)((long)self + 20L)), ptr, num);
    }

    /// <summary>
    /// Compares all of self with zero-terminated text whose length is found by scanning. For self
    /// "ab" against "abc", the two shared characters match and the shorter self gives -1.
    /// </summary>
    internal static unsafe int CompareCString(BasicString* self, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        if (*_Ptr != 0)
        {
            do
            {
                ptr = (sbyte*)((ulong)ptr + 1UL);
            } while (*ptr != 0);
        }
        uint num = (uint)((long)ptr - (long)_Ptr);
        return CompareStringRange(self, 0U, (uint)(*(int*)((long)self + 20L)), _Ptr, num);
    }

    /// <summary>
    /// Reads the stream-buffer pointer stored at offset 40 of the stream object.
    /// </summary>
    internal static unsafe StreamBuffer* GetStreamBuffer(Stream* self)
    {
        return (StreamBuffer*)(*(int*)((long)self + 40L));
    }

    /// <summary>
    /// True when the byte at offset 4 of the sentry is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOutputSentryOk(OutputStreams.sentry* self)
    {
        return *(byte*)((long)self + 4L) != 0;
    }

    /// <summary>
    /// True when the int at offset 84 is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasItems(ItemFlagHolder* self)
    {
        int result;
        if (*(int*)((long)self + 84L) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Nulls the first, last and end-of-storage pointers, which leaves an empty vector with no
    /// storage. Count and capacity then read as 0 because first is null.
    /// </summary>
    internal static unsafe RecordVector* InitRecordVector(RecordVector* self)
    {
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
        return self;
    }

    /// <summary>
    /// Tearing down the vector means destroying its records, freeing the block and nulling the
    /// pointers, all done by FreeRecordStorage.
    /// </summary>
    internal static unsafe void DestroyRecordVector(RecordVector* self)
    {
        FreeRecordStorage(self);
    }

    /// <summary>
    /// Builds an iterator at the first record: word 0 of result receives the vector as owner and
    /// word 4 receives the element pointer.
    /// </summary>
    internal static unsafe RecordIterator* BeginRecordIterator(RecordVector* self, RecordIterator* result)
    {
        CIniFile.Record* value = (CIniFile.Record*)(*(int*)((long)self + 4L));
        *(int*)result = 0;
        // Checks that first does not lie past last.
        if (!((uint)value <= (uint)(*(int*)((long)self + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    /// <summary>
    /// The end iterator points one past the last record, using the pointer at offset 8.
    /// </summary>
    internal static unsafe RecordIterator* EndRecordIterator(RecordVector* self, RecordIterator* result)
    {
        CIniFile.Record* value = (CIniFile.Record*)(*(int*)((long)self + 8L));
        *(int*)result = 0;
        if (!((uint)(*(int*)((long)self + 4L)) <= (uint)value))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    /// <summary>
    /// The count is the byte span from first to last divided by the 116-byte record size, so 348
    /// bytes gives 3. A null first pointer means no storage and gives 0 without reading last.
    /// </summary>
    internal static unsafe uint GetRecordCount(RecordVector* self)
    {
        uint num = (uint)(*(int*)((long)self + 4L));
        int num2;
        if (num == 0U)
        {
            num2 = 0;
        }
        else
        {
            num2 = (*(int*)((long)self + 8L) - (int)num) / 116;
        }
        return (uint)num2;
    }

    /// <summary>
    /// The vector is empty when it has no storage or when first and last are less than one record
    /// apart.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRecordVectorEmpty(RecordVector* self)
    {
        int result;
        uint num = (uint)(*(int*)((long)self + 4L));
        if (num == 0U || (*(int*)((long)self + 8L) - (int)num) / 116 == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Bounds-checked indexing: _Pos must be below the record count, otherwise
    /// _invalid_parameter_noinfo runs, and on an empty vector every _Pos fails. The address is
    /// first plus _Pos times 116, so _Pos 3 lands 348 bytes in.
    /// </summary>
    internal static unsafe CIniFile.Record* GetRecordAt(RecordVector* self, uint _Pos)
    {
        bool inRange = false;
        uint num = (uint)(*(int*)((long)self + 4L));
        if (num != 0U)
        {
            int num2 = (*(int*)((long)self + 8L) - (int)num) / 116;
            if (_Pos < (uint)num2)
            {
                inRange = true;
            }
        }
        if (!inRange)
        {
            _invalid_parameter_noinfo();
        }
        return (CIniFile.Record*)((int)(_Pos * 116U) + *(int*)((long)self + 4L));
    }

    /// <summary>
    /// True when the int at offset 80 is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNodeFlagSet(NodeFlagHolder* self)
    {
        int result;
        if (*(int*)((long)self + 80L) == 0)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Sets up the same empty, storage-free state as InitRecordVector, for a vector of 28-byte
    /// entries.
    /// </summary>
    internal static unsafe EntryVector* InitEntryVector(EntryVector* self)
    {
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
        return self;
    }

    /// <summary>
    /// Destroys each entry through the allocator helper, frees the block and nulls all three
    /// pointers, so afterwards the vector reads as empty. When there is no storage, only the
    /// nulling runs.
    /// </summary>
    internal static unsafe void DestroyEntryVector(EntryVector* self)
    {
        uint num = (uint)(*(int*)((long)self + 4L));
        if (num != 0U)
        {
            DestroyEntriesWithAllocator((BasicString*)num, (BasicString*)(*(int*)((long)self + 8L)), (EntryAllocator*)self);
            delete((void*)(*(int*)((long)self + 4L)));
        }
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
    }

    /// <summary>
    /// Compares element pointers for equality, and is valid only between iterators with the same
    /// non-null owner.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RecordIterEquals(RecordConstIterator* self, RecordConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (byte)((*(int*)((long)self + 4L) == *(int*)((long)_Right + 4L)) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Orders by element address, which matches index order inside one contiguous block; the same
    /// owner check applies.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RecordIterLess(RecordConstIterator* self, RecordConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (byte)(((uint)(*(int*)((long)self + 4L)) < (uint)(*(int*)((long)_Right + 4L))) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Builds self as part of _Right: self is set to the empty inline state without freeing, then
    /// AssignSubstring receives _Roff and _Count.
    /// </summary>
    internal static unsafe BasicString* AssignStringRange(BasicString* self, BasicString* _Right, uint _Roff, uint _Count)
    {
        *(int*)((long)self + 24L) = 15;
        *(int*)((long)self + 20L) = 0;
        *(sbyte*)((long)self + 4L) = 0;
        AssignSubstring(self, _Right, _Roff, _Count);
        return self;
    }

    internal static unsafe BasicString* AppendStringWhole(BasicString* self, BasicString* _Right)
    {
        return AppendStringRange(self, _Right, 0U, uint.MaxValue);
    }

    internal static unsafe BasicString* AppendCStringWhole(BasicString* self, sbyte* _Ptr)
    {
        sbyte* ptr = _Ptr;
        if (*_Ptr != 0)
        {
            do
            {
                ptr = (sbyte*)((ulong)ptr + 1UL);
            } while (*ptr != 0);
        }
        uint num = (uint)((long)ptr - (long)_Ptr);
        return AppendChars(self, _Ptr, num);
    }

    internal static unsafe BasicString* AssignCStringRange(BasicString* self, BasicString* _Right)
    {
        return AssignSubstring(self, _Right, 0U, uint.MaxValue);
    }

    /// <summary>
    /// Core three-way comparison. _Off must not exceed self's length, or ThrowOutOfRange runs, and
    /// _N0 is clamped to the characters left after _Off. The shorter of _N0 and _Count characters
    /// is compared with CompareChars: if they differ, that result is returned; otherwise the
    /// shorter range orders first. Example: self "abc", _Off 0, _N0 uint.MaxValue becomes 3;
    /// against "ab" with _Count 2, both characters match and 3 &gt; 2 gives 1.
    /// </summary>
    internal static unsafe int CompareStringRange(BasicString* self, uint _Off, uint _N0, sbyte* _Ptr, uint _Count)
    {
        int result;
        uint num = (uint)(*(int*)((long)self + 20L));
        if (num < _Off)
        {
            ThrowOutOfRange();
        }
        uint num2 = num - _Off;
        // This clamp lets callers pass uint.MaxValue to mean the rest of the string.
        if (num2 < _N0)
        {
            _N0 = num2;
        }
        uint num3;
        if (_N0 < _Count)
        {
            num3 = _N0;
        }
        else
        {
            num3 = _Count;
        }
        sbyte* ptr;
        if ((uint)(*(int*)((long)self + 24L)) >= 16U)
        {
            ptr = (sbyte*)(*(int*)((long)self + 4L));
        }
        else
        {
            ptr = (sbyte*)((long)self + 4L);
        }
        // _Off is added to the resolved buffer so the comparison starts at the requested position.
        uint num4 = (uint)CompareChars(ptr + (int)_Off, _Ptr, num3);
        if (num4 != 0U)
        {
            result = (int)num4;
        }
        else
        {
            int num5;
            // When the common prefix is equal, length decides, and equal lengths give 0.
            if (_N0 < _Count)
            {
                num5 = -1;
            }
            else if (_N0 != _Count)
            {
                num5 = 1;
            }
            else
            {
                num5 = 0;
            }
            result = num5;
        }
        return result;
    }

    /// <summary>
    /// Locks the mutex at offset 4 of the buffer; each call must be paired with UnlockStreamBuffer.
    /// </summary>
    internal static unsafe void LockStreamBuffer(StreamBuffer* self)
    {
        LockMutex((_Mutex*)((long)self + 4L));
    }

    /// <summary>
    /// Capacity uses the end-of-storage pointer at offset 12 instead of last; null storage gives 0.
    /// </summary>
    internal static unsafe uint GetRecordCapacity(RecordVector* self)
    {
        uint num = (uint)(*(int*)((long)self + 4L));
        int num2;
        if (num == 0U)
        {
            num2 = 0;
        }
        else
        {
            num2 = (*(int*)((long)self + 12L) - (int)num) / 116;
        }
        return (uint)num2;
    }

    /// <summary>
    /// Builds a const begin iterator with the same owner assignment and first-not-past-last check
    /// as BeginRecordIterator.
    /// </summary>
    internal static unsafe RecordConstIterator* BeginRecordConstIterator(RecordVector* self, RecordConstIterator* result)
    {
        CIniFile.Record* value = (CIniFile.Record*)(*(int*)((long)self + 4L));
        *(int*)result = 0;
        if (!((uint)value <= (uint)(*(int*)((long)self + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    internal static unsafe RecordConstIterator* EndRecordConstIterator(RecordVector* self, RecordConstIterator* result)
    {
        CIniFile.Record* value = (CIniFile.Record*)(*(int*)((long)self + 8L));
        *(int*)result = 0;
        if (!((uint)(*(int*)((long)self + 4L)) <= (uint)value))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    /// <summary>
    /// Sets up fresh storage for _Capacity records. The pointers are cleared first, so no earlier
    /// block is freed here and self is treated as new. A capacity of zero returns false with no
    /// allocation, and a capacity above 37025580, the value GetRecordMaxCount reports, throws a
    /// length error. Otherwise first and last both point at the new block, and end of storage is
    /// first plus _Capacity times 116, so 10 records put it 1160 bytes past first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveRecords(RecordVector* self, uint _Capacity)
    {
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
        if (_Capacity == 0U)
        {
            return false;
        }
        if (37025580U < _Capacity)
        {
            ThrowRecordLengthError();
        }
        CIniFile.Record* ptr = AllocateRecords((RecordAllocator*)self, _Capacity);
        *(int*)((long)self + 4L) = (int)ptr;
        *(int*)((long)self + 8L) = (int)ptr;
        *(int*)((long)self + 12L) = (int)((long)((int)_Capacity * 116) + (long)ptr);
        return true;
    }

    /// <summary>
    /// Destroys the records in [_First, _Last) one 116-byte step at a time, without freeing
    /// storage; an empty range does nothing. _Last must be reachable from _First in whole records
    /// for the loop to stop.
    /// </summary>
    internal static unsafe void DestroyRecordRange(RecordVector* self, CIniFile.Record* _First, CIniFile.Record* _Last)
    {
        CIniFile.Record* ptr = _First;
        if (ptr != _Last)
        {
            do
            {
                DestroyRecord(ptr);
                ptr = (CIniFile.Record*)((long)ptr + 116L);
            } while (ptr != _Last);
        }
    }

    /// <summary>
    /// Destroys every record between first and last, frees the block and nulls the three pointers.
    /// The records are destroyed before delete because the block holds them. When first is null,
    /// only the nulling runs.
    /// </summary>
    internal static unsafe void FreeRecordStorage(RecordVector* self)
    {
        uint num = (uint)(*(int*)((long)self + 4L));
        if (num != 0U)
        {
            CIniFile.Record* value = (CIniFile.Record*)(*(int*)((long)self + 8L));
            CIniFile.Record* ptr = (CIniFile.Record*)num;
            if (ptr != value)
            {
                do
                {
                    DestroyRecord(ptr);
                    ptr = (CIniFile.Record*)((long)ptr + 116L);
                } while (ptr != value);
            }
            delete((void*)(*(int*)((long)self + 4L)));
        }
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
    }

    /// <summary>
    /// Returns self; the allocator argument is not read.
    /// </summary>
    internal static unsafe AllocatorHolder* GetAllocatorHolder(AllocatorHolder* self, RecordAllocator* _Al)
    {
        return self;
    }

    internal static unsafe RecordAllocator* GetRecordAllocator(RecordAllocator* self)
    {
        return self;
    }

    /// <summary>
    /// Returns self; other is not read, so nothing is copied.
    /// </summary>
    internal static unsafe RecordAllocator* SetRecordAllocator(RecordAllocator* self, RecordAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// Entry capacity in 28-byte units from first to end of storage; null storage gives 0.
    /// </summary>
    internal static unsafe uint GetEntryCapacity(EntryVector* self)
    {
        uint num = (uint)(*(int*)((long)self + 4L));
        int num2;
        if (num == 0U)
        {
            num2 = 0;
        }
        else
        {
            num2 = (*(int*)((long)self + 12L) - (int)num) / 28;
        }
        return (uint)num2;
    }

    /// <summary>
    /// Builds a begin iterator over entries, with the owner in word 0 and the element pointer in
    /// word 4, after checking that first does not exceed last.
    /// </summary>
    internal static unsafe EntryConstIterator* BeginEntry(EntryVector* self, EntryConstIterator* result)
    {
        BasicString* value = (BasicString*)(*(int*)((long)self + 4L));
        *(int*)result = 0;
        if (!((uint)value <= (uint)(*(int*)((long)self + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    /// <summary>
    /// Mutable end iterator pointing one past the last entry.
    /// </summary>
    internal static unsafe EntryIterator* EndEntryMutable(EntryVector* self, EntryIterator* result)
    {
        BasicString* value = (BasicString*)(*(int*)((long)self + 8L));
        *(int*)result = 0;
        if (!((uint)(*(int*)((long)self + 4L)) <= (uint)value))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    internal static unsafe EntryConstIterator* EndEntry(EntryVector* self, EntryConstIterator* result)
    {
        BasicString* value = (BasicString*)(*(int*)((long)self + 8L));
        *(int*)result = 0;
        if (!((uint)(*(int*)((long)self + 4L)) <= (uint)value))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    /// <summary>
    /// Entry count in 28-byte units: 56 bytes between first and last gives 2, and a null first
    /// gives 0.
    /// </summary>
    internal static unsafe uint GetEntryCount(EntryVector* self)
    {
        uint num = (uint)(*(int*)((long)self + 4L));
        int num2;
        if (num == 0U)
        {
            num2 = 0;
        }
        else
        {
            num2 = (*(int*)((long)self + 8L) - (int)num) / 28;
        }
        return (uint)num2;
    }

    /// <summary>
    /// Works like ReserveRecords for 28-byte entries, with a limit of 153391689. The pointers are
    /// cleared, zero capacity returns false, anything above the limit throws a length error, and
    /// end of storage is then set _Capacity times 28 bytes past first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveEntries(EntryVector* self, uint _Capacity)
    {
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
        if (_Capacity == 0U)
        {
            return false;
        }
        if (153391689U < _Capacity)
        {
            ThrowEntryLengthError();
        }
        BasicString* ptr = AllocateEntries((EntryAllocator*)self, _Capacity);
        *(int*)((long)self + 4L) = (int)ptr;
        *(int*)((long)self + 8L) = (int)ptr;
        *(int*)((long)self + 12L) = (int)((long)((int)_Capacity * 28) + (long)ptr);
        return true;
    }

    /// <summary>
    /// Performs the same teardown as DestroyEntryVector: the entries are destroyed, the block is
    /// freed and the pointers are nulled.
    /// </summary>
    internal static unsafe void DestroyEntries(EntryVector* self)
    {
        uint num = (uint)(*(int*)((long)self + 4L));
        if (num != 0U)
        {
            DestroyEntriesWithAllocator((BasicString*)num, (BasicString*)(*(int*)((long)self + 8L)), (EntryAllocator*)self);
            delete((void*)(*(int*)((long)self + 4L)));
        }
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
    }

    internal static unsafe EntryAllocatorHolder* GetEntryHolder(EntryAllocatorHolder* self, EntryAllocator* _Al)
    {
        return self;
    }

    internal static unsafe EntryAllocator* GetEntryAllocator(EntryAllocator* self)
    {
        return self;
    }

    internal static unsafe EntryAllocator* SetEntryAllocator(EntryAllocator* self, EntryAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// Creates an iterator after checking that _Pvector is non-null and that _Ptr lies between its
    /// first and last. The range includes last, so an end iterator is accepted. Word 0 is zeroed
    /// before the check.
    /// </summary>
    internal static unsafe RecordIterator* MakeRecordIterator(RecordIterator* self, CIniFile.Record* _Ptr, _Container_base* _Pvector)
    {
        *(int*)self = 0;
        if (_Pvector == null || (uint)(*(int*)((long)_Pvector + 4L)) > (uint)_Ptr || !((uint)_Ptr <= (uint)(*(int*)((long)_Pvector + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)self = (int)_Pvector;
        *(int*)((long)self + 4L) = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Signed distance in records: the byte difference of the element pointers divided by 116.
    /// Pointers 232 bytes apart give 2, and a reversed pair gives -2.
    /// </summary>
    internal static unsafe int RecordIteratorDistance(RecordIterator* self, RecordConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((long)self + 4L) - *(int*)((long)_Right + 4L)) / 116;
    }

    /// <summary>
    /// True when the byte at offset 4 of the input sentry is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInputSentryOk(InputStreams.sentry* self)
    {
        return *(byte*)((long)self + 4L) != 0;
    }

    /// <summary>
    /// Appends up to _Count characters of _Right, starting at _Roff. A _Roff beyond _Right's length
    /// throws out of range, and _Count is clamped to what remains; a total that would wrap or
    /// exceed the length limit throws a length error. The string grows when its capacity is below
    /// the new length, then the characters are copied after the current end and the length is
    /// updated. Example: self "ab", capacity 15, _Right "xyz", _Roff 1 gives _Count 2 and new
    /// length 4, which fits, so "yz" lands at offset 2.
    /// </summary>
    internal static unsafe BasicString* AppendStringRange(BasicString* self, BasicString* _Right, uint _Roff, uint _Count)
    {
        uint num = (uint)(*(int*)((long)_Right + 20L));
        if (num < _Roff)
        {
            ThrowOutOfRange();
        }
        uint num2 = num - _Roff;
        if (num2 < _Count)
        {
            _Count = num2;
        }
        uint num3 = (uint)(*(int*)((long)self + 20L));
        // Two overflow guards come before the addition; failing either one falls through to
        // ThrowLengthError at the end.
        if (uint.MaxValue - num3 > _Count)
        {
            uint num4 = (uint)(*(int*)((long)self + 20L));
            if (num4 + _Count >= num4)
            {
                // A zero count skips all work and returns self unchanged.
                if (0U < _Count)
                {
                    num2 = num3 + _Count;
                    if (4294967294U < num2)
                    {
                        ThrowLengthError();
                    }
                    if ((uint)(*(int*)((long)self + 24L)) < num2)
                    {
                        GrowString(self, num2, num3);
                    }
                    else if (num2 == 0U)
                    {
                        SetStringLength(self, 0U);
                    }
                    int num5;
                    if (0U < num2)
                    {
                        num5 = 1;
                    }
                    else
                    {
                        num5 = 0;
                    }
                    if ((byte)num5 != 0)
                    {
                        // The length and destination are fetched again after any growth, so the
                        // copy goes into whatever buffer self holds now.
                        num3 = (uint)(*(int*)((long)self + 20L));
                        // memcpy_s receives the space left between length and capacity as its
                        // destination size.
                        memcpy_s((void*)((long)GetMutableBuffer(self) + (long)num3), (uint)(*(int*)((long)self + 24L)) - num3, (void*)((long)GetBuffer(_Right) + (long)_Roff), _Count);
                        SetStringLength(self, num2);
                    }
                }
                return self;
            }
        }
        ThrowLengthError();

        return null;
    }

    /// <summary>
    /// Reads the pointer at offset 44 of the stream as an InputStreams pointer.
    /// </summary>
    internal static unsafe InputStreams* GetStreamLocale(Stream* self)
    {
        return (InputStreams*)(*(int*)((long)self + 44L));
    }

    internal static unsafe void UnlockStreamBuffer(StreamBuffer* self)
    {
        UnlockMutex((_Mutex*)((long)self + 4L));
    }

    /// <summary>
    /// Fixed maximum, the same value ReserveRecords enforces.
    /// </summary>
    internal static unsafe uint GetRecordMaxCount(RecordVector* self)
    {
        return 37025580U;
    }

    /// <summary>
    /// Frees the block; count is not read.
    /// </summary>
    internal static unsafe void FreeRecordBlock(RecordAllocator* self, CIniFile.Record* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Returns the difference of the words at offset 4. The owner check is skipped when word 0
    /// holds 4294967294; otherwise word 0 must be non-null and equal to _Right's.
    /// </summary>
    internal static unsafe int CompareStreamPosition(StreamPosition* self, StreamPosition* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num != 4294967294U)
        {
            if (num == 0U || (int)num != *(int*)_Right)
            {
                _invalid_parameter_noinfo();
            }
        }
        return *(int*)((long)self + 4L) - *(int*)((long)_Right + 4L);
    }

    /// <summary>
    /// Mutable begin iterator, checked and filled like BeginEntry.
    /// </summary>
    internal static unsafe EntryIterator* BeginEntryMutable(EntryVector* self, EntryIterator* result)
    {
        BasicString* value = (BasicString*)(*(int*)((long)self + 4L));
        *(int*)result = 0;
        if (!((uint)value <= (uint)(*(int*)((long)self + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = (int)self;
        *(int*)((long)result + 4L) = (int)value;
        return result;
    }

    /// <summary>
    /// Fixed maximum, the same value ReserveEntries enforces.
    /// </summary>
    internal static unsafe uint GetEntryMaxCount(EntryVector* self)
    {
        return 153391689U;
    }

    internal static unsafe void DestroyEntryRange(EntryVector* self, BasicString* _First, BasicString* _Last)
    {
        DestroyEntriesWithAllocator(_First, _Last, (EntryAllocator*)self);
    }

    /// <summary>
    /// Frees the block; count is not read.
    /// </summary>
    internal static unsafe void FreeEntryBlock(EntryAllocator* self, BasicString* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Applies the same null and [first, last] checks as MakeRecordIterator, producing a const
    /// iterator.
    /// </summary>
    internal static unsafe RecordConstIterator* MakeRecordConstIterator(RecordConstIterator* self, CIniFile.Record* _Ptr, _Container_base* _Pvector)
    {
        *(int*)self = 0;
        if (_Pvector == null || (uint)(*(int*)((long)_Pvector + 4L)) > (uint)_Ptr || !((uint)_Ptr <= (uint)(*(int*)((long)_Pvector + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)self = (int)_Pvector;
        *(int*)((long)self + 4L) = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Record distance between two const iterators, computed as in RecordIteratorDistance.
    /// </summary>
    internal static unsafe int RecordConstIteratorDistance(RecordConstIterator* self, RecordConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((long)self + 4L) - *(int*)((long)_Right + 4L)) / 116;
    }

    /// <summary>
    /// Negated pointer equality, checked after the same-owner test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RecordConstIteratorNotEqual(RecordConstIterator* self, RecordConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (byte)((((*(int*)((long)self + 4L) == *(int*)((long)_Right + 4L)) ? 1 : 0) != 0) ? 0 : 1) != 0;
    }

    /// <summary>
    /// Builds an entry iterator with the same null and [first, last] range checks as
    /// MakeRecordIterator.
    /// </summary>
    internal static unsafe EntryConstIterator* MakeEntryConstIterator(EntryConstIterator* self, BasicString* _Ptr, _Container_base* _Pvector)
    {
        *(int*)self = 0;
        if (_Pvector == null || (uint)(*(int*)((long)_Pvector + 4L)) > (uint)_Ptr || !((uint)_Ptr <= (uint)(*(int*)((long)_Pvector + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)self = (int)_Pvector;
        *(int*)((long)self + 4L) = (int)_Ptr;
        return self;
    }

    internal static unsafe EntryIterator* MakeEntryIterator(EntryIterator* self, BasicString* _Ptr, _Container_base* _Pvector)
    {
        *(int*)self = 0;
        if (_Pvector == null || (uint)(*(int*)((long)_Pvector + 4L)) > (uint)_Ptr || !((uint)_Ptr <= (uint)(*(int*)((long)_Pvector + 8L))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)self = (int)_Pvector;
        *(int*)((long)self + 4L) = (int)_Ptr;
        return self;
    }

    /// <summary>
    /// Distance in 28-byte entries: pointers 84 bytes apart give 3.
    /// </summary>
    internal static unsafe int EntryIteratorDistance(EntryIterator* self, EntryConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((long)self + 4L) - *(int*)((long)_Right + 4L)) / 28;
    }

    /// <summary>
    /// Zeroes the first word and returns self.
    /// </summary>
    internal static unsafe HandleSlotA* ResetHandleSlotA(HandleSlotA* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe HandleSlotB* ResetHandleSlotB(HandleSlotB* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe uint GetRecordAllocatorMax(RecordAllocator* self)
    {
        return 37025580U;
    }

    internal static unsafe uint GetEntryAllocatorMax(EntryAllocator* self)
    {
        return 153391689U;
    }

    /// <summary>
    /// Distance between two const entry iterators in 28-byte units, after the owner check.
    /// </summary>
    internal static unsafe int EntryConstIteratorDistance(EntryConstIterator* self, EntryConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0U || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((long)self + 4L) - *(int*)((long)_Right + 4L)) / 28;
    }

    /// <summary>
    /// True only when both strings have the same length and the same characters, since
    /// CompareStringRange returns 0 only then.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsString(BasicString* _Left, BasicString* _Right)
    {
        sbyte* ptr;
        uint num = (uint)(*(int*)((long)_Right + 20L));
        if ((uint)(*(int*)((long)_Right + 24L)) >= 16U)
        {
            ptr = (sbyte*)(*(int*)((long)_Right + 4L));
        }
        else
        {
            ptr = (sbyte*)((long)_Right + 4L);
        }
        return (byte)((CompareStringRange(_Left, 0U, (uint)(*(int*)((long)_Left + 20L)), ptr, num) == 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Strict less-than of _Left against _Right, using the three-way compare.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LessString(BasicString* _Left, BasicString* _Right)
    {
        sbyte* ptr;
        uint num = (uint)(*(int*)((long)_Right + 20L));
        if ((uint)(*(int*)((long)_Right + 24L)) >= 16U)
        {
            ptr = (sbyte*)(*(int*)((long)_Right + 4L));
        }
        else
        {
            ptr = (sbyte*)((long)_Right + 4L);
        }
        return (byte)((CompareStringRange(_Left, 0U, (uint)(*(int*)((long)_Left + 20L)), ptr, num) < 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Greater-than written as _Right &lt; _Left: the operands are swapped, with _Left's buffer as
    /// the right-hand side.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GreaterString(BasicString* _Left, BasicString* _Right)
    {
        sbyte* ptr;
        uint num = (uint)(*(int*)((long)_Left + 20L));
        if ((uint)(*(int*)((long)_Left + 24L)) >= 16U)
        {
            ptr = (sbyte*)(*(int*)((long)_Left + 4L));
        }
        else
        {
            ptr = (sbyte*)((long)_Left + 4L);
        }
        return (byte)((CompareStringRange(_Right, 0U, (uint)(*(int*)((long)_Right + 20L)), ptr, num) < 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Equality with zero-terminated text measured by scanning. "ab" against "ab" gives 0 and true,
    /// while "ab" against "abc" gives false because the lengths differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsCString(BasicString* _Left, sbyte* _Right)
    {
        sbyte* ptr = _Right;
        if (*_Right != 0)
        {
            do
            {
                ptr = (sbyte*)((ulong)ptr + 1UL);
            } while (*ptr != 0);
        }
        uint num = (uint)((long)ptr - (long)_Right);
        return (byte)((CompareStringRange(_Left, 0U, (uint)(*(int*)((long)_Left + 20L)), _Right, num) == 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Negation of EqualsCString's test, with the same scan for the text length.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsCString(BasicString* _Left, sbyte* _Right)
    {
        sbyte* ptr = _Right;
        if (*_Right != 0)
        {
            do
            {
                ptr = (sbyte*)((ulong)ptr + 1UL);
            } while (*ptr != 0);
        }
        uint num = (uint)((long)ptr - (long)_Right);
        return (byte)((((CompareStringRange(_Left, 0U, (uint)(*(int*)((long)_Left + 20L)), _Right, num) == 0) ? 1 : 0) != 0) ? 0 : 1) != 0;
    }

    /// <summary>
    /// Copy-constructs each record of [_First, _Last) at the same byte offset from _Dest and
    /// returns one past the last destination record. The return value is computed up front from the
    /// range size rounded down to whole 116-byte records: three records span 348 bytes, so the
    /// result is _Dest + 348.
    /// </summary>
    internal static unsafe CIniFile.Record* CopyRecordRange(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.Record* _Dest)
    {
        CIniFile.Record* ptr = (CIniFile.Record*)(((long)_Last - (long)_First) / 116L * 116L + (long)_Dest);
        CIniFile.Record* ptr3 = _First;
        if (ptr3 != _Last)
        {
            // num is the fixed gap from source to destination; adding it to each source pointer
            // gives that record's target.
            int num = (int)((long)_Dest - (long)_First);
            do
            {
                CopyConstructRecord((CIniFile.Record*)(num + (long)ptr3), ptr3);
                ptr3 = (CIniFile.Record*)((long)ptr3 + 116L);
            } while (ptr3 != _Last);
        }
        return ptr;
    }
}

/*
 * Pointer-based helpers over arrays of CIniFile.Record, whose elements lie 116 bytes apart:
 * heap-sort drivers, pivot selection, a backward copy, iterator unwrapping and small stubs. The
 * heap-sort loops call the PopHeap routines on a shrinking range, the pivot routines call
 * MedianOfThree with the same predicate, and the copy goes through AssignRecord. The ascending,
 * descending and section variants differ only in predicate type and in the routine they call. The
 * remaining members read iterator fields, forward calls or clear static facet fields.
 */
using System.Runtime.InteropServices;

internal static partial class Module1
{
    /// <summary>
    /// Calls PopHeapSections on the whole current range, then moves _Last back one record, until
    /// fewer than two records remain; ranges of zero or one record are left untouched.
    /// </summary>
    internal static unsafe void SortHeapSections(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.AscendingSectionSort _Pred)
    {
        int num;
        int num2 = (int)((byte*)_Last - (byte*)_First);
        if (1 < num2 / 116)
        {
            num = num2;
            do
            {
                PopHeapSections(_First, _Last, _Pred);
                _Last = (CIniFile.Record*)((byte*)_Last - 116);
                num -= 116;
            }
            while (1 < num / 116);
        }
    }

    internal static unsafe void MedianPivotDescending(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, CIniFile.DescendingRecordSort _Pred)
    {
        int num;
        CIniFile.Record* ptr;
        int num2;
        uint num3;
        // Number of 116-byte record steps between _First and _Last.
        int num4 = (int)(((byte*)_Last - (byte*)_First) / 116);
        // Above 40 records, the pivot is a median of three medians spaced step = (n+1)/8 records
        // apart; n = 80 gives step 10, so num is 1160 bytes and num2, two steps, is 2320.
        if (40 < num4)
        {
            num3 = (uint)(num4 + 1) / 8u;
            num2 = (int)num3 * 232;
            num = (int)num3 * 116;
            MedianOfThreeDescending(_First, (CIniFile.Record*)((byte*)_First + num), (CIniFile.Record*)(num2 + (byte*)_First), _Pred);
            MedianOfThreeDescending((CIniFile.Record*)((byte*)_Mid - num), _Mid, (CIniFile.Record*)(num + (byte*)_Mid), _Pred);
            ptr = (CIniFile.Record*)((byte*)_Last - num);
            MedianOfThreeDescending((CIniFile.Record*)((byte*)_Last - num2), ptr, _Last, _Pred);
            // The final call combines the three local medians, found at _First+step, _Mid and
            // _Last-step.
            MedianOfThreeDescending((CIniFile.Record*)((byte*)_First + num), _Mid, ptr, _Pred);
        }
        else
        {
            // Small ranges use a single median of the first, middle and last records.
            MedianOfThreeDescending(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// Same loop as SortHeapSections, using the descending predicate.
    /// </summary>
    internal static unsafe void SortHeapDescending(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.DescendingRecordSort _Pred)
    {
        int num;
        int num2 = (int)((byte*)_Last - (byte*)_First);
        if (1 < num2 / 116)
        {
            num = num2;
            do
            {
                PopHeapDescending(_First, _Last, _Pred);
                _Last = (CIniFile.Record*)((byte*)_Last - 116);
                num -= 116;
            }
            while (1 < num / 116);
        }
    }

    /// <summary>
    /// Same selection as MedianPivotDescending, using the ascending predicate.
    /// </summary>
    internal static unsafe void MedianPivotAscending(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, CIniFile.AscendingRecordSort _Pred)
    {
        int num;
        CIniFile.Record* ptr;
        int num2;
        uint num3;
        int num4 = (int)(((byte*)_Last - (byte*)_First) / 116);
        if (40 < num4)
        {
            num3 = (uint)(num4 + 1) / 8u;
            num2 = (int)num3 * 232;
            num = (int)num3 * 116;
            MedianOfThreeAscending(_First, (CIniFile.Record*)((byte*)_First + num), (CIniFile.Record*)(num2 + (byte*)_First), _Pred);
            MedianOfThreeAscending((CIniFile.Record*)((byte*)_Mid - num), _Mid, (CIniFile.Record*)(num + (byte*)_Mid), _Pred);
            ptr = (CIniFile.Record*)((byte*)_Last - num);
            MedianOfThreeAscending((CIniFile.Record*)((byte*)_Last - num2), ptr, _Last, _Pred);
            MedianOfThreeAscending((CIniFile.Record*)((byte*)_First + num), _Mid, ptr, _Pred);
        }
        else
        {
            MedianOfThreeAscending(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// Same loop as SortHeapSections, using the ascending predicate.
    /// </summary>
    internal static unsafe void SortHeapAscending(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.AscendingRecordSort _Pred)
    {
        int num;
        int num2 = (int)((byte*)_Last - (byte*)_First);
        if (1 < num2 / 116)
        {
            num = num2;
            do
            {
                PopHeapAscending(_First, _Last, _Pred);
                _Last = (CIniFile.Record*)((byte*)_Last - 116);
                num -= 116;
            }
            while (1 < num / 116);
        }
    }

    /// <summary>
    /// Reads the pointer stored 4 bytes into the iterator; the tag argument only selects this
    /// overload.
    /// </summary>
    internal static unsafe CIniFile.Record* UnwrapRecordIterator(std.RecordConstIterator* _It, std._Different_checked_iterator_base_type_tag _ItTag)
    {
        return *(CIniFile.Record**)((byte*)_It + 4);
    }

    internal static unsafe std.BasicString* UnwrapCharIterator(std.EntryConstIterator* _It, std._Different_checked_iterator_base_type_tag _ItTag)
    {
        return *(std.BasicString**)((byte*)_It + 4);
    }

    /// <summary>
    /// Copies from the end toward the start, so the destination may overlap the later part of the
    /// source. Returns the first destination written, or _Dest unchanged for an empty range.
    /// </summary>
    internal static unsafe CIniFile.Record* CopyBackwardRecords(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.Record* _Dest, std.forward_iterator_tag _Cat1, std._Nonscalar_ptr_iterator_tag _Cat2, std._Range_checked_iterator_tag _Cat3)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (CIniFile.Record*)((byte*)_Last - 116);
                _Dest = (CIniFile.Record*)((byte*)_Dest - 116);
                AssignRecord(_Dest, _Last);
            }
            while (_Last != _First);
        }
        return _Dest;
    }

    internal static unsafe CIniFile.Record* GetRecordIterator(std.RecordConstIterator* _Iter)
    {
        return *(CIniFile.Record**)((byte*)_Iter + 4);
    }

    internal static unsafe std.BasicString* GetCharIterator(std.EntryConstIterator* _Iter)
    {
        return *(std.BasicString**)((byte*)_Iter + 4);
    }

    /// <summary>
    /// Returns the tag pointer untouched, and _Res is never read.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* PassThroughIteratorTag(std.random_access_iterator_tag* _Cat, CIniFile.Record** _Res)
    {
        return _Cat;
    }

    /// <summary>
    /// Forwards to RotateRecords with zeroed tag arguments.
    /// </summary>
    internal static unsafe void RotateRandomAccessRecords(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, std.random_access_iterator_tag _Iter_cat)
    {
        RotateRecords(_First, _Mid, _Last, 0, 0);
    }

    /// <summary>
    /// Comparator that reports true for every pair.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AlwaysTrue(std.ComparisonTag* _Left, std.ComparisonTag* _Right)
    {
        return true;
    }

    /// <summary>
    /// Each Reset and Clear pair does the same thing: it sets its static facet field to null.
    /// </summary>
    internal static unsafe void ResetSecondaryFacet()
    {
        SecondaryFacet = null;
    }

    internal static unsafe void ResetPrimaryFacet()
    {
        PrimaryFacet = null;
    }

    internal static unsafe void ClearSecondaryFacet()
    {
        SecondaryFacet = null;
    }

    internal static unsafe void ClearPrimaryFacet()
    {
        PrimaryFacet = null;
    }
}

using System.Runtime.InteropServices;

internal static partial class Module1
{
    internal static unsafe void InsertionSortSections(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.AscendingSectionSort _Pred)
    {
        int num;
        int num2 = (int)((byte*)_Last - (byte*)_First);
        if (1 < num2 / 116)
        {
            num = num2;
            do
            {
                dbg(_First, _Last, _Pred);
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
        int num4 = (int)(((byte*)_Last - (byte*)_First) / 116);
        if (40 < num4)
        {
            num3 = (uint)(num4 + 1) / 8u;
            num2 = (int)num3 * 232;
            num = (int)num3 * 116;
            dbh(_First, (CIniFile.Record*)((byte*)_First + num), (CIniFile.Record*)(num2 + (byte*)_First), _Pred);
            dbh((CIniFile.Record*)((byte*)_Mid - num), _Mid, (CIniFile.Record*)(num + (byte*)_Mid), _Pred);
            ptr = (CIniFile.Record*)((byte*)_Last - num);
            dbh((CIniFile.Record*)((byte*)_Last - num2), ptr, _Last, _Pred);
            dbh((CIniFile.Record*)((byte*)_First + num), _Mid, ptr, _Pred);
        }
        else
        {
            dbh(_First, _Mid, _Last, _Pred);
        }
    }

    internal static unsafe void InsertionSortDescending(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.DescendingRecordSort _Pred)
    {
        int num;
        int num2 = (int)((byte*)_Last - (byte*)_First);
        if (1 < num2 / 116)
        {
            num = num2;
            do
            {
                dbj(_First, _Last, _Pred);
                _Last = (CIniFile.Record*)((byte*)_Last - 116);
                num -= 116;
            }
            while (1 < num / 116);
        }
    }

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
            dbk(_First, (CIniFile.Record*)((byte*)_First + num), (CIniFile.Record*)(num2 + (byte*)_First), _Pred);
            dbk((CIniFile.Record*)((byte*)_Mid - num), _Mid, (CIniFile.Record*)(num + (byte*)_Mid), _Pred);
            ptr = (CIniFile.Record*)((byte*)_Last - num);
            dbk((CIniFile.Record*)((byte*)_Last - num2), ptr, _Last, _Pred);
            dbk((CIniFile.Record*)((byte*)_First + num), _Mid, ptr, _Pred);
        }
        else
        {
            dbk(_First, _Mid, _Last, _Pred);
        }
    }

    internal static unsafe void InsertionSortAscending(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.AscendingRecordSort _Pred)
    {
        int num;
        int num2 = (int)((byte*)_Last - (byte*)_First);
        if (1 < num2 / 116)
        {
            num = num2;
            do
            {
                dbm(_First, _Last, _Pred);
                _Last = (CIniFile.Record*)((byte*)_Last - 116);
                num -= 116;
            }
            while (1 < num / 116);
        }
    }

    internal static unsafe CIniFile.Record* UnwrapRecordIterator(std.RecordConstIterator* _It, std._Different_checked_iterator_base_type_tag _ItTag)
    {
        return *(CIniFile.Record**)((byte*)_It + 4);
    }

    internal static unsafe std.BasicString* UnwrapCharIterator(std.EntryConstIterator* _It, std._Different_checked_iterator_base_type_tag _ItTag)
    {
        return *(std.BasicString**)((byte*)_It + 4);
    }

    internal static unsafe CIniFile.Record* MoveBackwardRecords(CIniFile.Record* _First, CIniFile.Record* _Last, CIniFile.Record* _Dest, std.forward_iterator_tag _Cat1, std._Nonscalar_ptr_iterator_tag _Cat2, std._Range_checked_iterator_tag _Cat3)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (CIniFile.Record*)((byte*)_Last - 116);
                _Dest = (CIniFile.Record*)((byte*)_Dest - 116);
                cyk(_Dest, _Last);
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

    internal static unsafe std.random_access_iterator_tag* PassThroughIteratorTag(std.random_access_iterator_tag* _Cat, CIniFile.Record** _Res)
    {
        return _Cat;
    }

    internal static unsafe void SortRandomAccessRecords(CIniFile.Record* _First, CIniFile.Record* _Mid, CIniFile.Record* _Last, std.random_access_iterator_tag _Iter_cat)
    {
        dbr(_First, _Mid, _Last, 0, 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AlwaysTrue(std.ComparisonTag* _Left, std.ComparisonTag* _Right)
    {
        return true;
    }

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

using System.Runtime.InteropServices;
using std;

// The program's INI-file class: the types that its helpers in Module1 use.
internal class CIniFile
{
	// One line of the file: its comments, whether it is commented out, and its section, key and value.
	[StructLayout(LayoutKind.Explicit, Size = 116)]
	internal struct Record
	{
		/// <summary>
		/// Each string takes 28 bytes, and Commented at 28 is padded out to 32. The last string
		/// therefore ends at 88 + 28 = 116, which is the record stride the sort helpers step by.
		/// </summary>
		[FieldOffset(0)]
		public BasicString Comments;

		[FieldOffset(28)]
		public sbyte Commented;

		[FieldOffset(32)]
		public BasicString Section;

		[FieldOffset(60)]
		public BasicString Key;

		[FieldOffset(88)]
		public BasicString Value;
	}

	// Sort predicates: Module1.IsSectionAscendingLess and the like compare for them.
	internal struct AscendingSectionSort { }

	internal struct DescendingSectionSort { }

	internal struct AscendingRecordSort { }

	internal struct DescendingRecordSort { }

	// Finds the records of one section: holds its name, a string.
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct RecordSectionIs { }
}

internal static partial class Module1
{
	/// <summary>
	/// Call this only on storage that holds no record yet; use AssignRecord for a live one.
	/// </summary>
	internal static unsafe void CopyConstructRecord(CIniFile.Record* _This, CIniFile.Record* _Right)
	{
		BasicString.InitializeBuffer(&_This->Comments, &_Right->Comments);
		_This->Commented = _Right->Commented;
		BasicString.InitializeBuffer(&_This->Section, &_Right->Section);
		BasicString.InitializeBuffer(&_This->Key, &_Right->Key);
		BasicString.InitializeBuffer(&_This->Value, &_Right->Value);
	}

	internal static unsafe CIniFile.Record* AssignRecord(CIniFile.Record* _This, CIniFile.Record* _Right)
	{
		AssignString(&_This->Comments, &_Right->Comments);
		_This->Commented = _Right->Commented;
		AssignString(&_This->Section, &_Right->Section);
		AssignString(&_This->Key, &_Right->Key);
		AssignString(&_This->Value, &_Right->Value);
		return _This;
	}

	/// <summary>
	/// Releases the strings in the reverse order of their construction. The record's own storage is
	/// not freed here.
	/// </summary>
	internal static unsafe void DestroyRecord(CIniFile.Record* _This)
	{
		BasicString.ReleaseBuffer(&_This->Value);
		BasicString.ReleaseBuffer(&_This->Key);
		BasicString.ReleaseBuffer(&_This->Section);
		BasicString.ReleaseBuffer(&_This->Comments);
	}
}

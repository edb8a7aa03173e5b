// Stand-in for the C++ standard library types that the CIniFile helpers use
// (vector<CIniFile::Record>, vector<string>, their iterators and allocators,
// the stream pieces and the iterator tags). The real ones come from the C++
// library, which cannot be had here: these are the types only, each sized
// where a helper reads into it, in the 32-bit layout the helpers expect.
using System.Runtime.InteropServices;

namespace std
{
	// vector: +4 first, +8 last, +12 end of storage.
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct RecordVector { }

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct EntryVector { }

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct _Container_base { }

	// checked iterators: +0 the container, +4 the element.
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct RecordIterator { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct RecordConstIterator { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct EntryIterator { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct EntryConstIterator { }

	internal struct RecordAllocator { }

	internal struct EntryAllocator { }

	internal struct AllocatorHolder { }

	internal struct EntryAllocatorHolder { }

	// +40 the stream buffer, +44 the locale.
	[StructLayout(LayoutKind.Sequential, Size = 48)]
	internal struct Stream { }

	// +4 the buffer's mutex.
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StreamBuffer { }

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Mutex { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StreamPosition { }

	internal struct InputStreams
	{
		// +4 whether the stream is good.
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct sentry { }
	}

	internal struct OutputStreams
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct sentry { }
	}

	[StructLayout(LayoutKind.Sequential, Size = 88)]
	internal struct ItemFlagHolder { }

	[StructLayout(LayoutKind.Sequential, Size = 84)]
	internal struct NodeFlagHolder { }

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct HandleSlotA { }

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct HandleSlotB { }

	/// <summary>
	/// In C++, random_access_iterator_tag derives from forward_iterator_tag. Here the tags are
	/// unrelated structs, so neither converts to the other.
	/// </summary>
	internal struct forward_iterator_tag { }

	internal struct random_access_iterator_tag { }

	internal struct _Nonscalar_ptr_iterator_tag { }

	internal struct _Range_checked_iterator_tag { }

	internal struct _Different_checked_iterator_base_type_tag { }
}

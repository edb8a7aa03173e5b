/*
 * Native-layout structs handled only through raw byte offsets. BasicString sets three fields to
 * fixed starting values before copying from another instance, and returns to those same values
 * when it releases its buffer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
    /// <summary>
    /// Fixed 28-byte layout, because the methods address fields by byte offset rather than by name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [UnsafeValueType]
    [DebugInfoInPDB]
    internal struct BasicString
    {
        [SpecialName]
        public unsafe static void InitializeBuffer(BasicString* _This, BasicString* _Right)
        {
            *(int*)((byte*)_This + 24) = 15;
            *(int*)((byte*)_This + 20) = 0;
            *(sbyte*)((byte*)_This + 4) = 0;
            Module1.AssignCStringRange(_This, _Right);
        }

        [SpecialName]
        public unsafe static void ReleaseBuffer(BasicString* _This)
        {
            // The pointer at offset 4 is freed only when the value at offset 24 is 16 or more. The
            // reset afterwards stores 15 there, so a second call frees nothing.
            if (16u <= (uint)(*(int*)((byte*)_This + 24)))
            {
                Module1.delete((void*)(*(int*)((byte*)_This + 4)));
            }
            *(int*)((byte*)_This + 24) = 15;
            *(int*)((byte*)_This + 20) = 0;
            *(sbyte*)((byte*)_This + 4) = 0;
        }
    }

    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct ComparisonTag
    {
        /// <summary>
        /// Copy construction writes nothing.
        /// </summary>
        [SpecialName]
        public unsafe static void NoOpConstruct(ComparisonTag* _This, ComparisonTag* _Right)
        {
        }
    }
}

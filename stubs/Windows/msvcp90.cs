// Stand-in for msvcp90.dll, the VC++ 2008 C++ library: std::string in its 28-byte layout, the text
// at offset 4 (inline up to 15 characters, else a pointer to a block of its own), the length at 20
// and the capacity at 24.

internal static unsafe class msvcp90
{
    private const int BufSize = 16;

    public static std.basic_string* StringInit(std.basic_string* str, sbyte* text)
    {
        uint length = 0;
        while (text[length] != 0) length++;
        var capacity = length < BufSize ? BufSize - 1 : length;
        sbyte* buffer = capacity < BufSize ? (sbyte*)((byte*)str + 4) : (sbyte*)msvcr90.@new(capacity + 1);
        if (capacity >= BufSize) *(sbyte**)((byte*)str + 4) = buffer;
        for (uint i = 0; i < length; i++) buffer[i] = text[i];
        buffer[length] = 0;
        *(uint*)((byte*)str + 20) = length;
        *(uint*)((byte*)str + 24) = capacity;
        return str;
    }

    public static void StringDestroy(std.basic_string* str)
    {
        if (*(uint*)((byte*)str + 24) >= BufSize) msvcr90.delete(*(void**)((byte*)str + 4));
        *(uint*)((byte*)str + 20) = 0;
        *(uint*)((byte*)str + 24) = BufSize - 1;
        *((byte*)str + 4) = 0;
    }

    public static sbyte* StringCStr(std.basic_string* str) { var bx = (byte*)str + 4; return *(uint*)((byte*)str + 24) < BufSize ? (sbyte*)bx : *(sbyte**)bx; }
}

// Stand-in for the MEC coroutine library: only its namespace, which CommonObjController names; nothing in
// it is called.
namespace MEC
{
    public static class Timing { }
}

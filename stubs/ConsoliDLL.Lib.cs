// Stand-in for the outside library ConsoliDLL.Lib, which NuGet does not serve. PlayerStatus names
// its namespace and calls none of its members, so the namespace is all it holds.
namespace ConsoliDLL.Lib { }

// Stand-in for the historian's tag database, which the library asks whether a tag name is taken.
// It holds the tag names that the caller gives it; names match ignoring case.
using System;
using System.Collections.Generic;

public static class HistorianTagDatabase
{
    public static readonly HashSet<string> Tags = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
}

/*
 * Lists the OPC DA and HDA servers on a named node, and marshals a managed string into unmanaged
 * memory. OPCDAEnumrater's static methods pass the node name to the matching OpcServerEnumerator
 * list, and its dispose pattern has no resources to free. MarshalAnsi keeps the source string and
 * makes ANSI or UTF-16 copies in global heap memory on demand. It owns those copies until Dispose
 * frees them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class OPCDAEnumrater : IDisposable
{
    public OPCDAEnumrater()
    {

    }

    /// <summary>
    /// The OPC DA servers that the node's OPC server enumerator lists
    /// </summary>
    public static List<string> GetOPCDAServers(string node)
    {
        return OpcServerEnumerator.DAServers.Get(node);
    }

    /// <summary>
    /// The OPC HDA servers that the node's OPC server enumerator lists
    /// </summary>
    public static List<string> GetOPCHDAServers(string node)
    {
        return OpcServerEnumerator.HDAServers.Get(node);
    }

    private void Cleanup()
    {
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool IsDisposing)
    {
        if (IsDisposing)
        {
            Cleanup();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

internal class MarshalAnsi : IDisposable
{
    private string sourceString = "";
    private IntPtr ansiString = IntPtr.Zero;
    private IntPtr unicodeString = IntPtr.Zero;

    public MarshalAnsi(string str)
    {
        this.sourceString = str;
    }

    private void Cleanup()
    {
        ReleaseStrings();
    }

    public unsafe sbyte* GetAnsi()
    {
        // The ANSI copy is made only on the first call; later calls return the same cached
        // pointer, which stays valid until Dispose.
        if (this.ansiString == IntPtr.Zero)
        {
            this.ansiString = Marshal.StringToHGlobalAnsi(this.sourceString);
        }
        return (sbyte*)this.ansiString;
    }

    public unsafe char* GetUnicode()
    {
        // New Conversion
        if (this.unicodeString == IntPtr.Zero)
        {
            // The UTF-16 copy is cached and owned the same way as the ANSI copy.
            this.unicodeString = Marshal.StringToHGlobalUni(this.sourceString);
        }
        return (char*)this.unicodeString;
    }

    private void ReleaseStrings()
    {
        if (this.ansiString != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(this.ansiString);
            // Zeroing the pointer makes a second release skip the free, so Dispose can run more
            // than once.
            this.ansiString = IntPtr.Zero;
        }
        if (this.unicodeString != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(this.unicodeString);
            this.unicodeString = IntPtr.Zero;
        }
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool IsDisposing)
    {
        if (IsDisposing)
        {
            Cleanup();
        }
        else
        {
            // Both branches end in ReleaseStrings, because Cleanup only calls it.
            ReleaseStrings();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

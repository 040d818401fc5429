/*
 * Declares classes whose fields follow, in order, the Simple MAPI structures for a message, a file
 * attachment and a recipient, so they can be marshalled to native MAPI calls. The IntPtr fields
 * point to native recipient and file arrays, and RecipCount and FileCount give their lengths.
 */
using System;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential)]
public class MapiMessage
{
    public Int32 Reserved;
    public string Subject;
    public string NoteText;
    public string MessageType;
    public string DateReceived;
    public string ConversationID;
    public Int32 Flags;
    public IntPtr Originator;
    public Int32 RecipCount;
    public IntPtr Recips;
    public Int32 FileCount;
    public IntPtr Files;
}

[StructLayout(LayoutKind.Sequential)]
public class MapiFileDesc
{
    public int Reserved;
    public int Flags;
    public int Position;
    public string Path;
    public string Name;
    public IntPtr Type;
}
[StructLayout(LayoutKind.Sequential)]
public class MapiRecipDesc
{
    public int Reserved;
    public int RecipClass;
    public string Name;
    public string Address;
    public int EIDSize;
    public IntPtr EntryID;
}

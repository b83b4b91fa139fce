// Stand-in for the engine's XML map writer (the XMLsystem and node handed to SSystemActorSerialize):
// a node keeps a handle to a System.Xml element.
using System;
using System.Runtime.InteropServices;
using System.Xml;
using ScriptingSystem;

public static unsafe class XmlStandIn
{
    static readonly XmlDocument s_document = new XmlDocument();

    public static void* NewNode(string name)
    {
        IntPtr* node = (IntPtr*)NativeHeap.New(8);
        *node = GCHandle.ToIntPtr(GCHandle.Alloc(s_document.CreateElement(name)));
        return node;
    }

    public static XmlElement Element(void* node)
    {
        return (XmlElement)GCHandle.FromIntPtr(*(IntPtr*)node).Target;
    }

    public static void FreeNode(void* node)
    {
        GCHandle.FromIntPtr(*(IntPtr*)node).Free();
        NativeHeap.Delete(node);
    }
}

internal unsafe partial class Module1
{
    internal static void XMLSetAttribute(void* XMLsystem, void* node, string name, string value)
    {
        XmlStandIn.Element(node).SetAttribute(name, value);
    }
}

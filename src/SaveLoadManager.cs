/*
 * Keeps a registry of save handlers, filled through Handle, and writes all of them to one binary
 * file. Save asks each live handler for its queue and writes the id, the value count and the
 * tagged values. Load first reads every record into a dictionary keyed by id, then hands each live
 * handler the queue stored under its id. A handler with no record is left untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// Writes each live handler's queue under its HandlerID, each value with its type, and hands it
/// back on load.
/// </summary>
public static class SaveLoadManager
{
    private static readonly List<SaveLoadHandler> m_Handlers = new List<SaveLoadHandler>();

    public static void Handle(SaveLoadHandler handler)
    {
        // Registrations whose Unity object is destroyed are pruned on each call. The 'as Object'
        // test is also false for a handler that is not a Unity object, so such a handler is
        // dropped.
        m_Handlers.RemoveAll(h => !(h as Object));
        if (!m_Handlers.Contains(handler))
        {
            m_Handlers.Add(handler);
        }
    }

    public static string GetUID(GameObject gameObject)
    {
        return gameObject.GetComponent<UniqueId>().Id;
    }

    public static void Save(string path)
    {
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            foreach (var handler in m_Handlers.Where(h => h as Object))
            {
                var data = new Queue<object>();
                handler.OnSave(data);
                writer.Write(handler.HandlerID());
                writer.Write(data.Count);
                foreach (var value in data)
                {
                    // Each value gets a one-char tag. Any value that is not an int, bool or float
                    // is cast to string, so other types throw InvalidCastException. For example, a
                    // queue holding 3 and true is written as id, 2, 'i', 3, 'b', true.
                    if (value is int)
                    {
                        writer.Write('i');
                        writer.Write((int)value);
                    }
                    else if (value is bool)
                    {
                        writer.Write('b');
                        writer.Write((bool)value);
                    }
                    else if (value is float)
                    {
                        writer.Write('f');
                        writer.Write((float)value);
                    }
                    else
                    {
                        writer.Write('s');
                        writer.Write((string)value);
                    }
                }
            }
        }
    }

    public static void Load(string path)
    {
        var saved = new Dictionary<string, Queue<object>>();
        using (var reader = new BinaryReader(File.OpenRead(path)))
        {
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                var id = reader.ReadString();
                var data = new Queue<object>();
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    switch (reader.ReadChar())
                    {
                        case 'i': data.Enqueue(reader.ReadInt32()); break;
                        case 'b': data.Enqueue(reader.ReadBoolean()); break;
                        case 'f': data.Enqueue(reader.ReadSingle()); break;
                        // Any tag other than i, b or f reads a string, matching Save's fallback.
                        default: data.Enqueue(reader.ReadString()); break;
                    }
                }
                // A repeated id in the file overwrites the earlier record.
                saved[id] = data;
            }
        }
        foreach (var handler in m_Handlers.Where(h => h as Object).ToList())
        {
            Queue<object> data;
            if (saved.TryGetValue(handler.HandlerID(), out data))
            {
                handler.OnLoad(data);
            }
        }
    }
}

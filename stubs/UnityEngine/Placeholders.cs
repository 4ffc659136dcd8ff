// The stand-in's answer to the scene data that the project does not have: every null serialized
// field of an engine type on the project's own components gets a blank placeholder named after
// the field. Project components are never made up; the host adds them.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    static class Placeholders
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        internal static readonly System.Collections.Generic.HashSet<string> empty = new System.Collections.Generic.HashSet<string>();

        internal static void Fill(GameObject[] objects)
        {
            foreach (var go in objects)
                foreach (var c in go.components.ToArray())
                    if (c.GetType().Assembly != engine) FillFields(c);
        }

        static void FillFields(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (empty.Contains(t.Name + "." + f.Name)) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray && IsEngineObject(ft.GetElementType()))
                    {
                        var array = (Array)f.GetValue(c);
                        if (array == null) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) == null) array.SetValue(Make(ft.GetElementType(), f.Name + "[" + i + "]"), i);
                    }
                    else if (IsEngineObject(ft) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Make(ft, f.Name));
                    }
                }
            }
        }

        static bool IsEngineObject(Type t) { return t.Assembly == engine && typeof(Object).IsAssignableFrom(t) && t != typeof(Object); }

        /// <summary>A GameObject field gets an inactive object (panels and dialogs start hidden), a
        /// component field that component on an active object, an asset field a blank asset.</summary>
        static Object Make(Type type, string name)
        {
            if (type == typeof(GameObject)) return new GameObject(name) { activeSelfValue = false };
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var go = new GameObject(name);
                return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
            }
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}

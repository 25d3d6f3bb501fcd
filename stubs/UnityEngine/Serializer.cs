// Stand-in for Unity's serializer: which fields are serialized, the empty instances it gives to null
// serializable fields, Instantiate's deep copy, and Resources.Load from JSON files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Reads Resources/i_Name.json beside the game's assembly into a new T, then calls its OnEnable;
        /// null when there is no such file. The same asset is returned on later loads.
        /// </summary>
        public static T Load<T>(string i_Name) where T : Object
        {
            // The cache is keyed by name alone, so a later Load of that name with another T
            // returns the first asset cast to T, or null if it isn't one; Unity looks for an asset
            // of type T at the path.
            if (!s_Loaded.TryGetValue(i_Name, out Object asset))
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Resources", i_Name + ".json");
                if (!File.Exists(path))
                {
                    return null;
                }
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    asset = (Object)Serializer.FromJson(typeof(T), document.RootElement, 0);
                }
                asset.name = i_Name;
                s_Loaded[i_Name] = asset;
                Messages.Send(asset, "OnEnable");
            }
            return asset as T;
        }
    }

    internal static class Serializer
    {
        /// <summary>
        /// Nesting stops past this depth, sooner than in Unity's serializer, whose limit is 10
        /// levels.
        /// </summary>
        const int k_MaxDepth = 7;

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>
        /// The fields Unity serializes: public or [SerializeField], not static, const, readonly or
        /// [NonSerialized], of a type it can serialize.
        /// </summary>
        internal static List<FieldInfo> Fields(Type i_Type)
        {
            if (!s_Fields.TryGetValue(i_Type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type type = i_Type; type != null && type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                            && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && isSerializable(field.FieldType))
                        {
                            fields.Add(field);
                        }
                    }
                }
                s_Fields[i_Type] = fields;
            }
            return fields;
        }

        static bool isSerializable(Type i_Type)
        {
            Type element = elementType(i_Type);
            if (element != null)
            {
                return elementType(element) == null && isSerializable(element);
            }
            // Value types pass only when they are in the UnityEngine namespace, so a field of the
            // game's own [Serializable] struct is skipped here, although Unity serializes such
            // structs.
            return i_Type.IsPrimitive || i_Type.IsEnum || i_Type == typeof(string) || typeof(Object).IsAssignableFrom(i_Type)
                || (i_Type.IsValueType && i_Type.Namespace == "UnityEngine") || isSerializableClass(i_Type);
        }

        static bool isSerializableClass(Type i_Type)
        {
            return i_Type.IsClass && !i_Type.IsAbstract && i_Type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(i_Type)
                && !typeof(Delegate).IsAssignableFrom(i_Type) && i_Type != typeof(string) && elementType(i_Type) == null;
        }

        static Type elementType(Type i_Type)
        {
            if (i_Type.IsArray)
            {
                return i_Type.GetElementType();
            }
            if (i_Type.IsGenericType && i_Type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return i_Type.GetGenericArguments()[0];
            }
            return null;
        }

        static object newCollection(Type i_Type, IList i_Items)
        {
            if (i_Type.IsArray)
            {
                Array array = Array.CreateInstance(i_Type.GetElementType(), i_Items.Count);
                i_Items.CopyTo(array, 0);
                return array;
            }
            IList list = (IList)Activator.CreateInstance(i_Type);
            foreach (object item in i_Items)
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Serializable classes, lists and arrays left null get empty ones, as Unity's serializer gives.
        /// </summary>
        internal static void FillEmpty(object i_Target, int i_Depth)
        {
            if (i_Depth > k_MaxDepth)
            {
                return;
            }
            foreach (FieldInfo field in Fields(i_Target.GetType()))
            {
                object value = field.GetValue(i_Target);
                if (value == null && elementType(field.FieldType) != null)
                {
                    field.SetValue(i_Target, newCollection(field.FieldType, new List<object>()));
                }
                else if (value == null && isSerializableClass(field.FieldType))
                {
                    value = Activator.CreateInstance(field.FieldType, true);
                    FillEmpty(value, i_Depth + 1);
                    field.SetValue(i_Target, value);
                }
            }
        }

        internal static object FromJson(Type i_Type, JsonElement i_Json, int i_Depth)
        {
            if (i_Json.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (i_Type == typeof(string))
            {
                return i_Json.GetString();
            }
            if (i_Type == typeof(bool))
            {
                return i_Json.GetBoolean();
            }
            if (i_Type.IsEnum)
            {
                return i_Json.ValueKind == JsonValueKind.String ? Enum.Parse(i_Type, i_Json.GetString()) : Enum.ToObject(i_Type, i_Json.GetInt32());
            }
            if (i_Type.IsPrimitive)
            {
                return Convert.ChangeType(i_Json.GetDouble(), i_Type);
            }
            Type element = elementType(i_Type);
            if (element != null)
            {
                List<object> items = new List<object>();
                foreach (JsonElement item in i_Json.EnumerateArray())
                {
                    items.Add(FromJson(element, item, i_Depth + 1));
                }
                return newCollection(i_Type, items);
            }
            if (typeof(Component).IsAssignableFrom(i_Type) || i_Type == typeof(GameObject))
            {
                // Scene objects and prefabs can't be held in JSON; the host links them.
                return null;
            }
            object target = Activator.CreateInstance(i_Type, true);
            foreach (FieldInfo field in Fields(i_Type))
            {
                if (i_Json.TryGetProperty(field.Name, out JsonElement value))
                {
                    field.SetValue(target, FromJson(field.FieldType, value, i_Depth + 1));
                }
            }
            if (target is Object asset && i_Json.TryGetProperty("name", out JsonElement name))
            {
                asset.name = name.GetString();
            }
            if (!i_Type.IsValueType)
            {
                FillEmpty(target, i_Depth);
            }
            return target;
        }

        /// <summary>
        /// Copies an object as Unity's Instantiate does. A GameObject (or a component's object) is copied
        /// with its hierarchy: serialized fields deep, references inside the copied hierarchy pointing at
        /// the copies; the copy is named "name(Clone)" and wakes up when active in the hierarchy.
        /// </summary>
        internal static T Instantiate<T>(T i_Original, Transform i_Parent, bool i_IsWorldPosition, Vector3 i_Position, Quaternion i_Rotation) where T : Object
        {
            if (!(i_Original is GameObject) && !(i_Original is Component))
            {
                T copy = (T)Activator.CreateInstance(i_Original.GetType(), true);
                copyFields(i_Original, copy, new Dictionary<Object, Object>(), 0);
                // The copy gets no OnEnable here; Unity sends OnEnable to an instantiated
                // ScriptableObject.
                copy.name = i_Original.name + "(Clone)";
                return copy;
            }
            GameObject original = i_Original is Component component ? component.gameObject : (GameObject)(Object)i_Original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.s_Suspended++;
            GameObject clone = copyHierarchy(original, map);
            foreach (var pair in map)
            {
                copyFields(pair.Key, pair.Value, map, 0);
            }
            clone.name = original.name + "(Clone)";
            clone.transform.SetParentLocal(i_Parent);
            if (i_IsWorldPosition)
            {
                clone.transform.position = i_Position;
                clone.transform.rotation = i_Rotation;
            }
            Engine.s_Suspended--;
            Engine.RefreshActive(clone);
            return (T)map[i_Original];
        }

        static GameObject copyHierarchy(GameObject i_Original, Dictionary<Object, Object> io_Map)
        {
            GameObject clone = new GameObject(i_Original.name);
            clone.tag = i_Original.tag;
            clone.m_ActiveSelf = i_Original.m_ActiveSelf;
            io_Map[i_Original] = clone;
            foreach (Component component in i_Original.m_Components)
            {
                Component copy;
                if (component is Transform && clone.transform.GetType() == component.GetType())
                {
                    copy = clone.transform;
                }
                else
                {
                    copy = clone.AddComponent(component.GetType(), false);
                }
                io_Map[component] = copy;
            }
            foreach (Transform child in i_Original.transform.m_Children)
            {
                copyHierarchy(child.gameObject, io_Map).transform.SetParentLocal(clone.transform);
            }
            return clone;
        }

        static void copyFields(object i_From, object i_To, Dictionary<Object, Object> i_Map, int i_Depth)
        {
            foreach (FieldInfo field in Fields(i_From.GetType()))
            {
                field.SetValue(i_To, copyValue(field.GetValue(i_From), field.FieldType, i_Map, i_Depth + 1));
            }
        }

        static object copyValue(object i_Value, Type i_Type, Dictionary<Object, Object> i_Map, int i_Depth)
        {
            if (i_Value == null)
            {
                return null;
            }
            if (i_Value is Object reference)
            {
                return i_Map.TryGetValue(reference, out Object copy) ? copy : reference;
            }
            Type element = elementType(i_Type);
            if (element != null)
            {
                List<object> items = new List<object>();
                foreach (object item in (IEnumerable)i_Value)
                {
                    items.Add(copyValue(item, element, i_Map, i_Depth + 1));
                }
                return newCollection(i_Type, items);
            }
            if (isSerializableClass(i_Type) && i_Depth <= k_MaxDepth)
            {
                object copy = Activator.CreateInstance(i_Value.GetType(), true);
                copyFields(i_Value, copy, i_Map, i_Depth);
                return copy;
            }
            return i_Value;
        }
    }
}

// Stand-in for Unity's Resources.Load: reads dataPath/Resources/<path>.asset, a Unity YAML asset
// whose m_EditorClassIdentifier names its type ("Assembly-CSharp::TypeName"), and fills its
// serialized fields. Object references stay null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using YamlDotNet.RepresentationModel;

namespace UnityEngine
{
    /// <summary>
    /// Each file is parsed once, and its object stays cached until it is destroyed. Unlike Unity,
    /// which loads any asset type found in a Resources folder, only .asset YAML files are read
    /// here, and the object is built by its constructor with no OnEnable call.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".asset");
            if (loaded.TryGetValue(file, out Object o) && o != null)
                return o;
            if (!File.Exists(file))
                return null;

            YamlStream yaml = new YamlStream();
            using (StreamReader reader = File.OpenText(file))
                yaml.Load(reader);
            YamlMappingNode root = (YamlMappingNode)yaml.Documents[0].RootNode;
            YamlMappingNode fields = (YamlMappingNode)root.Children.Values.First();
            string[] id = ((YamlScalarNode)fields["m_EditorClassIdentifier"]).Value.Split("::");
            Type type = Assembly.Load(id[0]).GetType(id[1], true);

            o = (Object)Fill(type, fields);
            o.name = ((YamlScalarNode)fields["m_Name"]).Value;
            loaded[file] = o;
            return o;
        }

        static object Fill(Type type, YamlMappingNode node)
        {
            object target = Activator.CreateInstance(type, true);
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (serialized && node.Children.TryGetValue(new YamlScalarNode(f.Name), out YamlNode value))
                        f.SetValue(target, Read(f.FieldType, value));
                }
            }
            return target;
        }

        static object Read(Type type, YamlNode node)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return null;
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (YamlNode child in (YamlSequenceNode)node)
                    list.Add(Read(item, child));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (node is YamlMappingNode mapping)
                return Fill(type, mapping);

            string text = ((YamlScalarNode)node).Value ?? string.Empty;
            if (type == typeof(string))
                return text;
            if (type == typeof(bool))
                return text == "1";
            if (type.IsEnum)
                return Enum.ToObject(type, long.Parse(text, CultureInfo.InvariantCulture));
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

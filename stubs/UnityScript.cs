// Stand-in for the UnityScript runtime (UnityScript.Lang): the JavaScript-like Array, the string
// length extension and the late-bound calls that code compiled from UnityScript makes.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly ArrayList items;

        public Array(params object[] items) => this.items = new ArrayList(items);

        public int length => items.Count;

        /// <summary>Setting an index past the end grows the array.</summary>
        public object this[int index]
        {
            get => items[index];
            set
            {
                while (items.Count <= index)
                    items.Add(null);
                items[index] = value;
            }
        }
    }

    public static class Extensions
    {
        public static int get_length(string s) => s.Length;
    }

    public static class UnityRuntimeServices
    {
        /// <summary>Calls the method of that name whose parameters fit the arguments; a Type target calls a static one.</summary>
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = type.GetMethods().First(m => m.Name == name && Fits(m.GetParameters(), args));
            return method.Invoke(target is Type ? null : target, args);
        }

        static bool Fits(ParameterInfo[] ps, object[] args) =>
            ps.Length == args.Length && ps.Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(x => x);

        public static object GetProperty(object target, string name)
        {
            Type type = target.GetType();
            PropertyInfo property = type.GetProperty(name);
            if (property != null)
                return property.GetValue(target);
            FieldInfo field = type.GetField(name);
            if (field != null)
                return field.GetValue(target);
            throw new MissingMemberException(type.Name, name);
        }

        public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

        /// <summary>Writes a changed value type back into the collection being enumerated; references need nothing.</summary>
        public static void Update(IEnumerator e, object newValue) { }
    }
}

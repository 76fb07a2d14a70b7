/*
 * Adds Type extension methods that mirror reflection members. IsClass and IsEnum forward to the
 * Type properties, and IsPrimitive checks a fixed list of types. The GetFields and GetMethod
 * shortcuts fill in BindingFlags.Default and a null type list before calling the fuller overloads.
 */
namespace LegacySystem.Reflection
{
    using System.Reflection;
    using System;

    public static partial class ReflectionExtensions
    {
        public static bool IsClass(this Type type)
        {
            return type.IsClass;
        }

        public static bool IsEnum(this System.Type type)
        {
            return type.IsEnum;
        }

        public static FieldInfo[] GetFields(this System.Type type)
        {
            // Forwards with BindingFlags.Default to the overload that takes flags.
            return GetFields(type, BindingFlags.Default);
        }

        public static MethodInfo GetMethod(this System.Type type, string name)
        {
            // Passes null for the parameter types and uses the default flags.
            return GetMethod(type, name, BindingFlags.Default, null);
        }

        public static MethodInfo GetMethod(this System.Type type, string name, Type[] types)
        {
            return GetMethod(type, name, BindingFlags.Default, types);
        }

        /// <summary>
        /// Passes null for the type list and keeps the given flags.
        /// </summary>
        public static MethodInfo GetMethod(this System.Type t, string name, BindingFlags flags)
        {
            return GetMethod(t, name, flags, null);
        }

        /// <summary>
        /// Compares by exact type identity against fourteen types: the eight integer types, IntPtr,
        /// UIntPtr, bool, char, double and float. Any other type returns false, for example
        /// decimal, string, an enum or int?.
        /// </summary>
        public static bool IsPrimitive(this System.Type current)
        {
            if (current == typeof(bool))
            {
                return true;
            }
            if (current == typeof(byte))
            {
                return true;
            }
            if (current == typeof(sbyte))
            {
                return true;
            }
            if (current == typeof(short))
            {
                return true;
            }
            if (current == typeof(ushort))
            {
                return true;
            }
            if (current == typeof(int))
            {
                return true;
            }
            if (current == typeof(uint))
            {
                return true;
            }
            if (current == typeof(long))
            {
                return true;
            }
            if (current == typeof(ulong))
            {
                return true;
            }
            if (current == typeof(IntPtr))
            {
                return true;
            }
            if (current == typeof(UIntPtr))
            {
                return true;
            }
            if (current == typeof(char))
            {
                return true;
            }
            if (current == typeof(double))
            {
                return true;
            }
            if (current == typeof(float))
            {
                return true;
            }
            return false;
        }
    }
}

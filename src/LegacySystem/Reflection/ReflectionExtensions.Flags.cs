namespace LegacySystem.Reflection
{
    using System.Reflection;
    using System;

    /// <summary>
    /// The lookups with binding flags that the other part's shortcuts hand on to; they ask the
    /// runtime's reflection with the same flags.
    /// </summary>
    public static partial class ReflectionExtensions
    {
        public static FieldInfo[] GetFields(this System.Type type, BindingFlags flags)
        {
            return type.GetFields(flags);
        }

        /// <summary>
        /// With no parameter types, the method is looked up by name alone.
        /// </summary>
        public static MethodInfo GetMethod(this System.Type type, string name, BindingFlags flags, Type[] types)
        {
            if (types == null)
            {
                return type.GetMethod(name, flags);
            }
            return type.GetMethod(name, flags, null, types, null);
        }
    }
}

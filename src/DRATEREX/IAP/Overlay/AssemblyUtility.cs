using System;
using System.Reflection;

namespace DRATEREX.IAP.Overlay
{
    /// <summary>
    /// Finds the parts the module uses without naming them: the app's own implementations, looked up in
    /// the loaded code.
    /// </summary>
    public static class AssemblyUtility
    {
        /// <summary>
        /// A new instance of the first class of the loaded code that logs analytics events and can be made
        /// without arguments, or null when there is none.
        /// </summary>
        public static IAnalyticEventLogger InstantiateAnalyticEventLogger()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }

                foreach (Type type in types)
                {
                    if (type != null && type.IsClass && !type.IsAbstract && typeof(IAnalyticEventLogger).IsAssignableFrom(type)
                        && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        return (IAnalyticEventLogger)Activator.CreateInstance(type);
                    }
                }
            }

            return null;
        }
    }
}

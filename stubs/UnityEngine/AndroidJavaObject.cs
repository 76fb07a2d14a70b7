// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject as it behaves off Android, where no Java
// object can be made.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A Java object reached through JNI; off Android making one throws, as in Unity.
    /// </summary>
    public class AndroidJavaObject
    {
        private const string NotSupported = "AndroidJavaObject is not supported on this platform";

        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception(NotSupported);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw new Exception(NotSupported);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new Exception(NotSupported);
        }
    }
}

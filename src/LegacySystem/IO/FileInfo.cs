/*
 * Holds whether a file exists and its full name. Callers can read both, but only this class can
 * set them.
 */
namespace LegacySystem.IO
{
    public class FileInfo
    {
        bool _exists;
        string _fullName;

        public bool Exists 
        { 
            get { return _exists;} 
            private set { _exists = value; } 
        }

        public string FullName 
        { 
            get { return _fullName;} 
            private set { _fullName = value; } 
        }
    }
}

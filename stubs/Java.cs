/* Stand-in for the Java classes of Xamarin's Mono.Android (Java.Lang, Java.Lang.Reflect, Java.IO, Java.Util):
   only the members that the app calls, each doing what Java does for that call. */
using System;
using System.IO;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Class Class
        {
            get { return Class.FromType(GetType()); }
        }

        /// <summary>
        /// This does nothing, while Xamarin's Java.Lang.Object.Dispose releases the Java peer.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class Integer : Object
    {
    }

    /* a Java thread: Start runs Run on a thread of its own */
    public class Thread : Object
    {
        public void Start()
        {
            new System.Threading.Thread(Run) { IsBackground = true }.Start();
        }

        public virtual void Run()
        {
        }
    }

    /* reflection as Java has it: GetMethod finds hidden methods too */
    public class Class : Object
    {
        private Type type;

        private Class(Type type)
        {
            this.type = type;
        }

        public static Class FromType(Type type)
        {
            return new Class(type);
        }

        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            // This also finds private methods and matches on name and parameter count only,
            // whereas Java's getMethod finds only public methods whose parameter types match
            // exactly.
            foreach (var method in type.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (method.Name == name && method.GetParameters().Length == parameterTypes.Length)
                {
                    return new Reflect.Method(method);
                }
            }
            // This throws a plain Java.Lang.Exception with the name in its message, not a
            // NoSuchMethodException.
            throw new Exception("java.lang.NoSuchMethodException: " + name);
        }
    }
}

namespace Java.Lang.Reflect
{
    public class Method : Java.Lang.Object
    {
        private System.Reflection.MethodInfo method;

        internal Method(System.Reflection.MethodInfo method)
        {
            this.method = method;
        }

        public Java.Lang.Object Invoke(object receiver, params object[] args)
        {
            try
            {
                return (Java.Lang.Object)method.Invoke(receiver, args);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // This rethrows the method's own exception, whereas Java wraps it in an
                // InvocationTargetException.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public bool Delete()
        {
            bool existed = System.IO.File.Exists(Path);
            System.IO.File.Delete(Path);
            return existed;
        }
    }

    public class FileDescriptor : Java.Lang.Object
    {
        internal Stream stream;
    }

    public abstract class InputStream : Java.Lang.Object
    {
        protected Stream stream;

        /* Java's read: the number of bytes read, or -1 at the end */
        public int Read(byte[] buffer)
        {
            int count = stream.Read(buffer, 0, buffer.Length);
            return count == 0 && buffer.Length > 0 ? -1 : count;
        }

        public void Close()
        {
            stream.Dispose();
        }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(File file)
        {
            if (!System.IO.File.Exists(file.Path))
            {
                throw new FileNotFoundException(file.Path + ": open failed: ENOENT (No such file or directory)");
            }
            stream = System.IO.File.OpenRead(file.Path);
        }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        protected Stream stream;

        public void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        public void Close()
        {
            stream.Dispose();
        }
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(FileDescriptor descriptor)
        {
            stream = descriptor.stream;
        }
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        public static UUID FromString(string name)
        {
            // This checks the format only, and every UUID made here is alike and holds no value.
            Guid.Parse(name);
            return new UUID();
        }
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country = "")
        {
            Language = language.ToLowerInvariant();
            Country = country.ToUpperInvariant();
        }

        public static Locale Default { get; set; } = new Locale("en");

        public string Language { get; }

        public string Country { get; }
    }
}

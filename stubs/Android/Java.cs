// Stand-in for Mono.Android's Java interop: Java.Lang (Object, Class, String, ICharSequence), Java.Util.UUID and Android.Runtime.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Java.Lang
{
    /// <summary>
    /// Base of every bound Java type; here it owns no Java peer, so disposing does nothing.
    /// </summary>
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// The Java class of a bound .NET type.
    /// </summary>
    public sealed class Class : Object
    {
        Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public string Name => Type.FullName;

        public static Class FromType(Type type) => new Class(type ?? throw new ArgumentNullException(nameof(type)));

        public override string ToString() => "class " + Name;
    }

    public interface ICharSequence : IDisposable
    {
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string _value;

        public String(string value)
        {
            _value = value ?? throw new ArgumentNullException(nameof(value));
        }

        public override string ToString() => _value;
    }
}

namespace Java.Util
{
    /// <summary>
    /// A 128-bit UUID; ToString gives the lower-case 8-4-4-4-12 form. Equality is by reference, as
    /// for any bound Java object.
    /// </summary>
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid _value;

        UUID(Guid value)
        {
            _value = value;
        }

        internal static UUID FromGuid(Guid value) => new UUID(value);

        public override string ToString() => _value.ToString("D");
    }
}

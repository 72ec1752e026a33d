// Stand-in for UnityEngine's inspector attributes: HeaderAttribute and SerializeField (SerializeField marks
// a non-public field as editor-wired; the blank-placeholder rule and Instantiate read it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

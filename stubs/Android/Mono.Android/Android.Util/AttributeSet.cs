// Stand-in for Android.Util.IAttributeSet (Mono.Android), and XmlAttributeSet, the plain set the
// layout inflater makes from a layout element: its attributes by qualified name
// ("android:id", "app:fillColor") and value.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Util
{
    public partial interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceUri, string attribute);
    }

    public partial class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly List<(string Name, string NamespaceUri, string LocalName, string Value)> _attributes;

        public XmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a =>
            {
                var prefix = a.Name.Namespace == XNamespace.None ? null : element.GetPrefixOfNamespace(a.Name.Namespace);
                return (prefix == null ? a.Name.LocalName : prefix + ":" + a.Name.LocalName, a.Name.NamespaceName, a.Name.LocalName, a.Value);
            }).ToList();
        }

        public int AttributeCount => _attributes.Count;

        public string GetAttributeName(int index) => _attributes[index].Name;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeValue(string namespaceUri, string attribute) =>
            _attributes.FirstOrDefault(a => a.NamespaceUri == (namespaceUri ?? "") && a.LocalName == attribute).Value;
    }
}

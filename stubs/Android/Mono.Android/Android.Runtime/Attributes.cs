// Stand-in for the Android.Runtime attributes the project uses (Mono.Android): [GeneratedEnum] and
// [assembly: ResourceDesigner("<ns>.Resource", IsApplication = true)], which names the app's
// Resource class (read by Android.Content.Res.ResourceTable).
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed partial class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed partial class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }

    // Xamarin renumbers library resource ids at start-up; here the ids are already final.
    public static partial class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

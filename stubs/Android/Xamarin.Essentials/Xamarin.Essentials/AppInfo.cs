// Stand-in for Xamarin.Essentials.AppInfo and Platform. The real package is served, but its .NET
// build throws NotImplementedInReferenceAssemblyException on every platform call, so the members
// the project calls stand in here: the app's version and package from the AndroidManifest.xml
// beside the assemblies, and the application context.
using System;
using System.IO;
using System.Xml.Linq;
using Android.Content;

namespace Xamarin.Essentials
{
    public static partial class AppInfo
    {
        private static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

        public static string PackageName => Platform.AppContext.PackageName;

        /// <summary>android:versionName, else the application assembly's version.</summary>
        public static string VersionString => ManifestValue("versionName") ?? AppVersion().ToString(2);

        /// <summary>android:versionCode, else the application assembly's build number.</summary>
        public static string BuildString => ManifestValue("versionCode") ?? AppVersion().Build.ToString();

        private static string ManifestValue(string name)
        {
            var manifest = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            return File.Exists(manifest) ? (string)XDocument.Load(manifest).Root?.Attribute(Android + name) : null;
        }

        private static Version AppVersion() =>
            global::Android.App.Application.Context?.GetType().Assembly.GetName().Version ?? new Version(1, 0, 0, 0);
    }

    public static partial class Platform
    {
        public static Context AppContext => global::Android.App.Application.Context;
    }
}

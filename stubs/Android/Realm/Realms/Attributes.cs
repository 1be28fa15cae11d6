// Stand-in for the Realms model attributes (Realm .NET): [PrimaryKey] and [Ignored] steer what
// the Realm stand-in stores; [Preserve] only marks members for the linker and does nothing here.
using System;

namespace Realms
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public PreserveAttribute()
        {
        }

        public PreserveAttribute(bool allMembers, bool conditional)
        {
            AllMembers = allMembers;
            Conditional = conditional;
        }

        public bool AllMembers;

        public bool Conditional;
    }
}

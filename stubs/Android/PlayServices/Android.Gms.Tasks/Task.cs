// Stand-in for Android.Gms.Tasks.Task and Tasks (Google Play services tasks): a task made
// complete with its result (Tasks.ForResult), as the stand-ins that return one need.
namespace Android.Gms.Tasks
{
    public partial class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result)
        {
            Result = result;
        }

        public bool IsComplete => true;

        public bool IsSuccessful => true;

        public Java.Lang.Object Result { get; }
    }

    public static partial class Tasks
    {
        public static Task ForResult(Java.Lang.Object result) => new Task(result);
    }
}

// Stand-in for Android.Gms.Extensions.TasksExtensions (Google Play services tasks binding): a Play
// services task as a .NET task of its result.
namespace Android.Gms.Extensions
{
    public static partial class TasksExtensions
    {
        public static System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Android.Gms.Tasks.Task task) where TResult : class =>
            System.Threading.Tasks.Task.FromResult((TResult)(object)task.Result);
    }
}

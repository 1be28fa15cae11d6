using Android.Content;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Receivers
{
    /// <summary>
    /// Receives the system's SCREEN_ON and SCREEN_OFF broadcasts (registered by HomeActivity).
    /// Turning the screen off marks the model as going to sleep, so the next resume of the home
    /// screen, which clears the flag, is not taken for a return to the app.
    /// </summary>
    public class ScreenOnOffReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent?.Action == Intent.ActionScreenOff)
                GlobalBookerModel.Instance.GoingToSleepMode = true;
        }
    }
}

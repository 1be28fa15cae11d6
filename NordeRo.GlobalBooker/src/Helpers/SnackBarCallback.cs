using NordeRo.GlobalBooker.Interfaces;

namespace NordeRo.GlobalBooker.Helpers
{
    using Google.Android.Material.Snackbar;

    public class SnackBarCallback : Snackbar.Callback
    {
        private readonly ITouchHelperAdapter _adapter;
        private readonly int _pos;

        public SnackBarCallback(ITouchHelperAdapter adapter, int pos)
        {
            _adapter = adapter;
            _pos = pos;
        }

        public override void OnDismissed(Snackbar snackbar, int evt)
        {
            base.OnDismissed(snackbar, evt);
            // The action confirms the removal, so a dismissal by the action leaves the swiped row
            // to the removal's result; any other dismissal restores it.
            if (evt != DismissEventAction)
            {
                _adapter.OnItemUndo(_pos);
            }
        }

        public override void OnShown(Snackbar snackbar)
        {
            base.OnShown(snackbar);
        }
    }
}

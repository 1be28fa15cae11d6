namespace NordeRo.GlobalBooker.Interfaces
{
    /// <summary>
    /// A fragment that handles the Back key itself: the activity hands the press to the top
    /// fragment of its frame container instead of going back.
    /// </summary>
    public interface IBackButton
    {
        void OnBackButtonClick();
    }
}

namespace NordeRo.GlobalBooker.Interfaces
{
    /// <summary>
    /// A list adapter whose rows can be swiped away: the touch helpers and the snackbar callback
    /// report a removed row, an undone row, or ask for every row to be restored.
    /// </summary>
    public interface ITouchHelperAdapter
    {
        void OnItemDismiss(int position);

        void OnItemUndo(int position);

        void UndoItems();
    }
}

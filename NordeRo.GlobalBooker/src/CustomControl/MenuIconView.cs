/*
 * Plain class with an empty constructor; it holds no state and draws nothing.
 */
namespace NordeRo.GlobalBooker.CustomControl
{

    public class MenuIconView
    {
        public MenuIconView()
        {

        }
    }
}

/*
 * Takes a snapshot of the shared model's last known location when constructed, with zero speed and
 * coordinates when no location exists.
 */
namespace NordeRo.GlobalBooker.Models
{
    public class GEOStatus
    {
        public int Speed { get; }
        public int Direction { get; }
        public double Latitude { get; }
        public double Longitude { get; }

        public GEOStatus()
        {
            GlobalBookerModel model = GlobalBookerModel.Instance;
            // The int cast truncates toward zero, so a speed of 3.9 becomes 3.
            Speed = (int) (model.LastLocation?.Speed ?? 0);
            Direction = 0;
            Latitude = model.LastLocation?.Latitude ?? 0;
            Longitude = model.LastLocation?.Longitude ?? 0;
        }
    }
}

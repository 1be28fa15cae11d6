/*
 * A serializable decimal coordinate pair with its horizontal accuracy in metres, holding no
 * behaviour.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
    [Serializable]
    public class GPSLocation
    {
        #region Properties

        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public decimal HorizontalAccuracyMetres { get; set; }
        #endregion
    }
}

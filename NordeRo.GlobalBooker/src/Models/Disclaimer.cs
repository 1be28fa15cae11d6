namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Disclaimer.
    /// </summary>
    public class Disclaimer
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets the data stamp.
        /// </summary>
        /// <value>The data stamp.</value>
        public string DataStamp { get; set; }
    }
}

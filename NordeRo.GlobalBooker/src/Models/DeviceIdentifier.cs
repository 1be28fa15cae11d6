namespace NordeRo.GlobalBooker.Models
{
	/// <summary>
	/// Device identifier.
	/// </summary>
	public class DeviceIdentifier
    {
        /// <summary>
        /// Gets the device ID.
        /// </summary>
        /// <value>The device ID.</value>
        public string DeviceID => GlobalBookerModel.Instance.DeviceID;

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public string DeviceType => "Android";
    }
}

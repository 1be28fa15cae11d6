/*
 * Writes the first key and value of the given data to the Android debug log, then sends the whole
 * dictionary to App Center Analytics under the model's event name; an empty dictionary throws.
 */
using Android.Util;
using Microsoft.AppCenter.Analytics;
using NordeRo.GlobalBooker.Models;
using System.Collections.Generic;
using System.Linq;

namespace NordeRo.GlobalBooker.Managers
{
	public class LoggingManager
	{
		public static void Log(IDictionary<string, string> data)
		{
            Android.Util.Log.Debug("WhiteLabel", data.Keys.ElementAt(0) + " - " + data.Values.ElementAt(0));
			Analytics.TrackEvent(GlobalBookerModel.Instance.LogEventName, data);
        }
	}
}

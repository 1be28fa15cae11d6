/*
 * Returns the remarks as a stamped section matched to the request's DataStamp.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class RemarksResponseData
    {
        public DataStampedResponse<RemarksData> Remarks { get; set; }
    }
}

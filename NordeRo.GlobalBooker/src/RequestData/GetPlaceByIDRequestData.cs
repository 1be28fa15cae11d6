/*
 * Asks for one place by a numeric ID, unlike PlaceIDRequestData, whose PlaceID is a string.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class GetPlaceByIDRequestData
    {
        public int PlaceID { get; set; }
    }
}

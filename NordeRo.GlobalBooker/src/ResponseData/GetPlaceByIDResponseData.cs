/*
 * Returns the place's data fields as an indexable IList of DataField.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class GetPlaceByIDResponseData
    {
        public IList<DataField> DataFields { get; set; }
    }
}

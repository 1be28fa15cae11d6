/*
 * Pairs a booking feature type with a display order. Description maps each known type to a
 * localised Android string resource, and returns an empty string for None or any unlisted type.
 * Clone copies only the type and Order, since Description is recomputed from the type on every
 * read.
 */
using System;
using Android.App;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingFeature : ICloneable
    {
        public BookingFeatureType BookingFeatureType { get; set; }
        /// <summary>
        /// Description is read from Application.Context resources on each access, so it follows the
        /// device's current locale.
        /// </summary>
        public string Description
        {
            get
            {
                switch (BookingFeatureType)
                {
                    case BookingFeatureType.None:
                        return "";
                    case BookingFeatureType.FareEstimate:
                        return Application.Context.Resources.GetString(Resource.String.estimate_fare);
                    case BookingFeatureType.Tips:
                        return Application.Context.Resources.GetString(Resource.String.tip);
                    case BookingFeatureType.CarType:
                        return Application.Context.Resources.GetString(Resource.String.car_type);
                    case BookingFeatureType.Remarks:
                        return Application.Context.Resources.GetString(Resource.String.help_driver);
                    case BookingFeatureType.PaymentMethod:
                        return Application.Context.Resources.GetString(Resource.String.payment_type);
                    case BookingFeatureType.Bid:
                        return Application.Context.Resources.GetString(Resource.String.bid);
                    case BookingFeatureType.PreferredService:
                        return Application.Context.Resources.GetString(Resource.String.preferred_service);
                    case BookingFeatureType.PromoCode:
                        return Application.Context.Resources.GetString(Resource.String.promocode);
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// The position of this feature relative to other features; nothing in this class reads it.
        /// </summary>
        public int Order { get; set; }

        public object Clone()
        {
            BookingFeature clone = new BookingFeature()
            {
                BookingFeatureType = BookingFeatureType,
                Order = Order
            };
            return clone;
        }
    }
}

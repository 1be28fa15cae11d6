using System;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Networking.RoutingService
{
    /// <summary>
    /// Route between two points; the callback gets the directions JSON, or null on failure.
    /// </summary>
    public interface IRoutingService
    {
        void GetDirections(GEOLocation pickup, GEOLocation destination, Action<string> callbackAction);
    }
}

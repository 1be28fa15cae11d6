/*
 * Wraps a customer identifier string in a serializable plain object.
 */
using System;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Serializable]
    public class CustomerId
    {

        public string Value { get; set; }

    }
}

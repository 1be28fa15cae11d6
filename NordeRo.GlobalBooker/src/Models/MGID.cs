/*
 * Serializable holder for a single string value, with no logic.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
    [Serializable]
    public class MGID
    {
        public string Value { get; set; }
    }
}

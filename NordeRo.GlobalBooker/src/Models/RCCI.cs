/*
 * Serializable holder for one string Value, with an empty constructor.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
    [Serializable]
    public class RCCI
    {
        #region Properties
        public string Value { get; set; }
        #endregion

        #region Constructor
        public RCCI() { }
        #endregion
    }
}

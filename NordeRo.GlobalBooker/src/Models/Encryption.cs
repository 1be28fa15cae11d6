/*
 * Serializable holder for an encryption method code, key version and token.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
    [Serializable]
    public class Encryption
    {
        public int Method { get; set; }
        public int KeyVersion { get; set; }
        public string Token { get; set; }
    }
}

/*
 * Maps a MarkerGroup to its bytes; only Common is handled, and any other value throws
 * NotImplementedException.
 */
using System;

namespace Brivevex.Core.Extensions
{
    public static class Marker
    {
        public static byte[] GetBytes(this MarkerGroup group)
        {
            if (group == MarkerGroup.Common) return new byte[] { 21, 32 };

            throw new NotImplementedException($"Marker group '{group}' not implemented");
        }
    }
}

/*
 * Groups for Marker.GetBytes; Common, value 0, is the only member.
 */
namespace Brivevex.Core
{
    public enum MarkerGroup
    {
        Common = 0
    }
}

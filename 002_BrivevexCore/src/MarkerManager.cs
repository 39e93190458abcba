/*
 * Declares MarkerManager with only an empty constructor and no state.
 */
namespace Brivevex.Core
{
    public class MarkerManager
    {
        public MarkerManager()
        {
            
        }
    }
}

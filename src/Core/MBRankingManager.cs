/*
 * Declares a class with only an empty parameterless constructor.
 */
using MightyBox.Utilities;

namespace MightyBox.Core
{
    class MBRankingManager
    {
        public MBRankingManager() 
        {
        }
    }
}

/*
 * Holds process-wide flags for boosts granted by watching ads. Only the HP flag is read here: it
 * gives a 1.2 multiplier while active and 1 otherwise.
 */
namespace SydaTia.Game
{
    public class AdEffectParams
    {
        public static bool isInHPAdEnhance; 
        public static bool isInSummonCountAdEnhance; 
        public static bool isInSpawnSpeedAdEnhance; 
        public static bool isInDoubleIncomeAdEnhance; 
        public static bool isInOfflineDoubleIncomeAdEnhance;
        
        
        public static float GetADHPRatio()
        {
            if (isInHPAdEnhance)
            {
                return 1.2f;
            }
            return 1;
        }
    }
}

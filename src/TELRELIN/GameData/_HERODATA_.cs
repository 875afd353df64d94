/*
 * Hero rows from Data/HERODATA, keyed by uint; HeroUnit joins eProfessionType's member name onto
 * "job_" for the job sprite, so WARRIOR gives job_WARRIOR.
 */
namespace TELRELIN.GameData
{
    public class _HERODATA_ : _GAMEDATA_<uint, _HERODATA_>
    {
        public enum ProfessionType
        {
            WARRIOR = 1,
            GSR = 2,
            SSR = 3,
            MASTER = 4,
            PRIEST = 5,
            FIGHTER = 6,
        }

        public uint id;
        public ProfessionType eProfessionType;
        public int nHP;
        public int nATK;
        public int nDEF;
        public float fHPRate;
        public float fATKRate;
        public float fDEFRate;
    }
}

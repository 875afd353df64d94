namespace TELRELIN.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using TELRELIN;
    using TELRELIN.GameData;
    using TELRELIN.Network.Protocols.GameClient.GameServer;

    /// <summary>
    /// Apart from the static AP helpers CheckAccAP and CheckAccAPInner, every method reads and
    /// writes the fields of one PlayerParams instance, so a single object carries the whole player
    /// state.
    /// </summary>
    public class PlayerParams {
        /// <summary>
        /// Length of one AP regeneration span: three minutes, which is 3 × 600,000,000 =
        /// 1,800,000,000 ticks. CheckAccAPInner grants RecoverAPPerTimespan AP for each whole span
        /// that has passed.
        /// </summary>
        private const long AddTimeSpansTicks = TimeSpan.TicksPerMinute * 3L;

        public C2M_ChangeMapJoinBattle m_ChangeMapJoinBattle;
        public C2M_ChangeMapPVPBattle m_ChangeMapPVPBattle;
        public M2C_GetPVPRank m_GetPVPRank;
        /// <summary>
        /// Copied from M2C_SelfData.login_id by LoadSelfData.
        /// </summary>
        public long m_lLoginID;
        public bool m_bAddExpForLVUpEffectShow;
        /// <summary>
        /// Unique id of the leader hero; GetLeader uses it as a key into m_Heros and returns null
        /// when no hero has that key.
        /// </summary>
        public long m_lLeader;
        public long m_lExp;
        /// <summary>
        /// Exp window of the current level, written only by SetLevel: the lower bound is
        /// g_PlayerExp.GetExp(level) and the higher bound is GetExp(level + 1).
        /// </summary>
        public long m_lExpLowerBoundary;
        public long m_lExpHigherBoundary;
        public long m_lgovernment;
        public uint m_ChatPicXid;
        /// <summary>
        /// Friend-id watermark: friends whose lUniqueID is above it count as new in
        /// GetNewFriendNumber, and GetFriendMaxID never returns less than it.
        /// </summary>
        public long m_lFriendNumber;
        public byte m_cServant;
        /// <summary>
        /// Bit mask of the tutorial flags already set; CheckTutorFlag ANDs a TUTOR_FLAG value
        /// against it.
        /// </summary>
        public long m_lTutorFlag;
        /// <summary>
        /// Each unit of m_nHeroExpand or m_nEquipExpand raises the hero or equipment limit by 5 in
        /// GetHeroLimit, GetEquipLimit, IsHeroFull and IsEquipFull.
        /// </summary>
        public int m_nHeroExpand;
        public int m_nEquipExpand;
        /// <summary>
        /// Limit on general item stack slots; IsItemFull compares GetItemStackNum against it.
        /// </summary>
        public int m_nItemLimit;
        /// <summary>
        /// Added on top of the level-based friend limit in GetFriendLimit.
        /// </summary>
        public int m_nFriendLimitEx;
        public uint m_InviteNumber;
        public long m_WorldBossUpdateTime;
        public long m_GuildBossUpdateTime;
        public uint m_uFlag;
        public bool m_IsInvite;
        /// <summary>
        /// Stored AP as of m_lLastAPTime; GetRealAP adds the regeneration earned since then and
        /// writes both fields back.
        /// </summary>
        public int m_AP;
        /// <summary>
        /// Tick anchor for AP regeneration. It marks the end of the last whole span credited, not
        /// the time of the last call, so a partial span carries over. A value of 0 or less makes
        /// CheckAccAPInner grant one span at once.
        /// </summary>
        public long m_lLastAPTime;
        public byte m_cType;
        public long m_lGuildID;
        public long m_lLoginTime;
        public bool m_bornMonster;
        public uint m_uBuyEnergyTimes;
        public long m_lBuyEnergyDate;
        public byte m_cGoExploreTimes;
        public long m_lGoExploreDate;
        public uint m_uBuyExploreTimes;
        public long m_lBuyExploreDate;
        /// <summary>
        /// The four point counters are private and reached through the point methods below.
        /// DecPoints spends m_lPoints before m_lFreePoints. The two totals rise only through
        /// AddPoints and AddFreePoints; otherwise they are overwritten by the setters, LoadPoints
        /// or LoadSelfData.
        /// </summary>
        private long m_lPoints;
        private long m_lFreePoints;
        private long m_lTotalPoints;
        private long m_lTotalFreePoints;
        /// <summary>
        /// Compared with the Reputation price of price row 1 in IsCanDraw.
        /// </summary>
        public int m_iFriendPoint;
        public long m_lMoney;
        private long m_lReputation;
        public long m_lPVP_Point;
        public long m_lPVE_Point;
        /// <summary>
        /// Deadline in ticks, which ChickMomoHeadTime compares against the server time.
        /// </summary>
        public long m_MomoHead;
        public long m_CostOnPoint;
        /// <summary>
        /// DateTime.Now tick up to which CanClickBtn rejects clicks.
        /// </summary>
        public long m_ClickBtnTick;

        /// <summary>
        /// Seconds since application start, captured once when the object is constructed; no method
        /// here updates it.
        /// </summary>
        public float m_GlobalTime = UnityEngine.Time.realtimeSinceStartup;
        /// <summary>
        /// Owned heroes keyed by lUniqueID; UpdateHero and AddHero insert or replace entries under
        /// that key. SortedList keeps iteration in ascending id order, and GetHerosByParty numbers
        /// its result in that order.
        /// </summary>
        public SortedList<long, DB_HERO_DATA> m_Heros = new SortedList<long, DB_HERO_DATA>();
        /// <summary>
        /// Friends keyed by the pFriendID string; LoadFriend and AddFriend fill it, and FRIEND_NUM
        /// awards read its count.
        /// </summary>
        public SortedList<string, M2C_DB_FRIEND_DATA> m_Friends = new SortedList<string, M2C_DB_FRIEND_DATA>();
        /// <summary>
        /// Cleared together with m_MapN and m_MapH by LoadMapData.
        /// </summary>
        public SortedList<uint, uint> m_Map = new SortedList<uint, uint>();
        public SortedList<uint, uint> m_MapN = new SortedList<uint, uint>();
        public SortedList<uint, uint> m_MapH = new SortedList<uint, uint>();
        public Dictionary<string, M2C_DB_FRIEND_DATA> m_Stranger = new Dictionary<string, M2C_DB_FRIEND_DATA>();
        public Dictionary<long, DB_HERO_DATA> m_FriendHeros = new Dictionary<long, DB_HERO_DATA>();
        public Dictionary<long, DB_HERO_DATA> m_StrangerHeros = new Dictionary<long, DB_HERO_DATA>();
        public List<string> m_BattleFriendCold = new List<string>();
        /// <summary>
        /// Hero book entries keyed by heroID; AddHero creates one the first time a heroID is owned.
        /// </summary>
        public SortedList<uint, DB_HEROBOOK_DATA> m_HeroBookList = new SortedList<uint, DB_HEROBOOK_DATA>();
        /// <summary>
        /// Mail keyed by lUniqueID; the GetMail* methods return sorted copies of the values.
        /// </summary>
        public SortedList<long, M2C_DB_MAIL_DATA> m_Mails = new SortedList<long, M2C_DB_MAIL_DATA>();
        /// <summary>
        /// Item records keyed by lUniqueID. A record stays in the list after its Num drops to 0, so
        /// the item queries filter on Num &gt; 0.
        /// </summary>
        public SortedList<long, DB_ITEM_DATA> m_Items = new SortedList<long, DB_ITEM_DATA>();
        /// <summary>
        /// Cleared stages keyed by lUID; IsGetAward scans their uMapXID values for stage awards.
        /// </summary>
        public Dictionary<long, DB_MAP_DATA> m_Maps = new Dictionary<long, DB_MAP_DATA>();
        /// <summary>
        /// Finished award records keyed by uAwardID; their lFinishTime decides whether an award can
        /// be claimed again today.
        /// </summary>
        public SortedList<uint, M2C_DB_AWARD_DATA> m_Awards = new SortedList<uint, M2C_DB_AWARD_DATA>();
        /// <summary>
        /// Progress counters keyed by award type byte; GetAwardCount returns 0 for a type with no
        /// entry.
        /// </summary>
        public SortedList<byte, DB_AWARD_RECORD> m_AwardRecords = new SortedList<byte, DB_AWARD_RECORD>();
        public SortedList<uint, DB_EXPLOREMAP_DATA> m_ExploreMaps = new SortedList<uint, DB_EXPLOREMAP_DATA>();
        public Dictionary<uint, DB_EXPLORE_DATA> m_ExploreDataS = new Dictionary<uint, DB_EXPLORE_DATA>();
        public Dictionary<long, DB_BUILD_DATA> m_BuildDataS = new Dictionary<long, DB_BUILD_DATA>();
        public Dictionary<byte, DB_GYM_DATA> m_GYMDataS = new Dictionary<byte, DB_GYM_DATA>();
        public Dictionary<long, DB_TECH_DATA> m_TechDataS = new Dictionary<long, DB_TECH_DATA>();
        public Dictionary<long, DB_EVENTBOOK_DATA> m_EventBookDataS = new Dictionary<long, DB_EVENTBOOK_DATA>();
        public Dictionary<uint, DB_COLLECT_EQUIP_DATA> m_CollectEquipDataS = new Dictionary<uint, DB_COLLECT_EQUIP_DATA>();
        public List<DB_ACTIVITYAWARD_DATA> m_ActivityAwardList = new List<DB_ACTIVITYAWARD_DATA>();
        /// <summary>
        /// Candidate awards rebuilt by CalAward and read by GetAllAwardCount and
        /// GetShowAwardByFinType, so CalAward has to run first for those two to see current data.
        /// </summary>
        public List<_AWARDDATA_> m_GetAwards = new List<_AWARDDATA_>();
        public List<uint> m_ItemChanges = new List<uint>();
        public List<DB_SHOP_DATA> m_ItemShops = new List<DB_SHOP_DATA>();
        public DateTime m_NextTime = new DateTime();
        public List<DB_RANK_DATA> m_Ranks = new List<DB_RANK_DATA>();
        public List<DB_IAB_DATA> m_IabDatas = new List<DB_IAB_DATA>();
        public SortedList<long, DB_EQUIP_DATA> m_Equips = new SortedList<long, DB_EQUIP_DATA>();
        public List<DB_ACTIVITY_DATA> m_Activities = new List<DB_ACTIVITY_DATA>();
        public SortedList<uint, DB_POINT_RECORD> m_PointRecords = new SortedList<uint, DB_POINT_RECORD>();
        public DB_IABLIMIT_DATA m_DBIabLimitData = new DB_IABLIMIT_DATA();
        public DB_TOWN_DATA m_DBTownData = new DB_TOWN_DATA();
        /// <summary>
        /// Five treasure node slots, each starting at -1.
        /// </summary>
        public int[] m_TownTreasureNodeIndexs = new int[5] {
            -1,
            -1,
            -1,
            -1,
            -1
        };

        public DB_TOWER_DATA m_DBTowerData = new DB_TOWER_DATA();
        public DB_WORLDBOSS_DATA m_WorldBoss = new DB_WORLDBOSS_DATA();
        public DB_WORLDBOSS_DATA m_ActivityWorldBoss = new DB_WORLDBOSS_DATA();
        public DB_WORLD_MONSTER_BOSS_DATA m_MonsterBoss = new DB_WORLD_MONSTER_BOSS_DATA();
        public DB_ENCOUNTERBATTLE_DATA m_DBEncounterBattleData = new DB_ENCOUNTERBATTLE_DATA();
        public string m_pName = string.Empty;
        /// <summary>
        /// Starts at 1 until LoadResources calls SetLevel; until then the exp boundaries stay at 0.
        /// </summary>
        public int m_iLevel = 1;
        public string m_pInviteId = string.Empty;
        public string m_pIntro = string.Empty;
        public int m_nLastUseParty = 1;
        public string m_pVerify = string.Empty;
        public string m_pMessage = string.Empty;
        /// <summary>
        /// Eleven daily counters, all zero at construction.
        /// </summary>
        public int[] m_DailyActivity = new int[11];
        public string m_sBattleUID = string.Empty;
        /// <summary>
        /// Keyed by Vestiges_id and merged by LoadLimitPointData, which keeps the entry with the
        /// newest UpdataTime.
        /// </summary>
        public Dictionary<uint, DB_LIMITPOINT_DATA> m_LimitPointData = new Dictionary<uint, DB_LIMITPOINT_DATA>();
        /// <summary>
        /// Government entries keyed by id; GetGovernmentMaxID and the badge check scan the values.
        /// </summary>
        public SortedList<long, DB_GOVERNMENT_DATA> m_GovernmentList = new SortedList<long, DB_GOVERNMENT_DATA>();
        /// <summary>
        /// Pending friend entries keyed by InviteID; IsHaveNewFriendData treats any entry here as
        /// new.
        /// </summary>
        public Dictionary<string, M2C_DB_CHECKFRIEND_DATA> m_CheckFriendList = new Dictionary<string, M2C_DB_CHECKFRIEND_DATA>();
        public Dictionary<string, M2C_DB_CHECKFRIEND_DATA> m_CheckAddFriendList = new Dictionary<string, M2C_DB_CHECKFRIEND_DATA>();
        /// <summary>
        /// Activity battle logs keyed by nActivityID * 0xffff + nBattleID, keeping the best cScore
        /// for each key.
        /// </summary>
        public SortedDictionary<uint, M2C_ACTIVITYLOG_DATA> m_ActivityLogList = new SortedDictionary<uint, M2C_ACTIVITYLOG_DATA>();

        public DateTime m_BirthDate = DateTime.MinValue;

        /// <summary>
        /// Resource produced at factory units per hour from startTime to time, truncated toward
        /// zero and clamped to 0..limit. Example: startTime=0, time=1800, factory=100 gives 50.
        /// </summary>
        private long GetResource(float startTime, int factory, long limit, float time)
        {
            long amount = (long)(((((time - startTime) * factory) / 3600f)));
            if (amount > limit)
            {
                amount = limit;
            }
            else if (amount < 0L)
            {
                amount = 0L;
            }
            return amount;
        }

        /// <summary>
        /// Turns a resource grant into an earlier start time. The amount produced so far is
        /// (realtimeSinceStartup - startTime) * factory / 3600, and the method returns startTime -
        /// add * 3600 / factory. This moves the start back by the time the factory needs to make
        /// add units. When the current amount already exceeds limit, add first shrinks by the
        /// overshoot. Example: startTime 100, add 10, factory 3600 gives 90. With limit 50 and
        /// amount 60, add becomes 10 + (50 - 60) = 0, and the result is 100.
        /// </summary>
        private long AddResource(float startTime, long add, int factory, long limit)
        {
            // Reads the live Unity clock, whereas GetResource takes the time as an argument.
            long amount = (long)((((UnityEngine.Time.realtimeSinceStartup - startTime) * factory) / 3600f));
            if (amount > limit)
            {
                add += limit - amount;
            }
            // The float result is cast to long, so fractional seconds are truncated toward zero.
            return (long)(startTime + ((((-add * 3600f)) / factory)));
        }

        /// <summary>
        /// Scans the hero values instead of using the key and returns nFeeling of the first hero
        /// whose lUniqueID matches. Returns 0 when no hero matches.
        /// </summary>
        public int GetFeeling(long uid) {
            foreach (KeyValuePair<long, DB_HERO_DATA> pair in this.m_Heros) {
                if (pair.Value.lUniqueID == uid) {
                    return pair.Value.nFeeling;
                }
            }
            return 0;
        }

        /// <summary>
        /// Ranks 1 to 6 map to rank × 10, so rank 4 gives 40. A null equip, an uEquipID missing
        /// from the equip table, or any other rank gives 0.
        /// </summary>
        public int GetEquipMaxLevel(DB_EQUIP_DATA Equip)
        {
            int maxLevel = 0;
            if (Equip == null)
            {
                return maxLevel;
            }
            // The table row is fetched only to reject unknown equipment ids; none of its fields
            // are read.
            _EQUIPDATA_ data = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(Equip.uEquipID);
            if (data == null)
            {
                return maxLevel;
            }
            switch (Equip.cRank)
            {
                case 1:
                    {
                        maxLevel = 10;
                    }
                    break;

                case 2:
                    {
                        maxLevel = 20;
                    }
                    break;

                case 3:
                    {
                        maxLevel = 30;
                    }
                    break;

                case 4:
                    {
                        maxLevel = 40;
                    }
                    break;

                case 5:
                    {
                        maxLevel = 50;
                    }
                    break;

                case 6:
                    {
                        maxLevel = 60;
                    }
                    break;

                default:
                    break;
            }
            return maxLevel;
        }

        public int GetEnergyLimit()
        {
            // Energy cap for the current level from the g_EnergyLimit table, cast to int;
            // GetRealAP and AddExp use it as the AP ceiling.
            return (int)_EXPDATA_.g_EnergyLimit.GetExp(m_iLevel);
        }

        /// <summary>
        /// Public entry point for AP regeneration at one AP per three-minute span. Returns true
        /// when at least one span counted, with the new AP and the new anchor in the out values.
        /// </summary>
        public static bool CheckAccAP(long lNowTicks, long lLastAPTime, int nAP, int nMaxAP, out int nRealAP, out long lNowSpansTicks)
        {
            return CheckAccAPInner(lNowTicks, lLastAPTime, nAP, nMaxAP, out nRealAP, out lNowSpansTicks, 1);
        }

        /// <summary>
        /// 通用的APの計算。
        /// </summary>
        /// <param name="lNowTicks">現在時間のTICKS</param>
        /// <param name="lLastAPTime">前回AP計算を行ったTICKS</param>
        /// <param name="nAP">現在のAP</param>
        /// <param name="nMaxAP">現在のAP上限</param>
        /// <param name="nRealAP">AP回復を総合して得られる、現在のAP</param>
        /// <param name="lNowSpansTicks">本APの回復を計算したときに使う、現在の、経過時間のTICKS</param>
        /// <returns></returns>
        private static bool CheckAccAPInner(long lNowTicks, long lLastAPTime, int nAP, int nMaxAP, out int nRealAP, out long lNowSpansTicks, int RecoverAPPerTimespan)
        {
            nRealAP = nAP;
            // These defaults are what a false result reports: AP unchanged and the anchor set to
            // now.
            lNowSpansTicks = lNowTicks;

            int nCount = 0;
            // Example: last = T and now = T + 7 min give nCount 2 and anchor T + 6 min, so the
            // leftover minute counts toward the next span. When now is not after last, nCount
            // stays 0 and the method returns false.
            if (lLastAPTime > 0)
            {
                if (lNowTicks > lLastAPTime)
                {
                    nCount = (int)((lNowTicks - lLastAPTime) / AddTimeSpansTicks);
                    lNowSpansTicks = lLastAPTime + (nCount * AddTimeSpansTicks);
                }
            }
            else
            {
                // An unset anchor (0 or negative) grants a single span at once, and the anchor
                // becomes lNowTicks from the default above.
                nCount = 1;
            }

            if (nCount > 0)
            {
                // Example: AP 10, cap 20 and nCount 2 give 12; AP 19 with nCount 5 stops at 20.
                int nAdd = RecoverAPPerTimespan * nCount;
                // Recovery only applies while AP is below the cap, and stops at the cap. An AP
                // already above the cap, for example from a level-up refill, is left as it is and
                // is not trimmed.
                if (nAdd > 0 && nRealAP < nMaxAP)
                {
                    nRealAP = Math.Min(nRealAP + nAdd, nMaxAP);
                }
                // A negative incoming AP is raised to 0 whenever at least one span has passed.
                if (nRealAP < 0)
                {
                    nRealAP = 0;
                }

                // An AP that came in over the cap makes the anchor jump to now. This drops the
                // partial span, so regeneration starts fresh after the player spends below the
                // cap.
                if (nRealAP > nMaxAP)
                {
                    lNowSpansTicks = lNowTicks;
                }

                // True tells the caller to store both out values, as GetRealAP does.
                return true;

            }

            return false;
        }

        //金钱系统
        public void SetPoints(long lPoints)
        {
            // Overwrites the balance only; m_lTotalPoints keeps its value.
            m_lPoints = lPoints;
        }

        public long GetPoint()
        {
            return m_lPoints;
        }

        /// <summary>
        /// Only positive amounts apply, and each one raises both the balance and the running total.
        /// Zero or negative input is ignored.
        /// </summary>
        public void AddPoints(long lPoints)
        {
            if (lPoints > 0)
            {
                m_lPoints += lPoints;
                m_lTotalPoints += lPoints;
            }
        }

        public void SetTotalPoints(long lTotalPoints)
        {
            m_lTotalPoints = lTotalPoints;
        }

        public long GetTotalPoints()
        {
            return m_lTotalPoints;
        }

        public void SetFreePoints(long lPoints)
        {
            m_lFreePoints = lPoints;
        }

        public long GetFreePoint()
        {
            return m_lFreePoints;
        }

        /// <summary>
        /// Same rule as AddPoints, for the free balance and its total.
        /// </summary>
        public void AddFreePoints(long lPoints)
        {
            if (lPoints > 0)
            {
                m_lFreePoints += lPoints;
                m_lTotalFreePoints += lPoints;
            }
        }
        public long GetTotalFreePoints()
        {
            return m_lTotalFreePoints;
        }

        public void SetTotalFreePoints(long lTotalFreePoints)
        {
            m_lTotalFreePoints = lTotalFreePoints;
        }

        /// <summary>
        /// Spends from m_lPoints first and takes any remainder from m_lFreePoints. The request is
        /// ignored unless it is positive and no larger than the two balances combined, so neither
        /// counter can go negative. Example: points 30, free 50, spend 40 leaves points 0 and free
        /// 40.
        /// </summary>
        public void DecPoints(long lPoints)
        {
            if (lPoints > 0 && lPoints <= (m_lPoints + m_lFreePoints))
            {
                m_lPoints -= lPoints;
                if (m_lPoints < 0)
                {
                    // At this point m_lPoints holds the negative shortfall, so adding it lowers
                    // the free balance by exactly that amount.
                    m_lFreePoints += m_lPoints;
                    m_lPoints = 0;
                }
            }
        }
        //声望
        public void SetReputation(long lReputation)
        {
            m_lReputation = lReputation;
        }

        /// <summary>
        /// Unlike AddPoints, accepts amounts of either sign and applies no clamp.
        /// </summary>
        public void AddReputation(long lReputation)
        {
            m_lReputation += lReputation;
        }

        public long GetReputation()
        {
            return m_lReputation;
        }

        public int GetFriendPoint()
        {
            return m_iFriendPoint;
        }
        //队伍及经验系统
        public void SetLevel(int cLevel)
        {
            m_iLevel = cLevel;
            m_lExpLowerBoundary = _EXPDATA_.g_PlayerExp.GetExp(cLevel);
            m_lExpHigherBoundary = _EXPDATA_.g_PlayerExp.GetExp((byte)(cLevel + 1));
        }
        /// <summary>
        /// Adds lExp, which may be negative, and settles the level by the first branch that
        /// matches. A total below zero resets exp to 0 and level to 1. A total at or above the
        /// table maximum clamps to the maximum exp and level. Any loss recomputes the level with
        /// FindLevel. A gain of two or more levels also uses FindLevel, and a gain of exactly one
        /// level increments it. Only the two gain branches refill AP and call SetLevel; the other
        /// branches leave the exp boundaries as they were.
        /// </summary>
        public void AddExp(long lExp)
        {
            m_lExp += lExp;
            if (m_lExp < 0)
            {
                m_lExp = 0L;
                m_iLevel = 1;
            }
            else if (m_lExp >= _EXPDATA_.g_PlayerExp.GetMaxExp())
            {
                m_lExp = _EXPDATA_.g_PlayerExp.GetMaxExp();
                m_iLevel = _EXPDATA_.g_PlayerExp.GetMaxLevel();
            }
            else if (lExp < 0)
            {
                m_iLevel = _EXPDATA_.g_PlayerExp.FindLevel(m_lExp);
            }
            else if (m_lExp >= _EXPDATA_.g_PlayerExp.GetExp((byte)(m_iLevel + 2)))
            {
                // m_iLevel already holds the new level, so GetRealAP credits pending regeneration
                // against the new cap and moves m_lLastAPTime forward. Its AP result is then
                // replaced by a full refill to the new energy limit.
                m_iLevel = _EXPDATA_.g_PlayerExp.FindLevel(m_lExp);
                GetRealAP();
                m_AP = GetEnergyLimit();
                SetLevel(m_iLevel);
            }
            else if (m_lExp >= _EXPDATA_.g_PlayerExp.GetExp((byte)(m_iLevel + 1)))
            {
                m_iLevel++;
                GetRealAP();
                m_AP = GetEnergyLimit();
                SetLevel(m_iLevel);
            }
        }
        /// <summary>
        /// Raw write: no level recalculation and no clamping.
        /// </summary>
        public void SetExp(long lExp)
        {
            m_lExp = lExp;
        }

        /// <summary>
        /// Returns the largest id, or 0 for an empty list or when no id is above 0.
        /// </summary>
        public long GetGovernmentMaxID() {
            long maxID = 0L;
            foreach (DB_GOVERNMENT_DATA government in this.m_GovernmentList.Values) {
                if (government.id > maxID) {
                    maxID = government.id;
                }
            }
            return maxID;
        }
        /// <summary>
        /// Table value for the current level plus 5 per expansion. Example: a base of 50 with
        /// m_nHeroExpand 2 gives 60. Convert.ToInt32 throws OverflowException if the table value
        /// does not fit in int.
        /// </summary>
        public int GetHeroLimit()
        {
            return Convert.ToInt32(_EXPDATA_.g_HeroLimit.GetExp(m_iLevel)) + m_nHeroExpand * 5;
        }
        public int GetEquipLimit()
        {
            return Convert.ToInt32(_EXPDATA_.g_EquipLimit.GetExp(m_iLevel)) + m_nEquipExpand * 5;
        }

        /// <summary>
        /// Val1 of row 2 in the game value table.
        /// </summary>
        public int GetMaxItemLimit()
        {
            return _GAMEDATA_<uint, _GAMEVAL_>.GetData(2).Val1;
        }

        /// <summary>
        /// Val1 of row 3 in the game value table.
        /// </summary>
        public int GetMaxFriendLimitEx() {
            return _GAMEDATA_<uint, _GAMEVAL_>.GetData(3).Val1;
        }

        public int GetEnergyResumeTimesLimit() {
            return 100;
        }

        /// <summary>
        /// Full replace: clears the list, then merges through AddCheckFriendList.
        /// </summary>
        public void LoadCheckFriendList(M2C_DB_CHECKFRIEND_DATA[] data)
        {
            this.m_CheckFriendList.Clear();
            this.AddCheckFriendList(data);
        }
        public void LoadCheckAddFriendList(M2C_DB_CHECKFRIEND_DATA[] data)
        {
            this.m_CheckAddFriendList.Clear();
            this.AddCheckAddFriendList(data);
        }

        /// <summary>
        /// Upsert by InviteID: Remove and then Add replaces any existing entry, and within one
        /// array the last entry for an id wins.
        /// </summary>
        public void AddCheckFriendList(M2C_DB_CHECKFRIEND_DATA[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                this.m_CheckFriendList.Remove(data[i].InviteID);
                this.m_CheckFriendList.Add(data[i].InviteID, data[i]);
            }
        }
        public void AddCheckAddFriendList(M2C_DB_CHECKFRIEND_DATA[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                this.m_CheckAddFriendList.Remove(data[i].InviteID);
                this.m_CheckAddFriendList.Add(data[i].InviteID, data[i]);
            }
        }
        /// <summary>
        /// Level table value plus m_nFriendLimitEx, kept as long.
        /// </summary>
        public long GetFriendLimit()
        {
            return _EXPDATA_.g_FriendLimit.GetExp(m_iLevel) + m_nFriendLimitEx;
        }
        /// <summary>
        /// Full replace keyed by pFriendID. SortedList.Add throws ArgumentException if the array
        /// repeats an id, whereas AddFriend skips ids already present.
        /// </summary>
        public void LoadFriend(M2C_DB_FRIEND_DATA[] Friends)
        {
            m_Friends.Clear();
            for (int i = 0; i < Friends.Length; i++)
            {
                m_Friends.Add(Friends[i].pFriendID, Friends[i]);
            }
        }
        /// <summary>
        /// Copies the scalar profile fields, then hands each collection to its own loader. The boss
        /// and encounter objects are assigned by reference and replace the instances created at
        /// construction.
        /// </summary>
        public void LoadSelfData(M2C_SelfData data)
        {
            m_lLoginID = data.login_id;
            m_pName = data.pName;
            m_lPoints = data.lPoints;
            m_lFreePoints = data.lFreePoints;
            m_lTotalPoints = data.lTotalPoints;
            m_lTotalFreePoints = data.lTotalFreePoints;
            m_lTutorFlag = data.lTutorFlag;
            m_nHeroExpand = data.iHeroExpand;
            m_nEquipExpand = data.iEquipExpand;
            m_nFriendLimitEx = data.FriendLimitEx;
            m_pInviteId = data.pInviteId;
            m_ChatPicXid = data.nChatPicXid;
            m_lFriendNumber = data.lFriendNumber;
            m_lLeader = data.lLeader;
            m_pIntro = data.pIntro;
            m_nLastUseParty = data.nLastUseParty;
            m_sBattleUID = data.sBattleUID;
            m_lLoginTime = data.lLoginTime;
            m_WorldBoss = data.WorldBoss;
            m_ActivityWorldBoss = data.ActivityWorldBoss;
            m_DBEncounterBattleData = data.EncounterBattle;
            LoadResources(data.ResourcesData);
            LoadFriend(data.FriendList);
            LoadCheckFriendList(data.CheckCFriendList);
            LoadCheckAddFriendList(data.CheckAddFriendList);
            LoadMail(data.MailData);
            LoadExploreMaps(data.ExploreMaps);
            LoadIabData(data.IabDataList);
        }

        /// <summary>
        /// SetLevel runs first so the exp window fits the incoming level. AP and its anchor are
        /// stored as received; GetRealAP settles regeneration later.
        /// </summary>
        public void LoadResources(M2C_Resources resources)
        {
            SetLevel(resources.level);
            m_lExp = resources.exp;
            m_iFriendPoint = resources.iFriendPoint;
            m_lMoney = resources.money;
            m_lReputation = resources.reputation;
            m_AP = resources.ap;
            m_lLastAPTime = resources.lastaptime;
        }

        /// <summary>
        /// Reports every resource that LoadResources reads, friend points included.
        /// </summary>
        public M2C_Resources GetResources()
        {
            M2C_Resources res = new M2C_Resources();
            res.level = m_iLevel;
            res.exp = m_lExp;
            res.iFriendPoint = m_iFriendPoint;
            res.money = m_lMoney;
            res.reputation = m_lReputation;
            res.ap = m_AP;
            res.lastaptime = m_lLastAPTime;

            return res;
        }

        /// <summary>
        /// Writes all four counters through the setters, so the totals come straight from the
        /// server and the positive-only rule of AddPoints does not apply.
        /// </summary>
        public void LoadPoints(M2C_UpdatePoint protocol)
        {
            SetPoints(protocol.iPoint);
            SetTotalPoints(protocol.iTotalPoint);
            SetFreePoints(protocol.iFreePoint);
            SetTotalFreePoints(protocol.iTotalFreePoint);
        }

        /// <summary>
        /// Full replace keyed by ExploreID; when the array repeats an id, the first occurrence is
        /// kept and no exception is thrown.
        /// </summary>
        public void LoadExploreMaps(DB_EXPLOREMAP_DATA[] Maps)
        {
            m_ExploreMaps.Clear();
            for (int i = 0; i < Maps.Length; i++)
            {
                if (!m_ExploreMaps.ContainsKey(Maps[i].ExploreID))
                {
                    m_ExploreMaps.Add(Maps[i].ExploreID, Maps[i]);
                }
            }
        }

        public void LoadMapData(uint[] map, uint[] mapN, uint[] mapH)
        {
            m_Map.Clear();
            m_MapN.Clear();
            m_MapH.Clear();
        }

        /// <summary>
        /// Full replace keyed by id; a repeated id makes SortedList.Add throw.
        /// </summary>
        public void LoadGovernment(DB_GOVERNMENT_DATA[] GovernmentData)
        {
            m_GovernmentList.Clear();
            for (int i = 0; i < GovernmentData.Length; i++)
            {
                m_GovernmentList.Add(GovernmentData[i].id, GovernmentData[i]);
            }
        }
        /// <summary>
        /// Full replace that keeps the array order; GetWorldBoss and the Find calls return the
        /// first match in this order.
        /// </summary>
        public void LoadActivity(DB_ACTIVITY_DATA[] activities)
        {
            m_Activities.Clear();
            for (int i = 0; i < activities.Length; i++)
            {
                m_Activities.Add(activities[i]);
            }
        }

        /// <summary>
        /// Keyed by record.point; a repeated point makes Add throw.
        /// </summary>
        public void LoadPointRecords(DB_POINT_RECORD[] point_records)
        {
            m_PointRecords.Clear();
            foreach (DB_POINT_RECORD record in point_records)
            {
                m_PointRecords.Add(record.point, record);
            }
        }

        /// <summary>
        /// Insert only: an existing pFriendID keeps its old data.
        /// </summary>
        public void AddFriend(M2C_DB_FRIEND_DATA FriendData)
        {
            if (!this.m_Friends.ContainsKey(FriendData.pFriendID))
            {
                this.m_Friends.Add(FriendData.pFriendID, FriendData);
            }
        }

        /// <summary>
        /// Replaces m_Awards with the given records keyed by uAwardID; nothing is returned.
        /// </summary>
        public void GetAward(M2C_DB_AWARD_DATA[] data)
        {
            this.m_Awards.Clear();
            for (int i = 0; i < data.Length; i++)
            {
                this.m_Awards.Add(data[i].uAwardID, data[i]);
            }
        }

        /// <summary>
        /// Merges without clearing. A new key is added, and for an existing key only a higher
        /// cScore is copied onto the stored entry. Example: activity 2 and battle 5 give key 2 ×
        /// 65535 + 5 = 131075.
        /// </summary>
        public void LoadActivityLogData(M2C_ACTIVITYLOG_DATA[] dbData)
        {
            M2C_ACTIVITYLOG_DATA existing = null;
            int logKey = 0;
            foreach (M2C_ACTIVITYLOG_DATA log in dbData)
            {
                // The key is computed as int and cast to uint for the dictionary.
                logKey = (log.nActivityID * 0xffff) + log.nBattleID;
                if (!this.m_ActivityLogList.TryGetValue((uint)logKey, out existing))
                {
                    this.m_ActivityLogList.Add((uint)logKey, log);
                }
                else if (log.cScore > existing.cScore)
                {
                    existing.cScore = log.cScore;
                }
            }
        }

        /// <summary>
        /// Replaces the activity award list, keeping the array order.
        /// </summary>
        public void GetActivityAward(DB_ACTIVITYAWARD_DATA[] data)
        {
            this.m_ActivityAwardList.Clear();
            for (int i = 0; i < data.Length; i++)
            {
                this.m_ActivityAwardList.Add(data[i]);
            }
        }

        /// <summary>
        /// True when any item with Num above 0 has item type 0x17.
        /// </summary>
        public bool HaveGuildBossItem()
        {
            foreach (DB_ITEM_DATA item in this.m_Items.Values)
            {
                if ((item.ItemData.cType == 0x17) && (item.Num > 0))
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Reads the "FriendOrder" preference, defaulting to 1, and maps it to a string-table
        /// entry: 1 to 7 map to 1024 to 1030, 9 maps to 1032 and 10 maps to 487. Value 8, any other
        /// value, or a mapped entry with empty text falls back to entry 497. The preference is read
        /// again for each comparison.
        /// </summary>
        public string SetMateOrderLabel()
        {
            string stkey = string.Empty;
            if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 1)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 2)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 3)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 4)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 5)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 6)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 7)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 9)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 10)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(487).pString;
            }
            // An empty result covers both unmapped values and mapped entries whose text is empty.
            if (stkey != string.Empty)
            {
                return stkey;
            }
            return _GAMEDATA_<uint, _STRINGDATA_>.GetData(497).pString;
        }

        public List<M2C_DB_FRIEND_DATA> GetMate()
        {
            return new List<M2C_DB_FRIEND_DATA>();
        }

        /// <summary>
        /// Full replace keyed by the hero field; a repeated hero id makes Add throw.
        /// </summary>
        public void LoadHeroBook(DB_HEROBOOK_DATA[] data)
        {
            this.m_HeroBookList.Clear();
            for (int i = 0; i < data.Length; i++)
            {
                this.m_HeroBookList.Add(data[i].hero, data[i]);
            }
        }

        private bool IsGetIsland(uint IslandID)
        {
            return false;
        }

        public bool IsGetBook(uint BookID)
        {
            return true;
        }



        public bool CheckOldHeroHavePointByLv(uint BookID, byte Oldlevel, uint HeroId)
        {
            return false;
        }

        public bool CheckOldHeroHavePointByFeeling(uint BookID, int feeling, uint HeroId)
        {
            return false;
        }

        /// <summary>
        /// Full replace: clears the mail, then upserts through AddMail.
        /// </summary>
        public void LoadMail(M2C_DB_MAIL_DATA[] Mails)
        {
            m_Mails.Clear();
            AddMail(Mails);
        }

        /// <summary>
        /// Replaces the list with the array contents, keeping their order.
        /// </summary>
        public void LoadIabData(DB_IAB_DATA[] IabDatas)
        {
            this.m_IabDatas.Clear();
            this.m_IabDatas.AddRange(IabDatas);
        }

        /// <summary>
        /// Full replace: clears the buildings, then upserts through AddBuild.
        /// </summary>
        public void LoadBuild(DB_BUILD_DATA[] Builds)
        {
            m_BuildDataS.Clear();
            AddBuild(Builds);
        }

        /// <summary>
        /// Upsert by lUniqueID; when the array repeats an id, the later entry wins.
        /// </summary>
        public void AddMail(M2C_DB_MAIL_DATA[] Mails)
        {
            foreach (M2C_DB_MAIL_DATA data in Mails)
            {
                m_Mails.Remove(data.lUniqueID);
                m_Mails.Add(data.lUniqueID, data);
            }
        }

        /// <summary>
        /// Upsert by lBID; when the array repeats an id, the later entry wins.
        /// </summary>
        public void AddBuild(DB_BUILD_DATA[] Builds)
        {
            foreach (DB_BUILD_DATA build in Builds)
            {
                m_BuildDataS.Remove(build.lBID);
                m_BuildDataS.Add(build.lBID, build);
            }
        }

        /// <summary>
        /// Copies the mail values and sorts them newest SendTime first, so the caller can reorder
        /// or trim the list without touching m_Mails.
        /// </summary>
        public List<M2C_DB_MAIL_DATA> GetMail()
        {
            List<M2C_DB_MAIL_DATA> tempList = m_Mails.Values.ToList();
            tempList.Sort(delegate (M2C_DB_MAIL_DATA x, M2C_DB_MAIL_DATA y) { return y.SendTime.CompareTo(x.SendTime); });
            return tempList;
        }

        /// <summary>
        /// Mail with at least one attachment slot set (get1[0] or get2[0] non-zero), sent less than
        /// 30 days before GData.ServerTime and not yet claimed, newest first.
        /// </summary>
        public List<M2C_DB_MAIL_DATA> GetMailHaveAward()
        {
            List<M2C_DB_MAIL_DATA> tempList = m_Mails.Values.ToList().FindAll(r => (r.get1[0] != 0 || r.get2[0] != 0) && r.SendTime.AddDays(30) > GData.ServerTime && !r.IsGetAward());
            tempList.Sort(delegate (M2C_DB_MAIL_DATA x, M2C_DB_MAIL_DATA y) { return y.SendTime.CompareTo(x.SendTime); });
            return tempList;
        }
        /// <summary>
        /// Mail with neither attachment slot set, newest first; no age filter applies here.
        /// </summary>
        public List<M2C_DB_MAIL_DATA> GetMailNoAward()
        {
            List<M2C_DB_MAIL_DATA> tempList = m_Mails.Values.ToList().FindAll(r => r.get1[0] == 0 && r.get2[0] == 0);
            tempList.Sort(delegate (M2C_DB_MAIL_DATA x, M2C_DB_MAIL_DATA y) { return y.SendTime.CompareTo(x.SendTime); });
            return tempList;
        }

        /// <summary>
        /// Returns null when m_lLeader is not the key of an owned hero.
        /// </summary>
        public DB_HERO_DATA GetLeader()
        {
            if (m_Heros.ContainsKey(m_lLeader))
            {
                return m_Heros[m_lLeader];
            }

            return null;
        }

        /// <summary>
        /// Progress counter stored for AwardType, or 0 when there is no record.
        /// </summary>
        public int GetAwardCount(byte AwardType)
        {
            DB_AWARD_RECORD record;
            if (!m_AwardRecords.TryGetValue(AwardType, out record))
            {
                return 0;
            }

            return record.Count;
        }

        /// <summary>
        /// Rebuilds m_GetAwards from the award table, walking indexes until GetByIndex returns
        /// null. GIFTCODE awards qualify when the type-2 record count equals Finval exactly and the
        /// award was not finished today. Other STEP awards need no predecessor or one finished
        /// today, and must not be finished today themselves. ONETIME awards must never have been
        /// finished and need no predecessor or one finished at any time. Dates here come from
        /// DateTime.Today, the device clock, while IsGetAward compares against GData.ServerTime.
        /// </summary>
        public void CalAward() {
            this.m_GetAwards.Clear();
            for (int i = 0; _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(i) != null; i++) {
                _AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(i);
                if (award.FinType == _AWARDDATA_.AwardFinType.GIFTCODE) {
                    int awardCount = this.GetAwardCount(2);
                    if (award.Finval == awardCount) {
                        if (this.m_Awards.ContainsKey(award.id)) {
                            if (this.m_Awards[award.id].lFinishTime.Date != DateTime.Today.Date) {
                                this.m_GetAwards.Add(award);
                            }
                        }
                        else if (!this.m_Awards.ContainsKey(award.id)) {
                            this.m_GetAwards.Add(award);
                        }
                    }
                }
                else {
                    if (award.Type == _AWARDDATA_.AwardType.STEP) {
                        if ((award.Before == 0) || (this.m_Awards.ContainsKey(award.Before) && (this.m_Awards[award.Before].lFinishTime.Date == DateTime.Today.Date))) {
                            if (!this.m_Awards.ContainsKey(award.id) || (this.m_Awards.ContainsKey(award.id) && (this.m_Awards[award.id].lFinishTime.Date != DateTime.Today.Date))) {
                                this.m_GetAwards.Add(award);
                            }
                        }
                        // STEP awards stop here so they never reach the ONETIME test.
                        continue;
                    }
                    // Award types other than STEP and ONETIME are not added.
                    if (((award.Type == _AWARDDATA_.AwardType.ONETIME) && !this.m_Awards.ContainsKey(award.id)) && ((award.Before == 0) || this.m_Awards.ContainsKey(award.Before))) {
                        this.m_GetAwards.Add(award);
                    }
                }
            }
        }

        /// <summary>
        /// Ids of every table award that IsGetAward accepts with IsFast true, which skips the
        /// predecessor checks.
        /// </summary>
        public List<uint> FastGetAward()
        {
            List<uint> list = new List<uint>();
            for (int i = 0; _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(i) != null; i++)
            {
                _AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(i);
                int count = 0;
                if (this.IsGetAward(award.id, true, ref count))
                {
                    list.Add(award.id);
                }
            }
            return list;
        }

        /// <summary>
        /// Unique ids of all activity awards in list order, with no filtering.
        /// </summary>
        public List<uint> FastGetActivityAward()
        {
            List<uint> list = new List<uint>();
            foreach (DB_ACTIVITYAWARD_DATA award in this.m_ActivityAwardList)
            {
                list.Add(award.lUniqueID);
            }
            return list;
        }

        /// <summary>
        /// Counts all activity awards plus the m_GetAwards entries that pass IsGetAward with
        /// predecessor checks on; CalAward must run first so m_GetAwards is current. The Count
        /// output is discarded.
        /// </summary>
        public int GetAllAwardCount()
        {
            int total = m_ActivityAwardList.Count;
            int count = 0;
            foreach (_AWARDDATA_ data in m_GetAwards)
            {
                if (IsGetAward(data.id, false, ref count))
                {
                    total++;
                }
            }

            return total;
        }

        /// <summary>
        /// Compares each award's FinType enum, converted to int, with the byte argument.
        /// </summary>
        public List<_AWARDDATA_> GetShowAwardByFinType(byte FinType)
        {
            return this.m_GetAwards.FindAll(x => ((int)x.FinType) == FinType);
        }

        /// <summary>
        /// Reports whether an award can be claimed now, and its progress value through Count. The
        /// gates run in order and any of them gives false before Count is touched: an unknown id, a
        /// ONETIME award already finished, any award finished on today's server date, or, unless
        /// IsFast, a predecessor that was never finished. Otherwise the FinType case decides. Most
        /// cases read a progress record and pass once it reaches Finval.
        /// </summary>
        public bool IsGetAward(uint AwardID, bool IsFast, ref int Count)
        {
            _AWARDDATA_ data = _GAMEDATA_<uint, _AWARDDATA_>.GetData(AwardID);
            if (data == null)
            {
                return false;
            }
            if ((data.Type == _AWARDDATA_.AwardType.ONETIME) && this.m_Awards.ContainsKey(AwardID))
            {
                return false;
            }
            if (this.m_Awards.ContainsKey(AwardID) && (this.m_Awards[AwardID].lFinishTime.Date == GData.ServerTime.Date))
            {
                return false;
            }
            if (!IsFast && (data.Before != 0) && !this.m_Awards.ContainsKey(data.Before))
            {
                return false;
            }
            // Count keeps the caller's value when a gate above returns. From here it is reset, so
            // a case that never assigns it reports 0.
            Count = 0;
            switch (data.FinType)
            {
                case _AWARDDATA_.AwardFinType.ACT_LV:
                    Count = GetAwardCount(1);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                // Gift codes need an exact match with record type 2, not a minimum, so a count
                // past Finval no longer qualifies.
                case _AWARDDATA_.AwardFinType.GIFTCODE:
                    {
                        DB_AWARD_RECORD record;
                        if (m_AwardRecords.TryGetValue(2, out record))
                        {
                            Count = record.Count;
                            if (record.Count == data.Finval)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                // This completion type never qualifies here.
                case _AWARDDATA_.AwardFinType.FIRST_RECHARGE:
                    return false;

                // Progress is the current number of entries in m_Friends.
                case _AWARDDATA_.AwardFinType.FRIEND_NUM:
                    Count = m_Friends.Count;
                    if (m_Friends.Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.PLAYER_LV:
                    Count = m_iLevel;
                    if (m_iLevel >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                // Convert.ToInt32 throws OverflowException when the total does not fit in int; the
                // comparison itself uses the full long value.
                case _AWARDDATA_.AwardFinType.TOTAL_RECHARGE:
                    Count = Convert.ToInt32(m_lTotalPoints);
                    if (m_lTotalPoints >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.COIN_LIMIT:
                    Count = Convert.ToInt32(m_lMoney);
                    if (m_lMoney >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                // Stage awards qualify once any cleared map in m_Maps has the uMapXID of the table
                // map named by Finterm, and then report Count 1. An unknown Finterm map gives
                // false.
                case _AWARDDATA_.AwardFinType.PASSSSTHE_STAGE:
                case _AWARDDATA_.AwardFinType.WINONSTAGE:
                    if (data.Type == _AWARDDATA_.AwardType.STEP)
                    {
                        // The gate at the top has already returned false when Before is missing
                        // from m_Awards, so this indexer finds it. For STEP awards the predecessor
                        // must also have been finished on today's device date.
                        if (!IsFast && (data.Before != 0) && (this.m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date))
                        {
                            return false;
                        }
                        _MAPDATA_ mapdata = _GAMEDATA_<uint, _MAPDATA_>.GetData(data.Finterm);
                        if (mapdata == null)
                        {
                            return false;
                        }
                        if (m_Maps.Values.ToList().Exists(r => r.uMapXID == mapdata.id))
                        {
                            Count = 1;
                            return true;
                        }
                        return false;
                    }
                    if (data.Type == _AWARDDATA_.AwardType.ONETIME)
                    {
                        _MAPDATA_ mapdata = _GAMEDATA_<uint, _MAPDATA_>.GetData(data.Finterm);
                        if (mapdata == null)
                        {
                            return false;
                        }
                        if (m_Maps.Values.ToList().Exists(r => r.uMapXID == mapdata.id))
                        {
                            Count = 1;
                            return true;
                        }
                        return false;
                    }
                    // For these completion types, award types other than STEP and ONETIME never
                    // qualify.
                    return false;

                // From here many cases follow one pattern: Count comes from the progress record of
                // a fixed type (9 here), and the award passes once Count reaches Finval.
                case _AWARDDATA_.AwardFinType.MATE_IN_TEAM:
                    Count = GetAwardCount(9);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                // For STEP awards this case repeats the predecessor-finished-today check before
                // reading record type 10. ONETIME awards read the same record without that check,
                // and other award types fail. The next five cases have the same shape, with record
                // types 11 to 15.
                case _AWARDDATA_.AwardFinType.REACH_TOWER:
                    if (data.Type == _AWARDDATA_.AwardType.STEP)
                    {
                        if (!IsFast && (data.Before != 0) && (this.m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date))
                        {
                            return false;
                        }
                        Count = GetAwardCount(10);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    if (data.Type == _AWARDDATA_.AwardType.ONETIME)
                    {
                        Count = GetAwardCount(10);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.REACH_GUILD_FAME:
                    if (data.Type == _AWARDDATA_.AwardType.STEP)
                    {
                        if (!IsFast && (data.Before != 0) && (this.m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date))
                        {
                            return false;
                        }
                        Count = GetAwardCount(11);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    if (data.Type == _AWARDDATA_.AwardType.ONETIME)
                    {
                        Count = GetAwardCount(11);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.CHALLENGE:
                    if (data.Type == _AWARDDATA_.AwardType.STEP)
                    {
                        if (!IsFast && (data.Before != 0) && (this.m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date))
                        {
                            return false;
                        }
                        Count = GetAwardCount(12);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    if (data.Type == _AWARDDATA_.AwardType.ONETIME)
                    {
                        Count = GetAwardCount(12);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.REACH_ARENA_RANK:
                    if (data.Type == _AWARDDATA_.AwardType.STEP)
                    {
                        if (!IsFast && (data.Before != 0) && (this.m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date))
                        {
                            return false;
                        }
                        Count = GetAwardCount(13);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    if (data.Type == _AWARDDATA_.AwardType.ONETIME)
                    {
                        Count = GetAwardCount(13);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.TUTOR_BE_TRAIN:
                    if (data.Type == _AWARDDATA_.AwardType.STEP)
                    {
                        if (!IsFast && (data.Before != 0) && (this.m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date))
                        {
                            return false;
                        }
                        Count = GetAwardCount(14);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    if (data.Type == _AWARDDATA_.AwardType.ONETIME)
                    {
                        Count = GetAwardCount(14);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.TUTOR_BE_BROTHER:
                    if (data.Type == _AWARDDATA_.AwardType.STEP)
                    {
                        if (!IsFast && (data.Before != 0) && (this.m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date))
                        {
                            return false;
                        }
                        Count = GetAwardCount(15);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    if (data.Type == _AWARDDATA_.AwardType.ONETIME)
                    {
                        Count = GetAwardCount(15);
                        if (Count >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;

                // Counts owned heroes whose rank equals Finterm; Convert.ToByte throws
                // OverflowException when Finterm is above 255. Example: three rank-4 heroes with
                // Finterm 4 and Finval 3 qualify.
                case _AWARDDATA_.AwardFinType.HERO_RANK_COUNT:
                    foreach (DB_HERO_DATA hero in m_Heros.Values)
                    {
                        if (hero.rank == Convert.ToByte(data.Finterm))
                        {
                            Count = Count + 1;
                        }
                    }
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                // ACC_LV and the record-based cases after it, apart from HERO_LV, read fixed
                // record types 17 to 47 with the same reach-Finval test. The type numbers are not
                // contiguous: 27 to 29 and 42 are not used.
                case _AWARDDATA_.AwardFinType.ACC_LV:
                    Count = GetAwardCount(17);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.LOGIN_DAYS_CURR:
                    Count = GetAwardCount(18);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                // Passes on the first owned hero with heroID equal to Finterm whose level reaches
                // Finval. When none qualifies, Count holds the level of the last matching hero
                // checked, or 0 when no hero matches.
                case _AWARDDATA_.AwardFinType.HERO_LV:
                    foreach (DB_HERO_DATA hero in m_Heros.Values)
                    {
                        if (hero.heroID == data.Finterm)
                        {
                            Count = hero.level;
                            if (hero.level >= data.Finval)
                            {
                                return true;
                            }
                        }
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRST_RESIDEDAY:
                    Count = GetAwardCount(19);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRST_RESIDECOUNT:
                    Count = GetAwardCount(20);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.RESIDEPEOPLE:
                    Count = GetAwardCount(21);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRST_ATTACKNUM:
                    Count = GetAwardCount(22);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRST_ATTACKCOUNT:
                    Count = GetAwardCount(23);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.ATTACKPEOPLE:
                    Count = GetAwardCount(24);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRST_GYM:
                    Count = GetAwardCount(25);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.GYM_SHINING:
                    Count = GetAwardCount(26);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRST_ATTACKWIN:
                    Count = GetAwardCount(30);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.ATTACKWIN:
                    Count = GetAwardCount(31);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.UPGRADE_BUILD:
                    Count = GetAwardCount(32);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.HERORANK:
                    Count = GetAwardCount(33);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.PROFESSION:
                    Count = GetAwardCount(34);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.GETHERO:
                    Count = GetAwardCount(35);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.USEHERO:
                    Count = GetAwardCount(36);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.SENDFLOWER:
                    Count = GetAwardCount(37);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.CHICFLOWER:
                    Count = GetAwardCount(38);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRSTGIVENROSE:
                    Count = GetAwardCount(39);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.GIVENROSE:
                    Count = GetAwardCount(40);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.FIRSTCHICROSE:
                    Count = GetAwardCount(41);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.COLLECT_EQUIP:
                    Count = GetAwardCount(43);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.GOLD_RANK:
                    Count = GetAwardCount(44);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.TOWER_RANK:
                    Count = GetAwardCount(45);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.ARENA_RANK:
                    Count = GetAwardCount(46);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                case _AWARDDATA_.AwardFinType.GUILD_RANK:
                    Count = GetAwardCount(47);
                    if (Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;

                // Any completion type without a case never qualifies.
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when adding num heroes would exceed the level limit plus 5 per expansion. Example:
        /// limit 60 with 58 heroes and num 3 gives 61 &gt; 60, so full; num 2 gives 60, which is
        /// not full.
        /// </summary>
        public bool IsHeroFull(int num = 0)
        {
            return m_Heros.Count + num > _EXPDATA_.g_HeroLimit.GetExp(m_iLevel) + m_nHeroExpand * 5;
        }

        /// <summary>
        /// Counts only the equipment returned by GetNoSetEquipS, so pieces worn by a hero or
        /// carrying the lock bit take no space.
        /// </summary>
        public bool IsEquipFull(int num = 0)
        {
            return this.GetNoSetEquipS().Count + num > _EXPDATA_.g_EquipLimit.GetExp(this.m_iLevel) + (this.m_nEquipExpand * 5);
        }

        /// <summary>
        /// Checks in order and stops at the first hit. General stack slots are compared against
        /// m_nItemLimit (FullType 1). Then each of the three fragment types is compared against
        /// nParam[0] of price row 0x130 (FullType 2, 3 and 4). FullType is left untouched when the
        /// result is false.
        /// </summary>
        public bool IsItemFull(ref int FullType)
        {
            if ((int)this.GetItemStackNum() >= this.m_nItemLimit)
            {
                FullType = 1;
                return true;
            }
            if ((int)this.GetFragmentStackNum(_ITEMDATA_.ITEMTYPE.SKILLFRAG) >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(0x130).nParam[0])
            {
                FullType = 2;
                return true;
            }
            if ((int)this.GetFragmentStackNum(_ITEMDATA_.ITEMTYPE.COLLECTCONST) >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(0x130).nParam[0])
            {
                FullType = 3;
                return true;
            }
            if ((int)this.GetFragmentStackNum(_ITEMDATA_.ITEMTYPE.TOWERDROP) >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(0x130).nParam[0])
            {
                FullType = 4;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copy of the pending entries sorted by lUniqueID, highest first.
        /// </summary>
        public List<M2C_DB_CHECKFRIEND_DATA> GetCheckFriendList()
        {
            List<M2C_DB_CHECKFRIEND_DATA> list = this.m_CheckFriendList.Values.ToList();
            list.Sort(delegate (M2C_DB_CHECKFRIEND_DATA x, M2C_DB_CHECKFRIEND_DATA y) {
                return y.lUniqueID.CompareTo(x.lUniqueID);
            });
            return list;
        }
        /// <summary>
        /// Same descending order for the other pending list.
        /// </summary>
        public List<M2C_DB_CHECKFRIEND_DATA> GetCheckAddFriendList()
        {
            List<M2C_DB_CHECKFRIEND_DATA> list = this.m_CheckAddFriendList.Values.ToList();
            list.Sort(delegate (M2C_DB_CHECKFRIEND_DATA x, M2C_DB_CHECKFRIEND_DATA y) {
                return y.lUniqueID.CompareTo(x.lUniqueID);
            });
            return list;
        }
        /// <summary>
        /// Same mapping and fallback as SetMateOrderLabel, on the same "FriendOrder" preference.
        /// </summary>
        public string SetFriendOrderLabel()
        {
            string stkey = string.Empty;
            if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 1)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 2)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 3)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 4)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 5)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 6)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 7)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 9)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("FriendOrder", 1) == 10)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(487).pString;
            }
            if (stkey != string.Empty)
            {
                return stkey;
            }
            return _GAMEDATA_<uint, _STRINGDATA_>.GetData(497).pString;
        }

        /// <summary>
        /// 获得英雄的排序标记文字。
        /// </summary>
        /// <returns></returns>
        public string SetOrderLabel()
        {
            // Same mapping and fallback as the friend labels, but driven by the "HeroOrder"
            // preference.
            string stkey = string.Empty;
            if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 1)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 2)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 3)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 4)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 5)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 6)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 7)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 9)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
            }
            else if (UnityEngine.PlayerPrefs.GetInt("HeroOrder", 1) == 10)
            {
                stkey = _GAMEDATA_<uint, _STRINGDATA_>.GetData(487).pString;
            }

            if (stkey != string.Empty)
            {
                return stkey;
            }
            return _GAMEDATA_<uint, _STRINGDATA_>.GetData(497).pString;
        }

        /// <summary>
        /// Heroes whose acParty contains index, keyed 0, 1, 2 and so on in ascending hero id order.
        /// The break adds a hero only once even if index appears twice in its acParty.
        /// </summary>
        public Dictionary<int, DB_HERO_DATA> GetHerosByParty(int index)
        {
            Dictionary<int, DB_HERO_DATA> dictionary = new Dictionary<int, DB_HERO_DATA>();
            int key = 0;
            foreach (DB_HERO_DATA hero in m_Heros.Values)
            {
                foreach (int party in hero.acParty)
                {
                    if (party == index)
                    {
                        dictionary.Add(key, hero);
                        key++;
                        break;
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// 获得某队伍中所有英雄的总战斗力。
        /// </summary>
        /// <param name="nParty"></param>
        /// <returns>英雄的总战斗力</returns>
        public int GetPartyHerosTotalForce(int nParty)
        {
            // Selects heroes the same way as GetHerosByParty, then sums them through
            // GetHerosTotalForce.
            List<DB_HERO_DATA> list = new List<DB_HERO_DATA>();
            foreach (DB_HERO_DATA hero in m_Heros.Values)
            {
                if (hero.acParty.ToList().Contains(nParty))
                {
                    list.Add(hero);
                }
            }

            return GetHerosTotalForce(list);
        }

        /// <summary>
        /// 获得英雄们的总战斗力。
        /// </summary>
        /// <param name="dbHeroDataList"></param>
        /// <returns>英雄们的总战斗力</returns>
        public int GetHerosTotalForce(List<DB_HERO_DATA> dbHeroDataList)
        {
            // Sums hp × weight + atk + def for each hero, where each stat is base + rate × level
            // rounded by Math.Round's default round-half-to-even. Example: nHP 100, fHPRate 10 and
            // level 5 give hp 150; a WARRIOR (weight 7) with atk 40 and def 30 adds 1050 + 70 =
            // 1120. Heroes missing from the hero table are skipped.
            int totalForce = 0;
            foreach (DB_HERO_DATA hero in dbHeroDataList)
            {
                _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
                if (data == null)
                {
                    continue;
                }
                int level = hero.level;
                int hp = data.nHP + Convert.ToInt32(Math.Round(data.fHPRate * level));
                int def = data.nDEF + Convert.ToInt32(Math.Round(data.fDEFRate * level));
                int atk = data.nATK + Convert.ToInt32(Math.Round(data.fATKRate * level));
                // A profession with no case keeps weight 0, so only atk + def count for that hero.
                int weight = 0;
                switch (data.eProfessionType)
                {
                    case _HERODATA_.ProfessionType.WARRIOR:
                        weight = 0x7;
                        break;

                    case _HERODATA_.ProfessionType.GSR:
                        weight = 0x6;
                        break;

                    case _HERODATA_.ProfessionType.SSR:
                        weight = 0x9;
                        break;

                    case _HERODATA_.ProfessionType.MASTER:
                        weight = 0x9;
                        break;

                    case _HERODATA_.ProfessionType.PRIEST:
                        weight = 0x5;
                        break;

                    case _HERODATA_.ProfessionType.FIGHTER:
                        weight = 0xa;
                        break;
                }
                totalForce += ((hp * weight) + atk) + def;
            }

            return totalForce;
        }
        /// <summary>
        /// GET探险结束数
        /// </summary>
        /// <returns></returns>
        public int GetExploreEnd()
        {
            // Number of explore maps whose IsExploreEnd is true at the current server time.
            return (from x in m_ExploreMaps.Values.ToList()
                    where x.IsExploreEnd(GData.ServerTime)
                    select x).ToList().Count;
        }
        /// <summary>
        /// 获得碎片列表
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public List<DB_ITEM_DATA> GetFragmentList(_ITEMDATA_.ITEMTYPE Type)
        {
            // Held items (Num above 0) whose type equals Type, in ascending unique-id order from
            // m_Items.
            List<DB_ITEM_DATA> items = m_Items.Values.ToList();
            List<DB_ITEM_DATA> fragmentDblList = new List<DB_ITEM_DATA>();
            foreach (DB_ITEM_DATA fragment in items)
            {
                if (fragment.ItemData.cType != (int)Type)
                {
                    continue;
                }
                if (fragment.Num <= 0)
                {
                    continue;
                }
                fragmentDblList.Add(fragment);
            }

            return fragmentDblList;
        }

        public List<DB_ITEM_DATA> GetItemList()
        {
            // Splits each held item into display stacks of the table's Stack size, ordered by
            // lUniqueID. Example: Num 25 with Stack 10 yields 10, 10 and 5; Num 20 yields 10 and
            // 10. Each entry is a new DB_ITEM_DATA carrying only the ids, flag and Num, so edits
            // to it do not reach m_Items.
            List<DB_ITEM_DATA> heldItems = m_Items.Values.ToList().FindAll(x => x.Num > 0);
            heldItems.Sort(delegate (DB_ITEM_DATA x, DB_ITEM_DATA y) {
                return x.lUniqueID.CompareTo(y.lUniqueID);
            });
            List<DB_ITEM_DATA> itemList = new List<DB_ITEM_DATA>();
            foreach (DB_ITEM_DATA item in heldItems)
            {
                int left = item.Num;
                while (true)
                {
                    DB_ITEM_DATA entry = new DB_ITEM_DATA();
                    entry.lUniqueID = item.lUniqueID;
                    entry.PlayerID = item.PlayerID;
                    entry.ItemID = item.ItemID;
                    entry.cFlag = item.cFlag;
                    if (left / (int)_GAMEDATA_<uint, _ITEMDATA_>.GetData(item.ItemID).Stack >= 1)
                    {
                        entry.Num = (int)_GAMEDATA_<uint, _ITEMDATA_>.GetData(item.ItemID).Stack;
                        itemList.Add(entry);
                        left -= (int)_GAMEDATA_<uint, _ITEMDATA_>.GetData(item.ItemID).Stack;
                        continue;
                    }
                    // Reached only when the remainder is below one full stack: 0 ends this item,
                    // and anything else becomes one partial stack.
                    if (left == 0)
                    {
                        break;
                    }
                    entry.Num = left;
                    itemList.Add(entry);
                    break;
                }
            }
            return itemList;
        }

        public uint GetFragmentStackNum(_ITEMDATA_.ITEMTYPE Type)
        {
            // Counts held records of Type as one slot each, whatever their Num; unlike
            // GetItemStackNum, no stack splitting is done.
            List<DB_ITEM_DATA> heldItems = m_Items.Values.ToList().FindAll(x => x.Num > 0);
            uint slots = 0;
            foreach (DB_ITEM_DATA item in heldItems)
            {
                if (item.ItemData.cType != (int)Type)
                {
                    continue;
                }

                slots++;
            }

            return slots;
        }

        public uint GetItemStackNum()
        {
            // Counts slots the same way GetItemList splits stacks, skipping the three fragment
            // types that IsItemFull checks separately. Example: Num 25 with Stack 10 counts 3
            // slots.
            List<DB_ITEM_DATA> heldItems = m_Items.Values.ToList().FindAll(x => x.Num > 0);
            uint slots = 0;
            foreach (DB_ITEM_DATA item in heldItems)
            {
                if (item.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.SKILLFRAG ||
                    item.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.COLLECTCONST ||
                    item.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.TOWERDROP)
                    continue;

                int left = item.Num;
                while (true)
                {
                    if (left / (int)_GAMEDATA_<uint, _ITEMDATA_>.GetData(item.ItemID).Stack >= 1)
                    {
                        left -= (int)_GAMEDATA_<uint, _ITEMDATA_>.GetData(item.ItemID).Stack;
                        slots++;
                        continue;
                    }

                    if (left == 0)
                    {
                        break;
                    }

                    slots++;
                    break;
                }
            }

            return slots;
        }

        public bool IsGetPoint(uint VestigesID, uint PointID)
        {
            return true;
        }

        public bool IsLastPoint(uint VestigesID, uint PointID)
        {
            return true;
        }

        public long GetFriendMaxID()
        {
            // Largest friend lUniqueID, never below the watermark m_lFriendNumber. Storing this
            // value as the watermark would make GetNewFriendNumber return 0.
            long maxID = this.m_lFriendNumber;
            foreach (M2C_DB_FRIEND_DATA friend in this.m_Friends.Values)
            {
                if (friend.lUniqueID > maxID)
                {
                    maxID = friend.lUniqueID;
                }
            }
            return maxID;
        }

        public int GetNewFriendNumber()
        {
            // Friends whose lUniqueID is above the watermark m_lFriendNumber.
            int count = 0;
            foreach (M2C_DB_FRIEND_DATA friend in this.m_Friends.Values)
            {
                if (friend.lUniqueID > this.m_lFriendNumber)
                {
                    count++;
                }
            }
            return count;
        }

        public int GetRealAP()
        {
            int nRealAP;
            long lNowSpansTicks;
            // Runs the span calculation at GData.ServerTime against the current energy limit. m_AP
            // and m_lLastAPTime change only when at least one span has passed; otherwise the
            // stored AP is returned unchanged.
            if (CheckAccAP(GData.ServerTime.Ticks, this.m_lLastAPTime, this.m_AP, this.GetEnergyLimit(), out nRealAP, out lNowSpansTicks))
            {
                this.m_AP = nRealAP;
                this.m_lLastAPTime = lNowSpansTicks;
            }
            return nRealAP;
        }
        /// <summary>
        /// 获取合体积分活动
        /// </summary>
        /// <returns></returns>
        public string GetCombineActivity()
        {
            // Builds text for the first active combine-point activity in m_Activities. Each of
            // param0, param1 and param2 above 100 is divided by 100 and formatted into string
            // entry 531, 532 or 533, and the parts are joined with single spaces. Example: param0
            // 150, param1 100 and param2 200 give entry 531 with 1.5 followed by entry 533 with 2.
            DB_ACTIVITY_DATA dbActivityData = m_Activities.Find((x) => x.type == (int)DB_ACTIVITY_DATA.ACTIVITY_TYPE.ACT_COMBINEPOINT && x.IsActive(GData.ServerTime));
            if (dbActivityData != null)
            {
                string str = string.Empty;
                if (dbActivityData.param0 > 100)
                {
                    str += string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(531).pString, dbActivityData.param0 / 100f);
                }
                if (dbActivityData.param1 > 100)
                {
                    str += str != string.Empty ? " " + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(532).pString, dbActivityData.param1 / 100f) : string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(532).pString, dbActivityData.param1 / 100f);
                }
                if (dbActivityData.param2 > 100)
                {
                    str += str != string.Empty ? " " + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(533).pString, dbActivityData.param2 / 100f) : string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(533).pString, dbActivityData.param2 / 100f);
                }
                return str;
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取低价活动
        /// </summary>
        /// <returns></returns>
        public string GetSellActivity()
        {
            // Returns string entry 781 when any IAB-type activity is active, otherwise an empty
            // string.
            DB_ACTIVITY_DATA dbActivityData = m_Activities.Find((x) => x.type == (int)DB_ACTIVITY_DATA.ACTIVITY_TYPE.ACT_IAB && x.IsActive(GData.ServerTime));
            if (dbActivityData != null)
            {
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(781).pString;
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取活动参数集合
        /// </summary>
        /// <param name="dbActivityData"></param>
        /// <returns></returns>
        public List<int> GetActivityParameterList(DB_ACTIVITY_DATA dbActivityData)
        {
            // Collects param0 to param5 in order and skips zeros, so positions shift: params 5, 0,
            // 7 give [5, 7]. A null activity gives an empty list.
            List<int> list = new List<int>();
            if (dbActivityData != null)
            {
                if (dbActivityData.param0 != 0)
                {
                    list.Add(dbActivityData.param0);
                }
                if (dbActivityData.param1 != 0)
                {
                    list.Add(dbActivityData.param1);
                }
                if (dbActivityData.param2 != 0)
                {
                    list.Add(dbActivityData.param2);
                }
                if (dbActivityData.param3 != 0)
                {
                    list.Add(dbActivityData.param3);
                }
                if (dbActivityData.param4 != 0)
                {
                    list.Add(dbActivityData.param4);
                }
                if (dbActivityData.param5 != 0)
                {
                    list.Add(dbActivityData.param5);
                }
            }

            return list;
        }

        public bool IsActivityHeroLimitedPoint(_MAPAREADATA_ mapArea)
        {
            // True when the area's first required hero is 0 (ElementAtOrDefault also returns 0 for
            // an empty array), or when an active activity targets this area's id.
            if (mapArea.aNeedHero.ElementAtOrDefault(0) == 0)
            {
                return true;
            }

            DB_ACTIVITY_DATA dbActivityData = m_Activities.FirstOrDefault(x => x.target == mapArea.id && x.IsActive(GData.ServerTime));

            if (dbActivityData != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取当前世界BOSS以外的所有限时活动点的打开活动
        /// </summary>
        /// <returns></returns>
        public DB_ACTIVITY_DATA[] GetLimitedPointActivity()
        {
            // Active lock-point activities sorted by ascending id, returned as a new array.
            List<DB_ACTIVITY_DATA> listActivityDB = new List<DB_ACTIVITY_DATA>();
            foreach (DB_ACTIVITY_DATA dbActivityData in m_Activities)
            {
                if (dbActivityData.type == (int)DB_ACTIVITY_DATA.ACTIVITY_TYPE.ACT_LOCKPOINT && dbActivityData.IsActive(GData.ServerTime))
                {
                    listActivityDB.Add(dbActivityData);
                }
            }

            listActivityDB.Sort(delegate (DB_ACTIVITY_DATA x, DB_ACTIVITY_DATA y) { return x.id.CompareTo(y.id); });
            return listActivityDB.ToArray();
        }

        public DB_ACTIVITY_DATA GetWorldBoss()
        {
            // First active world-boss activity in load order, or null when none is active.
            foreach (DB_ACTIVITY_DATA dbActivityData in m_Activities)
            {
                if (dbActivityData.type == (int)DB_ACTIVITY_DATA.ACTIVITY_TYPE.ACT_WORLDBOSS && dbActivityData.IsActive(GData.ServerTime))
                {
                    return dbActivityData;
                }
            }

            return null;
        }

        public List<DB_HERO_DATA> GetExploreHeros(long[] Heros)
        {
            // Resolves unique ids to owned heroes in the given order; unknown ids are dropped, so
            // the result can be shorter than the input.
            List<DB_HERO_DATA> list = new List<DB_HERO_DATA>();
            foreach (long heroUID in Heros)
            {
                if (this.m_Heros.ContainsKey(heroUID))
                {
                    list.Add(this.m_Heros[heroUID]);
                }
            }
            return list;
        }

        /// <summary>
        /// 为字符串添加逗号。
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string AddStringPoint(string data)
        {
            // Walks the characters from the right and inserts a comma after every group of three.
            // Example: "1234567" becomes "1,234,567". Strings of three characters or fewer,
            // including the empty string, come back unchanged.
            char[] chArray = data.ToCharArray();
            string str = string.Empty;
            int count = 0;
            for (int i = chArray.Length - 1; i >= 0; i--)
            {
                if ((count != 0) && ((count % 3) == 0))
                {
                    str = chArray[i].ToString() + "," + str;
                }
                else
                {
                    str = chArray[i].ToString() + str;
                }
                count++;
            }
            return str;
        }

        public bool UpdateHero(DB_HERO_DATA[] heroS)
        {
            // Upsert by lUniqueID that skips null entries; the result is always true.
            foreach (DB_HERO_DATA hero in heroS)
            {
                if (hero == null)
                {
                    continue;
                }
                if (this.m_Heros.ContainsKey(hero.lUniqueID))
                {
                    this.m_Heros.Remove(hero.lUniqueID);
                    this.m_Heros.Add(hero.lUniqueID, hero);
                }
                else
                {
                    this.m_Heros.Add(hero.lUniqueID, hero);
                }
            }
            return true;
        }

        /// <summary>
        /// Upsert of equipment by lUniqueID that skips null entries; the result is always true.
        /// </summary>
        public bool UpdateEquip(DB_EQUIP_DATA[] equipS) {
            foreach (DB_EQUIP_DATA data in equipS) {
                if (data != null) {
                    if (this.m_Equips.ContainsKey(data.lUniqueID)) {
                        this.m_Equips.Remove(data.lUniqueID);
                        this.m_Equips.Add(data.lUniqueID, data);
                    }
                    else {
                        this.m_Equips.Add(data.lUniqueID, data);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the listed ids and ignores those not present; the result is always true.
        /// </summary>
        public bool DeleteEquip(long[] equipS) {
            foreach (long equipId in equipS) {
                DB_EQUIP_DATA equip;
                if (m_Equips.TryGetValue(equipId, out equip)) {
                    m_Equips.Remove(equipId);
                }
            }
            return true;
        }

        /// <summary>
        /// Upsert of item records by lUniqueID.
        /// </summary>
        public void UpdateItemData(DB_ITEM_DATA[] itemData)
        {
            foreach (DB_ITEM_DATA data in itemData)
            {
                if (this.m_Items.ContainsKey(data.lUniqueID))
                {
                    this.m_Items.Remove(data.lUniqueID);
                    this.m_Items.Add(data.lUniqueID, data);
                }
                else
                {
                    this.m_Items.Add(data.lUniqueID, data);
                }
            }
        }

        /// <summary>
        /// Upsert of cleared stages by lUID.
        /// </summary>
        public void UpdateMapData(DB_MAP_DATA[] mapData)
        {
            foreach (DB_MAP_DATA data in mapData)
            {
                if (this.m_Maps.ContainsKey(data.lUID))
                {
                    this.m_Maps.Remove(data.lUID);
                    this.m_Maps.Add(data.lUID, data);
                }
                else
                {
                    this.m_Maps.Add(data.lUID, data);
                }
            }
        }

        /// <summary>
        /// Upsert by AwardType that skips null entries; GetAwardCount reads the result.
        /// </summary>
        public void UpdateAwardRecordData(DB_AWARD_RECORD[] awardRecordData)
        {
            foreach (DB_AWARD_RECORD record in awardRecordData)
            {
                if (record != null)
                {
                    if (this.m_AwardRecords.ContainsKey(record.AwardType))
                    {
                        this.m_AwardRecords.Remove(record.AwardType);
                        this.m_AwardRecords.Add(record.AwardType, record);
                    }
                    else
                    {
                        this.m_AwardRecords.Add(record.AwardType, record);
                    }
                }
            }
        }

        /// <summary>
        /// Upserts like UpdateItemData and returns what was gained: the positive increase in Num
        /// for a known item, or the whole Num for a new one. Example: stored Num 3 with incoming 8
        /// gives one entry of 5; incoming 2 gives none.
        /// </summary>
        public DB_ITEM_DATA[] UpdateItemDataEX(DB_ITEM_DATA[] itemData)
        {
            List<DB_ITEM_DATA> list = new List<DB_ITEM_DATA>();
            foreach (DB_ITEM_DATA data in itemData)
            {
                DB_ITEM_DATA existing;
                if (this.m_Items.TryGetValue(data.lUniqueID, out existing))
                {
                    if (data.Num > existing.Num)
                    {
                        list.Add(DB_ITEM_DATA.CreateItem(data.ItemID, data.Num - existing.Num, 0L));
                    }
                    this.m_Items.Remove(data.lUniqueID);
                    this.m_Items.Add(data.lUniqueID, data);
                }
                else
                {
                    this.m_Items.Add(data.lUniqueID, data);
                    list.Add(DB_ITEM_DATA.CreateItem(data.ItemID, data.Num, 0L));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Lowers Num by one in place. The record stays in m_Items even at 0, where the Num &gt; 0
        /// filters elsewhere skip it. Unknown ids are ignored.
        /// </summary>
        public void UpdateRemoveItemData(long itemData_id)
        {
            if (this.m_Items.ContainsKey(itemData_id))
            {
                DB_ITEM_DATA itemData;
                if (this.m_Items.TryGetValue(itemData_id, out itemData))
                {
                    itemData.Num--;
                }
            }
        }

        /// <summary>
        /// Sets Num in place on an existing record; unknown ids are ignored and nothing is added.
        /// </summary>
        public void UpdateItemData(long itemData_id, int num)
        {
            if (this.m_Items.ContainsKey(itemData_id))
            {
                DB_ITEM_DATA itemData;
                if (this.m_Items.TryGetValue(itemData_id, out itemData))
                {
                    itemData.Num = num;
                }
            }
        }

        /// <summary>
        /// True when m_MomoHead has passed or fewer than four whole hours remain. 36,000,000,000
        /// ticks is one hour, and integer division drops the remainder. Example: 3 h 59 min left
        /// gives 3, so true; exactly 4 h gives false.
        /// </summary>
        public bool ChickMomoHeadTime()
        {
            long temp = this.m_MomoHead - GData.ServerTime.Ticks;
            if (temp < 0L)
            {
                return true;
            }
            long tempTime = temp / 36000000000L;
            if (tempTime < 4L)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Upserts heroes and creates a hero book entry the first time each heroID appears,
        /// returning only the newly created entries. Two heroes with the same new heroID in one
        /// call create a single entry.
        /// </summary>
        public DB_HEROBOOK_DATA[] AddHero(DB_HERO_DATA[] Heros)
        {
            List<DB_HEROBOOK_DATA> list = new List<DB_HEROBOOK_DATA>();
            foreach (DB_HERO_DATA hero in Heros)
            {
                if (!this.m_Heros.ContainsKey(hero.lUniqueID))
                {
                    this.m_Heros.Add(hero.lUniqueID, hero);
                }
                else
                {
                    this.m_Heros[hero.lUniqueID] = hero;
                }
                if (!this.m_HeroBookList.ContainsKey(hero.heroID))
                {
                    DB_HEROBOOK_DATA book = DB_HEROBOOK_DATA.CreateHeroBook(hero.heroID);
                    this.m_HeroBookList.Add(hero.heroID, book);
                    list.Add(book);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Merges without clearing: for each Vestiges_id the entry with the later UpdataTime wins,
        /// and a tie keeps the stored one.
        /// </summary>
        public void LoadLimitPointData(DB_LIMITPOINT_DATA[] LimitPointData)
        {
            foreach (DB_LIMITPOINT_DATA data in LimitPointData)
            {
                DB_LIMITPOINT_DATA existing;
                if (!this.m_LimitPointData.TryGetValue(data.Vestiges_id, out existing))
                {
                    this.m_LimitPointData.Add(data.Vestiges_id, data);
                }
                else if (data.UpdataTime > existing.UpdataTime)
                {
                    this.m_LimitPointData[data.Vestiges_id] = data;
                }
            }
        }

        /// <summary>
        /// Debounce on the device clock. Returns false while the previous window is still open;
        /// otherwise opens a new window of sec seconds and returns true. Rejected calls do not
        /// extend the window.
        /// </summary>
        public bool CanClickBtn(int sec = 1)
        {
            if (this.m_ClickBtnTick >= DateTime.Now.Ticks)
            {
                return false;
            }
            this.m_ClickBtnTick = DateTime.Now.Ticks + (sec * TimeSpan.TicksPerSecond);
            return true;
        }

        /// <summary>
        /// Returns [hp, atk, def, effective level], all zero for a null hero or one missing from
        /// the hero table. Rank adds cumulative bonus levels: rank 2 adds 30, rank 3 adds 70, rank
        /// 4 adds 120, rank 5 adds 180 and rank 6 adds 250. Example: level 10 at rank 3 computes
        /// stats at level 80.
        /// </summary>
        public int[] GetHeroBaseAttr(DB_HERO_DATA hero)
        {
            int[] numArray = new int[4];
            for (int i = 0; i < numArray.Length; i++)
            {
                numArray[i] = 0;
            }
            if (hero == null)
            {
                return numArray;
            }
            _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
            if (data == null)
            {
                return numArray;
            }
            int level = hero.level;
            if (hero.rank >= 2)
            {
                level += 30;
            }
            if (hero.rank >= 3)
            {
                level += 40;
            }
            if (hero.rank >= 4)
            {
                level += 50;
            }
            if (hero.rank >= 5)
            {
                level += 60;
            }
            if (hero.rank >= 6)
            {
                level += 70;
            }
            int hp = data.nHP + Convert.ToInt32(Math.Round(data.fHPRate * level));
            int def = data.nDEF + Convert.ToInt32(Math.Round(data.fDEFRate * level));
            int atk = data.nATK + Convert.ToInt32(Math.Round(data.fATKRate * level));
            numArray[0] = hp;
            numArray[1] = atk;
            numArray[2] = def;
            numArray[3] = level;
            return numArray;
        }

        /// <summary>
        /// Returns [atk, def, 0], and the third element stays 0. Rank adds cumulative levels: rank
        /// 2 adds 10, rank 3 adds 30, rank 4 adds 60, rank 5 adds 100 and rank 6 adds 150. Example:
        /// cLevel 5 at rank 4 uses level 65. Stats round the same way as in GetHeroBaseAttr.
        /// </summary>
        public int[] GetEquipAttr(DB_EQUIP_DATA equip)
        {
            int[] numArray = new int[3];
            for (int i = 0; i < numArray.Length; i++)
            {
                numArray[i] = 0;
            }
            if (equip == null)
            {
                return numArray;
            }
            _EQUIPDATA_ data = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
            if (data == null)
            {
                return numArray;
            }
            int cLevel = equip.cLevel;
            if (equip.cRank >= 2)
            {
                cLevel += 10;
            }
            if (equip.cRank >= 3)
            {
                cLevel += 20;
            }
            if (equip.cRank >= 4)
            {
                cLevel += 30;
            }
            if (equip.cRank >= 5)
            {
                cLevel += 40;
            }
            if (equip.cRank >= 6)
            {
                cLevel += 50;
            }
            int def = data.nDEF + Convert.ToInt32(Math.Round(data.fDEFRate * cLevel));
            int atk = data.nATK + Convert.ToInt32(Math.Round(data.fATKRate * cLevel));
            numArray[0] = atk;
            numArray[1] = def;
            return numArray;
        }

        public bool GetEquipUser(DB_EQUIP_DATA dbEquipData)
        {
            // True when any owned hero's lEquipUID equals this equipment's id; every hero is
            // checked.
            bool flag = false;
            foreach (KeyValuePair<long, DB_HERO_DATA> pair in this.m_Heros)
            {
                if (pair.Value.lEquipUID == dbEquipData.lUniqueID)
                {
                    flag = true;
                }
            }
            return flag;
        }

        public bool GetEquipLock(DB_EQUIP_DATA dbEquipData)
        {
            // Tests bit 31 (value 2147483648) of the flag; GetNoSetEquipS leaves out equipment
            // with this bit set.
            return (dbEquipData.flag & 2147483648L) != 0L;
        }

        public string GetEquipRankSprite(byte cRank)
        {
            // Ranks 1 and 2 share the default sprite name, ranks 3 to 5 each have their own, and
            // rank 6 or any other value falls back to the default.
            string str = string.Empty;
            switch (cRank)
            {
                case 1:
                case 2:
                    str = "0114";
                    break;
                case 3:
                    str = "0113";
                    break;
                case 4:
                    str = "0109";
                    break;
                case 5:
                    str = "0110";
                    break;
                default:
                    str = "0114";
                    break;
            }
            return str;
        }

        public string GetHeroRankSprite(byte cRank)
        {
            // Ranks 1 and 2 share one name, ranks 3 to 6 each have their own, and any other value,
            // including 0, gets the default.
            string str = string.Empty;
            switch (cRank)
            {
                case 1:
                case 2:
                    str = "rank001";
                    break;
                case 3:
                    str = "rank002";
                    break;
                case 4:
                    str = "rank003";
                    break;
                case 5:
                    str = "rank004";
                    break;
                case 6:
                    str = "rank005";
                    break;
                default:
                    str = "rank006";
                    break;
            }

            return str;
        }

        public List<DB_EQUIP_DATA> GetNoSetEquipS()
        {
            // Equipment not worn by any hero and without lock bit 31; heroes with lEquipUID 0 add
            // nothing to the worn set. IsEquipFull and IsHaveNewHeroData use this list.
            List<long> wornEquipUIDs = new List<long>();
            List<DB_EQUIP_DATA> noSetEquips = new List<DB_EQUIP_DATA>();
            foreach (DB_HERO_DATA hero in m_Heros.Values)
            {
                if (hero.lEquipUID != 0L)
                {
                    wornEquipUIDs.Add(hero.lEquipUID);
                }
            }
            foreach (DB_EQUIP_DATA equip in m_Equips.Values)
            {
                if (wornEquipUIDs.Contains(equip.lUniqueID))
                {
                    continue;
                }
                if ((equip.flag & 2147483648L) != 0L)
                {
                    continue;
                }
                noSetEquips.Add(equip);
            }

            return noSetEquips;
        }

        public DB_EQUIP_DATA GetHeroSetEquip(DB_HERO_DATA hero)
        {
            // Returns the equipment the hero wears, or a freshly constructed DB_EQUIP_DATA when
            // none matches, so callers get a non-null object either way.
            DB_EQUIP_DATA dbEquipData = new DB_EQUIP_DATA();
            foreach (DB_EQUIP_DATA equip in m_Equips.Values)
            {
                if (equip.lUniqueID == hero.lEquipUID)
                {
                    return equip;
                }
            }

            return dbEquipData;
        }

        public bool IsCanEquip(DB_HERO_DATA hero, DB_EQUIP_DATA equip)
        {
            // Exclusive equipment fits only its own hero. Otherwise the hero's profession accepts
            // two cGrowUpFormula values: WARRIOR 1/2, GSR 3/4, MASTER 5/6, PRIEST 7/8, FIGHTER
            // 9/10 and SSR 11/12. Unknown hero or equipment ids and other professions give false.
            _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
            if (heroData == null)
            {
                return false;
            }
            _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
            if (equipData == null)
            {
                return false;
            }
            if ((equipData.uExclusiveHero != 0) && (equipData.uExclusiveHero != heroData.id))
            {
                return false;
            }
            switch (heroData.eProfessionType)
            {
                case _HERODATA_.ProfessionType.WARRIOR:
                    if (equipData.cGrowUpFormula == 1 || equipData.cGrowUpFormula == 2)
                    {
                        return true;
                    }
                    break;
                case _HERODATA_.ProfessionType.GSR:
                    if (equipData.cGrowUpFormula == 3 || equipData.cGrowUpFormula == 4)
                    {
                        return true;
                    }
                    break;
                case _HERODATA_.ProfessionType.SSR:
                    if (equipData.cGrowUpFormula == 11 || equipData.cGrowUpFormula == 12)
                    {
                        return true;
                    }
                    break;
                case _HERODATA_.ProfessionType.MASTER:
                    if (equipData.cGrowUpFormula == 5 || equipData.cGrowUpFormula == 6)
                    {
                        return true;
                    }
                    break;
                case _HERODATA_.ProfessionType.PRIEST:
                    if (equipData.cGrowUpFormula == 7 || equipData.cGrowUpFormula == 8)
                    {
                        return true;
                    }
                    break;
                case _HERODATA_.ProfessionType.FIGHTER:
                    if (equipData.cGrowUpFormula == 9 || equipData.cGrowUpFormula == 10)
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns a tutorial step code for a flag that is not yet set, and 0 when the flag is
        /// already set or has no code. Flags from ENTER_HEROF up also stay at 0 until BEGINBATTLE
        /// has been set in the tutorial mask.
        /// </summary>
        public uint CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG checkFlag)
        {
            if ((this.m_lTutorFlag & ((long)checkFlag)) == 0L)
            {
                if ((checkFlag >= C2M_SendTutorFlag.TUTOR_FLAG.ENTER_HEROF) && ((this.m_lTutorFlag & (long)C2M_SendTutorFlag.TUTOR_FLAG.BEGINBATTLE) == 0L))
                {
                    return 0;
                }
                // Codes run from 1 to 9 for the early flags and count up from 0x2711 for the later
                // ones.
                switch (checkFlag)
                {
                    case C2M_SendTutorFlag.TUTOR_FLAG.LOAD:
                        return 1;

                    case C2M_SendTutorFlag.TUTOR_FLAG.TO_TOWN:
                        return 2;

                    case C2M_SendTutorFlag.TUTOR_FLAG.HERO_UPGRADE:
                        return 3;

                    case C2M_SendTutorFlag.TUTOR_FLAG.CREATE_NOVICE_GUILD:
                        return 4;

                    case C2M_SendTutorFlag.TUTOR_FLAG.REACTIVE:
                        return 5;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ANTAGONIZE:
                        return 6;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_SOLOMAINTASK:
                        return 7;

                    case C2M_SendTutorFlag.TUTOR_FLAG.UPGRADE_BUILD:
                        return 8;

                    case C2M_SendTutorFlag.TUTOR_FLAG.BEGINBATTLE:
                        return 9;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_HEROF:
                        return 0x2711;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_HEROEQUIP:
                        return 0x2712;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_TOWER:
                        return 0x2713;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_BATTLE:
                        return 0x2714;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_SOLOHEROFORMATION:
                        return 0x2715;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_ARENABATTLEFORMATION:
                        return 0x2716;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_GYMSTORY:
                        return 0x2717;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_STAGESELECT:
                        return 0x2718;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_EVOLUTIONCORRIDORFORMATION:
                        return 0x2719;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_WORLDBOSSFORMATION:
                        return 0x271a;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_WORLDBOSS:
                        return 0x271b;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_EQUIP:
                        return 0x271c;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_EXPLORE:
                        return 0x271d;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_GYM:
                        return 0x271e;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_STRENGTHEN:
                        return 0x271f;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_EXPLORERESULT:
                        return 0x2720;

                    case C2M_SendTutorFlag.TUTOR_FLAG.ENTER_EVOLUTIONCORRIDOR:
                        return 0x2721;
                }
                // Flags with no named case are matched on their raw bit values, 0x20000000 to
                // 0x200000000, and continue the code sequence from 0x2722.
                switch ((long)checkFlag)
                {
                    case 0x20000000L:
                        return 0x2722;

                    case 0x40000000L:
                        return 0x2723;

                    case 0x80000000L:
                        return 0x2724;

                    case 0x100000000L:
                        return 0x2725;

                    case 0x200000000L:
                        return 0x2726;
                }
            }
            return 0;
        }

        public bool IsHaveNewItemData()
        {
            // True when any item id is missing from the "Item" seen list; records with Num 0 count
            // as well.
            foreach (DB_ITEM_DATA data in this.m_Items.Values)
            {
                if (this.IsNewItem(data))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNewItem(DB_ITEM_DATA dbItemData)
        {
            if (dbItemData == null)
            {
                return false;
            }
            // The seen list is delimited by "/", so searching for "/id/" cannot match one id
            // inside another: "/12/" does not match id 2.
            return !this.GetTempData("Item").Contains("/" + dbItemData.lUniqueID + "/");
        }

        public bool IsHaveNewHeroData()
        {
            // For each hero, returns true on the first of these: an unseen hero, IsHeroCanExceed,
            // IsHeroCanUpgrade, or an unworn, unlocked piece the hero can equip whose
            // hero-equipment pair is unseen. GetNoSetEquipS is rebuilt for each hero.
            foreach (DB_HERO_DATA dbHeroData in this.m_Heros.Values)
            {
                if (this.IsNewHero(dbHeroData) || this.IsHeroCanExceed(dbHeroData)||this.IsHeroCanUpgrade(dbHeroData))
                {
                    return true;
                }
                foreach (DB_EQUIP_DATA dbEquipData in this.GetNoSetEquipS())
                {
                    if (IsCanEquip(dbHeroData, dbEquipData))
                        if (this.IsNewHeroEquip(dbHeroData, dbEquipData))
                        {
                            return true;
                        }
                }
            }
            return false;
        }

        public bool IsNewHero(DB_HERO_DATA dbHeroData)
        {
            if (dbHeroData == null)
            {
                return false;
            }
            return !this.GetTempData("Hero").Contains("/" + dbHeroData.lUniqueID + "/");
        }

        //是否最大等级可升品
        public bool IsHeroCanExceed(DB_HERO_DATA dbHeroData)
        {
            // True when the level equals GetLevelLimit and nExceed is below 4.
            if ((dbHeroData.level == dbHeroData.GetLevelLimit()) && (dbHeroData.nExceed < 4))
            {
                return true;
            }
            return false;
        }
        //是否最大等级可升级
        public bool IsHeroCanUpgrade(DB_HERO_DATA dbHeroData)
        {
            // True when the level equals GetLevelLimit and rank is not 6.
            if ((dbHeroData.level == dbHeroData.GetLevelLimit()) && (dbHeroData.rank != 6))
            {
                return true;
            }
            return false;
        }

        public bool IsNewHeroEquip(DB_HERO_DATA dbHeroData, DB_EQUIP_DATA dbEquipData)
        {
            if ((dbHeroData == null) || (dbEquipData == null))
            {
                return false;
            }
            // Pairs are stored as "heroUID-equipUID" in the "HeroEquip" list.
            return !this.GetTempData("HeroEquip").Contains("/" + dbHeroData.lUniqueID + "-" + dbEquipData.lUniqueID + "/");
        }

        public bool IsHaveNewEquipData()
        {
            // True for any unseen equipment, or any piece at its level limit below rank 5.
            foreach (DB_EQUIP_DATA data in this.m_Equips.Values)
            {
                if (this.IsNewEquip(data) || this.IsEquipCanUpgrade(data))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNewEquip(DB_EQUIP_DATA dbEquipData)
        {
            if (dbEquipData == null)
            {
                return false;
            }
            return !this.GetTempData("Equip").Contains("/" + dbEquipData.lUniqueID + "/");
        }

        public bool IsEquipCanUpgrade(DB_EQUIP_DATA dbEquipData)
        {
            // True when cLevel equals GetLevelLimit and cRank is not 5.
            if ((dbEquipData.cLevel == dbEquipData.GetLevelLimit()) && (dbEquipData.cRank != 5))
            {
                return true;
            }
            return false;
        }

        public bool IsHaveNewFriendData()
        {
            // Any pending check-friend entry counts as new before the unseen friends are checked.
            if (this.m_CheckFriendList.Count >= 1)
            {
                return true;
            }
            foreach (M2C_DB_FRIEND_DATA friend in this.m_Friends.Values)
            {
                if (this.IsNewFriend(friend))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNewFriend(M2C_DB_FRIEND_DATA dbFriendData)
        {
            if (dbFriendData == null)
            {
                return false;
            }
            return !this.GetTempData("Friend").Contains("/" + dbFriendData.lUniqueID + "/");
        }

        public bool IsHaveNewTownData()
        {
            // True on the first of three events. An open building (cBuildOpen 1) counts when its
            // lGetTime lies after the last town visit and before now. A town monster counts once
            // it was created at least 30 minutes before server time, regardless of the visit. An
            // explore counts when its EndTime lies after the visit and at or before now.
            DateTime lastEnterTime = this.GetLastEnterTownTime();
            foreach (DB_BUILD_DATA build in this.m_BuildDataS.Values)
            {
                _BUILD_ buildData = _GAMEDATA_<uint, _BUILD_>.GetData(build.uBuildID);
                if ((buildData != null) && (buildData.cBuildOpen == 1))
                {
                    if ((build.lGetTime < GData.ServerTime.Ticks) && (build.lGetTime > lastEnterTime.Ticks))
                    {
                        return true;
                    }
                }
            }
            foreach (DateTime monsterTime in this.m_DBTownData.lCreateMonsterDateTimes)
            {
                if (GData.ServerTime.AddMinutes(-30.0) >= monsterTime)
                {
                    return true;
                }
            }
            foreach (DB_EXPLORE_DATA explore in this.m_ExploreDataS.Values)
            {
                if ((explore.EndTime <= GData.ServerTime) && (explore.EndTime > lastEnterTime))
                {
                    return true;
                }
            }
            return false;
        }

        public DateTime GetLastEnterTownTime()
        {
            // Parses the "LastEnterTownTime" preference. A missing value is replaced by the text
            // of DateTime.MinValue, and a failed parse also leaves DateTime.MinValue, because
            // TryParse sets its output to the default value. In both cases every event counts as
            // after the last visit.
            string stTime = UnityEngine.PlayerPrefs.GetString("LastEnterTownTime");
            DateTime time;
            if (string.IsNullOrEmpty(stTime))
            {
                time = DateTime.MinValue;
                stTime = time.ToString("yyyy-MM-dd HH:mm:ss");
            }
            DateTime.TryParse(stTime, out time);
            return time;
        }

        public bool IsHaveNewShopData()
        {
            return false;
        }

        public bool IsCanDraw()
        {
            // The non-short-circuit | reads both price rows. True when friend points cover row 1's
            // Reputation, or when paid plus free points cover row 3's Point.
            return (this.m_iFriendPoint >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation) | ((this.m_lPoints + this.m_lFreePoints) >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point);
        }

        public bool IsCanDraw(bool isReputation)
        {
            // Checks only the currency selected by isReputation, against the same price rows.
            if (isReputation)
            {
                return this.m_iFriendPoint >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation;
            }
            return (this.m_lPoints + this.m_lFreePoints) >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point;
        }

        public bool IsHaveNewGovernmentData()
        {
            foreach (DB_GOVERNMENT_DATA data in this.m_GovernmentList.Values)
            {
                if (this.IsNewGovernment(data))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsNewGovernment(DB_GOVERNMENT_DATA dbGovernmentData)
        {
            if (dbGovernmentData == null)
            {
                return false;
            }
            // Keyed on id in the "Government" seen list.
            return !this.GetTempData("Government").Contains("/" + dbGovernmentData.id + "/");
        }

        public string GetTempData(string stTempDataName)
        {
            // Returns the seen list for a name; when the list is empty it is set to "/" and saved,
            // so every stored id ends up between slashes.
            string str = UnityEngine.PlayerPrefs.GetString(stTempDataName);
            if (string.IsNullOrEmpty(str))
            {
                str = "/";
                UnityEngine.PlayerPrefs.SetString(stTempDataName, str);
            }
            return str;
        }

        public void SetTempData(string stTempDataName, string stValue)
        {
            // Appends stValue and a closing "/" to the stored list, reading PlayerPrefs directly,
            // so GetTempData must have initialised the key first. Starting from "/", adding "12"
            // gives "/12/". On a missing key it gives "12/", which the IsNew* lookups never match.
            UnityEngine.PlayerPrefs.SetString(stTempDataName, UnityEngine.PlayerPrefs.GetString(stTempDataName) + stValue + "/");
        }
    }
}

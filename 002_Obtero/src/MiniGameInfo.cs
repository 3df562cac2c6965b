/*
 * Holds the state of one event mini-game session: event settings, per-user and per-team event
 * point records, story data and action counters. It derives point totals and reward lists from
 * that state. Point records arrive as lists that the Update methods merge by id, and totals are
 * summed again from those records on each read. Points gained are the difference between that sum
 * and the value saved before play. Terms, throw patterns and incentive sections come from
 * MasterDataManager, while the best game item and its ratio come from MyUserData.Instance and are
 * cached per mini-game type.
 */
using System;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Models.Data.Request;
using Beltelio.Util;

/// <summary>
/// Identifies one event term by number; the event itself comes from whichever MiniGameInfo is
/// passed in.
/// </summary>
[Serializable]
public class MiniGameTermInfo
{
    public MiniGameTermInfo(int termNumber)
    {
        this.termNumber = termNumber;
    }

    /// <summary>
    /// ターム番号
    /// </summary>
    public int termNumber { get; set; }

    /// <summary>
    /// イベント情報
    /// </summary>
    /// <param name="miniGameInfo">Mini game info.</param>
    /// <returns>イベントタームデータ（取得失敗したらnull）</returns>
    public EventTermLargeData GetTermData(MiniGameInfo miniGameInfo)
    {
        // Looks the event up by the passed game's eventId and returns the first term whose
        // termNumber matches. It returns null when the event is unknown or no term has that
        // number, since List.Find returns null for reference types.
        var eventData = MasterDataManager.GetEvent(miniGameInfo.eventId);
        if (eventData != null)
        {
            return eventData.terms.Find(t => t.termNumber == this.termNumber);
        }
        return null;

    }
}

/// <summary>
/// ミニゲームの情報
/// </summary>
[Serializable]
public class MiniGameInfo
{

    /// <summary>
    /// イベントID
    /// </summary>
    public int eventId { get; set; }

    /// <summary>
    /// イベントレイドの種類
    /// </summary>
    public Obtero.Const.EventRaidType eventRaidType { get; set; }

    /// <summary>
    /// 背景ID
    /// </summary>
    public int backgroundId { get; set; }

    /// <summary>
    /// 対戦難易度ID
    /// </summary>
    public int difficulty { get; set; }

    /// <summary>
    /// Backing field that starts at None; assigning through the property below also refreshes the
    /// item caches.
    /// </summary>
    private MinigameType _miniGameType = MinigameType.None;
    /// <summary>
    /// ミニゲーム種類
    /// </summary>
    public MinigameType miniGameType
    {
        get
        {
            return _miniGameType;
        }
        set
        {
            _miniGameType = value;
            // Each assignment calls CalculateBestGameItemSkill, which queries MyUserData.Instance
            // for the new type, so the user data singleton must be available whenever the type is
            // set.
            CalculateBestGameItemSkill();
        }
    }

    /// <summary>
    /// イベント種類
    /// </summary>
    public EventType eventType { get; set; }

    /// <summary>
    /// ミニゲームイベントの種類
    /// お題難易度などで使われる
    /// </summary>
    public EventMinigameType eventMinigameType { get; set; }

    /// <summary>
    /// キャラID
    /// バッター、選手など
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual int characterId { get { return 0; } }

    /// <summary>
    /// キャラ種類
    /// バッター、選手など
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual CharacterType characterType { get { return CharacterType.None; } }

    /// <summary>
    /// 獲得ポイント
    /// </summary>
    public List<int> points { get; set; }

    /// <summary>
    /// 獲得ポイント（ミス）
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public int pointMiss { get { return points[0]; } }

    /// <summary>
    /// 獲得ポイント（ヒット！）
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public int pointGood { get { return points[1]; } }

    /// <summary>
    /// 獲得ポイント（ヒットヒット！）
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public int pointExcellent { get { return points[2]; } }
    
    /// <summary>
    /// Per-user point records, one per id. UpdateUserEventPoints merges into this list and the
    /// total methods sum over it; a null list counts as zero.
    /// </summary>
    public List<UserEventPointLargeData> userEventPoints { get; set; }

    public EventUserRankingLargeData rankingBefore { get; set; }
    
    public EventUserRankingLargeData rankingAfter { get; set; }

    /// <summary>
    /// Rival data defaults to null here and is left out of JSON; subclasses supply it by override.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual PlayerAvatarAnimationData rivalAnimationData { get { return null; } }
    [Newtonsoft.Json.JsonIgnore]
    public virtual NpcAvatarAnimationData npcIdRivalAnimationData { get { return null;}}
    public bool isUsingNpcId { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public virtual string rivalName { get { return string.Empty; } }

    /// <summary>
    /// Best item per mini-game type, filled by CalculateBestGameItemSkill. A null entry means
    /// either not computed yet or no item found.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private Dictionary<MinigameType, GameItemData> _itemDatas = new Dictionary<MinigameType, GameItemData>();
    [Newtonsoft.Json.JsonIgnore]
    public virtual GameItemData itemData
    {
        get
        {
            // A missing or null entry triggers a lookup, so when the user has no suitable item the
            // lookup runs again on every read.
            if (!_itemDatas.ContainsKey(miniGameType) || _itemDatas[miniGameType] == null)
            {
                CalculateBestGameItemSkill();
            }
            // The indexer cannot throw here because CalculateBestGameItemSkill adds a key for the
            // current type before assigning it.
            return _itemDatas[miniGameType];
        }
    }

    /// <summary>
    /// Event correction item per mini-game type, filled by the same lookup as _itemDatas.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private Dictionary<MinigameType, EventGameItemLargeData> _eventItemDatas = new Dictionary<MinigameType, EventGameItemLargeData>();

    [Newtonsoft.Json.JsonIgnore]
    /// <summary>
    /// イベント補正用アイテム情報（使用していないならnull）
    /// </summary>
    public virtual EventGameItemLargeData eventItemData
    {
        get
        {
            // Same lazy pattern as itemData; a null result is returned as is.
            if (!_eventItemDatas.ContainsKey(miniGameType) || _eventItemDatas[miniGameType] == null)
            {
                CalculateBestGameItemSkill();
            }
            return _eventItemDatas[miniGameType];
        }
    }

    /// <summary>
    /// Ratio per type; the type is nullable so that an entry not yet computed can be told apart
    /// from a computed one.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private Dictionary<MinigameType, float?> _itemRatios = new Dictionary<MinigameType, float?>();
    [Newtonsoft.Json.JsonIgnore]
    public float itemRatio
    {
        get
        {
            if (!_itemRatios.ContainsKey(miniGameType) || _itemRatios[miniGameType] == null)
            {
                CalculateBestGameItemSkill();
            }
            // After a lookup the entry holds the float written by CalculateBestGameItemSkill; the
            // 1.0 fallback only covers a null entry.
            return _itemRatios[miniGameType] ?? 1.0f;
        }
    }
    /// <summary>
    /// Ensures that all three caches have a key for the current type, then overwrites those entries
    /// from one GetBestGameItemAndRatio call. Item, event item and ratio for a type therefore
    /// always come from the same lookup, and entries of other types are left untouched.
    /// </summary>
    private void CalculateBestGameItemSkill()
    {
        if (!_itemRatios.ContainsKey(miniGameType))
        {
            _itemRatios.Add(miniGameType, null);
        }
        if (!_itemDatas.ContainsKey(miniGameType))
        {
            _itemDatas.Add(miniGameType, null);
        }
        if (!_eventItemDatas.ContainsKey(miniGameType))
        {
            _eventItemDatas.Add(miniGameType, null);
        }

        float ratio;
        GameItemData itemData = null;
        EventGameItemLargeData eventItemData = null;

        // The out parameters replace the null defaults above, and whatever they return, null items
        // included, is stored as is.
        MyUserData.Instance.GetBestGameItemAndRatio(eventId, miniGameType, out itemData, out eventItemData, out ratio);

        _itemRatios[miniGameType] = ratio;
        _itemDatas[miniGameType] = itemData;
        _eventItemDatas[miniGameType] = eventItemData;
    }

    /// <summary>
    /// Story shown before play; unlike completeStory it has no JsonIgnore, so it is written to
    /// JSON.
    /// </summary>
    private StoryData _startStory;
    /// <summary>
    /// スタート時のストーリー
    /// </summary>
    public StoryData startStory
    {
        set
        {
            _startStory = value;
        }
        get
        {
            return _startStory;
        }
    }

    /// <summary>
    /// スタート時のキャラデータ
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual StorySerifLargeData startStorySerif
    {
        get
        {
            // Expects startStory to be set and to hold at least one serif; there is no null
            // fallback as in completeStorySerif.
            return startStory.storySerifs[0];
        }
    }


    private StoryData _completeStory;
    /// <summary>
    /// 終了後のストーリー
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public StoryData completeStory
    {
        set
        {
            _completeStory = value;
        }
        get
        {
            return _completeStory;
        }
    }

    /// <summary>
    /// 終了時のキャラデータ
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual StorySerifLargeData completeStorySerif
    {
        get
        {
            // Returns the first serif only when a story with a non-empty serif list exists;
            // otherwise it returns null.
            if (completeStory != null && completeStory.storySerifs != null && completeStory.storySerifs.Count > 0)
            {
                return completeStory.storySerifs[0];
            }
            return null;
        }
    }

    /// <summary>
    /// 最大アクション可能回数
    /// </summary>
    public int actionAmount { get; set; }

    /// <summary>
    /// 現在のアクション回数
    /// </summary>
    public int actionCount { get; set; }

    /// <summary>
    /// 獲得ポイント計
    /// </summary>
    public int actionPoint
    {
        get;
        set;
    }

    /// <summary>
    /// 生でのポイント
    /// </summary>
    public int rawActionPoint
    {
        get;
        set;
    }
    

    /// <summary>
    /// イベントポイント
    /// </summary>
    /// <param name="userPoints"></param>
    public void UpdateUserEventPoints(List<UserEventPointLargeData> userPoints)
    {
        // A null list is replaced by an empty one first, so the list exists after any call, even
        // when the input is null.
        if (userEventPoints == null)
        {
            userEventPoints = new List<UserEventPointLargeData>();
        }
        if (userPoints != null)
        {
            foreach (var userPoint in userPoints)
            {
                // Records are matched by id: a record with a known id is replaced whole, and a
                // record with a new id is appended. For example, stored ids {1, 2} plus incoming
                // {2, 3} give {1, 2 with the new value, 3}.
                int index = userEventPoints.FindIndex(p => p.id == userPoint.id);
                if (index >= 0)
                {
                    userEventPoints[index] = userPoint;
                }
                else
                {
                    userEventPoints.Add(userPoint);
                }
            }
        }
    }

    /// <summary>
    /// ゲーム開始前のターム番号
    /// </summary>
    public long initTermNumber
    {
        get;
        set;
    }

    /// <summary>
    /// ゲーム開始前のイベントポイント
    /// </summary>
    public long initUserPoint
    {
        // Snapshot taken before the game; gotUserPoint and the parameterless GetIncentiveList
        // compare the current BP total against it.
        get;
        set;
    }

    /// <summary>
    /// ゲーム開始前の累計ポイント
    /// </summary>
    public long initTotalUserPoint
    {
        get;
        set;
    }

    /// <summary>
    /// ゲームで獲得したポイント
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public long gotUserPoint
    {
        get
        {
            // Computed, not stored. For example, initUserPoint 1200 and BP records of 1000 and 500
            // give 1500 - 1200 = 300.
            return totalUserPoint - initUserPoint;
        }
    }

    /// <summary>
    /// 累計ポイント
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public long totalUserPoint
    {
        get
        {
            // Sums only BP records; other point types are read through GetTotalPoint.
            return GetTotalPoint(EventPointType.BP);
        }
    }

    /// <summary>
    /// 累計ポイント
    /// </summary>
    /// <param name="pointType"></param>
    /// <returns></returns>
    public long GetTotalPoint(EventPointType pointType)
    {
        // Adds the point of every record with the given type; a null list or no matching record
        // yields 0.
        long totalPoint = 0;
        if (userEventPoints != null)
        {
            foreach (var userPoint in userEventPoints)
            {
                if (userPoint.type == pointType)
                {
                    totalPoint += userPoint.point;
                }
            }
        }
        return totalPoint;
    }

    /// <summary>
    /// タームポイント
    /// </summary>
    /// <param name="pointType"></param>
    /// <returns></returns>
    public long GetTermTotalPoint(EventPointType pointType, int termNumber)
    {
        // Filters on both type and term number, so records from other terms are ignored.
        if (userEventPoints == null || userEventPoints.Count == 0)
        {
            return 0;
        }
        long totalPoint = 0;
        foreach (var userPoint in userEventPoints)
        {
            if (userPoint.type == pointType && userPoint.termNumber == termNumber)
            {
                totalPoint += userPoint.point;
            }
        }
        return totalPoint;
    }

    /// <summary>
    /// ミニゲームのバッティングモード。
    /// チュートリアルでセットされる
    /// </summary>
    public Obtero.Const.MinigameBattingMode battingMode { get; set; }

    /// <summary>
    /// ミニゲームの結果表示用のバッティングモード。
    /// </summary>
    public Obtero.Const.MinigameBattingMode battingModeForResult { get; set; }

    /// <summary>
    /// ミニゲームのバッティングモードミスに対するポイント補正
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual float battingModeBonusForMiss { get { return 1.0f; } }

    /// <summary>
    /// ミニゲームのバッティングモードヒットに対するポイント補正
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual float battingModeBonusForGood { get { return 1.0f; } }

    /// <summary>
    /// ミニゲームのバッティングモード大ヒットに対するポイント補正
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public virtual float battingModeBonusForExcellent { get { return 1.0f; } }

    /// <summary>
    /// 投げるボールの種類を取得
    /// </summary>
    /// <param name="minigameType"></param>
    /// <param name="difficulty"></param>
    /// <returns></returns>
    public List<ThrowType> GetBallThrowTypes(MinigameType minigameType, int difficulty)
    {
        // Master data can hold several rows for one type and difficulty. One row is picked at
        // random on each call, so repeated calls may return different throw lists.
        List<MinigameDifficultyData> minigameDifficulties = MasterDataManager.GetMinigameDifficuties(minigameType, difficulty);

        // When no row exists for this type and difficulty, the method throws
        // InvalidOperationException instead of returning an empty list.
        if (minigameDifficulties.Count > 0)
        {
            // The int overload of UnityEngine.Random.Range excludes the maximum, so the index runs
            // from 0 to Count - 1.
            int index = UnityEngine.Random.Range(0, minigameDifficulties.Count);
            return minigameDifficulties[index].throwType;
        }
        else
        {
            //MiniGame種類と難易度が存在しない
            throw new InvalidOperationException("MiniGameType(" + minigameType + ")的Difficulty(" + difficulty + ")不存在");
        }
    }

    /// <summary>
    /// イベント情報を取得する
    /// </summary>
    public EventTermLargeData GetTermData()
    {
        // Returns the event's term property directly rather than matching a term number as
        // MiniGameTermInfo.GetTermData does.
        var eventData = MasterDataManager.GetEvent(eventId);
        if (eventData != null)
        {
            return eventData.term;
        }
        // 取得に失敗した場合はnullを返す
        return null;
    }

    /// <summary>
    /// 最後に開いたタームを取得
    /// 複数ある場合は、終了時間が一番遅いタームが返ってくる
    /// 　開催予定は除く
    /// </summary>
    public EventTermLargeData GetLastOpenTermData()
    {
        // Scans the event's open terms and keeps the Open-type term that has already started and
        // has the latest endAt.
        var eventData = MasterDataManager.GetEvent(eventId);
        if (eventData != null)
        {
            EventTermLargeData termData = null;

            foreach (var term in eventData.GetOpenTerms())
            {
                // Terms whose type is not Open are skipped, even though they come from
                // GetOpenTerms.
                if (term.termType != EventTermLargeData.TermType.Open)
                {
                    continue;
                }
                //開催が開始していない場合
                if (DateTimeUtil.Now < term.startAt)
                {
                    continue;
                }
                // The first qualifying term is taken and is replaced only by a strictly later
                // endAt, so when end times are equal the term listed earlier wins. For example,
                // started terms ending at hour 10 and hour 12 give the one ending at hour 12.
                if (termData == null)
                {
                    termData = term;
                }
                else if (termData.endAt < term.endAt)
                {
                    termData = term;
                }
            }

            return termData;
        }
        // 取得に失敗した場合はnullを返す
        return null;
    }

    /// <summary>
    /// 開いているタームの名前を取得
    /// </summary>
    /// <returns></returns>
    public string GetLastOpenTermName()
    {
        // Returns an empty string rather than null when no started open term exists.
        var termData = GetLastOpenTermData();
        if (termData != null)
        {
            return termData.name;
        }
        return System.String.Empty;
    }

    /// <summary>
    /// ターム名取得
    /// </summary>
    public string GetTermName()
    {
        // Empty string when the event or its term is missing.
        var termData = GetTermData();
        if (termData != null)
        {
            return termData.name;
        }
        return System.String.Empty;
    }

    /// <summary>
    /// 自分がキャプテンか
    /// </summary>
    /// <returns></returns>
    public virtual bool IsCaptain()
    {
        // Base answer for a plain mini-game; only an override can return true.
        return false;
    }

    /// <summary>
    /// インセンティブを取得
    /// </summary>
    /// <returns></returns>
    public List<MiniGameResultController.GotItemParam> GetIncentiveList()
    {
        // Uses the BP type over the span from initUserPoint to the current BP total, which is the
        // rewards reached during this game.
        return GetIncentiveList(eventId, eventRaidType, EventPointType.BP, initUserPoint, totalUserPoint);
    }

    /// <summary>
    /// ポイントが増えたので、貰えるはずだったアイテムを生成して返す
    /// </summary>
    /// <returns></returns>
    public List<MiniGameResultController.GotItemParam> GetIncentiveList(int eventId, EventRaidType eventRaidType, EventPointType eventPointType, long oldPoint, long newPoint)
    {
        // The result is keyed by a point value, and each key becomes the second GotItemParam
        // argument in CreateIncentiveParam.
        Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> incentiveData = MasterDataManager.GetEventPointIncentiveProducts(eventId, eventRaidType, eventPointType, oldPoint, newPoint);

        // The section just below oldPoint supplies the starting point shared by every returned
        // entry; it is 0 when no such section exists.
        var oldSectionData = MasterDataManager.GetPrevIncentiveSection(eventId, eventRaidType, eventPointType , oldPoint);
        long oldSectionPoint = oldSectionData != null ? oldSectionData.point : 0L;

        return CreateIncentiveParam(oldSectionPoint, incentiveData);
    }

    /// <summary>
    /// 次のインセンティブを取得
    /// </summary>
    /// <returns></returns>
    public MiniGameResultController.GotItemParam GetNextIncentive()
    {
        return GetNextIncentive(eventId, eventRaidType, EventPointType.BP, totalUserPoint);
    }

    /// <summary>
    /// 次のインセンティブを取得
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="eventRaidType"></param>
    /// <param name="currentPoint"></param>
    /// <returns></returns>
    public MiniGameResultController.GotItemParam GetNextIncentive(int eventId, EventRaidType eventRaidType, EventPointType eventPointType, long currentPoint)
    {
        // A null or empty result means there is no further reward, and null is returned.
        Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> incentiveData = MasterDataManager.GetEventPointNextIncentiveProduct(eventId, eventRaidType, eventPointType, currentPoint);

        if (incentiveData == null || incentiveData.Count <= 0)
        {
            //次のインセンティブが無い
            return null;
        }

        // Same starting point as in GetIncentiveList, taken from the section below currentPoint.
        var oldSectionData = MasterDataManager.GetPrevIncentiveSection(eventId, eventRaidType, eventPointType ,currentPoint);
        long oldSectionPoint = oldSectionData != null ? oldSectionData.point : 0L;

        MiniGameResultController.GotItemParam ret = null;
        // Only the first pair the dictionary enumerates is used; the loop exits after one pass.
        foreach (var data in incentiveData)
        {
            var productData = data.Value.ConvertAll<ProductEntity>(ConvertToProductEntity);
            ret = new MiniGameResultController.GotItemParam(oldSectionPoint, data.Key, productData);
            break;
        }

        return ret;
    }

    /// <summary>
    /// サーバから貰ったインセンティブのデータを扱いやすくする
    /// </summary>
    /// <param name="prevPoint">コンプリートに必要なポイント</param>
    /// <param name="incentiveData">XdayのX日のデータ</param>
    /// <returns></returns>
    List<MiniGameResultController.GotItemParam> CreateIncentiveParam(long prevPoint, Dictionary<long, List<EventPointIncentiveSectionProductLargeData>> incentiveData)
    {
        // Builds one GotItemParam per dictionary entry, in enumeration order, each with the same
        // prevPoint and its products converted. An empty dictionary gives an empty list.
        var gotItemParams = new List<MiniGameResultController.GotItemParam>();
        foreach (var data in incentiveData)
        {
            var productData = data.Value.ConvertAll<ProductEntity>(ConvertToProductEntity);
            MiniGameResultController.GotItemParam param = new MiniGameResultController.GotItemParam(prevPoint, data.Key, productData);
            gotItemParams.Add(param);
        }

        return gotItemParams;
    }

    /// <summary>
    /// Casts each incentive product to ProductEntity for the ConvertAll calls above.
    /// </summary>
    ProductEntity ConvertToProductEntity(EventPointIncentiveSectionProductLargeData data)
    {
        return (ProductEntity)data;
    }

    /// <summary>
    /// 精密打撃モードか
    /// </summary>
    /// <returns></returns>
    public virtual bool IsPrecisionMode()
    {
        // Base default; only overrides report precision mode or add a charge bonus.
        return false;
    }

    /// <summary>
    /// 精密打撃モードの回数
    /// </summary>
    public int PrecisionModeCount
    {
        get;
        set;
    }

    /// <summary>
    /// チームシャウダウンかどうか
    /// </summary>
    public virtual bool IsTeamShowdown()
    {
        return false;
    } 

    /// <summary>
    /// チャージ時のボーナス
    /// </summary>
    /// <returns></returns>
    public virtual int GetChargePointBonus()
    {
        return 0;
    }

    /// <summary>
    /// 部隊か
    /// </summary>
    /// <returns></returns>
    public virtual bool IsCorps()
    {
        return false;
    }
    
    /// <summary>
    /// チーム対抗イベントのマルチレイドか
    /// </summary>
    /// <returns></returns>
    public virtual bool IsTeamMultiRaid()
    {
        return false;
    }
}

/// <summary>
/// Adds team-wide point records and rankings; the total and merge logic mirrors the per-user
/// versions in MiniGameInfo.
/// </summary>
public class MiniGameTeamInfo : MiniGameInfo
{
    /// <summary>
    /// チーム別イベントランキング（試合前）
    /// </summary>
    public EventTeamRankingLargeData teamRanking { get; set; }
    
    /// <summary>
    /// チーム別イベントランキング（試合後）
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public EventTeamRankingLargeData teamRankingAfter { get; set; }

    public long initTeamPoint
    {
        get;
        set;
    }

    /// <summary>
    /// チームの累計ポイント
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public long totalTeamPoint
    {
        get
        {
            // Recomputed on each read from BP records only; a null list gives 0.
            long teamTotalPoint = 0;
            if (teamEventPoints != null)
            {
                foreach (var teamPoint in teamEventPoints)
                {
                    if (teamPoint.type == EventPointType.BP)
                    {
                        teamTotalPoint += teamPoint.point;
                    }
                }
            }
            return teamTotalPoint;
        }
    }

    public List<TeamEventPointLargeData> teamEventPoints { get; set; }

    /// <summary>
    /// Same merge rule as UpdateUserEventPoints: a record with a matching id is replaced, any other
    /// record is appended, and a null list is created first.
    /// </summary>
    public void UpdateTeamEventPoints(List<TeamEventPointLargeData> teamPoints)
    {
        if (teamEventPoints == null)
        {
            teamEventPoints = new List<TeamEventPointLargeData>();
        }
        if (teamPoints != null)
        {
            foreach (var teamPoint in teamPoints)
            {
                int index = teamEventPoints.FindIndex(p => p.id == teamPoint.id);
                if (index >= 0)
                {
                    teamEventPoints[index] = teamPoint;
                }
                else
                {
                    teamEventPoints.Add(teamPoint);
                }
            }
        }
    }

    /// <summary>
    /// チームタームポイント
    /// </summary>
    /// <param name="pointType"></param>
    /// <returns></returns>
    public long GetTeamTermTotalPoint(EventPointType pointType, int termNumber)
    {
        // Team counterpart of GetTermTotalPoint, filtering by both point type and term number.
        if (teamEventPoints == null || teamEventPoints.Count == 0)
        {
            return 0;
        }
        long totalPoint = 0;
        foreach (var teamPoint in teamEventPoints)
        {
            if (teamPoint.type == pointType && teamPoint.termNumber == termNumber)
            {
                totalPoint += teamPoint.point;
            }
        }
        return totalPoint;
    }
}

/// <summary>
/// 演習ミニゲームの情報
/// </summary>
[Serializable]
public class PracticeDerbyInfo : MiniGameInfo
{
    /// <summary>
    /// イベントダービーID
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public int derbyId { get; set; }

    /// <summary>
    /// イベントダービータイプ
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public CharacterType derbyType { get; set; }

    /// <summary>
    /// キャラID
    /// バッター、選手など
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public override int characterId { get { return derbyId; } }

    /// <summary>
    /// キャラ種類
    /// バッター、選手など
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public override CharacterType characterType { get { return derbyType; } }

    /// <summary>
    /// リクエストに渡すプレイしたダービー情報
    /// </summary>
    public UserDerbyLargeData userDerby { get; set; }
    
    /// <summary>
    /// リクエストに渡すプレイしたダービー情報
    /// </summary>
    public PracticeDerbyCompleteRequest derbyCompleteRequest { get; set; }
    
    //ミニゲームの途中で使うので保存しておく
    /// <summary>
    /// 今回の累積本塁打数
    /// </summary>
    public int homerunSumCount = 0;

    /// <summary>
    /// 累積本塁打数（ミニゲーム開始時の値）
    /// </summary>
    public int homerunSumCountBefore = 0;

    /// <summary>
    /// 現在の飛んだ距離
    /// </summary>
    public float currentDistance = 0.0f;

    /// <summary>
    /// ミニゲーム（1プレイ）内での飛んだ最大の距離
    /// </summary>
    public float maxDistanceInGame = 0.0f;

    /// <summary>
    /// ホームラン時の最大 80->150
    /// </summary>
    public float homerunMaxDistance = 0.0f;

    /// <summary>
    /// Thresholds are read by index: 0 for good, 1 for excellent and 2 for the excellent center.
    /// The list therefore needs at least three entries before those properties are read.
    /// </summary>
    public List<float> distances
    {
        get;set;
    }

    [Newtonsoft.Json.JsonIgnore]
    public float distanceGood
    {
        get
        {
            return distances[0];
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    public float distanceExcellent
    {
        get
        {
            return distances[1];
        }
    }

	/*
	 * 大ヒット間の中心
	 */
	[Newtonsoft.Json.JsonIgnore]
	public float distanceExcellentCenter
	{
		get
		{
			return distances[2];
		}
	}

    /// <summary>
    /// 次のダービーポイントのインセンティブを返す
    /// </summary>
    /// <returns></returns>
    public MiniGameResultController.GotItemParam GetNextDerbyPointIncentive()
    {
        // Uses the current home run sum as the point value and asks for the next DerbySumPoint
        // reward above it.
        return GetNextIncentive(eventId, eventRaidType, EventPointType.DerbySumPoint, (long) homerunSumCount);
    }

    /// <summary>
    /// ポイントが増えたので、貰えるはずだったアイテムを生成して返す。
    /// 生成は誰が作ってもよいため、基底クラスで生成メソッドを呼び出していもよいが、
    /// ポイントの管理をしているのは本クラスのため、このクラスで生成したインセンティブを返す 
    /// </summary>
    /// <returns></returns>
    public List<MiniGameResultController.GotItemParam> GetDerbyPointIncentiveList()
    {
        // Passes the home run sum at game start and the current sum as the old and new points. For
        // example, 8 before and 12 now query the DerbySumPoint rewards between 8 and 12.
        return GetIncentiveList(eventId, eventRaidType, EventPointType.DerbySumPoint, (long)homerunSumCountBefore, (long)homerunSumCount);
    }
}

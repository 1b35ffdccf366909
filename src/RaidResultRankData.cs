/*
 * Bundles the data a raid result screen needs for its boss ranking: the player's rank, the list of
 * ranked users, the boss data and whether the boss was killed. One constructor copies these from a
 * room-ranking response and takes the kill flag from the caller; the other copies them from a
 * battle-result response.
 */
using UnityEngine;

//ボスランキングを調べるためにVGを操作するため、リザルト画面の引数が非常に大きくなるのの対策
public class RaidResultRankData
{
    public  int rank = 0;                                                           //討伐したユーザーのランキング

    public  System.Collections.Generic.List<INetReqRaids_battleResult.SRank> rankList;     //userCount分のSRankが入った配列が入っている（討伐したユーザーのランキング）

    public INetReqRaids_battleResult.SBoss boss;

    public bool isKill = false;                                                     //ボスを倒したかどうか

    /// <summary>
    /// ボスランキングのみの時にコンストラクタ
    /// </summary>
    /// <param name="data"></param>
    public RaidResultRankData(INetReqRaids_getRoomRanking.SResponce data ,bool isKill )
    {
        rank = data.rank;
        // Only the list reference is assigned, so this object and the response share one list, and
        // a change made through either is seen by both.
        rankList = data.rankList;
        boss = data.boss;
        this.isKill = isKill;
    }
    /// <summary>
    /// リザルトの時にコンストラクタ
    /// </summary>
    /// <param name="data"></param>
    public RaidResultRankData(INetReqRaids_battleResult.SResponce data)
    {
        rank = data.rank;
        rankList = data.rankList;
        boss = data.boss;
        isKill = true;        //倒した時なのでTRUEにしておく
    }
}

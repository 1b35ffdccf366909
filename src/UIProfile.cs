/*
 * Declares a parameterless callback delegate and a static class that holds only enums for the
 * profile screen's messages, button IDs, views and view phases, so the file has no state or logic.
 */
using UnityEngine;

public delegate void VisibleCallback();

/// <summary>
/// プロフィール画面
/// </summary>
public static class UIProfile
{
    // ローカルメッセージ連動するボタンID
    public enum IconLocalMessage
    {
        FootprintIcon,          // ドッグタグ
    };

    public enum Message
    {
        UpdatePhase,
        ChangeFootprints,
        ChangeFootprintsTelop,
        Close,
        IsClose,
        AnimIn,
        AnimOut,
        ChangePlayerId,
        IsInputEnable,
        SetInputEnable,
    }

    public enum ButtonId
    {
        /// <summary>
        /// None is -1, which lies outside the real IDs; those start at 1 and skip 0.
        /// </summary>
        None = -1,
        TopBack = 1,
        Change = 2,
        Request = 3,
        Footprints = 4,
        Party = 5,
        Pair = 6,
        Room = 7,
        Record = 8,
        EditComment = 9,
        EditFootprint = 10,
        Ok = 11,
        Chara = 12,
        FootBack = 13,
        Delete = 14,
        PairVoice = 15,
        OpenUserTitleList = 16,
        UserTitlePlate = 17,
        UserTitleClose = 18,
        UserTitleNonSelect = 19,

        /// <summary>
        /// Kept far from the 1 to 19 range, so IDs up to 999 can be added without clashing with it.
        /// </summary>
        CharaLongPress = 1000,
    };

    public enum View
    {
        Close,
        Top,
        Footprints,

        /// <summary>
        /// Max is 3, the count of the views declared before it.
        /// </summary>
        Max
    };

    public enum ViewPhase
    {
        InInit,          // 表示中
        In,              // 表示中
        WaitInit,        // 待機中
        Wait,            // 待機中
        OutInit,         // 非表示中
        Out              // 非表示中
    };
}

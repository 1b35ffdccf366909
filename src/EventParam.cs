/// <summary>
/// Holds the inputs for one event: a file name, optional flag, power-up and arena payloads, an
/// event type, a sub number and a fade-wait flag. Every constructor forwards to SetParam, which
/// fills the missing values with null payloads, eventType -1 and subId 0. The fade flag defaults to
/// true for the file-only constructor and for those that take an event type, and to false for the
/// power-up-only and arena-only constructors. All fields are public, so they can be changed after
/// construction.
/// </summary>
public class EventParam
{
	//ファイル名
	public string _filename;
	//各イベントフラグの対象ビットに情報を入れておく
	public INetReqEventScripts_setEventFlags.SEventScriptFlags _flags;
	//パワーアップ用
	public INetReqBases_powerUp.SPigBase _pub;
	//国戦用
	public INetReqKenkas_getMyScore.SArenaRef _arena;
	//イベント
	public int _eventType;
	//サブ番号
	public int _subId;
	//演出待ちフラグ
	public bool _bFadeFlag;

	public EventParam(string filename)
	{
		SetParam(filename, null, null, null, -1, 0, true);
	}
	
	public EventParam(string filename, INetReqEventScripts_setEventFlags.SEventScriptFlags flags, int eventType, int subId)
	{
		SetParam(filename, flags, null, null, eventType, subId, true);
	}

	public EventParam(string filename, INetReqEventScripts_setEventFlags.SEventScriptFlags flags, int eventType, int subId, bool bFadeFlag)
	{
		SetParam(filename, flags, null, null, eventType, subId, bFadeFlag);
	}
	
	/// <summary>
	/// Unlike the overload that also takes eventType and subId, this one leaves _bFadeFlag false.
	/// </summary>
	public EventParam(string filename, INetReqEventScripts_setEventFlags.SEventScriptFlags flags, INetReqBases_powerUp.SPigBase pub)
	{
		SetParam(filename, flags, pub, null, -1, 0, false);
	}

	public EventParam(string filename, INetReqEventScripts_setEventFlags.SEventScriptFlags flags, INetReqBases_powerUp.SPigBase pub, int eventType, int subId)
	{
		SetParam(filename, flags, pub, null, eventType, subId, true);
	}

	public EventParam(string filename, INetReqEventScripts_setEventFlags.SEventScriptFlags flags, INetReqBases_powerUp.SPigBase pub, int eventType, int subId, bool bFadeFlag )
	{
		SetParam(filename, flags, pub, null, eventType, subId, bFadeFlag);
	}
	
	/// <summary>
	/// The arena payload is the only field set here that no other constructor sets, and the fade
	/// flag is false.
	/// </summary>
	public EventParam(string filename, INetReqEventScripts_setEventFlags.SEventScriptFlags flags, INetReqKenkas_getMyScore.SArenaRef arena)
	{
		SetParam(filename, flags, null, arena, -1, 0, false);
	}

	/// <summary>
	/// Assigns all seven fields, so each constructor fixes every field, including those it was not
	/// given.
	/// </summary>
	private void SetParam(string filename, INetReqEventScripts_setEventFlags.SEventScriptFlags flags, INetReqBases_powerUp.SPigBase pub, INetReqKenkas_getMyScore.SArenaRef arena, int eventType, int subId, bool bFadeFlag)
	{
		this._filename = filename;
		this._flags = flags;
		this._pub = pub;
		this._arena = arena;
		this._eventType = eventType;
		this._subId = subId;
		this._bFadeFlag = bFadeFlag;
	}
}

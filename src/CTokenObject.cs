/// <summary>
/// Keeps one shared token state, made by Create and dropped by Release; update walks a phase
/// machine that asks NetworkManager once for an authorize token and then waits until SetValid marks
/// it active.
/// </summary>
public class CTokenObject{

private static CTokenObject _instance = null;
public void SetTokenFlag()
{
	_tokenFlag = true;
}

public void ClrTokenFlag()
{
	_tokenFlag = false;
}

public bool GetTokenFlag()
{
	return _tokenFlag;
}	
	
	public static CTokenObject Instance
	{
		get { return _instance; }
	}
	
	public static void Create()
	{
		_instance = new CTokenObject();
	}
	public static void Release()
	{
		_instance = null;
	}
	
	public bool IsValid()
	{
		return _active;
	}
	
	public void SetValid()
	{
		_phase  = PHASE.SLEEP;
		_active = true;
	}
	public void SetInvalid()
	{
		_phase  = PHASE.CREATE_TMP;
		_active = false;
	}
	/// <summary>
	/// A fresh object starts in INIT, the enum's zero value, so the first call after Create only
	/// invalidates it and the second call sends the request.
	/// </summary>
	public void update()
	{
		switch( _phase ){
		case PHASE.INIT:
			this.SetInvalid();
			break;
		case PHASE.CREATE_TMP:
			NetworkManager.Instance.RequestAuthorizeToken();
			_phase = PHASE.WAIT_TMP;
			break;	
		case PHASE.WAIT_TMP:
			break;
		}
	}
	
	
	enum PHASE
	{
		INIT,
		CREATE_TMP,
		WAIT_TMP,
		SLEEP,
	};
	
	PHASE	_phase;
	bool	_active;	
	bool	_tokenFlag;
}

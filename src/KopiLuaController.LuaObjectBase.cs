/*
 * Plain data records that KopiLuaController keeps in its per-kind lists: a stage request with its
 * two prefab load ids and their instances, and the state of each cloned sprite object, lettering,
 * text bubble and icon. The controller fills them on creation, changes them from script calls and
 * per-frame updates, and destroys their GameObjects on teardown.
 */
using UnityEngine;

public partial class KopiLuaController
{
	public class LuaStageLoadBase
	{
        //情報.
        public uint stageId;
        public uint skyId;

        //生成物.
		public GameObject pStage;
		public GameObject pSky;
		
		//リスト内部ID.
		public int count;
	}

    /// <summary>
    /// Position, scale and color each tween on their own: a positive delta is the duration in
    /// seconds, the timer counts up to it, and the value runs linearly from its Start field to its
    /// Destination field.
    /// </summary>
    public class LuaObjectBase
    {
        //情報.
        public GameObject _object;//自身のオブジェクト.
        public GameObject _objectChild;//シェイク用.
        public Vector3 _pos;
        public Vector3 _offset;
		public Vector3 _posOffset;
        public Vector3 _scale;
        public Color _color;

        //モーション情報.
        public Vector3 _posStart;
        public Vector3 _scaleStart;
        public Color _colorStart;
        public Vector3 _posDestination;
        public Vector3 _scaleDestination;
        public Color _colorDestination;

		public UserValue _shakeV;
		public UserValue _shakeH;

        public float _posDelta;
        public float _scaleDelta;
        public float _colorDelta;
        public float _posTimer;
        public float _scaleTimer;
        public float _colorTimer;
    }

	public class LuaLetteringObjectBase
	{
		//情報.
		public GameObject _object;//自身のオブジェクト.
		public Vector3 _pos;
		public UserValue _shakeV;
		public UserValue _shakeH;

		public float _dispDelta;
		public float _dispTimer;
	}

    public class LuaTextBase
    {
        //情報.
        public GameObject _object;
        public GameObject _objectText;
        public GameObject _objectCursor;

        //メッセージ情報.
        public uint _msgType;
        public uint _msgId;
        public int _textNo;

        //対象テキスト.
        public string _text;

        public float _timer;
        public int _stringLength;

        public bool _enable;
    }
    public class LuaIconObjectBase
    {
        //情報.
		public GameObject _object;//自身のオブジェクト.
		public Vector3 _pos;
		public float _dispDelta;
		public float _dispTimer;
	}
}

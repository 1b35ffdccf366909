namespace Common
{
	// 戦闘で使うレイヤー
	public enum LAYER
	{
		GraphTarget	= 17,		// ギミックなどゲーム内の3Dオブジェクト ( Game_Effect )
	}
}

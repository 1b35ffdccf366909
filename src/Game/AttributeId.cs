namespace Game
{
	//--------------------------------------------------------------------------
	/// <remarks>
	/// 属性ID（ユニットデータの attribute の値）
	/// Common.GlobalWork.CharaAttr の Red, Blue, Green, Yellow と同じ並び
	/// </remarks>
	//--------------------------------------------------------------------------
	public enum AttributeId
	{
		Fire	= 0,	///< 火
		Ice,			///< 氷
		Storm,			///< 嵐
		Thunder,		///< 雷
	}
}

/// <summary>
/// Starts a stone purchase by handing _uId and a quantity of 1 to NetworkManager.RequestBuyStone
/// instead of posting JSON. The class defines no response parsing and no _data of its own.
/// </summary>
public class INetReqShops_buyStone : INetBase
{
	public enum eSaleId
	{
		STONE_1,
		STONE_10,
		STONE_20
	}

	private int _quantity;

	private uint _uId = 52504u;

	public INetReqShops_buyStone(INetReqShops_buyStone.eSaleId saleId) : base(RESPONSE_CALLBACK_ID.REQUEST_BUYSTONE, string.Empty)
	{
		this._quantity = 1;
	}

	public INetReqShops_buyStone(uint uid) : base(RESPONSE_CALLBACK_ID.REQUEST_BUYSTONE, string.Empty)
	{
		this._uId = uid;
		this._quantity = 1;
	}

	protected override void OnRequest()
	{
		NetworkManager.Instance.RequestBuyStone(this._uId, this._quantity);
	}
}

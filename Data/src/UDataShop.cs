/// <summary>
/// Holds one shop entry: tag, cost type, price, goods id and goods count as ints, and the goods
/// icon as a string. Each is behind a plain get/set property with no checks, so zero or negative
/// prices pass through. InitValues writes id and name, then the five ints via ToString, then the
/// icon unchanged, so a null icon reaches AddValue as null. MIN_ID and MAX_ID mark the band 5000 to
/// 5999.
/// </summary>
public class UDataShop : UDataBase
{
	public const string tag_商店Tag = "tag";
	public const string costType_消费类型 = "costType";
	public const string price_价格 = "price";
	public const string goodsId_商品ID = "goodsId";
	public const string goodsNum_商品数量 = "goodsNum";
	public const string goodsIcon_商品图标 = "goodsIcon";

	public const int MIN_ID = 5000;
	public const int MAX_ID = 5999;

	//################ INT商店Tag ################
	private int m_tag;
	public int tag{get{return m_tag;} set{m_tag = value;}}

	//################ INT消费类型 ################
	private int m_costType;
	public int costType{get{return m_costType;} set{m_costType = value;}}

	//################ INT价格 ################
	private int m_price;
	public int price{get{return m_price;} set{m_price = value;}}

	//################ INT商品ID ################
	private int m_goodsId;
	public int goodsId{get{return m_goodsId;} set{m_goodsId = value;}}

	//################ INT商品数量 ################
	private int m_goodsNum;
	public int goodsNum{get{return m_goodsNum;} set{m_goodsNum = value;}}

	//################ STRING商品图标 ################
	private string m_goodsIcon;
	public string goodsIcon{get{return m_goodsIcon;} set{m_goodsIcon = value;}}


	public override void InitValues()
	{
		this.AddValue("id", id.ToString());
		this.AddValue("name", this.name);
		this.AddValue(UDataShop.tag_商店Tag, this.tag.ToString());
		this.AddValue(UDataShop.costType_消费类型, this.costType.ToString());
		this.AddValue(UDataShop.price_价格, this.price.ToString());
		this.AddValue(UDataShop.goodsId_商品ID, this.goodsId.ToString());
		this.AddValue(UDataShop.goodsNum_商品数量, this.goodsNum.ToString());
		this.AddValue(UDataShop.goodsIcon_商品图标, this.goodsIcon);
	}
}

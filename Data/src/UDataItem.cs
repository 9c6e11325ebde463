/// <summary>
/// 物品数据库属性的注释
/// </summary>
public class UDataItem : UDataBase
{
    public const string describe_物品描述 = "describe";
    public const string icon_物品Logo = "icon";
    public const string canBeUsed_是否可使用 = "canBeUsed";
    public const string sellPrice_物品价格 = "sellPrice";
    public const string pileAmount_pileAmount = "pileAmount";
    public const string value_物品数量 = "value";
    public const string shopId_商店ID = "shopId";
    /// <summary>
    /// Item ids span -100 to 999, the only shown range that includes zero and negative ids.
    /// </summary>
    public const int MIN_ID = -100;
    public const int MAX_ID = 999;

    //物品描述
    private string _describe;
    //物品Logo
    private string _icon;
    //是否可使用
    private bool _canBeUsed;
    //物品价格
    private float _sellPrice;
    //pileAmount
    private int _pileAmount;
    //物品数量
    private int _value;
    //商店ID
    private int _shopId;



    public string describe { get => _describe; set => _describe = value; }
    public string icon { get => _icon; set => _icon = value; }
    public bool canBeUsed { get => _canBeUsed; set => _canBeUsed = value; }
    public float sellPrice { get => _sellPrice; set => _sellPrice = value; }
    public int pileAmount { get => _pileAmount; set => _pileAmount = value; }
    /// <summary>
    /// This property reads and writes _value; inside its setter, the keyword value is the incoming
    /// argument, not the property itself.
    /// </summary>
    public int value { get => _value; set => _value = value; }
    public int shopId { get => _shopId; set => _shopId = value; }

    /// <summary>
    /// Writes "id", "name" and the seven item columns to AddValue in declaration order. canBeUsed
    /// becomes "True" or "False", and sellPrice, a float, is formatted with the current culture.
    /// </summary>
    public override void InitValues()
    {
        AddValue("id", id.ToString());
        AddValue("name", name.ToString());
        AddValue(describe_物品描述, describe.ToString());
        AddValue(icon_物品Logo, icon.ToString());
        AddValue(canBeUsed_是否可使用, canBeUsed.ToString());
        AddValue(sellPrice_物品价格, sellPrice.ToString());
        AddValue(pileAmount_pileAmount, pileAmount.ToString());
        AddValue(value_物品数量, value.ToString());
        AddValue(shopId_商店ID, shopId.ToString());
    }
}

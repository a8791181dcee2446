/// <summary>
/// The gift offer for big spenders; its panel holds no changing text.
/// </summary>
public class SubMenuGiftToR : SubMenuBase
{
}

// A day of the seven-day recharge event, as kept in PlayerPrefs ("HaveGet_Item_<day>", 0 if unset).
public enum RechargeSevenState
{
	NoRecharge,
	NotReceive,
	HaveReceive,
}

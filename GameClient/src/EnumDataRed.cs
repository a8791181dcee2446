// A red "new" dot on an event tab: shown until the tab is opened.
public enum EnumDataRed
{
	notRead,
	openRecord,
}

/// <summary>
/// What the positive button of a FinishWithMedalsPopup confirmation does. It returns true when it
/// has turned the popup into another offer (the shop, for missing medals), which then stays open.
/// </summary>
public delegate bool CallAfterPositiveButton();

/// <summary>
/// The battle HUD over an enemy base.
/// </summary>
public class BattleSubMenu : SubMenuBase
{
	public UILabel enemyNameLabel;

	protected override void PopulateSubMenu()
	{
		enemyNameLabel.text = GVar.Instance.enemyUser.name;
	}
}

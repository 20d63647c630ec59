/// <summary>
/// Navigation targets that menu blocks call on their parent to switch screens or exit.
/// </summary>
public interface IMenuBlock
{
		void SwitchBlock(MenuBlock block);
		void ToTrophees();
		void ToOptions();
		void ToKeyboard();
		void ToVisuals();
		void ToGamepad();
		void ToResetData();
		void ToLevels();
		void ToStart();
		void ToContinue();
		void ToCredits();
	    void Exit();
}

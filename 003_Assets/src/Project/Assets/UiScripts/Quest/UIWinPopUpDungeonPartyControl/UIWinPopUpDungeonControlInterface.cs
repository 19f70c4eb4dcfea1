using System.Collections.Generic;

// What entering a dungeon of one kind (scenario, daily, guerrilla, advent) does, for the party selection window.
public interface UIWinPopUpDungeonControlInterface
{
    void EnterDungeonRequest(List<HeroData> enteredPartyList, long formID, bool isUseTicket = false, ItemInstance helpItem = null, bool isInvokedFromTutorial = false);
}

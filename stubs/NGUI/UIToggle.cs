// Stand-in for NGUI (UIToggle): the game only holds toggles in fields and calls none of their members.
public class UIToggle : UIWidgetContainer
{
}

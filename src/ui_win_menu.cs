/// <summary>
/// Window type with no members of its own beyond ui_win_base.
/// </summary>
public class ui_win_menu : ui_win_base {
}

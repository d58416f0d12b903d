// How a study question's answer is read: not at all, from its dropdown, or from a node click.
public enum Answertypes
{
    None,
    DropDown,
    Click
}

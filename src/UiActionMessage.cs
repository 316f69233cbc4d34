/// <summary>
/// Whether an action button can be clicked now, and the text its hint shows: what the click does
/// or why it can't be done.
/// </summary>
public class UiActionMessage
{
    public bool AbleToClick { get; private set; }
    public string Message { get; private set; }

    public UiActionMessage(bool ableToClick, string message)
    {
        AbleToClick = ableToClick;
        Message = message;
    }
}

/// <summary>
/// The button sets a message box can show.
/// </summary>
public enum ZALRADEXMessageBoxButtons
{
    Ok,
    OkCancel,
    YesNo,
    Close,
    Custom
}

/// <summary>
/// What closed a message box. A custom button gives Custom0 plus its index, so CustomButtonN is the N-th button.
/// </summary>
public enum ZALRADEXMessageBoxResult
{
    None,
    Ok,
    Cancel,
    Yes,
    No,
    Custom0 = 5,
    CustomButton1 = Custom0,
    CustomButton2,
    CustomButton3,
    CustomButton4
}

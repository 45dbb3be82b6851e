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
/// What closed a message box. A custom button gives CustomButton1 plus its index, so CustomButtonN is the N-th button.
/// </summary>
public enum ZALRADEXMessageBoxResult
{
    None,
    Ok,
    Cancel,
    Yes,
    No,
    CustomButton1 = 5,
    CustomButton2,
    CustomButton3,
    CustomButton4
}

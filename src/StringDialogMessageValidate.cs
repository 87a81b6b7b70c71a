/// <summary>
/// Message which recieves a string, valiadates that string, and returns it
/// </summary>
public delegate string StringDialogMessageValidate(string inputText);

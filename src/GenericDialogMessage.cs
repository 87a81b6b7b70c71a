/// <summary>
/// Generic Dialog Message
/// Called "GenericDialogMessage" to avoid conflicts
/// </summary>
public delegate void GenericDialogMessage();

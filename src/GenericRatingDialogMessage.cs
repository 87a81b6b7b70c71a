/// <summary>
/// Generic Dialog Message
/// Called "GenericRatingDialogMessage" to avoid conflicts
/// </summary>
public delegate void GenericRatingDialogMessage(float value);

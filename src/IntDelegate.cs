/// <summary>
/// Callback that takes one int, which the cooldown controller hands back to the method it was
/// started with.
/// </summary>
public delegate void IntDelegate(int parameter);

/// <summary>
/// Parameterless, void-returning callback signature for an initialisation step.
/// </summary>
public delegate void InitFunc();

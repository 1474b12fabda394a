#region Enums

/// <summary>
/// Joystick type.
/// </summary>
public enum JoystickType { Fixed, Floating, Dynamic }

/// <summary>
/// Custom axis options.
/// </summary>
public enum AxisOptions { Both, Horizontal, Vertical }

#endregion

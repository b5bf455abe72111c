using System;

/// <summary>
/// Base of the errors of the DirectX sample framework.
/// </summary>
public class SampleException : System.ApplicationException
{
    public override string Message
    {
        get { return "Generic application error. Enable the debug output for detailed information."; }
    }
}

/// <summary>
/// A media file (mesh, texture ...) the program needs could not be found.
/// </summary>
public class MediaNotFoundException : SampleException
{
    public override string Message
    {
        get { return "Could not load required media."; }
    }
}

/// <summary>
/// How a sample-framework error is to be handled after it was shown.
/// </summary>
public enum ApplicationMessage
{
    None,
    ApplicationMustExit,
    DisplayMessageAndExitApplication,
    WindowMustClose,
    WarnSwitchToRef
}

/// <summary>
/// The kind of vertex processing a device is created with.
/// </summary>
public enum VertexProcessingType
{
    Software,
    Mixed,
    Hardware,
    PureHardware
}

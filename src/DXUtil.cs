using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// What DXUtil.Timer is asked to do or to report.
/// </summary>
public enum DirectXTimer
{
    /// <summary>Sets the application time back to zero.</summary>
    Reset,
    /// <summary>Starts or resumes the timer.</summary>
    Start,
    /// <summary>Stops (pauses) the timer.</summary>
    Stop,
    /// <summary>Advances a stopped timer by 0.1 seconds.</summary>
    Advance,
    /// <summary>Seconds since the machine's clock started, frozen while the timer is stopped.</summary>
    GetAbsoluteTime,
    /// <summary>Seconds since the last reset, excluding the time spent stopped.</summary>
    GetApplicationTime,
    /// <summary>Seconds since the previous GetElapsedTime call.</summary>
    GetElapsedTime,
    /// <summary>Seconds since the application started, running on even while the timer is stopped.</summary>
    AppAbsolute,
    /// <summary>Seconds of the clock at this moment, running on even while the timer is stopped.</summary>
    Concurrent
}

/// <summary>
/// Timer and media-file helpers of the DirectX sample framework.
/// </summary>
public class DXUtil
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();
    private static readonly object timerLock = new object();
    private static bool timerStopped = false;
    private static double stopTime = 0;
    private static double lastElapsedTime = 0;
    private static double baseTime = 0;

    private DXUtil() { }

    /// <summary>True while the timer is stopped.</summary>
    public static bool TimerStopped
    {
        get { return timerStopped; }
    }

    private static double Now
    {
        get { return (double)clock.ElapsedTicks / Stopwatch.Frequency; }
    }

    /// <summary>
    /// Performs a timer command and returns the time it asks for in seconds (0 for plain commands).
    /// </summary>
    public static float Timer(DirectXTimer command)
    {
        lock (timerLock)
        {
            double now = Now;
            double time = (timerStopped && command != DirectXTimer.AppAbsolute && command != DirectXTimer.Concurrent) ? stopTime : now;

            switch (command)
            {
                case DirectXTimer.Reset:
                    baseTime = time;
                    lastElapsedTime = time;
                    stopTime = 0;
                    timerStopped = false;
                    return 0.0f;
                case DirectXTimer.Start:
                    if (timerStopped)
                        baseTime += now - stopTime;
                    stopTime = 0;
                    lastElapsedTime = now;
                    timerStopped = false;
                    return 0.0f;
                case DirectXTimer.Stop:
                    if (!timerStopped)
                    {
                        stopTime = now;
                        lastElapsedTime = now;
                        timerStopped = true;
                    }
                    return 0.0f;
                case DirectXTimer.Advance:
                    stopTime += 0.1;
                    return 0.0f;
                case DirectXTimer.GetAbsoluteTime:
                    return (float)time;
                case DirectXTimer.GetApplicationTime:
                    return (float)(time - baseTime);
                case DirectXTimer.GetElapsedTime:
                    double elapsed = time - lastElapsedTime;
                    lastElapsedTime = time;
                    return (float)elapsed;
                case DirectXTimer.AppAbsolute:
                case DirectXTimer.Concurrent:
                    return (float)now;
            }
            return -1.0f;
        }
    }

    /// <summary>
    /// Finds a media file: the given path combined with the file name, the file name itself,
    /// and then the application folder and its media folders are tried in turn.
    /// </summary>
    public static string FindMediaFile(string path, string filename)
    {
        if (string.IsNullOrEmpty(filename))
            throw new MediaNotFoundException();

        string appFolder = Path.GetDirectoryName(Application.ExecutablePath);
        string fileOnly = Path.GetFileName(filename);
        string[] candidates = new string[]
        {
            string.IsNullOrEmpty(path) ? filename : Path.Combine(path, filename),
            filename,
            string.IsNullOrEmpty(path) ? fileOnly : Path.Combine(path, fileOnly),
            Path.Combine(appFolder, filename),
            Path.Combine(appFolder, fileOnly),
            Path.Combine(Path.Combine(appFolder, "Media"), fileOnly),
            Path.Combine(Path.Combine(appFolder, "Textures"), fileOnly)
        };
        foreach (string candidate in candidates)
        {
            if (File.Exists(candidate))
                return candidate;
        }
        throw new MediaNotFoundException();
    }
}

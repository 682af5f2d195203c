using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// The start: builds the scene, runs the player loop in real time and takes typed commands, one a
/// line, until quit or the end of the input. UNITY_DATA_PATH sets the data folder (default ./data),
/// so a second start resumes the first one's saved run.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        Host host = Host.Start();
        var clock = Stopwatch.StartNew();
        double frameAt = 0, resumeAt = 0;
        while (true)
        {
            while (clock.Elapsed.TotalSeconds >= resumeAt && commands.TryTake(out string line))
            {
                line = line.Trim();
                Console.WriteLine("> " + line);
                if (line == "quit") return;
                if (line.StartsWith("wait"))
                {
                    resumeAt = clock.Elapsed.TotalSeconds + (double.TryParse(line.Substring(4), out double s) ? s : 1);
                    break;
                }
                string answer = host.Execute(line);
                if (answer != "") Console.WriteLine(answer);
            }
            if (commands.IsCompleted && clock.Elapsed.TotalSeconds >= resumeAt) return;
            frameAt += Host.FrameTime;
            double sleep = frameAt - clock.Elapsed.TotalSeconds;
            if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
            UnityEngine.PlayerLoop.Step(Host.FrameTime);
        }
    }
}
